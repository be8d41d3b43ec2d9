/*
 * Drives global shader state for a sphere that clips the scene: its centre, radius, max radius,
 * colour and cut height. It also feeds CustomShaders.cullingOffset and sectionPoint. FadeIn and
 * FadeOut run coroutines that move lerp, and LerpSize turns lerp into radii and pushes them to the
 * shader globals. ManageUpdate re-sends the centre and cut height every frame, so moving the
 * object moves the clip. The last instance to wake is stored in the static sphere_Section, which
 * other code reads for lerp.
 */
using UnityEngine;
using System.Collections;

public class Sphere_Section : MonoBehaviour, IManagedUpdated
{
    public float currentRadius, currentMaxRadius;
    Vector3 targetSize;
    [SerializeField]
    Color color;
    public bool liveUpdate;
    public static bool fadein;
    [SerializeField]
    Transform shieldCylinder;
    [SerializeField]
    float radius = 2;
    public float cullingOffset = 1;
    public float barrierOffset = 0.01f;
    public float maxRadius = 2;
    [SerializeField]
    float fadeSpeed = 1f;
    public float lerp;
    float yHeight;
    public static Sphere_Section sphere_Section;
    public float cutHeight;

    void Awake()
    {
        // Switches the shader from plane clipping to sphere clipping and starts both radii at
        // zero, so nothing shows through the sphere until a fade-in runs.
        sphere_Section = this;
        transform.localScale = new Vector3(0, 0, 0);
        Shader.DisableKeyword(StaticStrings.Strings.CLIP_PLANE);
        Shader.EnableKeyword(StaticStrings.Strings.CLIP_SPHERE);
        Shader.SetGlobalVector(StaticStrings.Strings._SectionPoint, transform.position);
        Shader.SetGlobalFloat(StaticStrings.Strings._Radius, 0);
        Shader.SetGlobalFloat(StaticStrings.Strings._MaxRadius, 0);
        Shader.SetGlobalColor(StaticStrings.Strings._Color, color);
        Shader.SetGlobalFloat(StaticStrings.Strings._CutHeight, cutHeight);
        liveUpdate = false;
    }


    public void FadeIn(float delay)
    {
        // Stopping every coroutine first means only one fade drives lerp at a time, so a later
        // call always wins.
        StopAllCoroutines();
        StartCoroutine(FadeInAnimate(delay));
    }

    public void FadeOut(float delay)
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutAnimate(delay));
    }


    /// <summary>
    /// Starts from the current lerp, so a fade-in that interrupts a fade-out continues from the
    /// present size. WaitForSeconds counts scaled time, while the loops use unscaled time.
    /// </summary>
    IEnumerator FadeInAnimate(float delay)
    {
        LerpSize(lerp);
        yield return new WaitForSeconds(delay);
        while (lerp < .5f)
        {
            // Each frame closes unscaledDeltaTime * fadeSpeed of the gap to 1. For example, with
            // fadeSpeed 1 at 60 fps, a lerp of 0.5 becomes about 0.508.
            lerp = Mathf.Lerp(lerp, 1, Time.unscaledDeltaTime * fadeSpeed);
            LerpSize(lerp);
            yield return null;
        }
        while (lerp < 0.99f)
        {
            lerp = Mathf.Lerp(lerp, 1, Time.unscaledDeltaTime * fadeSpeed);
            LerpSize(lerp);
            yield return null;
        }
        // Because the easing never reaches 1 on its own, lerp is snapped to 1 after passing 0.99.
        lerp = 1;
        LerpSize(lerp);
        if (PhotonNetworkManager.photonNetworkManager.respawning)
        {
            PhotonNetworkManager.photonNetworkManager.respawning = false;
        }
    }

    IEnumerator FadeOutAnimate(float delay)
    {
        // Collapses both radii to zero immediately.
        lerp = 0;
        LerpSize(lerp);
        yield return new WaitForSeconds(delay);
        while (lerp > 0.01f)
        {
            lerp = Mathf.Lerp(lerp, 0, Time.unscaledDeltaTime * fadeSpeed);
            LerpSize(lerp);
            yield return null;
        }
        lerp = 0;
        LerpSize(lerp);
        // LerpSize(0) still leaves cullingOffset equal to the cullingOffset field, so it is zeroed
        // explicitly here.
        CustomShaders.cullingOffset = 0;
    }

    public void ManageUpdate()
    {
        CustomShaders.sectionPoint = transform.position;
        Shader.SetGlobalVector(StaticStrings.Strings._SectionPoint, CustomShaders.sectionPoint);
        Shader.SetGlobalFloat(StaticStrings.Strings._CutHeight, cutHeight);
        if (liveUpdate)
        {
            // liveUpdate is a one-shot request that re-applies the current size on the next
            // managed update.
            liveUpdate = false;
            LerpSize(lerp);
        }
    }

    void LerpSize(float lerpValue)
    {
        // Both radii scale linearly with lerpValue. For example, with radius 2, maxRadius 2 and
        // lerp 0.5, both become 1 and CustomShaders.cullingOffset becomes 1 + 1 = 2.
        currentRadius = Mathf.Lerp(0, radius, lerpValue);
        currentMaxRadius = Mathf.Lerp(0, maxRadius, lerpValue);
        Shader.SetGlobalVector(StaticStrings.Strings._SectionPoint, transform.position);
        Shader.SetGlobalFloat(StaticStrings.Strings._Radius, currentRadius);
        Shader.SetGlobalFloat(StaticStrings.Strings._MaxRadius, currentMaxRadius);
        Shader.SetGlobalColor(StaticStrings.Strings._Color, color);
        CustomShaders.cullingOffset = currentMaxRadius + cullingOffset;
    }

    void Enable()
    {
        currentRadius = 0;
        currentMaxRadius = 0;
        lerp = 0;
        liveUpdate = true;
    }
    void Disable()
    {
        currentRadius = 0;
        currentMaxRadius = 0;
        CustomShaders.cullingOffset = 0;
        lerp = 1;
        liveUpdate = true;
    }



    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
    }
    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
        // Leaves large radius values in the globals and turns sphere clipping off once the
        // component stops.
        Shader.SetGlobalFloat(StaticStrings.Strings._Radius, 1000);
        Shader.SetGlobalFloat(StaticStrings.Strings._MaxRadius, 1001);
        Shader.DisableKeyword(StaticStrings.Strings.CLIP_SPHERE);
    }










}
