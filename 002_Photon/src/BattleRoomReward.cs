/*
 * A serializable pair of integer amounts for a battle room reward: money and a special resource.
 */
using System;
using UnityEngine;

[Serializable]
public class BattleRoomReward {
    public int moneyReward;
    public int specialResourceReward;
}
