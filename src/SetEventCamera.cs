/*
 * Gives the Canvas the main camera as its world camera on each enable.
 */
using UnityEngine;

public class SetEventCamera : MonoBehaviour
{
    private void OnEnable()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
    }
}
