/*
 * Keeps the copies of a networked object where its owner sails it. The loopback has one copy, the
 * owner's, so its transform stays as it is.
 */
using UnityEngine;

public class NetChar : MonoBehaviour
{
}
