/*
 * On each enable, writes the stage-clear killed-enemy count into this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score_Text : MonoBehaviour {

	void OnEnable(){
		if(Stage_Clear.stageClear != null){
			GetComponent<Text> ().text = Stage_Clear.stageClear.killedEnemies.ToString ();
		}
	}
}
