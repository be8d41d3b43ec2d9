/*
 * Produces map textures from two cameras: a one-off background snapshot, an objective snapshot,
 * and a small foreground texture that a coroutine re-renders every tenth of a second. Awake
 * creates the textures and exposes them as static fields. Start renders the background and
 * objective once, then switches the main camera to the foreground mask and target and starts the
 * loop. TakeObjectiveTexture re-renders the objective view on demand with wide shader radii and
 * culling, then restores the live values and gives the texture to the map UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Map_Refresh : MonoBehaviour
{

    public static Map_Refresh mapRefresh;
    [SerializeField]
    LayerMask BGLayerMask, FGLayerMask;
    Camera myCamera;
    [SerializeField]
    Camera ObjectiveCamera;

    [SerializeField]
    Texture levelBG;
    /// <summary>
    /// Cached so the refresh loop does not allocate a new wait object on each iteration.
    /// </summary>
    WaitForSeconds waitForSeconds;
    float updateFrequency = 0.1f;
    public static RenderTexture BGRenderTexture,FGRenderTexture,ObjectiveRenderTexture;
    private Vector3 objectiveCameraOffset;
    public GameObject objective;

    void Awake()
    {
        // The objective camera's scene position is stored as an offset; TakeObjectiveTexture later
        // moves the camera to the objective plus this offset.
        objectiveCameraOffset = ObjectiveCamera.transform.position;
        waitForSeconds = new WaitForSeconds(updateFrequency);
        myCamera = GetComponent<Camera>();
        // With both cameras disabled, they draw only when Render is called explicitly.
        myCamera.enabled = false;
        mapRefresh = this;
        // Background and objective are 512x512 with a 16-bit depth buffer. The foreground, which
        // is re-rendered repeatedly, is 128x128.
        BGRenderTexture = new RenderTexture(512,512, 16);
        ObjectiveRenderTexture = new RenderTexture(512,512,16);
        FGRenderTexture = new RenderTexture(128,128, 16);
    }

    void Start()
    {
        myCamera.enabled = false;
        ObjectiveCamera.enabled = false;
        TakeBGTexture();
        ObjectiveCamera.Render();
    }

    public void TakeObjectiveTexture() {
        ObjectiveCamera.transform.position = objective.transform.position + objectiveCameraOffset;
        // The global radii are 1000/1001 only for this render. Afterwards they are restored from
        // Sphere_Section's current values, so live shading is back in place when the method
        // returns.
        Shader.SetGlobalFloat("_Radius", 1000f);
        Shader.SetGlobalFloat("_MaxRadius", 1001f);

        // cullingOffset is saved and restored around the render. Hide_If_Alpha is refreshed after
        // each change so that it picks up each value.
        float clipStore = CustomShaders.cullingOffset;
        CustomShaders.cullingOffset = 1000f;

        if (Hide_If_Alpha.hideIfAlpha != null) Hide_If_Alpha.hideIfAlpha.Refresh();

        ObjectiveCamera.Render();
        
        Shader.SetGlobalFloat("_Radius", Sphere_Section.sphere_Section.currentRadius);
        Shader.SetGlobalFloat("_MaxRadius", Sphere_Section.sphere_Section.currentMaxRadius);
        CustomShaders.cullingOffset = clipStore;

        if (Hide_If_Alpha.hideIfAlpha != null) Hide_If_Alpha.hideIfAlpha.Refresh();

        if (Objective_Map_Texture.objectiveMapTexture != null)
        {
            Objective_Map_Texture.objectiveMapTexture.gameObject.SetActive(false);
            Objective_Map_Texture.objectiveMapTexture.image.texture = ObjectiveRenderTexture;
            Objective_Map_Texture.objectiveMapTexture.gameObject.SetActive(true);
        }
    }

    private void TakeBGTexture()
    {   
        Shader.SetGlobalFloat("_Radius", 1000f);
        Shader.SetGlobalFloat("_MaxRadius", 1001f);
        myCamera.cullingMask = BGLayerMask;
        // Mip maps are switched on before the first render into each texture.
        BGRenderTexture.useMipMap = true;
        myCamera.targetTexture = BGRenderTexture;
        myCamera.Render();

        ObjectiveRenderTexture.useMipMap = true;
        ObjectiveCamera.targetTexture = ObjectiveRenderTexture;
        ObjectiveCamera.Render();

        // Radii of 0 stay in effect for the later foreground renders until other code sets them
        // again.
        Shader.SetGlobalFloat("_Radius", 0f);
        Shader.SetGlobalFloat("_MaxRadius", 0f);
        myCamera.cullingMask = FGLayerMask;
        myCamera.targetTexture = FGRenderTexture;
        StartCoroutine(Refresh());
    }
    IEnumerator Refresh()
    {
        // The loop ends once the component is disabled. OnDisable also stops it directly.
        while(enabled) {
            myCamera.Render();
            yield return waitForSeconds;
        }
    }

    void OnEnable()
    {
        // Enabled again after OnDisable (Start has already set the cameras up): the objective texture
        // its camera still renders into is shared again and the foreground refresh restarts.
        if (myCamera.targetTexture == FGRenderTexture)
        {
            ObjectiveRenderTexture = ObjectiveCamera.targetTexture;
            StartCoroutine(Refresh());
        }
    }

    void OnDisable() 
    {
        StopAllCoroutines();
        // OnEnable restores this static from the objective camera's target.
        ObjectiveRenderTexture = null;
    }
    

    
}
