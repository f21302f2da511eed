/*
 * Shows a death warning sprite for five seconds and then hides it. Awake sets Instance so other
 * code can call it.
 */
using UnityEngine;
using System.Collections;

public class UIDeadManager : MonoBehaviour {
	public static UIDeadManager Instance;
	public UISprite deadingSprite;
	private bool showFlag = false;
	private float showTime = 1.0f;
	// Use this for initialization
    public void Awake ()
	{
		Instance = this;
		deadingSprite.gameObject.SetActive(false);

	}
	public void ShowDeadWarring()
	{
		showFlag = true;
		showTime = 5f;
		deadingSprite.gameObject.SetActive(true);
		// Stopping the running timer first makes a repeated call restart the five seconds instead
		// of hiding early.
		StopCoroutine("ShowDeadSprite");
		StartCoroutine("ShowDeadSprite", showTime);
	}
	IEnumerator ShowDeadSprite( float seconds)
	{
		yield return new WaitForSeconds(seconds);
		HideDeadWarring();
	}
	public void HideDeadWarring()
	{				
		showFlag =  false;
		showTime = 0f;
		deadingSprite.gameObject.SetActive(false);
	}
}
