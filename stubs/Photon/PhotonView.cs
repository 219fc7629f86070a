// Stand-in for Photon PUN: PhotonView and its RPCs, Photon.MonoBehaviour and the [RPC] attribute,
// with only what the game calls. An RPC runs on the local copy (the views of this process with its
// viewID) at once, as PUN runs it locally; a buffered one is kept in the room for players of this
// process who join later. Not Photon's code.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { AllBuffered }

[AttributeUsage(AttributeTargets.Method)]
public class RPCAttribute : Attribute
{
}

public class PhotonMessageInfo
{
    public PhotonPlayer sender { get; internal set; }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    public object[] instantiationData;

    /// <summary>
    /// The loopback's views are scene views, which belong to the master client.
    /// </summary>
    public bool isMine => PhotonNetwork.isMasterClient;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.AllBuffered && PhotonNetwork.room != null)
            PhotonNetwork.room.buffered.Add((viewID, methodName, parameters, PhotonNetwork.player));
        Execute(methodName, parameters, PhotonNetwork.player);
    }

    // Calls the method by name on the object's scripts; a last PhotonMessageInfo parameter gets the sender.
    internal void Execute(string methodName, object[] parameters, PhotonPlayer sender)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        bool found = false;
        foreach (var script in GetComponents<UnityEngine.MonoBehaviour>())
        {
            var method = script.GetType().GetMethods(flags).FirstOrDefault(m => m.Name == methodName);
            if (method == null) continue;
            found = true;
            var arguments = method.GetParameters().Length == parameters.Length ? parameters
                : parameters.Append(new PhotonMessageInfo { sender = sender }).ToArray();
            method.Invoke(script, arguments);
        }
        if (!found) Debug.LogError("PhotonView with ID " + viewID + ": no method " + methodName + " for the RPC");
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}
