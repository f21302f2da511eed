/*
 * Shows or hides its GameObject through NGUI, records the state in panelVisible and reports it to
 * visibilityChanged. OnEnable reapplies the recorded state, so an object re-enabled while marked
 * hidden is switched back off.
 */
using UnityEngine;
using System;

public class UIPanelHelper : MonoBehaviour
{
    /// <summary>
    /// The empty default delegate lets Hide and Show invoke it without a null check.
    /// </summary>
    public Action<bool> visibilityChanged = delegate(bool a) { };
    public bool panelVisible = true;

    public static UIPanelHelper FindMine(GameObject gameObject)
    {
        return NGUITools.FindInParents<UIPanelHelper>(gameObject);
    }

    public virtual void Hide()
    {
        this.panelVisible = false;
        NGUITools.SetActive(this.gameObject, false);
        this.visibilityChanged(false);
    }
	
    public virtual void Show()
    {
        this.panelVisible = true;
        NGUITools.SetActive(this.gameObject, true);
        this.visibilityChanged(true);
    }

    public bool IsVisible { get{ return this.panelVisible; }}

	protected virtual void OnEnable()
	{
        if (panelVisible == false)
        {
            NGUITools.SetActive(this.gameObject, false);
        }
		else
		{
			NGUITools.SetActive(this.gameObject, true);
		}
	}
}
