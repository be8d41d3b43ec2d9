/*
 * An invisible trigger that drives campaign objectives. When enabled, it can hide a linked object
 * and, after two seconds, make itself the map objective through TargetMe. When a player or cloaked
 * player enters, it turns its collider off so it fires once per enable. It can then clear the
 * objective marker, align the camera rig, report stage completion and show the linked object half
 * a second later.
 */
using UnityEngine;

public partial class DialogTrigger : MonoBehaviour
{
	[SerializeField]
	private string[] text;

	[SerializeField]
	private AudioClip[] audioClip;

	[SerializeField]
	private Transform[] target;

	[SerializeField]
	private bool levelClear;

	[SerializeField]
	private bool tutorialClear;

	[SerializeField]
	private bool rotateCamera;

	[SerializeField]
	private bool targetMeOnEnable;

	[SerializeField]
	private bool cleartargetOnTrigger;

	[SerializeField]
	private GameObject enableOnTriggered;

	private AudioSource audioSource;

	private int current;

	/// <summary>
	/// This field is static, so every trigger shares the camera move speed read by whichever
	/// trigger woke last.
	/// </summary>
	private static float originalMoveSpeed;

	private Collider myCollider;

	private void Awake()
	{
		if (GameCameraRigTrack.instance != null)
		{
			originalMoveSpeed = GameCameraRigTrack.instance.cameraMoveSpeed;
		}
		GetComponent<Renderer>().enabled = false;
		if (GetComponent<AudioSource>() != null)
		{
			audioSource = GetComponent<AudioSource>();
		}
	}

	private void OnEnable()
	{
		current = 0;
		base.gameObject.GetComponent<Collider>().enabled = true;
		if (enableOnTriggered != null)
		{
			// The linked object is hidden shortly after enabling, and EnableTarget shows it again
			// after the trigger fires.
			Invoke("DisableTarget", 0.5f);
		}
		if (targetMeOnEnable)
		{
			if (Map_Refresh.mapRefresh != null)
			{
				Map_Refresh.mapRefresh.objective.SetActive(false);
			}
			// OnDisable cancels this call, so a trigger disabled within two seconds never becomes
			// the objective.
			Invoke("TargetMe", 2f);
		}
	}

	private void DisableTarget()
	{
		enableOnTriggered.SetActive(false);
	}

	private void OnDisable()
	{
		CancelInvoke("TargetMe");
	}

	private void TargetMe()
	{
		Map_Refresh.mapRefresh.objective.SetActive(false);
		Map_Refresh.mapRefresh.objective.transform.position = base.transform.position;
		Map_Refresh.mapRefresh.objective.SetActive(true);
		// Offline, the campaign spawn point is moved to the local player's current position and
		// rotation each time a new objective is shown.
		if (PhotonNetwork.offlineMode)
		{
			Campaign_Spawn.instance.transform.position = PhotonNetworkManager.photonNetworkManager.localPlayer.transform.position;
			Campaign_Spawn.instance.transform.rotation = PhotonNetworkManager.photonNetworkManager.localPlayer.transform.rotation;
		}
		UI_Sounds.uiSounds.Objective();
		if (levelClear || tutorialClear)
		{
			// For clearing triggers, the green smoke is placed here and unparented so it stays at
			// this spot.
			Campaign_Spawn.instance.greenSmoke.position = base.transform.position;
			Campaign_Spawn.instance.greenSmoke.parent = null;
		}
		Map_Refresh.mapRefresh.TakeObjectiveTexture();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player" || other.tag == "Cloaked")
		{
			if (cleartargetOnTrigger)
			{
				Map_Refresh.mapRefresh.objective.SetActive(false);
			}
			// The collider stays off until OnEnable turns it back on, which prevents repeat
			// triggering.
			base.gameObject.GetComponent<Collider>().enabled = false;
			if (rotateCamera)
			{
				GameCameraRigTrack.instance.MatchRotation(base.transform);
			}
			if (levelClear || tutorialClear)
			{
				Stage_Clear.stageClear.Completed();
			}
			if (enableOnTriggered != null)
			{
				Invoke("EnableTarget", 0.5f);
			}
		}
	}

	private void EnableTarget()
	{
		enableOnTriggered.SetActive(true);
	}
}
