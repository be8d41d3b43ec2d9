/*
 * Smooths frame time every frame by moving deltaTime ten percent of the way toward the latest
 * frame duration.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	private float deltaTime;

	void Update()
    {
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }
}
