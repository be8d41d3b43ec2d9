/*
 * UpdateList caches the root objects of the loaded scene named level_ plus the current level, so
 * that DestroySceneObjects can later destroy them all.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class SceneTracker : MonoBehaviour
{
    public static SceneTracker instance;

    private Scene currentScene;

    private GameObject[] sceneObjects;

    private void Start()
    {
        instance = this;
    }

    public void UpdateList()
    {
        currentScene = SceneManager.GetSceneByName("level_" + PhotonNetworkManager.photonNetworkManager.currentLevel);
        sceneObjects = currentScene.GetRootGameObjects();
    }

    public void DestroySceneObjects()
    {
        // Relies on UpdateList having filled sceneObjects; Object.Destroy removes each object
        // after the current update rather than at once.
        if (sceneObjects.Length != 0)
        {
            for (int i = 0; i < sceneObjects.Length; i++)
            {
                Object.Destroy(sceneObjects[i]);
            }
        }
    }
}
