// Stand-in for Photon PUN classic's types (the networking product is not available here): views, players, rooms,
// streams, enums and the Photon.MonoBehaviour / Photon.PunBehaviour bases, written from how the game calls them.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using ExitGames.Client.Photon;

public enum CloudRegionCode { eu, us, asia, jp, au, usw, none }

public enum DisconnectCause { ExceptionOnConnect, DisconnectByServerTimeout }

public enum PhotonLogLevel { ErrorsOnly }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public struct PhotonMessageInfo
{
}

public class TypedLobby
{
}

public class NetworkingPeer
{
    public CloudRegionCode CloudRegion { get; internal set; } = CloudRegionCode.none;
}

public class RoomOptions
{
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
}

public class RoomInfo
{
}

/// <summary>A room of the stand-in server (or the offline room). Players are kept in actor-number order.</summary>
public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int masterId;
    internal int lastActor;

    internal Room(string name, RoomOptions options)
    {
        Name = name;
        MaxPlayers = options.MaxPlayers;
        if (options.CustomRoomProperties != null)
        {
            foreach (KeyValuePair<object, object> pair in options.CustomRoomProperties)
            {
                CustomProperties[pair.Key] = pair.Value;
            }
        }
    }

    public string Name { get; internal set; }
    public bool IsOpen { get; set; } = true;
    /// <summary>0 means no limit.</summary>
    public int MaxPlayers { get; set; }
    public Hashtable CustomProperties { get; } = new Hashtable();

    internal bool HasSpace { get { return MaxPlayers == 0 || players.Count < MaxPlayers; } }
}

/// <summary>One instance per actor, so players compare by reference as in PUN.</summary>
public class PhotonPlayer
{
    internal readonly bool isLocal;

    internal PhotonPlayer(int id, string nickName, bool isLocal)
    {
        ID = id;
        NickName = nickName;
        this.isLocal = isLocal;
    }

    /// <summary>The actor number in the current room (1-based); -1 outside a room.</summary>
    public int ID { get; internal set; }
    public string NickName { get; set; }
    /// <summary>PUN's older name for NickName.</summary>
    public string name { get { return NickName; } }
    public Hashtable CustomProperties { get; } = new Hashtable();

    /// <summary>Updates the cached properties at once (a null value removes the key). With expected values the
    /// update is made only if every expected value matches.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        if (propertiesToSet == null)
        {
            return;
        }
        if (expectedValues != null)
        {
            foreach (KeyValuePair<object, object> pair in expectedValues)
            {
                if (!Equals(CustomProperties[pair.Key], pair.Value))
                {
                    return;
                }
            }
        }
        foreach (KeyValuePair<object, object> pair in propertiesToSet)
        {
            if (pair.Value == null)
            {
                CustomProperties.Remove(pair.Key);
            }
            else
            {
                CustomProperties[pair.Key] = pair.Value;
            }
        }
    }

    public override string ToString()
    {
        return "#" + ID.ToString("00") + " '" + NickName + "'";
    }
}

/// <summary>Holds what OnPhotonSerializeView writes; no remote client reads it here.</summary>
public class PhotonStream
{
    readonly List<object> data = new List<object>();
    int readIndex;

    public bool isWriting { get; }

    public void SendNext(object obj)
    {
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        return readIndex < data.Count ? data[readIndex++] : null;
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    int id;
    PhotonPlayer ownerPlayer;

    /// <summary>Views in a scene get an id when first asked; PhotonNetwork.Instantiate sets it before Awake.</summary>
    public int viewID
    {
        get
        {
            if (id == 0)
            {
                id = PhotonNetwork.NextViewId();
            }
            return id;
        }
        internal set { id = value; }
    }

    /// <summary>The player who instantiated it; null for scene views and scene objects.</summary>
    public PhotonPlayer owner { get { return ownerPlayer; } internal set { ownerPlayer = value; } }
    public bool isSceneView { get { return ownerPlayer == null; } }

    public bool isMine
    {
        get
        {
            return PhotonNetwork.offlineMode || (ownerPlayer == null ? PhotonNetwork.isMasterClient : ownerPlayer == PhotonNetwork.player);
        }
    }

    public static PhotonView Get(Component component)
    {
        return component.GetComponent<PhotonView>();
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.SendRpc(this, methodName, target, parameters ?? new object[0]);
    }

    /// <summary>Runs every [PunRPC] method of that name and argument count on this view's GameObject (disabled
    /// scripts included).</summary>
    internal void ExecuteRpc(string methodName, object[] args)
    {
        if (this == null)
        {
            return;
        }
        bool found = false;
        foreach (UnityEngine.MonoBehaviour script in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
        {
            HashSet<MethodInfo> seen = new HashSet<MethodInfo>();
            for (Type type = script.GetType(); type != null && type != typeof(UnityEngine.MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true) || !ArgumentsFit(method, args) || !seen.Add(method.GetBaseDefinition()))
                    {
                        continue;
                    }
                    found = true;
                    try
                    {
                        method.Invoke(script, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
        }
        if (!found)
        {
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute and taking " + args.Length + " arguments.");
        }
    }

    static bool ArgumentsFit(MethodInfo method, object[] args)
    {
        ParameterInfo[] parameters = method.GetParameters();
        if (parameters.Length != args.Length)
        {
            return false;
        }
        for (int i = 0; i < args.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i]))
            {
                return false;
            }
        }
        return true;
    }

    public override string ToString()
    {
        return "View (" + viewID + ") " + (this != null ? gameObject.name : "destroyed") + (isSceneView ? " (scene)" : " owner " + ownerPlayer);
    }
}

public class PhotonTransformView : MonoBehaviour
{
    /// <summary>Feeds the owner's speed to the remote copies' extrapolation; no remote copy exists here.</summary>
    public void SetSynchronizedValues(Vector3 speed, float turnSpeed)
    {
    }
}

public static class Extensions
{
    public static PhotonView GetPhotonView(this GameObject go)
    {
        return go.GetComponent<PhotonView>();
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }

    /// <summary>PUN's callbacks as public virtuals; the stand-in sends them by name to every script.</summary>
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectionFail(DisconnectCause cause) { }
        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
        public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient) { }
    }
}

namespace ExitGames.Client.Photon
{
    /// <summary>Photon's hashtable: reading a missing key gives null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                TryGetValue(key, out value);
                return value;
            }
            set { base[key] = value; }
        }
    }
}
