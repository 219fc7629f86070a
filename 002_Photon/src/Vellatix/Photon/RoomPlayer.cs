/*
 * A player of a GameRoom, over its Photon player; a room's subclass of it adds the game's data.
 */
namespace Vellatix.Photon
{
	public class RoomPlayer
	{
		private readonly PhotonPlayer _photonPlayer;

		public RoomPlayer(PhotonPlayer photonPlayer)
		{
			_photonPlayer = photonPlayer;
		}

		public PhotonPlayer photonPlayer
		{
			get { return _photonPlayer; }
		}

		public bool isMaster
		{
			get { return _photonPlayer.isMasterClient; }
		}

		/// <summary>
		/// Called by the room when the player leaves it, before it is dropped from the room's players.
		/// </summary>
		public virtual void OnDisconnect()
		{
		}
	}
}
