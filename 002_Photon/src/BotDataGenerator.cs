/*
 * Base class for bot generators. Init prepares subclass state. GenerateBotsData then builds each
 * bot from a fresh "Bot_" GUID, a generated user name, a random avatar and the ships that the
 * subclass's CreateGeneratedShips produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellatix;
using UnityEngine;

public abstract class BotDataGenerator : MonoBehaviour {
    public abstract void Init();

    /// <summary>
    /// Runs lazily. Each bot's avatar is taken out of the pool after the bot is yielded, so bots in
    /// one enumeration never share an avatar.
    /// </summary>
    public IEnumerable<BattleRoomPlayerData> GenerateBotsData(int count) {
        var avatars = Assets.GetItems<ProfileAvatarInfo>().ToList();
        var profile = Profile.instance;
        for (var i = 0; i < count; ++i) {
            var shipsData = GenerateShipsData();
            var botData = new BattleRoomPlayerData {
                ownerGuid = "Bot_" + Guid.NewGuid(),
                userName = profile.GenerateUserName(),
                userAvatar = avatars.RandomItem(),
                ships = shipsData,
            };
            yield return botData;
            avatars.Remove(botData.userAvatar);
        }
    }

    public OnlineProfileShipData[] GenerateShipsData() {
        // Each generated ship gets a new GUID of its own.
        return CreateGeneratedShips().Select(s => new OnlineProfileShipData {
            shipInfo = s.shipInfo,
            shipGuid = Guid.NewGuid().ToString(),
            skillsLevel = s.skillsLevel,
        }).ToArray();
    }

    protected abstract IEnumerable<GeneratedShip> CreateGeneratedShips();
}
