/*
 * Base class for a room's game logic. One instance is cloned per joined room and registered as the
 * static instance and as a Photon message target; it keeps a map from Photon players to RoomPlayer
 * objects. GameNetwork calls RoomJoined after cloning and RoomLeft before destroying it; in
 * between, Photon callbacks add and remove players and are re-raised as static events. Subclasses
 * supply OnStartGame and OnFinishGame. They report progress back through OnGameStarted,
 * OnGameInited and OnGameFinished, which update the state flags and raise the game events.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Vellatix.Photon
{
    public abstract class GameRoom : MonoBehaviour
    {
        /// <summary>
        /// Fixed view id given to this object's PhotonView in Awake, so every client's copy of the
        /// room shares one id.
        /// </summary>
        public const int RoomPhotonViewId = 500;

        public static event Action roomPreLeft;

        public static event Action<RoomPlayer> roomPlayerConnected;
        public static event Action<RoomPlayer> roomPlayerDisconnected;
        public static event Action roomMasterChanged;
        public static event Action roomPropertiesChanged;
        public static event Action playerPropertiesChanged;

        public static event Action gameStarted;
        public static event Action gameInited;
        public static event Action gameFinished;

        private static GameRoom _instance;

        /// <summary>
        /// Keyed by PhotonPlayer and includes the local player; filled in RoomJoined and kept
        /// current by the connect/disconnect callbacks.
        /// </summary>
        private readonly Dictionary<global::PhotonPlayer, RoomPlayer> _players =
            new Dictionary<global::PhotonPlayer, RoomPlayer>(4);

        protected global::Room room;
        protected global::PhotonView photonView;
        private RoomPlayer _localPlayer;

        private bool _isGameStarted;
        /// <summary>
        /// -1 in either time field means not yet; ClearState sets both to -1.
        /// </summary>
        private double _gameInitTime;
        private double _gameFinishTime;
        private bool _gameInited;

        public static GameRoom instance
        {
            get { return _instance; }
        }

        public bool connected { get; private set; }

        public global::RoomInfo roomInfo
        {
            get { return room; }
        }

        public bool isMaster
        {
            get { return PhotonNetwork.isMasterClient; }
        }

        public IEnumerable<RoomPlayer> players
        {
            get { return _players.Select(p => p.Value); }
        }

        public int playersCount
        {
            get { return _players.Count; }
        }

        /// <summary>
        /// Reads room, so it is only valid between RoomJoined and RoomLeft.
        /// </summary>
        public int maxPlayersCount
        {
            get { return room.maxPlayers; }
        }

        public RoomPlayer localPlayer
        {
            get { return _localPlayer; }
        }

        public bool isGameStarted
        {
            get { return _isGameStarted; }
        }

        public bool isGameInited
        {
            get { return _gameInited; }
        }

        public double gameInitTime
        {
            get { return _gameInitTime; }
        }

        /// <summary>
        /// True once a finish time above zero has been recorded.
        /// </summary>
        public bool isGameFinished
        {
            get { return _gameFinishTime > 0; }
        }

        public double gameFinishTime
        {
            get { return _gameFinishTime; }
        }

        /// <summary>
        /// The prefab must carry a PhotonView; otherwise GetComponent returns null and the next
        /// line throws.
        /// </summary>
        private void Awake()
        {
            photonView = GetComponent<global::PhotonView>();
            photonView.viewID = RoomPhotonViewId;
        }

        /// <summary>
        /// Rebuilds the player map from Photon's local player plus otherPlayers, takes the local
        /// RoomPlayer from it and resets game state. It then claims the static instance unless
        /// another GameRoom holds it. connected turns true only after the OnRoomJoined hook, so
        /// subclasses see it false during their own setup.
        /// </summary>
        public void RoomJoined()
        {
            PhotonUtils.AddPhotonMessageTargets(gameObject);

            room = PhotonNetwork.room;
            // Cleared first because Dictionary.Add throws on a duplicate key.
            _players.Clear();

            _players.Add(PhotonNetwork.player, CreatePlayer(PhotonNetwork.player));
            
            foreach (var player in PhotonNetwork.otherPlayers)
            {
                _players.Add(player, CreatePlayer(player));
            }

            _localPlayer = _players.GetValue(PhotonNetwork.player);
            ClearState();

            if (_instance != null)
            {
                Debug.LogWarning("Some GameRoom already exists", _instance);
            }
            else
            {
                _instance = this;
            }

            OnRoomJoined();

            connected = true;
        }

        protected virtual void OnRoomJoined()
        {
        }

        /// <summary>
        /// Raises roomPreLeft first, while room, players and localPlayer are still readable. It
        /// then clears them, releases the static instance only if this object holds it, and calls
        /// OnRoomLeft before connected turns false.
        /// </summary>
        public void RoomLeft()
        {
            roomPreLeft.SafeInvoke();
            PhotonUtils.RemovePhotonMessageTargets(gameObject);

            room = null;
            _players.Clear();
            _localPlayer = null;
            ClearState();

            if (_instance != this)
            {
                Debug.LogWarning("Some GameRoom already exists", _instance);
            }
            else
            {
                _instance = null;
            }

            OnRoomLeft();

            connected = false;
        }

        protected virtual void OnRoomLeft()
        {
        }

        /// <summary>
        /// Called from both RoomJoined and RoomLeft; subclasses reset their own game state in
        /// OnClearState.
        /// </summary>
        private void ClearState()
        {
            _gameInitTime = -1;
            _gameFinishTime = -1;
            _isGameStarted = false;
            _gameInited = false;

            OnClearState();
        }

        protected virtual void OnClearState()
        {
        }


        /// <summary>
        /// Only the master client asks Photon to close a player's connection; on other clients the
        /// call does nothing.
        /// </summary>
        public void KickPlayer(RoomPlayer player)
        {
            if (isMaster)
            {
                PhotonNetwork.CloseConnection(player.photonPlayer);
            }
        }

        public RoomPlayer GetPlayer(global::PhotonPlayer photonPlayer)
        {
            return _players.GetValue(photonPlayer);
        }

        /// <summary>
        /// Called on the prefab by GameNetwork.CreateRoom, before any room exists. The subclass
        /// hook runs first and "RID" is set after, so the room type id replaces any value the hook
        /// gave that key.
        /// </summary>
        public ExitGames.Client.Photon.Hashtable GetDefaultRoomProperties()
        {
            var properties = new ExitGames.Client.Photon.Hashtable();
            OnGetDefaultRoomProperties(properties);

            properties.AddOrSet("RID", gameObject.GetAsset<GameRoomInfo>().roomTypeId);
            
            return properties;
        }

        protected virtual void OnGetDefaultRoomProperties(ExitGames.Client.Photon.Hashtable hashtable)
        {
        }

        /// <summary>
        /// Only the master may start. It closes the room to new joiners and hands off to
        /// OnStartGame; isGameStarted turns true only when the subclass later calls OnGameStarted.
        /// </summary>
        public void StartGame()
        {
            if (!_localPlayer.isMaster)
            {
                Debug.LogWarning("Local player is not master");
                return;
            }

            if (isGameStarted)
            {
                Debug.LogWarning("Game already started");
                return;
            }

            room.open = false;
            OnStartGame();
        }

        protected abstract void OnStartGame();

        protected void OnGameStarted()
        {
            _isGameStarted = true;
            gameStarted.SafeInvoke();
        }

        protected void OnGameInited(double time)
        {
            _gameInitTime = time;
            _gameInited = true;
            gameInited.SafeInvoke();
        }

        protected void OnGameFinished(double time)
        {
            _gameFinishTime = time;
            gameFinished.SafeInvoke();
        }

        /// <summary>
        /// Hands off to OnFinishGame; the subclass records the finish time through OnGameFinished.
        /// </summary>
        public void FinishGame()
        {
            if (!isGameFinished)
            {
                Debug.LogWarning("Game not finished");
            }

            OnFinishGame();
        }

        protected abstract void OnFinishGame();

        protected virtual void OnMasterClientSwitched()
        {
            roomMasterChanged.SafeInvoke();
        }

        protected virtual void OnPhotonCustomRoomPropertiesChanged()
        {
            roomPropertiesChanged.SafeInvoke();
        }
        
        protected virtual void OnPhotonPlayerPropertiesChanged()
        {
            playerPropertiesChanged.SafeInvoke();
        }

        /// <summary>
        /// Adds the arriving player through CreatePlayer, so a subclass's RoomPlayer type also
        /// applies to late joiners, then raises roomPlayerConnected.
        /// </summary>
        protected virtual void OnPhotonPlayerConnected(global::PhotonPlayer photonPlayer)
        {
            Debug.Log("OnPhotonPlayerConnected " + photonPlayer.name);
            if (!room.open)
            {
                Debug.LogError("Player connected when room closed");
            }

            var player = CreatePlayer(photonPlayer);
            _players.Add(photonPlayer, player);

            roomPlayerConnected.SafeInvoke(player);
        }

        /// <summary>
        /// Override to return a RoomPlayer subclass; used for the initial players in RoomJoined and
        /// for later arrivals.
        /// </summary>
        protected virtual RoomPlayer CreatePlayer(global::PhotonPlayer photonPlayer)
        {
            return new RoomPlayer(photonPlayer);
        }
        /// <summary>
        /// Ignores players not in the map. Otherwise it notifies the RoomPlayer, removes it, and
        /// only then passes it to listeners, so playersCount already excludes it.
        /// </summary>
        protected virtual void OnPhotonPlayerDisconnected(global::PhotonPlayer photonPlayer)
        {
            Debug.Log("OnPhotonPlayerDisconnected " + photonPlayer.name);
            var player = _players.GetValue(photonPlayer);
            if (player == null)
            {
                Debug.LogError("Unknown player disconnected");
                return;
            }

            player.OnDisconnect();
            _players.Remove(photonPlayer);

            roomPlayerDisconnected.SafeInvoke(player);
        }
    }
}
