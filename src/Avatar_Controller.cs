/*
 * Caches the child named Head on Awake and exposes a mech player controller reference.
 */
using UnityEngine;

public class Avatar_Controller : MonoBehaviour {

	public MechPlayerController mechPlayerController;

	private Transform head;

	void Awake(){
		head = transform.Find ("Head");
	}
}
