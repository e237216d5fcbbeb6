/*
 * Shows RuntimeUI.highestScore in this object's Text each time it is enabled, so it reflects the
 * latest best.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowHighestScore : MonoBehaviour {

    private Text selfText;
    private int highestScore = 0;
	// Use this for initialization
	void Awake () {
        selfText = GetComponent<Text>();
	}
	void OnEnable () {
        selfText.text = RuntimeUI.highestScore.ToString();
	}
}
