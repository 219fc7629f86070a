/*
 * Creates ship objects on every client through a buffered RPC and lets them be found again by
 * GUID. Ships are cloned under a "Ships" child, grouped into sub-roots named by the caller.
 * Callers create the ship first and then look it up by the GUID they supplied.
 */
using System.Linq;
using Vellatix;
using Vellatix.Photon;
using UnityEngine;

public class OnlineTasksShips : MonoBehaviour
{
	private PhotonView _photonView;
	private Transform _root;

	private void Awake()
	{
		_photonView = GetComponent<PhotonView>();
		// Every ship is placed under this root, so GetShip only searches ships created here.
		TransformUtils.RecreateChild(transform, ref _root, "Ships");
	}

	public Ship GetShip(string guid)
	{
		// Returns null if no ship with the GUID exists yet.
		return ClrUnityUtils.FirstOrDefault(_root.GetComponentsInChildren<Ship>(), s => s.shipGuid == guid);
	}

	public void CreateShip(ShipInfo shipInfo, int level, string guid, string rootName)
	{
		Hash hash = new Hash();
		hash.Set("shipInfo", shipInfo);
		hash.Set("shipGuid", guid);
		hash.Set("root", rootName);
		hash.Set("level", level);

		// Buffered, so clients joining later create the same ships with the same GUIDs.
		_photonView.RPC(OnCreateShip, PhotonTargets.AllBuffered, hash.ToString());
	}

	[RPC]
	private void OnCreateShip(string json)
	{
		Hash hash = Hash.FromString(json);
		ShipInfo shipInfo = hash.GetDBItem<ShipInfo>("shipInfo");
		string shipGuid = hash.GetString("shipGuid");
		string root = hash.GetString("root");
		int currentLevel = hash.GetInt32("level");

		// A sub-root is created the first time its name is used and reused after that.
		Transform targetRoot = _root.FindChild(root);
		if (targetRoot == null)
		{
			targetRoot = new GameObject(root).transform;
			targetRoot.parent = _root;
		}
		
		GameObject ship = shipInfo.GetShip().Clone();
		Ship shipController = ship.GetComponent<Ship>();
		shipController.shipGuid = shipGuid;
		shipController.transform.ResetPRS(targetRoot);

		ShipSkills shipSkills = shipController.GetComponent<ShipSkills>();
		shipSkills.shipLevel = currentLevel;
	}
}
