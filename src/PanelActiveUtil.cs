/*
 * Lets objects under a panel learn when it is enabled or disabled. AddObserver subscribes to the
 * nearest PanelActiveUtil up the hierarchy. OnEnable and OnDisable then schedule one
 * NotifyObservers call, which passes the object's active flag.
 */
using UnityEngine;
using System;

public class PanelActiveUtil : MonoBehaviour 
{
	private bool sendingNotification = false;
	private Action<bool> observers = delegate (bool b) {};
	
	public static void AddObserver(GameObject gameObject, Action<bool> observer)
	{
		PanelActiveUtil panelActiveUtil = NGUITools.FindInParents<PanelActiveUtil>(gameObject);
		
		if (panelActiveUtil == null)
		{
			Debug.LogError("Unable to find PanelActiveUtil in parents---"+gameObject.name);
			return;
		}
		
		// Removing first keeps a repeated AddObserver from subscribing the same delegate twice.
		panelActiveUtil.observers -= observer;
		panelActiveUtil.observers += observer;
	}
	
	public static void RemoveObserver(GameObject gameObject, Action<bool> observer)
	{
		PanelActiveUtil panelActiveUtil = NGUITools.FindInParents<PanelActiveUtil>(gameObject);
		
		if (panelActiveUtil == null)
		{
			return;
		}
		
		panelActiveUtil.observers -= observer;
	}
	
	void OnEnable()
	{
		// The flag folds an enable and a disable in quick succession into one notification that
		// reports the final state.
		if (sendingNotification == false)
		{
			Invoke("NotifyObservers", 0);
			sendingNotification = true;
		}
	}
	
	void OnDisable()
	{
		if (sendingNotification == false)
		{
			Invoke("NotifyObservers", 0);
			sendingNotification = true;
		}
	}
	
	void NotifyObservers()
	{
		sendingNotification = false;
		observers(this.gameObject.active);
	}
}
