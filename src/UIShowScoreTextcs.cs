using UnityEngine;

public class UIShowScoreTextcs : MonoBehaviour {

	UILabel thisScoreTextt;
	void Awake()
	{
		thisScoreTextt = transform.GetComponent <UILabel>();
	}

	/// <summary>
	/// Refreshed on every enable, so a new best score appears when the label is reopened.
	/// </summary>
	void OnEnable()
	{
		thisScoreTextt.text = KeychainPrefs.GetInt ("bestScore").ToString ();
	}
}
