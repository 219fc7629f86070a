// Stand-in for the PathologicalGames PoolManager plug-in: a spawn pool, with only what the game
// calls. Spawn instantiates a prefab or reuses an instance of it that was despawned; Despawn
// deactivates the instance. Not the plug-in's code.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        // Each instance with its prefab.
        readonly Dictionary<Transform, Transform> m_prefabs = new Dictionary<Transform, Transform>();

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            foreach (var pair in m_prefabs)
            {
                if (pair.Value == prefab && pair.Key && !pair.Key.gameObject.activeSelf)
                {
                    pair.Key.parent = parent;
                    pair.Key.position = pos;
                    pair.Key.rotation = rot;
                    pair.Key.gameObject.SetActive(true);
                    return pair.Key;
                }
            }
            var instance = Object.Instantiate(prefab, pos, rot, parent);
            m_prefabs[instance] = prefab;
            return instance;
        }

        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnLater(instance, seconds));
        }

        IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (instance) instance.gameObject.SetActive(false);
        }
    }
}
