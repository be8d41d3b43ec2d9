/*
 * Destroys its whole GameObject as soon as the component wakes.
 */
using UnityEngine;

public class DestroyOnWake : MonoBehaviour
{
	private void Awake()
	{
		Object.Destroy(base.gameObject);
	}
}
