/*
 * A side of an online battle, a player or a bot: its data, party, order of death (-1 alive), where
 * its ships sit and its ships by guid.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IBattleRoomPlayer
{
	BattleRoomPlayerData data { get; set; }
	string party { get; set; }
	int dieIndex { get; set; }
	Transform shipsRoot { get; set; }
	bool isBot { get; }
	bool hasShips { get; }

	void InitShips(IEnumerable<Ship> ships);
	Ship GetShip(string guid);
	IEnumerable<Ship> GetShips();
}
