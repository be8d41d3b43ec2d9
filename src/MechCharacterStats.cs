/*
 * Chooses which of several character models this networked mech shows and exposes that model's
 * Character_Spec. InitCharacter activates only the chosen child, sets the controller's ammo to the
 * spec's weapon amount, and stops shooting when the spec has barrels. On the owning client it also
 * sends a buffered RPC, so other clients, including ones that join later, show the same choice.
 */
using UnityEngine;

public partial class MechCharacterStats : Photon.PunBehaviour {

  public int characterIndex;
  public Character_Spec characterSpec;
  [SerializeField] GameObject[] characters;
  Player_SyncHealth player_SyncHealth;
  MechPlayerController mechPlayerController;

  void Awake()
  {
    if (gameObject.GetComponent<MechPlayerController>() != null) {
      mechPlayerController = gameObject.GetComponent<MechPlayerController>();
    }
    player_SyncHealth = gameObject.GetComponent<Player_SyncHealth>();
    InitCharacter(characterIndex);
  }

  public void NextCharacter() {
    // Wraps around: with three characters, index 2 goes back to 0.
    if (characterIndex < characters.Length - 1) {
      characterIndex++;
    } else {
      characterIndex = 0;
    }
    InitCharacter(characterIndex);
  }

  public void SelectCharacter( int index ) {
    characterIndex = index;
    InitCharacter(characterIndex);
  }

  [PunRPC]
  void InitCharacter(int index) {
    characterIndex = index;
    // index must be within characters, because it is used directly as an array index.
    characterSpec = characters[characterIndex].GetComponent<Character_Spec>();

    for (int i = 0; i < characters.Length; i++) {
      if (i == characterIndex) {
        characters[i].SetActive(true);
      } else {
        characters[i].SetActive(false);
      }
    }

    if (mechPlayerController != null) {
      mechPlayerController.ammo = characterSpec.weaponAmount;
      if (characterSpec.barrelMesh.Length > 0) {
        mechPlayerController.NoShoot();
      }
    }

    // Only the owner broadcasts. The receiving copies are not the owner, so the call does not echo
    // back.
    if (photonView.isMine) {
      photonView.RPC("InitCharacter", PhotonTargets.OthersBuffered, characterIndex);
    }
  }

  public void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
  {
    
  }

}
