/*
 * Gives the attached camera its own cull distance for each of the 32 layers: objects on layer 5
 * stay visible out to 150 units and objects on layer 21 out to 550 units. Every other layer is
 * culled beyond 6 units.
 */
using UnityEngine;

public class CullingLayers : MonoBehaviour
{
	private void Start()
	{
		float[] distances = new float[32];
		distances[0] = 6f;
		distances[1] = 6f;
		distances[2] = 6f;
		distances[3] = 6f;
		distances[4] = 6f;
		distances[5] = 150f;
		distances[6] = 6f;
		distances[7] = 6f;
		distances[8] = 6f;
		distances[9] = 6f;
		distances[10] = 6f;
		distances[11] = 6f;
		distances[12] = 6f;
		distances[13] = 6f;
		distances[14] = 6f;
		distances[15] = 6f;
		distances[16] = 6f;
		distances[17] = 6f;
		distances[18] = 6f;
		distances[19] = 6f;
		distances[20] = 6f;
		distances[21] = 550f;
		distances[22] = 6f;
		distances[23] = 6f;
		distances[24] = 6f;
		distances[25] = 6f;
		distances[26] = 6f;
		distances[27] = 6f;
		distances[28] = 6f;
		distances[29] = 6f;
		distances[30] = 6f;
		distances[31] = 6f;
		// The whole array is assigned at once, so each layer index from 0 to 31 gets a distance.
		GetComponent<Camera>().layerCullDistances = distances;
	}
}
