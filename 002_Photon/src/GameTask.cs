/*
 * A task of a battle (sink the enemies, take the fort, ...). Only its type is used here so far:
 * UISailRadar asks whether a target is under one.
 */
using UnityEngine;

public class GameTask : MonoBehaviour
{
}
