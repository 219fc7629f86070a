/*
 * Switches on the object's legacy particle emitter when it starts.
 */
using UnityEngine;
/// <summary>
/// The smoke
/// </summary>
public class KamiSmoke : MonoBehaviour
{
    private ParticleEmitter _emitter;

	private Life _life;

	void Start ()
    {
        _emitter = particleEmitter;
        _emitter.emit = true;
    }
}
