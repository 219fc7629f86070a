/*
 * When it collides with anything, asks SailWorld for a wood spray at the first contact point, if a
 * SailWorld instance exists.
 */
using UnityEngine;

/// <summary>
/// The body.
/// </summary>
public class Body : MonoBehaviour
{
    void Start()
    {
    }
    void OnCollisionEnter(Collision coll)
    {
        if(SailWorld.instance) {
            SailWorld.instance.WoodSpray(coll.contacts[0].point);
        }
    }
}
