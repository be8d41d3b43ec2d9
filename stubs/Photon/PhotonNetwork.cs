// Stand-in for Photon PUN classic's PhotonNetwork (the networking product is not available here): one in-process
// "server" (rooms and remote players held in statics, emptied by Host.Reset), PUN's offline mode, and PUN's callbacks
// sent by name to every script. Other clients exist only through the Host* helpers below (tests and the start).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
    enum State { Disconnected, Connecting, Connected }

    const string RegionPrefsKey = "PUNCloudBestRegion";
    const CloudRegionCode DefaultRegion = CloudRegionCode.eu;

    static State state;
    static bool offline;
    static bool failNextConnect;
    static Room currentRoom;
    static List<Room> serverRooms;
    static List<Action> pending;
    static int lastViewId;
    static PhotonMono mono;

    public static float BackgroundTimeout;
    public static PhotonLogLevel logLevel;
    public static bool automaticallySyncScene { get; set; }
    /// <summary>Internal in PUN; public here because the game is a separate assembly.</summary>
    public static NetworkingPeer networkingPeer { get; private set; }
    public static PhotonPlayer player { get; private set; }

    static PhotonNetwork()
    {
        HostReset();
    }

    static void HostReset()
    {
        state = State.Disconnected;
        offline = false;
        failNextConnect = false;
        currentRoom = null;
        serverRooms = new List<Room>();
        pending = new List<Action>();
        lastViewId = 0;
        mono = null;
        BackgroundTimeout = 60f;
        logLevel = PhotonLogLevel.ErrorsOnly;
        automaticallySyncScene = false;
        networkingPeer = new NetworkingPeer();
        player = new PhotonPlayer(-1, string.Empty, true);
    }

    // ---------------------------------------------------------------- state

    /// <summary>Turning it on needs a disconnected client; turning it off leaves the offline room.</summary>
    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            if (value == offline)
            {
                return;
            }
            if (value && state != State.Disconnected)
            {
                Debug.LogError("Can't start OFFLINE mode while connected!");
                return;
            }
            offline = value;
            if (!value)
            {
                currentRoom = null;
                player.ID = -1;
            }
        }
    }

    public static bool connected { get { return offline || state == State.Connected; } }
    public static bool inRoom { get { return currentRoom != null; } }
    public static bool insideLobby { get { return !offline && state == State.Connected && currentRoom == null; } }
    public static bool isMasterClient { get { return offline || (currentRoom != null && currentRoom.masterId == player.ID); } }
    public static PhotonPlayer masterClient { get { return offline ? player : currentRoom == null ? null : currentRoom.players.Find(p => p.ID == currentRoom.masterId); } }
    public static Room room { get { return currentRoom; } }
    /// <summary>The room's players in actor order; outside a room only the local player.</summary>
    public static PhotonPlayer[] playerList { get { return currentRoom == null ? new[] { player } : currentRoom.players.ToArray(); } }
    public static string playerName { get { return player.NickName; } set { player.NickName = value; } }

    public static int countOfRooms { get { return OnServer ? serverRooms.Count : 0; } }

    public static int countOfPlayers
    {
        get
        {
            if (!OnServer)
            {
                return 0;
            }
            int count = 1;
            foreach (Room r in serverRooms)
            {
                count += r.players.FindAll(p => !p.isLocal).Count;
            }
            return count;
        }
    }

    /// <summary>The server is in this process.</summary>
    public static int GetPing()
    {
        return 0;
    }

    static bool OnServer { get { return !offline && state == State.Connected; } }

    // ---------------------------------------------------------------- connection

    /// <summary>Stores the region that the next ConnectToBestCloudServer uses.</summary>
    public static bool OverrideBestCloudServer(CloudRegionCode region)
    {
        PlayerPrefs.SetString(RegionPrefsKey, region.ToString());
        return true;
    }

    /// <summary>Connects to the stand-in server on the next frame, in the region kept in PlayerPrefs (else the
    /// default, eu, which is then kept there as PUN keeps its best-ping result).</summary>
    public static bool ConnectToBestCloudServer(string gameVersion)
    {
        if (offline || state != State.Disconnected)
        {
            Debug.LogWarning("ConnectToBestCloudServer() failed. Can only connect while disconnected and not offline.");
            return false;
        }
        state = State.Connecting;
        Later(() =>
        {
            if (failNextConnect)
            {
                failNextConnect = false;
                state = State.Disconnected;
                Host.Broadcast("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
                return;
            }
            CloudRegionCode region;
            if (!Enum.TryParse(PlayerPrefs.GetString(RegionPrefsKey), out region) || region == CloudRegionCode.none)
            {
                region = DefaultRegion;
                PlayerPrefs.SetString(RegionPrefsKey, region.ToString());
            }
            networkingPeer.CloudRegion = region;
            state = State.Connected;
        });
        return true;
    }

    /// <summary>Offline: clears offlineMode and drops the offline room. Online: leaves the room and the server,
    /// dropping answers not yet delivered. No callback is sent (the game has no OnDisconnectedFromPhoton).</summary>
    public static void Disconnect()
    {
        if (offline)
        {
            offline = false;
            currentRoom = null;
            player.ID = -1;
            return;
        }
        LeaveServerRoom();
        pending.Clear();
        state = State.Disconnected;
    }

    // ---------------------------------------------------------------- rooms

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        RoomOptions options = roomOptions ?? new RoomOptions();
        if (offline)
        {
            return EnterOfflineRoom(roomName, options, true);
        }
        if (!ReadyForRoomOperation("CreateRoom"))
        {
            return false;
        }
        Later(() =>
        {
            if (roomName != null && FindServerRoom(roomName) != null)
            {
                Host.Broadcast("OnPhotonCreateRoomFailed", (object)new object[] { (short)32766, "A game with the specified id already exist." });
                return;
            }
            Room created = new Room(roomName ?? Guid.NewGuid().ToString(), options);
            serverRooms.Add(created);
            Enter(created);
            Host.Broadcast("OnCreatedRoom");
            Host.Broadcast("OnJoinedRoom");
        });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (offline)
        {
            return EnterOfflineRoom(roomName, new RoomOptions(), false);
        }
        if (!ReadyForRoomOperation("JoinRoom"))
        {
            return false;
        }
        Later(() =>
        {
            Room target = FindServerRoom(roomName);
            string refusal = target == null ? "Game does not exist" : !target.IsOpen ? "Game closed" : !target.HasSpace ? "Game full" : null;
            if (refusal != null)
            {
                short code = (short)(target == null ? 32758 : !target.IsOpen ? 32764 : 32765);
                Host.Broadcast("OnPhotonJoinRoomFailed", (object)new object[] { code, refusal });
                return;
            }
            Enter(target);
            Host.Broadcast("OnJoinedRoom");
        });
        return true;
    }

    /// <summary>Joins the first open room with space (in creation order).</summary>
    public static bool JoinRandomRoom()
    {
        if (offline)
        {
            return EnterOfflineRoom(null, new RoomOptions(), false);
        }
        if (!ReadyForRoomOperation("JoinRandomRoom"))
        {
            return false;
        }
        Later(() =>
        {
            Room target = serverRooms.Find(r => r.IsOpen && r.HasSpace);
            if (target == null)
            {
                Host.Broadcast("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" });
                return;
            }
            Enter(target);
            Host.Broadcast("OnJoinedRoom");
        });
        return true;
    }

    /// <summary>Offline: leaves at once and answers OnLeftRoom at once. Online: leaves at once, OnLeftRoom next frame.</summary>
    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (currentRoom == null)
        {
            Debug.LogWarning("PhotonNetwork.LeaveRoom() called while not in a room.");
            return false;
        }
        if (offline)
        {
            currentRoom = null;
            player.ID = -1;
            Host.Broadcast("OnLeftRoom");
            return true;
        }
        LeaveServerRoom();
        Later(() => Host.Broadcast("OnLeftRoom"));
        return true;
    }

    static bool ReadyForRoomOperation(string operation)
    {
        if (state != State.Connected || currentRoom != null)
        {
            Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations.");
            return false;
        }
        return true;
    }

    static bool EnterOfflineRoom(string roomName, RoomOptions options, bool created)
    {
        if (currentRoom != null)
        {
            Debug.LogError("In offline mode you still have to leave a room to enter another.");
            return false;
        }
        Enter(new Room(roomName ?? "offline room", options));
        if (created)
        {
            Host.Broadcast("OnCreatedRoom");
        }
        Host.Broadcast("OnJoinedRoom");
        return true;
    }

    static void Enter(Room target)
    {
        player.ID = ++target.lastActor;
        target.players.Add(player);
        if (target.players.Count == 1)
        {
            target.masterId = player.ID;
        }
        currentRoom = target;
    }

    static Room FindServerRoom(string roomName)
    {
        return serverRooms.Find(r => r.Name == roomName);
    }

    /// <summary>Takes the local player out of its server room; the server picks a new master for the others.</summary>
    static void LeaveServerRoom()
    {
        if (currentRoom == null)
        {
            return;
        }
        RemoveFromRoom(currentRoom, player);
        currentRoom = null;
        player.ID = -1;
    }

    static void RemoveFromRoom(Room r, PhotonPlayer leaving)
    {
        r.players.Remove(leaving);
        if (r.players.Count == 0)
        {
            serverRooms.Remove(r);
        }
        else if (r.masterId == leaving.ID)
        {
            r.masterId = r.players[0].ID;
        }
    }

    // ---------------------------------------------------------------- objects and RPCs

    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    /// <summary>Copies the prefab registered under that name, owned by the local player (owner set before Awake).</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
    {
        return NetworkInstantiate(prefabName, position, rotation, player);
    }

    /// <summary>Master client only: a scene-owned copy, which stays the master's to control.</summary>
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!isMasterClient)
        {
            Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
            return null;
        }
        return NetworkInstantiate(prefabName, position, rotation, null);
    }

    static GameObject NetworkInstantiate(string prefabName, Vector3 position, Quaternion rotation, PhotonPlayer owner)
    {
        if (currentRoom == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
            return null;
        }
        GameObject prefab = Host.FindPrefab(prefabName);
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". No prefab is registered under that name.");
            return null;
        }
        return UnityEngine.Object.Instantiate(prefab, position, rotation, copy =>
        {
            foreach (PhotonView view in copy.GetComponentsInChildren<PhotonView>(true))
            {
                view.owner = owner;
                view.viewID = NextViewId();
            }
        });
    }

    internal static int NextViewId()
    {
        return ++lastViewId;
    }

    /// <summary>Owner or master only (anyone when not in a room); the object goes at the end of the frame.</summary>
    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null)
        {
            return;
        }
        PhotonView view = targetGo.GetComponent<PhotonView>();
        if (view == null)
        {
            Debug.LogError("Failed to 'network-remove' GameObject because it has no PhotonView: " + targetGo.name);
            return;
        }
        if (currentRoom != null && !view.isMine && !isMasterClient)
        {
            Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor master client: " + view);
            return;
        }
        UnityEngine.Object.Destroy(targetGo);
    }

    /// <summary>Buffered RPCs reach only late joiners, and no other client runs here: only the permission is checked.</summary>
    public static void RemoveRPCs(PhotonPlayer targetPlayer)
    {
        if (!isMasterClient && targetPlayer != player)
        {
            Debug.LogError("Error; Only the MasterClient can call RemoveRPCs for other players.");
        }
    }

    /// <summary>All* run on the local copy (online *ViaServer ones when the server echoes, next frame);
    /// MasterClient runs here when we are master; Others* reach no local object.</summary>
    internal static void SendRpc(PhotonView view, string methodName, PhotonTargets target, object[] args)
    {
        if (!connected)
        {
            Debug.LogError("Could not execute RPC " + methodName + ". Client is not connected.");
            return;
        }
        switch (target)
        {
            case PhotonTargets.All:
            case PhotonTargets.AllBuffered:
                view.ExecuteRpc(methodName, args);
                break;
            case PhotonTargets.MasterClient:
                if (isMasterClient)
                {
                    view.ExecuteRpc(methodName, args);
                }
                break;
            case PhotonTargets.AllViaServer:
            case PhotonTargets.AllBufferedViaServer:
                if (offline)
                {
                    view.ExecuteRpc(methodName, args);
                }
                else
                {
                    Room sentIn = currentRoom;
                    Later(() =>
                    {
                        if (currentRoom == sentIn)
                        {
                            view.ExecuteRpc(methodName, args);
                        }
                    });
                }
                break;
        }
    }

    // ---------------------------------------------------------------- answers delivered on a later frame

    static void Later(Action answer)
    {
        if (mono == null)
        {
            GameObject go = new GameObject("PhotonMono");
            UnityEngine.Object.DontDestroyOnLoad(go);
            mono = go.AddComponent<PhotonMono>();
        }
        pending.Add(answer);
    }

    internal static void DeliverPending()
    {
        int count = pending.Count;
        while (count-- > 0 && pending.Count > 0)
        {
            Action answer = pending[0];
            pending.RemoveAt(0);
            answer();
        }
    }

    // ---------------------------------------------------------------- host helpers (tests and the start)

    /// <summary>Stand-in helper: a remote client joins. With no room name it joins the local player's room
    /// (OnPhotonPlayerConnected is sent at once); with a name it joins that server room, which is made (open,
    /// 4 players, this player master) if missing. Returns null when the room is closed or full.</summary>
    public static PhotonPlayer HostAddPlayer(string nickName, string roomName = null)
    {
        Room target = roomName == null ? currentRoom : (currentRoom != null && currentRoom.Name == roomName ? currentRoom : FindServerRoom(roomName));
        if (roomName == null && (target == null || offline))
        {
            throw new InvalidOperationException("HostAddPlayer without a room name needs the local player in an online room.");
        }
        if (target == null)
        {
            target = new Room(roomName, new RoomOptions { MaxPlayers = 4 });
            serverRooms.Add(target);
        }
        if (!target.IsOpen || !target.HasSpace)
        {
            return null;
        }
        PhotonPlayer joined = new PhotonPlayer(++target.lastActor, nickName, false);
        target.players.Add(joined);
        if (target.players.Count == 1)
        {
            target.masterId = joined.ID;
        }
        if (target == currentRoom)
        {
            Host.Broadcast("OnPhotonPlayerConnected", joined);
        }
        return joined;
    }

    /// <summary>Stand-in helper: a remote player's PhotonNetwork.Instantiate reaches this client (the local copy,
    /// owned by that player, owner set before Awake).</summary>
    public static GameObject HostInstantiate(PhotonPlayer remote, string prefabName, Vector3 position, Quaternion rotation)
    {
        return NetworkInstantiate(prefabName, position, rotation, remote);
    }

    /// <summary>Stand-in helper: a remote client leaves its room (OnPhotonPlayerDisconnected, then
    /// OnMasterClientSwitched if it was master, when it is the local player's room).</summary>
    public static void HostRemovePlayer(PhotonPlayer remote)
    {
        Room r = remote.isLocal ? null : serverRooms.Find(x => x.players.Contains(remote));
        if (r == null)
        {
            throw new InvalidOperationException("HostRemovePlayer needs a remote player that is in a room.");
        }
        bool wasMaster = r.masterId == remote.ID;
        RemoveFromRoom(r, remote);
        if (r == currentRoom)
        {
            Host.Broadcast("OnPhotonPlayerDisconnected", remote);
            if (wasMaster)
            {
                Host.Broadcast("OnMasterClientSwitched", masterClient);
            }
        }
    }

    /// <summary>Stand-in helper: the server makes that player (local or remote) master of its room
    /// (OnMasterClientSwitched when it is the local player's room).</summary>
    public static void HostSetMasterClient(PhotonPlayer newMaster)
    {
        Room r = newMaster.isLocal ? currentRoom : serverRooms.Find(x => x.players.Contains(newMaster));
        if (r == null || r.masterId == newMaster.ID)
        {
            return;
        }
        r.masterId = newMaster.ID;
        if (r == currentRoom)
        {
            Host.Broadcast("OnMasterClientSwitched", newMaster);
        }
    }

    /// <summary>Stand-in helper: when connected online the connection drops (room and server left,
    /// OnConnectionFail at once); otherwise the pending or next connect attempt fails (OnFailedToConnectToPhoton).</summary>
    public static void HostFailConnection()
    {
        if (OnServer)
        {
            LeaveServerRoom();
            pending.Clear();
            state = State.Disconnected;
            Host.Broadcast("OnConnectionFail", DisconnectCause.DisconnectByServerTimeout);
        }
        else
        {
            failNextConnect = true;
        }
    }
}

/// <summary>Hidden object that delivers the stand-in server's answers one frame after the request.</summary>
internal class PhotonMono : MonoBehaviour
{
    void Update()
    {
        PhotonNetwork.DeliverPending();
    }
}
