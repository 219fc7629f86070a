/*
 * Photon helpers: the objects that get Photon's messages, the room kind of a room, and RPCs named
 * by the method itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Photon
{
	public static class PhotonUtils
	{
		/// <summary>
		/// Makes target the only object that gets Photon's messages.
		/// </summary>
		public static void SetPhotonMessageTargets(GameObject target)
		{
			PhotonNetwork.SendMonoMessageTargets = new HashSet<GameObject> { target };
		}

		public static void AddPhotonMessageTargets(GameObject target)
		{
			PhotonNetwork.SendMonoMessageTargets.Add(target);
		}

		public static void RemovePhotonMessageTargets(GameObject target)
		{
			PhotonNetwork.SendMonoMessageTargets.Remove(target);
		}

		/// <summary>
		/// The catalogue's room kind whose roomTypeId the room carries as "RID", or null.
		/// </summary>
		public static GameRoomInfo GetRoomInfo(Room room)
		{
			var roomTypeId = room.customProperties.GetValue("RID");
			return Assets.GetItems<GameRoomInfo>().FirstOrDefault(i => Equals(i.roomTypeId, roomTypeId));
		}

		/// <summary>
		/// Calls an RPC by the given method's name: photonView.RPC(OnSomething, PhotonTargets.All, ...).
		/// </summary>
		public static void RPC(this PhotonView photonView, Delegate method, PhotonTargets target, params object[] parameters)
		{
			photonView.RPC(method.Method.Name, target, parameters);
		}
	}
}
