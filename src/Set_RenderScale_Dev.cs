/*
 * Cycles the XR eye texture scale through renderScale, reporting each value through Information.
 */
using UnityEngine.XR;
using UnityEngine;

public class Set_RenderScale_Dev : MonoBehaviour
{
    public float[] renderScale;

    public int currentrenderScale;

    private void Start()
    {
        Change();
    }

    public void Change()
    {
        XRSettings.eyeTextureResolutionScale = renderScale[currentrenderScale];
        Information.information.Info("RenderScale set to:" + renderScale[currentrenderScale]);
        // The index advances after the value is applied, so Start applies the serialized index and
        // each Change applies the next one; past the last entry it wraps to 0.
        currentrenderScale++;
        if (currentrenderScale >= renderScale.Length)
        {
            currentrenderScale = 0;
        }
    }
}
