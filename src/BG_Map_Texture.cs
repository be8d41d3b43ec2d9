/*
 * On each enable, shows the map's shared background render texture, keeping the previous texture
 * if none exists yet.
 */
using UnityEngine;
using UnityEngine.UI;

public class BG_Map_Texture : MonoBehaviour {
	private RawImage image;
	void Awake(){
		image = GetComponent<RawImage> ();
	}
	void OnEnable () {
		if(Map_Refresh.BGRenderTexture != null ){
			image.texture = Map_Refresh.BGRenderTexture;
		}
	}
}
