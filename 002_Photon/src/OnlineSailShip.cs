/*
 * Sets up a networked ship from the Hash in its Photon instantiation data, linking it to its Ship
 * info, its party and its owning battle player. Only the local player's ship, or a bot's ship on
 * the master client, runs SailShip movement. Other copies are held at a fixed height and follow
 * synced data. Health, damage and the last attacker's party flow from the owner through
 * OnPhotonSerializeView, and receiving copies raise OnDie once when damage reaches life.
 */
using UnityEngine;
using System;
using Vellatix;

[RequireComponent(typeof (PhotonView))]
[RequireComponent(typeof (NetChar))]
public class OnlineSailShip : Photon.MonoBehaviour 
{
    private PhotonView _photonView;
    private Rigidbody _rigidbody;
    private Life _life;

    private IBattleRoomPlayer _player;
    private bool _dead;
    private bool _isTaskBot;

    private SailShip _sailShip;
    /// <summary>
    /// Set by the owner in OnDamage and copied to other clients through the stream.
    /// </summary>
    private string _lastDamageSenderParty;

    public IBattleRoomPlayer owner
    {
        get { return _player; }
    }

    public string lastDamageSenderParty
    {
        get { return _lastDamageSenderParty; }
    }

    public bool isTaskBot
    {
        get { return _isTaskBot; }
    }



    private void Awake()
    {
        _photonView = photonView;
        _rigidbody = rigidbody;
        _sailShip = GetComponent<SailShip>();
    }

    private void OnPhotonInstantiate(PhotonMessageInfo messageInfo)
    {
        object[] instantiationData = _photonView.instantiationData;
        // The first instantiation value is the spawn Hash in string form, and Init reads every
        // setting from it.
        var hash = Hash.FromString(instantiationData[0].ToString());
        Init(hash);
    }


    public void Init(Hash hash)
    {
        string guid = hash.GetString("shipGuid", string.Empty);
        _isTaskBot = hash.GetBool("isTaskBot", false);
        string party = hash.GetString("party", string.Empty);
        Vector3 position = hash.GetVector3("position", Vector3.zero);
        Quaternion rotation = Quaternion.Euler(hash.GetVector3("rotation", Vector3.zero));
        string playerGuid = hash.GetString("player", string.Empty);

        BattleRoom battleRoom = BattleRoom.instance;
        OnlineTasksShips tasksShips = battleRoom.GetComponent<OnlineTasksShips>();
        _player = battleRoom.GetBattlePlayer(playerGuid);
        bool isLocalPlayer = _player.IsLocal();
        bool isBot = _player.isBot;

        // Task bots get their Ship from OnlineTasksShips and other ships get it from the owning
        // player, both looked up by the same guid.
        Ship ship = _isTaskBot ? tasksShips.GetShip(guid) : _player.GetShip(guid); 

        _sailShip.info = ship;

        _sailShip.transform.parent = ship.transform;

        Target target = _sailShip.GetComponent<Target>();
        target.party = party;
        _life = ship.GetComponent<Life>();


        transform.position = position;
        transform.rotation = rotation;

        // Steering runs here for the local player's ship, or for a bot's ship when this client is
        // master.
        SetLocalUpdate(isLocalPlayer || (battleRoom.isMaster && isBot));

        Harvester harvester = GetComponentInChildren<Harvester>();

        if (harvester != null)
        {
            // Only a local human player's ship picks up goods and health; bots and task bots never
            // do.
            harvester.collectGoods = isLocalPlayer && !isBot && !_isTaskBot;
            harvester.collectHealth = isLocalPlayer && !isBot && !_isTaskBot;
        }

        if (_isTaskBot || isBot)
        {
            ShipCargo cargo = ship.GetComponent<ShipCargo>();
            if (cargo != null)
            {
                // Fills with at least two items: a capacity of 100 divided by a roll of 25 gives
                // 4, and smaller results are raised to 2.
                cargo.FillRandom(Mathf.Max(2, cargo.capacity / UnityEngine.Random.Range(10, 30)));
            }
            else
            {
                Debug.LogWarning("No ShipCargo for " + _sailShip.name, _sailShip);
            }
        }
    }

    public void SetLocalUpdate(bool update)
    {
        if (update)
        {
            // Setting and then toggling the flag always clears it, whatever it was before, while
            // non-steering copies keep Y frozen.
            _rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
            _rigidbody.constraints ^= RigidbodyConstraints.FreezePositionY;
        }
        else
        {
            _rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
        }

        _sailShip.enabled = update;
    }

    private void OnDamage(Damage damage)
    {
        if (_photonView.isMine)
        {
            Target sender = damage.sender;
            _lastDamageSenderParty = sender != null ? sender.party : string.Empty;
        }

        // When the owning player can update, the damage stands; otherwise, or with no player, it
        // is zeroed so this copy changes no health.
        if (_player != null && _player.CanUpdate())
            return;

        damage.power = 0f; 
        damage.critRateK = 0f; 
    }

    private void OnDie()
    {
        if (_photonView.isMine)
        {
            // Only the owner destroys the network object, two seconds after death.
            MonoBehaviourUtils.StartWaitTime(this, 2f, () => PhotonNetwork.Destroy(gameObject));
        }
    }
    
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // Write and read order must match: life, then damage, then party.
            stream.SendNext(_life.life);
            stream.SendNext(_life.damage);
            stream.SendNext(_lastDamageSenderParty);
        }
        else if (stream.isReading)
        {
            _life.life = (float) stream.ReceiveNext();
            _life.damage = (float) stream.ReceiveNext();
            _lastDamageSenderParty = (string) stream.ReceiveNext();

            // _dead limits OnDie to a single broadcast on copies that receive the stream.
            if (_life.damage >= _life.life && !_dead)
            {
                _dead = true;
                _life.BroadcastMessage("OnDie", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
