/*
 * Tracks a player's health across the network. Hits are applied on the master client and heals on
 * the owner, and each sends the new value to the other clients, whose SyncHealth shows the change
 * as a hit marker. Each managed update draws the health bar, toggles smoke and runs death handling
 * at zero, which disables the component until ResetHealth re-enables it.
 */
using Lean;
using UnityEngine;
using UnityEngine.UI;

public partial class Player_SyncHealth : Photon.PunBehaviour, IManagedUpdated
{
  public bool alive;
  public float health = 1000f;
  public float maxHealth = 1000f;
  public Image healthDisplayImage;
  [SerializeField]
  private float uiMinSize;
  [SerializeField]
  private float uiMaxSize = 1f;
  private Collider myCollider;
  [SerializeField]
  private FaceCameraHit faceCameraHit;
  [SerializeField]
  private MechPlayerController mechPlayerController;
  [SerializeField]
  private GameObject smokeTrail, MapIndicator, explosion, AmmoCrate, RepairCrate;

  private void Start()
  {
    // A zero hit changes nothing but makes the master send its starting health to the others.
    TakeHit(0);
    myCollider = gameObject.GetComponent<Collider>();
  }

  private void OnEnable()
  {
    ManagedUpdate.Instance.Register(this);
  }

  private void OnDisable()
  {
    ManagedUpdate.Instance.Unregister(this);
  }

  public void ManageUpdate()
  {
    // For example, a range of 0 to 1 with health 250 of 1000 gives a 0.25 fill. Lerp clamps, so
    // negative health shows the minimum.
    healthDisplayImage.fillAmount = Mathf.Lerp(uiMinSize, uiMaxSize, health / maxHealth);

    // At exactly 50 neither check fires, and the smoke keeps its current state.
    if (health < 50 && !smokeTrail.activeSelf) smokeTrail.SetActive(true);
    if (health > 50 && smokeTrail.activeSelf) smokeTrail.SetActive(false);
    // Destroyed disables this component, which unregisters it from updates; the collider is still
    // switched off below on this same call.
    if (health <= 0) Destroyed();
    if (health > 0)
    {
      myCollider.enabled = true;
      alive = true;
    }
    else
    {
      myCollider.enabled = false;
    }
  }

  public void TakeHit(float hitAmount)
  {
    if (mechPlayerController.cloaked)
    {
      mechPlayerController.UnCloak();
    }

    if (PhotonNetwork.isMasterClient)
    {
      // Only the master changes health here. A negative hit adds health, which is capped at
      // maxHealth.
      health -= hitAmount;
      HitIndicator(hitAmount);
      if (health > maxHealth) health = maxHealth;
      photonView.RPC(StaticStrings.Strings.SyncHealth, PhotonTargets.Others, health);
    }

    if (photonView.owner == PhotonNetwork.player && Projection_Cylinder_Color.projectionCylinder != null)
      Projection_Cylinder_Color.projectionCylinder.Hit();
  }

  public void Heal(float healAmount)
  {
    if (photonView.isMine)
    {
      health += healAmount;
      if (health > maxHealth) health = maxHealth;
      photonView.RPC(StaticStrings.Strings.SyncHealth, PhotonTargets.Others, health);
    }

    if (photonView.isMine && Projection_Cylinder_Color.projectionCylinder != null)
      Projection_Cylinder_Color.projectionCylinder.Heal();
  }

  public void ResetHealth()
  {
    health = maxHealth;
    enabled = true;
    if (MapIndicator != null)
      MapIndicator.SetActive(true);
  }

  private void Destroyed()
  {
    if (MapIndicator != null)
      MapIndicator.SetActive(false);
    // The alive flag lets the kill report, explosion and crate happen once per death, and only the
    // owning client reports the kill.
    if (photonView.owner == PhotonNetwork.player && alive)
    {
      PhotonNetworkManager.photonNetworkManager.KillPlayer();
    }
    if (alive)
    {
      alive = false;
      LeanPool.Spawn(explosion, transform.position + new Vector3(0, 0.1f, 0), Quaternion.identity);
      if (!PhotonNetwork.offlineMode)
      {
        // Random.value lies in 0 to 1, so each crate type drops about half the time. No crate
        // drops offline.
        bool spawnAmmoCrate = Random.value > .5f;
        if (spawnAmmoCrate)
        {
          LeanPool.Spawn(AmmoCrate, transform.position + new Vector3(0, 0.1f, 0), transform.rotation);
        }
        else
        {
          LeanPool.Spawn(RepairCrate, transform.position + new Vector3(0, 0.1f, 0), transform.rotation);
        }
      }
    }
    enabled = false;
  }

  private void HitIndicator(float hitValue)
  {
    if (alive)
    {
      FaceCameraHit hitIndicator = LeanPool.Spawn(faceCameraHit.gameObject, transform.position + (Random.insideUnitSphere * 0.1f), Quaternion.identity).GetComponent<FaceCameraHit>();
      hitIndicator.HitAmount(hitValue.ToString());
    }
  }

  [PunRPC]
  private void SyncHealth(float masterHealth)
  {
    // The marker shows the drop from the local value to the master's value. For example, local 800
    // and master 650 show 150.
    HitIndicator(health - masterHealth);
    health = masterHealth;
  }
}
