/*
 * Empty subclass of MonoBehaviourGUI that adds no members or behaviour.
 */
using Prime31;
using UnityEngine;

public class MdotMGUIManager : MonoBehaviourGUI
{
}
