/*
 * On each enable, calls FadeIn with zero on the static Sphere_Section instance.
 */
using UnityEngine;

public class Intro_Scene : MonoBehaviour {

    private void Start () {
        
    }

    private void OnEnable() {
        Animation();
    }

    void Animation () {
        Sphere_Section.sphere_Section.FadeIn(0);
    }
}
