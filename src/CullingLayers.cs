using UnityEngine;

/// <summary>
/// Sets per-layer culling distances on this camera.
/// </summary>
public class CullingLayers : MonoBehaviour
{
	private void Start()
	{
		// Unity expects one entry per layer, so the array holds exactly 32.
		float[] array = new float[32];
		array[0] = 6f;
		array[1] = 6f;
		array[2] = 6f;
		array[3] = 6f;
		array[4] = 6f;
		array[5] = 150f;
		array[6] = 6f;
		array[7] = 6f;
		array[8] = 6f;
		array[9] = 6f;
		array[10] = 6f;
		array[11] = 6f;
		array[12] = 6f;
		array[13] = 6f;
		array[14] = 6f;
		array[15] = 6f;
		array[16] = 6f;
		array[17] = 6f;
		array[18] = 6f;
		array[19] = 6f;
		array[20] = 6f;
		array[21] = 550f;
		array[22] = 6f;
		array[23] = 6f;
		array[24] = 6f;
		array[25] = 6f;
		array[26] = 6f;
		array[27] = 6f;
		array[28] = 6f;
		array[29] = 6f;
		array[30] = 6f;
		array[31] = 6f;
		GetComponent<Camera>().layerCullDistances = array;
	}
}
