/*
 * Registers a panel-activation observer in Start and removes it in OnDestroy. HideIfNeeded runs on
 * each activation and again every frame.
 */
using UnityEngine;

public class LeaderboardsButton : MonoBehaviour 
{
    void Start()
    {
        PanelActiveUtil.AddObserver(gameObject, OnPanelActiveChanged );
    }

    void OnDestroy()
    {
        PanelActiveUtil.RemoveObserver( gameObject, OnPanelActiveChanged );
    }

    void OnClick()
    {
    }

    void OnPanelActiveChanged( bool isActive )
    {
        if ( isActive )
        {
            HideIfNeeded();
        }
    }

    void HideIfNeeded()
    {
    }
	
	void Update()
	{
		HideIfNeeded();
	}
}
