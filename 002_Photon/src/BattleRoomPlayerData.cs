/*
 * Holds one battle room player's identity, avatar and ship list, and writes it to or reads it from
 * a Hash under fixed keys. Social platform IDs live in a private map that Decode or
 * SetSocialPlatformId fill, and that Encode, facebookId and CheckAvatar read. CheckAvatar first
 * loads the profile icon. Only when a Facebook ID exists and that platform is implemented does it
 * ask the social service for a picture, which replaces the icon when one arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellatix;
using Vellatix.Photon;
using Vellatix.Social;
using Photon;
using UnityEngine;

/// <summary>
/// The class that contains information about one player and his ships in the battle room.
/// </summary>
public class BattleRoomPlayerData : ICodingJsonHash, IDecodingJsonHash {
    public string ownerGuid; // This is owner player guid
    public string userName;
    public ProfileAvatarInfo userAvatar;
    public OnlineProfileShipData[] ships;

    /// <summary>
    /// Keyed by platform asset. Decode adds an entry for every known platform, and the entry is
    /// null when the hash has no "&lt;platform&gt;_id" key.
    /// </summary>
    private Dictionary<SocialPlatformInfo, string> _socialIDs = new Dictionary<SocialPlatformInfo, string>();
    /// <summary>
    /// Set only inside the social avatar callback; after that, CheckAvatar hands back the cached
    /// texture at once.
    /// </summary>
    private bool _avatarChecked = false;
    private Texture2D _avatar;
    private AsyncFunc<Texture2D> _loadAvatar = new AsyncFunc<Texture2D>();

    /// <summary>
    /// True when this entry's owner GUID equals the session GUID of the network helper. False, with
    /// a warning, when no helper exists.
    /// </summary>
    public bool isLocal {
        get {
            var helper = GameNetworkHelper.instance;
            if (helper == null) {
                Debug.LogWarning("No GameNetworkHelper");
                return false;
            }
            return helper.sessionGuid == ownerGuid;
        }
    }

    public string facebookId {
        get { return GetSocialPlatformId(SocialController.GetFacebookPlatform()); }
    }

    public string GetSocialPlatformId(SocialPlatformInfo platformInfo) {
        return _socialIDs.GetValue(platformInfo);
    }

    public void SetSocialPlatformId(SocialPlatformInfo platformInfo, string id) {
        _socialIDs.AddOrSet(platformInfo, id);
    }

    public void CheckAvatar(Action<Texture2D> callback) {
        if (_avatarChecked) {
            callback.SafeInvoke(_avatar);
            return;
        }
        // A load has already started, so the caller is queued and called when Finish runs.
        if (_loadAvatar.executed) {
            _loadAvatar.AddListner(callback);
            return;
        }
        _loadAvatar.Start(callback);
        // The profile icon is the fallback result when there is no Facebook ID, when the platform
        // is not implemented, or when the social service returns null.
        _avatar = userAvatar.Load<Texture2D>("icon");
        if (string.IsNullOrEmpty(facebookId)) {
            _loadAvatar.Finish(_avatar);
            return;
        }
        var platform = SocialController.GetFacebookPlatform();
        if (!platform.Implemented()) {
            _loadAvatar.Finish(_avatar);
            return;
        }
        var social = SocialPlatforms.GetSocial(platform);
        social.GetAvatar(facebookId, tex => {
            _avatarChecked = true;
            if (tex != null) {
                _avatar = tex;
            }
            _loadAvatar.Finish(_avatar);
        });
    }

    public virtual void Decode(Hash hash) {
        ownerGuid = hash.GetString("owner", string.Empty);
        userName = hash.GetString("userName", string.Empty);
        userAvatar = hash.GetDBItem("userAvatar", default(ProfileAvatarInfo));
        ships = hash.GetChildren("ships").Select(h => JsonUtils.CreateInstance<OnlineProfileShipData>(h)).ToArray();

        // Each platform's ID is read from the key made of the platform's string form plus "_id",
        // which matches the keys Encode writes.
        foreach (var info in Assets.GetItems<SocialPlatformInfo>()) {
            _socialIDs.AddOrSet(info, hash.GetString(info + "_id", null));
        }
    }

    public virtual void Encode(Hash hash) {
        hash.Set("owner", ownerGuid);
        hash.Set("userName", userName);
        hash.Set("userAvatar", userAvatar);
        hash.Set("ships", ships.Select(s => s.ToJsonHash()).ToArray());

        foreach (var info in Assets.GetItems<SocialPlatformInfo>()) {
            hash.Set(info + "_id", _socialIDs.GetValue(info));
        }
    }
}
