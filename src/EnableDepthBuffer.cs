/*
 * At Start, adds depth to the required camera's texture modes when DBenabled is true, keeping
 * modes already set.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class EnableDepthBuffer : MonoBehaviour {

    #pragma warning disable 649
    public bool DBenabled = true;

    void Start () {

		// Set is only called here, so later changes to DBenabled have no effect.
		Set();
	}

	void Set () {

        if (DBenabled){

            GetComponent<Camera>().depthTextureMode |= DepthTextureMode.Depth;
        
        }

	}

}
