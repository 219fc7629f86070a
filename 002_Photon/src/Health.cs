/*
 * Holds a life value and a battleRes count, and requires a Rigidbody.
 */
using UnityEngine;

/// <summary>
/// The health.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Health : MonoBehaviour
{
    public float life = 10.0f;
    public int battleRes = 15;
}
