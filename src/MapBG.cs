/*
 * Renders the background layers through this object's camera into BGRenderTexture once each time
 * RefreshImage is set, then clears the flag. In play mode the ManagedUpdate dispatcher drives it.
 * In edit mode Unity's own Update calls the same method, so setting the flag in the inspector
 * refreshes the image.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MapBG : MonoBehaviour, IManagedUpdated
{
    public static MapBG mapBG;
    [SerializeField]
    bool RefreshImage;
    [SerializeField]
    LayerMask BGLayerMask;
    public RenderTexture BGRenderTexture;

    void Awake()
    {
        mapBG = this;
    }

    void OnEnable() 
    {
        // Outside play mode the dispatcher never wakes; Update refreshes instead.
        if (Application.isPlaying) ManagedUpdate.Instance.Register(this);
    }

    void OnDisable()
    {
        if (Application.isPlaying) ManagedUpdate.Instance.Unregister(this);
    }

    void Update()
    {
        if (!Application.isPlaying) ManageUpdate();
    }

    public void ManageUpdate()
    {
        if (RefreshImage)
        {
            Shader.SetGlobalFloat("_Radius", 1000f);
            Shader.SetGlobalFloat("_MaxRadius", 1000f);
            Camera temp = GetComponent<Camera>();
            // The target texture and culling mask are saved and then restored, so the one-off
            // render leaves the camera's normal output unchanged.
            RenderTexture tempStore = temp.targetTexture;
            LayerMask storeMask = temp.cullingMask;
            temp.cullingMask = BGLayerMask;
            temp.targetTexture = BGRenderTexture;
            temp.Render();
            temp.cullingMask = storeMask;
            temp.targetTexture = tempStore;
            RefreshImage = false;
        }
    }
}
