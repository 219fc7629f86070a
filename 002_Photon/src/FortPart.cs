/*
 * A part of a fort in battle. Only its type is used here so far: UISailRadar asks whether a
 * target is one.
 */
using UnityEngine;

public class FortPart : MonoBehaviour
{
}
