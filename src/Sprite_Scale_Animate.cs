/*
 * Shrinks this object's scale from startSize toward endSize each time it is enabled, easing with
 * unscaled time so it also runs while the game is slowed.
 */
using UnityEngine;
using System.Collections;

public class Sprite_Scale_Animate : MonoBehaviour
{
    Transform rectTransform;

    [SerializeField]
    Vector3 startSize = new Vector3(15, 15, 15);
    [SerializeField]
    Vector3 endSize = new Vector3(1, 1, 1);
    [SerializeField]
    float speed =1;

    void Awake()
    {
        rectTransform = GetComponent<Transform>();
    }
    void OnEnable()
    {
        rectTransform.localScale = startSize;
        StartCoroutine(Refresh());
    }

    IEnumerator Refresh()
    {
        // Only x is tested. For example, starting at 15 toward 1 with speed 1 at 60 fps, about
        // 1/60 of the gap closes per frame, and the loop ends within 0.001 of endSize.x without
        // snapping.
        while (rectTransform.localScale.x > endSize.x + 0.001f)
        {
            rectTransform.localScale = Vector3.Lerp(rectTransform.localScale, endSize, Time.unscaledDeltaTime * speed);
            yield return null;
        }
    }




}
