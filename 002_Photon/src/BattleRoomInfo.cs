/*
 * Adds battle settings to base room info: resource, avatar and bot flags, entry price, rewards and
 * sharings.
 */
using Vellatix;
using Vellatix.Photon;

public class BattleRoomInfo : GameRoomInfo
{
    public GameResourceInfo     resource;
    public bool                 showAvatars;
    public bool                 botsAvailable;
    public int                  price;
    public BattleRoomReward[]   rewards;
    public SharingInfo[]        sharings;
}
