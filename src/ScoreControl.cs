/*
 * Rewrites the sibling Text with GameStatus.score every frame, after all Update calls.
 */
using UnityEngine;

using UnityEngine.UI;

public class ScoreControl : MonoBehaviour {

	void LateUpdate () {
        GetComponent<Text>().text = "" + GameStatus.score;
	}
}
