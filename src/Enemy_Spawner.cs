/*
 * Spawns one enemy when the local player comes within the stage's spawnDistance on the ground
 * plane, and pools that enemy when the player moves out of range. IntervalUpdate runs once a
 * second. The spawner follows its live enemy, so distance is measured from the enemy. It returns
 * to its start position when the enemy is pooled or reported dead through EnemyDestroyed.
 */
using Lean;
using UnityEngine;

public partial class Enemy_Spawner : MonoBehaviour
{
	[SerializeField]
	private float distanceToPlayer;

	private int randomEnemy;

	private Vector3 startPosition;

	private float coolDownLeft;

	private GameObject spawnedObject;

	[SerializeField]
	private float respawnTime = 15f;

	[SerializeField]
	private float coolDown = 10f;

	private float interval = 1f;

	private void Start()
	{
		startPosition = base.transform.position;
		// The enemy type is chosen once, so every enemy this spawner makes is of the same type.
		randomEnemy = Random.Range(0, Stage_Clear.stageClear.spawnableEnemies.Length);
	}

	private void OnEnable()
	{
		InvokeRepeating(StaticStrings.Strings.IntervalUpdate, 0.1f, interval);
	}

	private void OnDisable()
	{
		CancelInvoke(StaticStrings.Strings.IntervalUpdate);
	}

	private void IntervalUpdate()
	{
		if (PhotonNetworkManager.photonNetworkManager == null)
		{
			return;
		}
		// While the network manager is respawning, any live enemy is pooled and no new enemy is
		// spawned.
		if (PhotonNetworkManager.photonNetworkManager.respawning)
		{
			if (spawnedObject != null)
			{
				LeanPool.Despawn(spawnedObject);
				base.transform.position = startPosition;
			}
			spawnedObject = null;
		}
		if (spawnedObject != null)
		{
			base.transform.position = spawnedObject.transform.position;
		}
		if (PhotonNetworkManager.photonNetworkManager.localPlayer == null)
		{
			return;
		}
		distanceToPlayer = Vector2.Distance(new Vector2(base.transform.position.x, base.transform.position.z), new Vector2(PhotonNetworkManager.photonNetworkManager.localPlayer.transform.position.x, PhotonNetworkManager.photonNetworkManager.localPlayer.transform.position.z));
		if (distanceToPlayer < Stage_Clear.stageClear.spawnDistance)
		{
			// A dead local player sets coolDownLeft to 0.1, which blocks spawning until the player
			// leaves range and the countdown passes below zero.
			if (!PhotonNetworkManager.photonNetworkManager.localPlayerAlive)
			{
				coolDownLeft = 0.1f;
				return;
			}
			if (spawnedObject == null && coolDownLeft < 0f && !PhotonNetworkManager.photonNetworkManager.respawning)
			{
				spawnedObject = LeanPool.Spawn(Stage_Clear.stageClear.spawnableEnemies[randomEnemy], base.transform.position, Quaternion.identity);
				spawnedObject.GetComponent<Health>().parent = this;
				return;
			}
		}
		else
		{
			// Out of range, the cooldown drops by one second each tick and stops falling once it
			// reaches -0.1 or below. For example, after a kill sets it to 10, ten ticks bring it
			// to 0 and an eleventh tick to -1, which allows the next spawn.
			if (coolDownLeft > -0.1f)
			{
				coolDownLeft -= interval;
			}
			if (spawnedObject != null)
			{
				LeanPool.Despawn(spawnedObject);
				spawnedObject = null;
				base.transform.position = startPosition;
			}
		}
	}

	/// <summary>
	/// Clears the tracked enemy without pooling it, starts the full cooldown, moves the spawner
	/// back to its start position and adds one to the stage kill count.
	/// </summary>
	public void EnemyDestroyed()
	{
		spawnedObject = null;
		coolDownLeft = coolDown;
		base.transform.position = startPosition;
		Stage_Clear.stageClear.killedEnemies++;
	}
}
