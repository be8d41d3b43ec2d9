using UnityEngine;

public class Stage_Clear_Destroy : MonoBehaviour {

    /// <summary>
    /// Destroying the object carrying this component ends the stage; the scene unloading (leaving
    /// the stage) does not.
    /// </summary>
    void OnDestroy()
    {
        if (gameObject.scene.isLoaded)
            Stage_Clear.stageClear.Completed();        
    }
}
