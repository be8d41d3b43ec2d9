using UnityEngine;

public class Stage_Clear_Destroy : MonoBehaviour {

    /// <summary>
    /// Destroying the object carrying this component ends the stage.
    /// </summary>
    void OnDestroy()
    {
        Stage_Clear.stageClear.Completed();        
    }
}
