/*
 * Each time it is enabled, shows the shared Map_Refresh foreground render texture in this RawImage
 * if one exists; otherwise the current texture stays.
 */
using UnityEngine;
using UnityEngine.UI;

public class FG_Map_Texture : MonoBehaviour
{
    private RawImage image;
    void Awake()
    {
        image = GetComponent<RawImage>();
    }

    void OnEnable()
    {
        if(Map_Refresh.FGRenderTexture != null)
        {
            image.texture = Map_Refresh.FGRenderTexture;
        }
    }
}
