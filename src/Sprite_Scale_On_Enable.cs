/*
 * Grows this object from zero scale back to the scale it had at Awake each time it is enabled,
 * using unscaled time.
 */
using UnityEngine;
using System.Collections;

public class Sprite_Scale_On_Enable : MonoBehaviour
{
    Transform rectTransform;

    Vector3 targetSize;

    void Awake()
    {
        rectTransform = GetComponent<Transform>();
        targetSize = rectTransform.localScale;
    }
    void OnEnable()
    {
        rectTransform.localScale = new Vector3(0, 0, 0);
        StartCoroutine(Refresh());
    }

    IEnumerator Refresh()
    {
        // Only x decides when to stop. The scale eases at rate 5 per second and ends within 0.001
        // of the target without snapping to it.
        while (rectTransform.localScale.x < targetSize.x - 0.001f)
        {
            rectTransform.localScale = Vector3.Lerp(rectTransform.localScale, targetSize, Time.unscaledDeltaTime * 5);
            yield return null;
        }
    }




}
