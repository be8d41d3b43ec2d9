/*
 * Holding Fire1 for more than ten seconds invokes this object's Button onClick. The timer restarts
 * on each new press and advances through ManagedUpdate.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Debug_Button : MonoBehaviour, IManagedUpdated
{
	[SerializeField]
	private float pressedTime;

	private void OnEnable()
	{
		ManagedUpdate.Instance.Register(this);
	}

	private void OnDisable()
	{
		ManagedUpdate.Instance.Unregister(this);
	}

	public void ManageUpdate()
	{
		if (Input.GetButtonDown("Fire1"))
		{
			pressedTime = 0f;
		}
		if (Input.GetButton("Fire1"))
		{
			pressedTime += 1f * Time.deltaTime;
			// Once past ten seconds, onClick fires again on every frame that the button stays
			// held.
			if (pressedTime > 10f)
			{
				GetComponent<Button>().onClick.Invoke();
			}
		}
	}
}
