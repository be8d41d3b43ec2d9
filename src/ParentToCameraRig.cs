/*
 * On Start, parents this object under the scene object named CAMERA while keeping its world
 * position.
 */
using UnityEngine;

public class ParentToCameraRig : MonoBehaviour {
	
	void Start ()
    {
        this.transform.parent = GameObject.Find("CAMERA").transform;
    }
}
