/*
 * Forwards a stage index to the Island singleton's highlight, doing nothing when there is none.
 */
using UnityEngine;

public class HighlightStage : MonoBehaviour {

	public void Highlight(int stage) {
		if (Island.instance != null) {
			Island.instance.HighlightStage(stage);
        }
	}
}
