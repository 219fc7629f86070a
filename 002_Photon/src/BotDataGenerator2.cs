/*
 * Generates bot fleets that mirror the local player's own ships. Init takes the local player's
 * ship list, ordered strongest first. Each generated ship comes from one source ship: its smoothed
 * balance is shifted at random, a random buyable ship type is chosen whose level lies between the
 * source ship's level and its converted unshifted balance, and the balance left over goes into
 * skills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellatix;
using UnityEngine;

public class BotDataGenerator2 : BotDataGenerator {
    [SerializeField]
    private float _botsMinLevelDelta = -0.15f;

    [SerializeField]
    private float _botsMaxLevelDelta = 0.15f;

    private BattleRoomInfo _roomInfo;
    private BattleRoom _room;
    private OnlineProfileShipData[] _sourceShipsData;

    public override void Init() {
        _room = BattleRoom.instance;
        _roomInfo = AssetResourceUtils.GetAsset<BattleRoomInfo>(_room);
        _sourceShipsData = _room.localBattlePlayer.data.ships;
        // Keyed on the negated balance, so the strongest ship comes first.
        _sourceShipsData.Sort(s => -ShipUtils.GetShipBalance(s.shipInfo, s.skillsLevel));
    }

    protected override IEnumerable<GeneratedShip> CreateGeneratedShips() {
        return CreateGeneratedShips(_sourceShipsData);
    }

    private IEnumerable<GeneratedShip> CreateGeneratedShips(OnlineProfileShipData[] sourceShipsData) {
        // Integer Range leaves out its upper bound, so with one source ship a bot gets one or two
        // ships. The modulo below reuses the source ships in order.
        var shipsCount = UnityEngine.Random.Range(sourceShipsData.Length, 3);
        for(var i = 0; i < shipsCount; ++i) {
            var shipData = sourceShipsData[i%sourceShipsData.Length];
            var sourceBalance = ShipUtils.GetSmoothShipBalance(shipData.shipInfo, shipData.skillsLevel);
            var randomDelta = UnityEngine.Random.Range(_botsMinLevelDelta, _botsMaxLevelDelta);
            var generatedBalance = ShipUtils.FromSmoothBalance(Mathf.RoundToInt(sourceBalance * (1 + randomDelta)));
            var maxLevel = ShipUtils.FromSmoothBalance(sourceBalance);
            var minLevel = shipData.shipInfo.level;
            var sourceShips = Assets.GetItems<ShipInfo>()
                .Where(s => s.groupInfo.canBuy)
                .Where(s => s.level >= minLevel && s.level <= maxLevel).ToArray();
            var shipInfo = sourceShips.RandomItem();
            // The chosen ship's level is charged against the balance first, and
            // GenerateShipSkillsLevel gets the remainder by reference.
            generatedBalance -= shipInfo.level;
            var skillLevel = SailUtils.GenerateShipSkillsLevel(shipInfo, ref generatedBalance);
            yield return new GeneratedShip(shipInfo, skillLevel);
        }
    }
}
