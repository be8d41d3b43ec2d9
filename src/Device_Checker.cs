/*
 * Publishes itself as a static instance and refreshes device state through ManagedUpdate. The
 * refresh runs every frame while the network manager is paused, and otherwise at most once every
 * five seconds. In online play it records whether a headset is detected, and it sets voiceEnabled
 * only when a headset is present and voice is switched on globally. Offline, the flags keep their
 * last values.
 */
using UnityEngine;

public class Device_Checker : MonoBehaviour, IManagedUpdated
{
	public static Device_Checker instance;

	[SerializeField]
	private float checkInterval = 1f;

	public bool headsetConnected;

	public bool gamepadConnected;

	public bool touchConnected;

	public bool gearVrRemoteConnected;

	public bool gearVRRemoteDoubleTap;

	public bool voiceEnabled;

	public GameObject localVoicePrefab;

	private int buttonCount;

	public Transform gearVRRemoteTransform;

	private float buttonCooler = 0.5f;

	private float lastRan;

	private void OnEnable()
	{
		instance = this;
		ManagedUpdate.Instance.Register(this);
	}

	private void OnDisable()
	{
		ManagedUpdate.Instance.Unregister(this);
	}

	public void ManageUpdate()
	{
		if (PhotonNetworkManager.photonNetworkManager.paused)
		{
			CheckDevices();
		}
		if (Time.time > lastRan + 5f)
		{
			lastRan = Time.time;
			if (!PhotonNetworkManager.photonNetworkManager.paused)
			{
				CheckDevices();
			}
		}
		// The double-tap flag is cleared at the end of every managed update.
		gearVRRemoteDoubleTap = false;
	}

	private void CheckDevices()
	{
		if (!PhotonNetwork.offlineMode)
		{
			headsetConnected = DetectHeadset.Detect();
			if (headsetConnected && Voice_EnabledDisable.voiceEnabled)
			{
				voiceEnabled = true;
			}
			else
			{
				voiceEnabled = false;
			}
		}
	}
}
