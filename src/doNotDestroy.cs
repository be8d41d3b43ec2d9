/*
 * Marks its GameObject to survive scene loads, starting from its Awake.
 */
using UnityEngine;

public class doNotDestroy : MonoBehaviour
{
	private void Awake()
	{
		Object.DontDestroyOnLoad(base.transform.gameObject);
	}
}
