/*
 * Each spawn-point object records itself in the first empty slot of a static ten-slot array on
 * Start. On its first managed update it publishes that array as spawnLocations and deactivates
 * itself.
 */
using UnityEngine;

public partial class Player_Spawn : MonoBehaviour, IManagedUpdated
{
  private static GameObject[] spawnPoints;
  public static GameObject[] spawnLocations;

  private void Awake()
  {
    spawnPoints = new GameObject[10];
  }

  private void OnEnable()
  {
    ManagedUpdate.Instance.Register(this);
  }

  private void OnDisable()
  {
    ManagedUpdate.Instance.Unregister(this);
  }

  // Use this for initialization
  private void Start()
  {
    for (int i = 0; i < spawnPoints.Length; i++)
    {
      if (spawnPoints[i] == null)
      {
        spawnPoints[i] = this.gameObject;
        break;
      }
    }
  }

  public void ManageUpdate()
  {
    // Assigns the same array, not a copy.
    spawnLocations = spawnPoints;
    this.gameObject.SetActive(false);
  }
}
