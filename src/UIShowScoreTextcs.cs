/*
 * Shows the stored bestScore on the attached UILabel each time the object is enabled.
 */
using UnityEngine;

public class UIShowScoreTextcs : MonoBehaviour {

	UILabel thisScoreText;
	void Awake()
	{
		thisScoreText = transform.GetComponent <UILabel>();
	}

	void OnEnable()
	{
		thisScoreText.text = KeychainPrefs.GetInt ("bestScore").ToString ();
	}
}
