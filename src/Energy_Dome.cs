/*
 * Grows a dome from zero scale toward ScaleSize while fading its tint out. Once the tint is faded,
 * the dome despawns, deactivates, or restarts the effect, depending on the two flags. Each managed
 * update eases both the scale and the tint by deltaTime times their rate fields.
 */
using Lean;
using UnityEngine;

public class Energy_Dome : MonoBehaviour, IManagedUpdated
{
    public float FadeOutTime;
    public float ScaleTime;
    public Vector3 ScaleSize;
    public bool DespawnAfterAnimate;
    public bool DisableAfterAnimate;

    Transform myTransform;
    MeshRenderer meshRenderer;
    Color defaultColor;
    Color color;
    int tintColorRef;

    void Awake ()
    {
        myTransform = GetComponent<Transform>();
        meshRenderer = GetComponent<MeshRenderer>();
        tintColorRef = Shader.PropertyToID("_TintColor");
        // The starting tint is read once so each activation can restore it.
        defaultColor = meshRenderer.material.GetColor(tintColorRef);
    }

    void OnEnable ()
    {
        ManagedUpdate.Instance.Register(this);
        myTransform.localScale = new Vector3 (0, 0, 0);
        meshRenderer.material.SetColor(tintColorRef, defaultColor);
        color = defaultColor;
    }

    void OnDisable ()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    void LerpSizeAlpha ()
    {
        // Fades toward alpha -0.1 so alpha falls through the 0.1 threshold; from alpha 1 with t
        // 0.1 it becomes 0.89.
        color = Color.Lerp (color, new Color (0, 0, 0, -0.1f), Time.deltaTime * FadeOutTime);
        myTransform.localScale = Vector3.Lerp (myTransform.localScale, ScaleSize, Time.deltaTime * ScaleTime);
        meshRenderer.material.SetColor(tintColorRef, color);

        // Both flags can be set, and each one applies.
        if (color.a <= 0.1f)
        {
            if (DespawnAfterAnimate)
            {
                LeanPool.Despawn(gameObject);
            }

            if (DisableAfterAnimate)
            {
                gameObject.SetActive(false);
            }

            // Resets scale and colour, so the effect restarts when neither flag is set; a despawned
            // or disabled dome resets when next enabled, and re-registering would update it twice.
            if (gameObject.activeInHierarchy)
            {
                ManagedUpdate.Instance.Unregister(this);
                OnEnable();
            }
        }

    }
    public void ManageUpdate()
    {
        LerpSizeAlpha ();
    }
}
