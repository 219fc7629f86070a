/*
 * A catalogue item: a character who gives quests; its portrait is its "actor" resource.
 */
using UnityEngine;

public class ActorInfo : Asset
{
	public Texture GetActorIcon()
	{
		return Load<Texture>("actor");
	}
}
