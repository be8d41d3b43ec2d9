/*
 * Its Awake is empty, so the component does nothing at run time.
 */
using UnityEngine;

public class Shadow_Projector_Refresh : MonoBehaviour
{
    private void Awake()
    {
    }
}
