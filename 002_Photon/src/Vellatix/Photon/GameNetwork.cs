/*
 * Wraps Photon's connect, disconnect, join, create and leave requests behind guarded methods, and
 * passes Photon's callbacks on as static events. Each operation pairs a Check...Error method with
 * a silent Can... check and an action method. The Check...Error method returns a message, or null
 * when the operation is allowed. The action method logs any error through CheckError, starts an
 * AsyncFunc with the caller's callback, then issues the Photon call. That AsyncFunc is finished
 * with false at once if Photon refuses, or later by the matching Photon callback. On a joined room
 * it clones the room type's GameRoom prefab and hands control to it; on leaving or a failed join
 * it tears that GameRoom down.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Vellatix.Photon
{
    public class GameNetwork : MonoBehaviour
    {
        /// <summary>
        /// Static so listeners can subscribe without a reference to the instance; each is raised
        /// through SafeInvoke from the matching Photon callback below.
        /// </summary>
        public static event Action joinRoom;
        public static event Action leftRoom;
        public static event Action joinRoomFailed;

        public static event Action connectedPhoton;
        public static event Action disconnectedPhoton;

        public static event Action joinLobby;
        public static event Action leftLobby;

        public static event Action friendsUpdate;

        /// <summary>
        /// Passed by reference to CheckGlobalInstance in Awake.
        /// </summary>
        private static GameNetwork _instance;

        /// <summary>
        /// One AsyncFunc per operation. Its executed flag marks a request in flight, and the
        /// Check...Error methods test it to refuse overlapping requests, e.g. a second Connect
        /// while the first still waits for OnConnectedToPhoton.
        /// </summary>
        private AsyncFunc<bool> _connectAsync;
        private AsyncFunc<bool> _disconnectAsync;
        private AsyncFunc<bool> _joinRoomAsync;
        private AsyncFunc<bool> _createRoomAsync;
        private AsyncFunc<bool> _leftRoomAsync;

        /// <summary>
        /// Given to ConnectUsingSettings as the game version.
        /// </summary>
        [SerializeField]
        private string _appVersion = "1.0";
        /// <summary>
        /// Copied into PhotonNetwork.sendRate and sendRateOnSerialize in Start; both default to 4
        /// per second.
        /// </summary>
        [SerializeField]
        private int _sendRate = 4;
        [SerializeField]
        private int _sendRateOnSerialize = 4;

        /// <summary>
        /// When true, Start connects at once and only logs the outcome.
        /// </summary>
        [SerializeField]
        private bool _connectToPhotonOnStart = true;

        public static GameNetwork instance
        {
            get { return _instance; }
        }

        public string userName
        {
            get { return PhotonNetwork.playerName; }
            set { PhotonNetwork.playerName = value; }
        }

        public bool inRoom
        {
            get { return PhotonNetwork.inRoom; }
        }

        public bool inLobby
        {
            get { return PhotonNetwork.insideLobby; }
        }
     
        public bool photonConnected
        {
            get { return PhotonNetwork.connected; }
        }

        public bool photonConnectedAndReady
        {
            get { return PhotonNetwork.connectedAndReady; }
        }

        public bool photonConnecting
        {
            get { return PhotonNetwork.connectionState == global::ConnectionState.Connecting; }
        }

        public bool photonDisconnecting
        {
            get { return PhotonNetwork.connectionState == global::ConnectionState.Disconnecting; }
        }

        /// <summary>
        /// The AsyncFunc objects are created here, before Start and before any Photon callback, so
        /// every method below may use them. FallbackSendAckThread runs only when
        /// CheckGlobalInstance returns true.
        /// </summary>
        private void Awake()
        {
            if (this.CheckGlobalInstance(ref _instance))
            {
                PhotonHandler.FallbackSendAckThread();
            }

            _connectAsync = new AsyncFunc<bool>();
            _disconnectAsync = new AsyncFunc<bool>();
            _joinRoomAsync = new AsyncFunc<bool>();
            _createRoomAsync = new AsyncFunc<bool>();
            _leftRoomAsync = new AsyncFunc<bool>();
        }

        private void Start()
        {
            // Makes this GameObject a target of Photon messages, which is how the On... handlers
            // below are reached.
            PhotonUtils.SetPhotonMessageTargets(gameObject);
            PhotonNetwork.sendRate = _sendRate;
            PhotonNetwork.sendRateOnSerialize = _sendRateOnSerialize;

            if (_connectToPhotonOnStart)
                Connect(r => Debug.Log("Connected to photon on start: " + r));
        }

        /// <summary>
        /// Returns null when a connect may start, else the first blocking reason. The local
        /// AsyncFunc checks come first, so a request this class issued is reported even before
        /// Photon's own state changes.
        /// </summary>
        public string CheckConnectError()
        {
            if (_connectAsync.executed)
                return "Can't connect: connecting";

            if (_disconnectAsync.executed)
                return "Can't connect: disconnecting";

            if (photonConnected)
                return "Can't connect: already connected";

            if (photonConnecting)
                return "Can't connect: photon connecting";

            if (photonDisconnecting)
                return "Can't connect: photon disconnecting";

            return null;
        }

        /// <summary>
        /// Silent form of the check, for enabling UI; Connect repeats the same check with logging.
        /// </summary>
        public bool CanConnect()
        {
            return CheckError(debug: false, getError: CheckConnectError);
        }

        /// <summary>
        /// True from Connect until the connect AsyncFunc is finished, or while Photon itself
        /// reports Connecting.
        /// </summary>
        public bool Connecting()
        {
            return _connectAsync.executed || photonConnecting;
        }

        /// <summary>
        /// Returns false only when the precondition check fails, and then the callback is never
        /// called. Otherwise it returns true even if ConnectUsingSettings refuses; in that case the
        /// callback gets false at once. A true result arrives later through OnConnectedToPhoton.
        /// </summary>
        public bool Connect(Action<bool> callback)
        {
            if (!CheckError(debug: true, getError: CheckConnectError))
                return false;

            // Started before the Photon call because the failure branch below finishes this same
            // AsyncFunc.
            _connectAsync.Start(callback);

            if (!PhotonNetwork.ConnectUsingSettings(_appVersion))
            {
                _connectAsync.Finish(false);
            }

            return true;
        }

        /// <summary>
        /// Mirror of CheckConnectError; here being already disconnected is the blocking case.
        /// </summary>
        public string CheckDisconnectError()
        {
            if (_connectAsync.executed)
                return "Can't disconnect: connecting";

            if (_disconnectAsync.executed)
                return "Can't disconnect: disconnecting";

            if (!photonConnected)
                return "Can't disconnect: already disconnected";

            if (photonConnecting)
                return "Can't disconnect: photon connecting";

            if (photonDisconnecting)
                return "Can't disconnect: photon disconnecting";

            return null;
        }

        public bool CanDisconnect()
        {
            return CheckError(debug: false, getError: CheckDisconnectError);
        }

        public bool Disconnecting()
        {
            return _disconnectAsync.executed || photonDisconnecting;
        }

        /// <summary>
        /// The callback is finished with true only in OnDisconnectedFromPhoton.
        /// </summary>
        public bool Disconnect(Action<bool> callback)
        {
            if (!CheckError(debug: true, getError: CheckDisconnectError))
                return false;

            _disconnectAsync.Start(callback);

            PhotonNetwork.Disconnect();

            return true;
        }

        /// <summary>
        /// Rooms known from the lobby; pass one to CanJoinRoom or JoinRoom(RoomInfo).
        /// </summary>
        public IEnumerable<RoomInfo> GetFindedRooms()
        {
            return PhotonNetwork.GetRoomList();
        }

        /// <summary>
        /// Joining needs: in the lobby, not already in a room, connected and ready, with no join,
        /// create or leave pending. The last message appends Photon's detailed PeerState.
        /// </summary>
        public string CheckJoinRoomError()
        {
            if (_joinRoomAsync.executed)
                return "Can't join room: room joining";

            if (_createRoomAsync.executed)
                return "Can't join room: room creating";

            if (_leftRoomAsync.executed)
                return "Can't join room: leaving room";

            if (!inLobby)
                return "Can't join room: you not in lobby";

            if (inRoom)
                return "Can't join room: you already in room";

            if (!photonConnected)
                return "Can't join room: you not connected";

            if (!photonConnectedAndReady)
                return "Can't join room: " + PhotonNetwork.connectionStateDetailed;

            return null;
        }

        /// <summary>
        /// The room-specific check runs first. A closed or full room is refused, e.g. playerCount 4
        /// with maxPlayers 4. Only then do the general join checks run.
        /// </summary>
        public string CheckJoinRoomError(RoomInfo roomInfo)
        {
            if (!roomInfo.open || roomInfo.playerCount >= roomInfo.maxPlayers)
                return "Can't join room: room is closed";

            return CheckJoinRoomError();
        }

        public bool CanJoinRoom()
        {
            return CheckError(debug: false, getError: CheckJoinRoomError);
        }

        public bool CanJoinRoom(RoomInfo roomInfo)
        {
            return CheckError(debug: false, getError: () => CheckJoinRoomError(roomInfo));
        }

        /// <summary>
        /// Also true while Photon reports PeerState.Joining. CreatingRoom uses the same test, so
        /// during a create both return true.
        /// </summary>
        public bool JoiningRoom()
        {
            return _joinRoomAsync.executed || PhotonNetwork.connectionStateDetailed == global::PeerState.Joining;
        }

        /// <summary>
        /// Joins by the room's name after the open/full check. If Photon refuses the request, the
        /// callback gets false at once.
        /// </summary>
        public bool JoinRoom(RoomInfo roomInfo, Action<bool> callback)
        {
            if (!CheckError(debug: true, getError: () => CheckJoinRoomError(roomInfo)))
                return false;

            _joinRoomAsync.Start(callback);

            if (!PhotonNetwork.JoinRoom(roomInfo.name))
            {
                _joinRoomAsync.Finish(false);
            }

            return true;
        }

        /// <summary>
        /// Joins by name without the open/full check. If Photon refuses the request, the callback
        /// gets false at once and the method still returns true.
        /// </summary>
        public bool JoinRoom(string roomName, Action<bool> callback)
        {
            if (!CheckError(debug: true, getError: CheckJoinRoomError))
                return false;

            _joinRoomAsync.Start(callback);

            if (!PhotonNetwork.JoinRoom(roomName))
            {
                _joinRoomAsync.Finish(false);
            }
            
            return true;
        }

        /// <summary>
        /// Same preconditions and order as CheckJoinRoomError.
        /// </summary>
        public string CheckCreateRoomError()
        {
            if (_joinRoomAsync.executed)
                return "Can't create room: room joining";

            if (_createRoomAsync.executed)
                return "Can't create room: room creating";

            if (_leftRoomAsync.executed)
                return "Can't create room: leaving room";

            if (!inLobby)
                return "Can't create room: you not in lobby";

            if (inRoom)
                return "Can't create room: you already in room";

            if (!photonConnected)
                return "Can't create room: you not connected";

            if (!photonConnectedAndReady)
                return "Can't create room: " + PhotonNetwork.connectionStateDetailed;

            return null;
        }

        public bool CanCreateRoom()
        {
            return CheckError(debug: false, getError: CheckCreateRoomError);
        }

        public bool CreatingRoom()
        {
            return _createRoomAsync.executed || PhotonNetwork.connectionStateDetailed == global::PeerState.Joining;
        }

        /// <summary>
        /// Builds a unique name as "Room &lt;playerName&gt; &lt;new Guid&gt;", so two rooms from
        /// the same player never collide.
        /// </summary>
        public bool CreateRoom(GameRoomInfo item, bool isVisible, bool isOpen, Action<bool> callback)
        {
            var roomName = "Room " + PhotonNetwork.playerName + " " + Guid.NewGuid();
            return CreateRoom(item, roomName, isVisible, isOpen, callback);
        }

        /// <summary>
        /// Loads the room type's GameRoom prefab and asks it for default properties. It then
        /// creates the room with them, listing every key for the lobby so clients can read them
        /// from RoomInfo before joining.
        /// </summary>
        public bool CreateRoom(GameRoomInfo item, string roomName, bool isVisible, bool isOpen, Action<bool> callback)
        {
            if (!CheckError(debug: true, getError: CheckCreateRoomError))
                return false;

            _createRoomAsync.Start(callback);

            var roomPrefab = item.Load<GameRoom>("prefab");

            // Always carries the "RID" key set last in GameRoom.GetDefaultRoomProperties.
            var roomProperties = roomPrefab.GetDefaultRoomProperties();
            var roomOptions = new RoomOptions
            {
                customRoomProperties = roomProperties,
                customRoomPropertiesForLobby = roomProperties.Keys.Cast<string>().ToArray(),
                maxPlayers = item.maxPlayers,
                isVisible = isVisible,
                isOpen = isOpen,
            };
            // Keys are cast to string for the lobby list, so every key a prefab adds must be a
            // string or Cast throws.
            var success = PhotonNetwork.CreateRoom(
                roomName, isVisible, isOpen, item.maxPlayers, 
                roomProperties, roomProperties.Keys.Cast<string>().ToArray());

            // A refused request finishes the callback with false now; success is reported in
            // OnCreatedRoom.
            if (!success)
            {
                _createRoomAsync.Finish(false);
            }

            return true;
        }

        /// <summary>
        /// Leaving needs only a room and no pending operation; connection and lobby state are not
        /// checked.
        /// </summary>
        public string CheckLeaveRoomError()
        {
            if (_joinRoomAsync.executed)
                return "Can't leave room: room joining";

            if (_createRoomAsync.executed)
                return "Can't leave room: room creating";

            if (_leftRoomAsync.executed)
                return "Can't leave room: leaving room";

            if (!inRoom)
                return "Can't leave room: you already not in room";

            return null;
        }

        public bool CanLeaveRoom()
        {
            return CheckError(debug: false, getError: CheckLeaveRoomError);
        }

        public bool LeavingRoom()
        {
            return _leftRoomAsync.executed || PhotonNetwork.connectionStateDetailed == global::PeerState.Leaving;
        }

        /// <summary>
        /// Finished with true in OnLeftRoom, which also destroys the GameRoom.
        /// </summary>
        public bool LeaveRoom(Action<bool> callback)
        {
            if (!CheckError(debug: true, getError: CheckLeaveRoomError))
                return false;

            _leftRoomAsync.Start(callback);

            if (!PhotonNetwork.LeaveRoom())
            {
                _leftRoomAsync.Finish(false);
            }

            return true;
        }

        /// <summary>
        /// Photon calls the handlers from here on by name. Each finishes its pending AsyncFunc, if
        /// one was started, and raises the matching static event.
        /// </summary>
        void OnJoinedLobby()
        {
            Debug.Log("OnJoinedLobby");
            joinLobby.SafeInvoke();
        }

        void OnLeftLobby()
        {
            Debug.Log("OnLeftLobby");
            leftLobby.SafeInvoke();
        }

        /// <summary>
        /// Only finishes the create callback; the GameRoom itself is built in OnJoinedRoom, which
        /// Photon also calls for the room's creator.
        /// </summary>
        void OnCreatedRoom()
        {
            Debug.Log("OnCreatedRoom");
            if (_createRoomAsync.executed)
            {
                _createRoomAsync.Finish(true);
            }
        }

        /// <summary>
        /// Resolves the room type, clones its GameRoom prefab and calls RoomJoined before finishing
        /// the join callback, so callbacks and joinRoom listeners already see GameRoom.instance
        /// set. An unknown room type makes it leave again.
        /// </summary>
        void OnJoinedRoom()
        {
            Debug.Log("OnJoinedRoom");
            var gameRoomInfo = PhotonUtils.GetRoomInfo(PhotonNetwork.room);
            if (gameRoomInfo == null)
            {
                Debug.LogError("Unknown GameRoomInfo");
                // The join has failed, and it is finished first so that the leave is allowed.
                if (_joinRoomAsync.executed)
                {
                    _joinRoomAsync.Finish(false);
                }

                // No caller waits on this leave, so no callback is given.
                LeaveRoom(null);
                return;
            }

            if (GameRoom.instance != null)
            {
                Debug.LogError("Some GameRoom already exists " + GameRoom.instance, GameRoom.instance);
                return;
            }

            var roomPrefab = gameRoomInfo.Load<GameRoom>("Prefab");

            var gameRoom = roomPrefab.Clone();
            gameRoom.transform.ResetPRS(transform);

            gameRoom.RoomJoined();

            if (_joinRoomAsync.executed)
            {
                _joinRoomAsync.Finish(true);
            }

            joinRoom.SafeInvoke();
        }

        /// <summary>
        /// Destroys any GameRoom present, calling RoomLeft first so its message registration and
        /// static instance are released. joinRoomFailed fires whether or not this class started the
        /// join.
        /// </summary>
        void OnPhotonJoinRoomFailed()
        {
            Debug.Log("OnPhotonJoinRoomFailed");

            var gameRoom = GameRoom.instance;
            if (gameRoom != null)
            {
                gameRoom.RoomLeft();
                GameObject.Destroy(gameRoom.gameObject);
            }

            if (_joinRoomAsync.executed)
            {
                _joinRoomAsync.Finish(false);
            }

            joinRoomFailed.SafeInvoke();
        }

        /// <summary>
        /// Same teardown as a failed join, then finishes a requested leave with true.
        /// </summary>
        void OnLeftRoom()
        {
            Debug.Log("OnLeftRoom");

            var gameRoom = GameRoom.instance;
            if (gameRoom != null)
            {
                gameRoom.RoomLeft();
                GameObject.Destroy(gameRoom.gameObject);
            }

            if (_leftRoomAsync.executed)
            {
                _leftRoomAsync.Finish(true);
            }

            leftRoom.SafeInvoke();
        }

        void OnConnectedToPhoton()
        {
            Debug.Log("OnConnectedToPhoton");

            if (_connectAsync.executed)
            {
                _connectAsync.Finish(true);
            }

            connectedPhoton.SafeInvoke();
        }

        /// <summary>
        /// A failed connect raises disconnectedPhoton, the same event as a real disconnect.
        /// </summary>
        void OnFailedToConnectToPhoton()
        {
            Debug.Log("OnFailedToConnectToPhoton");

            if (_connectAsync.executed)
            {
                _connectAsync.Finish(false);
            }

            disconnectedPhoton.SafeInvoke();
        }

        /// <summary>
        /// Finishes only a disconnect this class requested; an unrequested drop still raises
        /// disconnectedPhoton.
        /// </summary>
        void OnDisconnectedFromPhoton()
        {
            Debug.Log("OnDisconnectedFromPhoton");

            if (_disconnectAsync.executed)
            {
                _disconnectAsync.Finish(true);
            }

            disconnectedPhoton.SafeInvoke();
        }

        /// <summary>
        /// Only logged; no AsyncFunc is finished here.
        /// </summary>
        void OnConnectionFail()
        {
            Debug.Log("OnConnectionFail");
        }

        void OnReceivedRoomListUpdate()
        {
            Debug.Log("OnReceivedRoomListUpdate");
        }

        void OnConnectedToMaster()
        {
            Debug.Log("OnConnectedToMaster");
        }

        void OnCustomAuthenticationFailed()
        {
            Debug.Log("OnCustomAuthenticationFailed");
        }

        void OnUpdatedFriendList()
        {
            friendsUpdate.SafeInvoke();
        }

        /// <summary>
        /// Turns a Check...Error delegate into a bool: null or empty means allowed. With debug true
        /// a refusal is logged as an error, and getError is evaluated again for that log.
        /// </summary>
        public static bool CheckError(bool debug, Func<string> getError)
        {
            var error = getError();
            if (string.IsNullOrEmpty(error))
                return true;

            if (debug)
            {
                Debug.LogError(getError());
            }

            return false;
        }
    }
}
