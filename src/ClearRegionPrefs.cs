/*
 * Starts loading the main menu scene and deletes the stored best Photon region preference.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClearRegionPrefs : MonoBehaviour
{
	private void Start()
	{
		SceneManager.LoadSceneAsync("MainMenu");
		PlayerPrefs.DeleteKey("PUNCloudBestRegion");
	}
}
