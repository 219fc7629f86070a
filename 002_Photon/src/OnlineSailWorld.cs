/*
 * Singleton world object that keeps the visible boundary circle matching the sail radius. It also
 * spreads stun effects to all clients. A coroutine waits for the sail controller to initialise and
 * then resizes the circle mesh whenever the radius drifts far enough. Stun requests are packed
 * into a Hash and sent as JSON by a buffered RPC. Each receiver turns the absolute end time into a
 * local duration.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix;
using Vellatix.Photon;
using UnityEngine;

public class OnlineSailWorld : MonoBehaviour
{
	public float deltaForRecreateMesh;
	private PhotonView _photonView;

	private static OnlineSailWorld _instance;

	public static OnlineSailWorld instance { get { return _instance; } }

	private void Awake()
	{
		// Only the instance that wins the singleton check sets up the fixed view ID 401.
		if (MonoBehaviourUtils.CheckInstance(this, ref _instance))
		{
			_photonView = GetComponent<PhotonView>();
			_photonView.viewID = 401;
		}
	}

	private void Start()
	{
		MonoBehaviourUtils.StartCoroutine(this, C_UpdateWorld);
	}

	private IEnumerator C_UpdateWorld()
	{
		SailController sail = SailController.instance;
		while (!sail.isInit)
			yield return 0;
		Circle circle = FindObjectOfType<Circle>();
		if (circle == null)
		{
			Debug.LogWarning("No Circle");
			yield break;
		}
		
		while (circle != null)
		{
			// Rebuilding only past deltaForRecreateMesh avoids making a new mesh every frame while
			// the radius shrinks smoothly.
			if (Mathf.Abs(sail.radius - circle.radius) > deltaForRecreateMesh)
			{
				circle.radius = sail.radius;
				circle.CreateMeshObject();
			}
			yield return 0;
		}
	}

	public void StartStunEffect(SailShip sailShip, float time)
	{
		Hash hash = new Hash();
		OnlineSailUtils.SetSailShip(sailShip, hash, "target");
		// The end time is stored as absolute network time, so each receiver works out the time
		// left from the shared clock.
		hash.Set("endTime", PhotonNetwork.time + time);
		_photonView.RPC(OnStunEffect, PhotonTargets.AllBuffered, hash.ToString());
	}

	[RPC]
	protected void OnStunEffect(string json, PhotonMessageInfo messageInfo)
	{
		Hash hash = Hash.FromString(json);
		SailShip target = OnlineSailUtils.GetSailShip(hash, "target");
		double endTime = hash.GetDouble("endTime", 0);

		if (target == null)
			return;
		// For example, endTime 105 received at network time 103 gives a 2-second stun. A late
		// buffered replay can give zero or a negative time.
		SailWorld.instance.StartStunEffect(target, (float)(endTime - PhotonNetwork.time));
	}
}
