/*
 * Generates bot fleets matched to the room's players. Init averages each player's strongest
 * smoothed ship balance, and collects the buyable ship types within a level band around the
 * highest-level player ship. Each call to CreateGeneratedShips shifts that average at random and
 * asks SailUtils for ships from the pool. Init must run before any bot is generated, because every
 * fleet depends on the two fields it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellatix;
using UnityEngine;

public class BotDataGenerator1 : BotDataGenerator {
    /// <summary>
    /// Multipliers on the highest player ship level; they set the band of ship levels bots may use.
    /// </summary>
    [SerializeField]
    private float _botsMinShipDelta = 0.7f;

    [SerializeField]
    private float _botsMaxShipDelta = 2f;

    /// <summary>
    /// Bounds of the random fraction by which a bot's target balance strays from the player
    /// average.
    /// </summary>
    [SerializeField]
    private float _botsMinLevelDelta = -0.15f;

    [SerializeField]
    private float _botsMaxLevelDelta = 0.15f;

    private BattleRoom _room;
    private int _sourceBalance;
    private ShipInfo[] _sourceShips;

    /// <summary>
    /// Requires at least one player with data, each with ships. The target is the average of each
    /// player's strongest smooth balance, so strongest ships of 40 and 50 give _sourceBalance 45.
    /// </summary>
    public override void Init() {
        _room = BattleRoom.instance;
        var playersData = _room.battlePlayers.Where(p => p.HasData()).Select(p => p.data).ToArray();
        float balanceSum = playersData.Sum(p => p.ships.Max(s => ShipUtils.GetSmoothShipBalance(s.shipInfo, s.skillsLevel)));
        _sourceBalance = Mathf.RoundToInt(balanceSum / playersData.Length);

        var battlePlayerShips = playersData.SelectMany(p => p.ships.Select(s => s.shipInfo));
        var sortedShips = battlePlayerShips.ToArraySorted(s => -s.level);
        var minSourceShip = sortedShips.MinElement(s => s.level);
        var maxSourceShip = sortedShips.MaxElement(s => s.level);
        // When the highest player ship level is 10, the default multipliers give a band of levels
        // 7 through 20.
        var minShipLevel = Mathf.FloorToInt(maxSourceShip.level*_botsMinShipDelta);
        var maxShipLevel = Mathf.FloorToInt(maxSourceShip.level*_botsMaxShipDelta);
        _sourceShips = Assets.GetItems<ShipInfo>()
            .Where(s => s.groupInfo.canBuy)
            .Where(s => s.level >= minShipLevel && s.level <= maxShipLevel).ToArray();
    }

    protected override IEnumerable<GeneratedShip> CreateGeneratedShips() {
        return CreateGeneratedShips(_sourceShips, _sourceBalance);
    }

    private IEnumerable<GeneratedShip> CreateGeneratedShips(IEnumerable<ShipInfo> sourceShips, int sourceBalance) {
        var delta = UnityEngine.Random.Range(_botsMinLevelDelta, _botsMaxLevelDelta);
        // Example: an average of 45 with a delta of 0.1 gives 49.5, which rounds to a smooth
        // balance of 50 and is then converted back before the ships are generated.
        var resultSmoothBalance = Mathf.RoundToInt(sourceBalance * (1 + delta));
        var resultBalance = ShipUtils.FromSmoothBalance(resultSmoothBalance);
        return SailUtils.GenerateShips(resultBalance, 3, sourceShips);
    }
}
