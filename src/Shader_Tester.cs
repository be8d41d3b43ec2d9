/*
 * Each frame, pushes the global section-sphere shader state from the inspector and moves the
 * object with the Horizontal and Vertical axes at one unit per second. It also writes
 * CustomShaders.sectionPoint and cullingOffset, which RayCast_Pointer reads.
 */
using UnityEngine;

public class Shader_Tester : MonoBehaviour
{
    [SerializeField]
    private Transform sectionPoint;

    [SerializeField]
    private Color normalColor;

    [SerializeField]
    private float radius = 2f;

    [SerializeField]
    private float rimThickness = 1f;

    [SerializeField]
    private float rimFade = 0.2f;

    [SerializeField]
    private float cullingOffset = 1f;

    private void Start()
    {
        Time.timeScale = 1f;
    }

    private void Update()
    {
        CustomShaders.sectionPoint = sectionPoint.position;
        Shader.SetGlobalColor("_ColorFade", normalColor);
        Shader.DisableKeyword("CLIP_PLANE");
        Shader.EnableKeyword("CLIP_SPHERE");
        Shader.SetGlobalVector("_SectionPoint", CustomShaders.sectionPoint);
        Shader.SetGlobalFloat("_Radius", radius);
        Shader.SetGlobalFloat("_MaxRadius", radius + rimThickness);
        // With the defaults 2, 1 and 1 this gives 4: the rim's outer edge at 3 plus the extra
        // margin.
        CustomShaders.cullingOffset = radius + rimThickness + cullingOffset;
        base.transform.position += new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical")) * Time.deltaTime * 1f;
    }

    private void OnDisable()
    {
        CustomShaders.sectionPoint = sectionPoint.position;
        Shader.DisableKeyword("CLIP_PLANE");
        Shader.EnableKeyword("CLIP_SPHERE");
        Shader.SetGlobalVector("_SectionPoint", CustomShaders.sectionPoint);
        // On disable the sphere grows to radius 1000, with the rim reaching 1001.
        Shader.SetGlobalFloat("_Radius", 1000f);
        Shader.SetGlobalFloat("_MaxRadius", 1001f);
        CustomShaders.cullingOffset = radius + rimThickness + cullingOffset;
    }
}
