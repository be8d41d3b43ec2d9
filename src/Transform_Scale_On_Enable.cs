/*
 * Each time the object is enabled it drops to zero scale, then a coroutine grows it back toward
 * the local scale recorded in Awake. The coroutine uses unscaled time, so it still animates when
 * Time.timeScale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Transform_Scale_On_Enable : MonoBehaviour {

    private Transform rectTransform;
    Vector3 targetSize;

    // Use this for initialization
    void Awake () {
        rectTransform = this.GetComponent<Transform>();
        targetSize = rectTransform.localScale;
    }
	
    void OnEnable()
    {
        rectTransform.localScale = new Vector3(0, 0, 0);
        StartCoroutine(Refresh());
    }

    IEnumerator Refresh()
    {
        // Lerp only approaches the target, so the loop stops once x is within 0.001 of it. Only x
        // is checked.
        while (rectTransform.localScale.x < targetSize.x - 0.001f)
        {
            rectTransform.localScale = Vector3.Lerp(rectTransform.localScale, targetSize, Time.unscaledDeltaTime * 5);
            yield return null;
        }
    }
}
