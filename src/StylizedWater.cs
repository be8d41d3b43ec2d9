/*
 * Empty component whose attributes require a MeshRenderer on its object and let it run in edit
 * mode.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
[RequireComponent (typeof(MeshRenderer))]
public class StylizedWater : MonoBehaviour {

}
