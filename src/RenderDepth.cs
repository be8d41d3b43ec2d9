/*
 * Has the attached camera render a depth texture on enable, even in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderDepth : MonoBehaviour
{
    private void OnEnable()
    {
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
    }
}
