/*
 * A modal dialog that shows a title and body with a Yes/No pair, a single OK button or no buttons.
 * Each Show variant stores the callbacks and then calls the private Show, which fills the labels,
 * turns the buttons on or off and queues focus. A click dismisses the dialog and then runs the
 * stored callback. Only the object marked isGenericDialog registers itself as the static Instance.
 */
using System;
using System.Collections;
using UnityEngine;

public class Dialog : MenuModalDialog
{
	private static Dialog instance;

	[SerializeField]
	private GameObject yesButton;

	[SerializeField]
	private UILabel yesButtonLabel;

	[SerializeField]
	private GameObject noButton;

	[SerializeField]
	private UILabel noButtonLabel;

	[SerializeField]
	protected GameObject okButton;

	[SerializeField]
	private UILabel okButtonLabel;

	[SerializeField]
	private UILabel titleLabel;

	[SerializeField]
	protected UILabel bodyLabel;

	private Action yesAction;

	private Action noAction;

	public bool isGenericDialog;

	protected bool canDismiss = true;

	public static Dialog Instance
	{
		get
		{
			return instance;
		}
	}

	protected override void Awake()
	{
		// When several dialogs exist, only the generic one claims the static Instance.
		if (isGenericDialog)
		{
			instance = this;
		}
		base.Awake();
	}

	public void ShowYesNo(string title, string body, string yes, string no, Action yesDelegate, Action noDelegate, bool pause = true)
	{
		yesAction = yesDelegate;
		noAction = noDelegate;
		yesButtonLabel.text = yes;
		noButtonLabel.text = no;
		Show(title, body, true, true, false, pause);
	}

	public void ShowOk(string title, string body, string yes, Action yesDelegate, bool pause = true)
	{
		// When another dialog is showing, the OK dialog is deferred rather than replacing it.
		if (IsShowing())
		{
			StartCoroutine(WaitToShowOk(title, body, yes, yesDelegate, pause));
		}
		else
		{
			yesAction = yesDelegate;
			noAction = null;
			okButtonLabel.text = yes;
			Show(title, body, false, false, true, pause);
		}
	}

	private IEnumerator WaitToShowOk(string title, string body, string yes, Action yesDelegate, bool pause)
	{
		// Checks every 0.2 seconds, then retries ShowOk. That call waits again if something new is
		// showing by then.
		while (IsShowing())
		{
			yield return new WaitForSeconds(0.2f);
		}
		ShowOk(title, body, yes, yesDelegate, pause);
	}

	public void ShowLoading(string title, string body, bool pause = true)
	{
		// When a dialog is already up, this call dismisses it and shows nothing.
		if (IsShowing())
		{
			Dismiss();
			return;
		}
		yesAction = null;
		noAction = null;
		Show(title, body, false, false, false, pause);
	}

	public void ShowNoButtons(string title, string body, bool pause = true)
	{
		yesAction = null;
		noAction = null;
		Show(title, body, false, false, false, pause);
	}

	private void Show(string title, string body, bool showYes, bool showNo, bool showOk, bool pause)
	{
		base.Show(pause);
		if (titleLabel != null)
		{
			titleLabel.text = title;
		}
		if (bodyLabel != null)
		{
			bodyLabel.text = body;
		}
		if (yesButton != null)
		{
			NGUITools.SetActive(yesButton, showYes);
			if (showYes)
			{
				SetSelected(yesButton);
			}
		}
		if (noButton != null)
		{
			NGUITools.SetActive(noButton, showNo);
		}
		if (okButton != null)
		{
			NGUITools.SetActive(okButton, showOk);
			if (showOk)
			{
				SetSelected(okButton);
			}
		}
	}

	public void SetSelected(GameObject go)
	{
		StartCoroutine(DelayedFocus(go));
	}

	/// <summary>
	/// Waits ten end-of-frame points before NGUI selection moves to the button.
	/// </summary>
	private IEnumerator DelayedFocus(GameObject go)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		UICamera.selectedObject = go;
	}

	protected void SetOkEnabled(bool on)
	{
		NGUITools.SetActive(okButton, on);
	}

	/// <summary>
	/// The dialog is dismissed first, and the callback runs only after that.
	/// </summary>
	private void Dismiss(Action action)
	{
		Dismiss();
		if (action != null)
		{
			action();
		}
	}

	protected void YesClicked()
	{
		if (canDismiss)
		{
			Dismiss(yesAction);
		}
	}

	protected void NoClicked()
	{
		if (canDismiss)
		{
			Dismiss(noAction);
		}
	}

	/// <summary>
	/// ShowOk stores its callback in yesAction, so OK runs that same action.
	/// </summary>
	protected void OkClicked()
	{
		if (canDismiss)
		{
			Dismiss(yesAction);
		}
	}
}
