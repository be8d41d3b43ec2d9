using UnityEngine;

/// <summary>
/// The networked avatar in the waiting room.
/// </summary>
public class PUNAvatar : Photon.MonoBehaviour
{
    /// <summary>
    /// The owner's place in the room's player list, which picks its match spawn point.
    /// </summary>
    public int localPlayerNumber
    {
        get { return System.Array.IndexOf(PhotonNetwork.playerList, photonView.owner); }
    }
}
