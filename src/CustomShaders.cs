using UnityEngine;

/// <summary>
/// Values of the section sphere shared by the shaders' helpers: its centre and how far from it
/// objects stay shown.
/// </summary>
public static class CustomShaders
{
    public static Vector3 sectionPoint;
    public static float cullingOffset;
}
