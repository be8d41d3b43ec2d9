/*
 * Caches its Image component on wake; enabling it does nothing more.
 */
using UnityEngine;
using UnityEngine.UI;

public class Secondary_Objective : MonoBehaviour
{
    private Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    private void OnEnable()
    {
    }
}
