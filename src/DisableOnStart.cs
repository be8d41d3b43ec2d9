/*
 * Deactivates its GameObject in Awake, so the object starts hidden until something activates it.
 */
using UnityEngine;

public class DisableOnStart : MonoBehaviour
{
	private void Awake()
	{
		base.gameObject.SetActive(false);
	}
}
