/*
 * Removes its own game object as soon as it starts. fillClouds scatters 100 random clones of its
 * child cloud renderers and then destroys the child templates.
 */
using System;
using UnityEngine;

/// <summary>
/// The clouds.
/// </summary>
public class Clouds : MonoBehaviour
{
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Fills the clouds.
    /// </summary>
    private void fillClouds()
    {
        var parent = this.transform;
        // The templates are captured before cloning, so the final loop destroys only the
        // originals.
        var clouds = this.GetComponentsInChildren<Renderer>().Select(r => r.transform).ToArray();

        for (var c = 0; c < 100; c++)
        {
            var cloud = clouds.RandomItem().Clone();

            cloud.parent = parent;
            // The integer Range excludes its maximum: x and z run from -300 to 299, and height
            // runs from -30 to 9.
            cloud.localPosition = new Vector3(
                UnityEngine.Random.Range(-300, 300),
                UnityEngine.Random.Range(-30, 10),
                UnityEngine.Random.Range(-300, 300));
            cloud.localEulerAngles = new Vector3(270, UnityEngine.Random.Range(0, 360), 0);
            cloud.localScale = Vector3.one * UnityEngine.Random.Range(0.8f, 1.2f);

            cloud.gameObject.isStatic = true;
        }

        clouds.ForEach(t => Destroy(t.gameObject));
    }
}
