// Stand-in for Prime31's MonoBehaviourGUI, the base of its demo screens; the game calls none of
// its members. Not the plug-in's code.
using UnityEngine;

namespace Prime31
{
    public class MonoBehaviourGUI : MonoBehaviour
    {
    }
}
