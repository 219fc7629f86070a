/*
 * Serializable records that pair an ability with its unlock flag, a skill with its level, and a
 * good with its cargo count.
 */
using Vellatix;
using System;
using UnityEngine;

[Serializable]
public class ServerProfileAbility {
	public AAbility ability;
	public bool isUnlock;
}

[Serializable]
public class ServerProfileSkill {
	public ASkill skill;
	public int level;
}

[Serializable]
public class ServerProfileCargo {
	public GoodInfo goodInfo;

	public int count;
}
