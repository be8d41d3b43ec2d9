/*
 * When this object is destroyed, destroys every non-null linked object, first playing an
 * objective-destroyed sound during gameplay.
 */
using UnityEngine;

public partial class LinkDestroy : MonoBehaviour {
	[SerializeField]
	private GameObject[] linkedObject;

	void OnDestroy() 
	{
		// Below 0.9 time scale, linked objects survive and no sound plays.
		if(Time.timeScale < 0.9f){ return; }

		if( PhotonNetworkManager.photonNetworkManager.MENU_GAMEPLAY )
		{
			UI_Sounds.uiSounds.ObjectiveDestroyed();
		}


		for(int i = 0; i < linkedObject.Length; i += 1)
		{
			if(linkedObject[i] != null)
			{
				Destroy(linkedObject[i]);
			}
		}
	}
}
