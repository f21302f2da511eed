/*
 * Shows an Options dialog with a single Close button through the base Dialog, and can hide an
 * assigned logout button.
 */
using UnityEngine;

public class RubyGiftingPanel : Dialog
{
	public GameObject fbLogoutButton;

	/** Public Methods **/
	public void Show()
	{
		ShowOk("Options", string.Empty, "Close", null, false);
		RefreshFBLogout();
	}

	public void CloseOnBack()
	{	
		OkClicked();
	}
	
	public void FbLogout()
	{
		if (fbLogoutButton != null)
		{
			NGUITools.SetActive(fbLogoutButton, false);
		}
	}

	private void RefreshFBLogout()
	{
	}

}
