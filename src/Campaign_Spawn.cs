/*
 * Registers itself as the static instance on Awake and deactivates its object on Start unless in
 * offline mode. The instance reference stays set after deactivation.
 */
using UnityEngine;

public class Campaign_Spawn : MonoBehaviour {
	public static Campaign_Spawn instance;
	public Transform greenSmoke;
	public Transform[] matchSpawns;

	void Awake(){
		instance = this;
	}

    void Start() {
        if(!PhotonNetwork.offlineMode) {
            gameObject.SetActive(false);
        }
    }
}
