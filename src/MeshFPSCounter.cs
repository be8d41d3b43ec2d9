using UnityEngine;

/// <summary>
/// Creates a simple FPS counter using a mesh
/// Useful for profiling in builds, since the normal display list overlay is not present.
/// </summary>
public class MeshFPSCounter : MonoBehaviour
{
    public static bool visible = false;


#region Unity Editor
//Visible in Unity Editor

    public TextMesh text;

#endregion


#region Private

    //Options
    const int targetFPS = 60;
    const float updateInterval = 0.5f;

    private int framesCount;
    private float framesTime;

#endregion Private


    //Naively check that the text mesh is assigned
    void OnEnable()
    {
        if(text == null) //Text mesh is not assigned
        {
            enabled = false; //Disable this script
            return;
        }

        //Hide the object if it is hidden
        if (!visible)
            gameObject.SetActive(false);
    }

    public void Change()
    {
        // Only flips the static flag; the object is shown or hidden when it is next enabled.
        visible = !visible;
        Information.information.Info("FPS Counter Visible: " + visible);

    }

    //Update the text each update interval
    void Update()
    {
        framesCount++;
        // Unscaled time so the reading stays correct when Time.timeScale is changed or zero.
        framesTime += Time.unscaledDeltaTime;

        if(framesTime > updateInterval)
        {
            // Average over the interval, not 1/deltaTime of one frame: e.g. 31 frames in 0.51 s
            // gives about 60.78 FPS.
            float FPS = framesCount / framesTime;
            text.text = string.Format("{0:F2} FPS", FPS);
            text.color = FPS > 55 ? Color.green : (FPS > 30 ? Color.yellow : Color.red); //Set the text colour based on framerate
            // Reset both together so the next interval starts from zero frames and zero time.
            framesCount = 0;
            framesTime = 0;
        }
    }

    void LateUpdate()
    {
        //Orient to look at player
        transform.rotation = Quaternion.LookRotation(transform.position - CameraPosition.cameraPosition);
    }
}
