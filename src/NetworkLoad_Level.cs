/*
 * Loads the Level_1 scene through Photon when an object tagged Player enters this trigger.
 */
using UnityEngine;

public class NetworkLoad_Level : Photon.PunBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            PhotonNetwork.LoadLevel("Level_1");
        }
    }
}
