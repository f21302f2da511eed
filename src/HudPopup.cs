using UnityEngine;
using System.Collections;


/// <summary>
/// A floating popup for hits, scores and combos. Start must have run before any Show call, because
/// Show uses the game camera and tweens cached there.
/// </summary>
[AddComponentMenu("NGUI/Examples/Unit HUD")]
public class HudPopup : MonoBehaviour 
{
	public enum PopupType{
		Coin,
		Text,
		CoinWorld,
		Special,
		XP,
		BigCoin
	}
	
	
    private Transform mTrans;
    private Camera mGameCam;
    public Camera mUICam;
   
    private Vector3 mPos;
    private Vector3 newPos;
	private bool showing;
	
    // Object's widgets
	private UIWidget[] widgets;
	private TweenAlpha[] alphaTweens;
	private TweenPosition tweenPos;
	private TweenScale tweenScale;
	private TweenRotation tweenRot;
	
	// text label for displaying message, if using
	public UILabel label;
	public PopupType myType;
	
	private Vector3 origSize;
	private Color origColor;
	
	// texture for showing special, such as combos
	public UITexture specialText;
	
	// special cases
	private bool wasComboPopup;
	
	void Awake()
	{
		mUICam = Singleton<SceneManager>.GetInstance.UICamera;
		
	}
    
    void Start()
    {
        mTrans = transform;
        mGameCam = GameController.instance.mainGameCamera;
		
		widgets = gameObject.GetComponentsInChildren<UIWidget>();
		
		tweenPos = GetComponent<TweenPosition>();
		tweenScale = GetComponent<TweenScale>();
		tweenRot = GetComponent<TweenRotation>();
		alphaTweens = GetComponentsInChildren<TweenAlpha>();
		
		// The label's original scale and colour are recorded once, so Cleanup can restore them
		// after the "+" and tap-me variants double or recolour the label.
		origSize = label.transform.localScale;
		origColor = label.color;
		
       
    }
	
	/// <summary>
	/// Shows the popup at given world coordinates.
	/// </summary>
	/// <returns>
	/// Returns the position on screen in local coordinates for the UI camera
	/// </returns>
	public Vector3 Show(Vector3 worldCoordinates, string msg, float duration=2.5f, bool tapMe=false)
	{
		if(showing)
		{
			// Reusing a visible popup cancels its pending Cleanup, so the old timer cannot hide
			// the new message early. Cleanup is started by name, and only the string form of
			// StopCoroutine stops it. The label's scale and colour, which Cleanup would have
			// restored, are put back here.
			StopCoroutine("Cleanup");
			label.transform.localScale = origSize;
			label.color = origColor;
		}
		
		wasComboPopup = false;
		
		showing = true;
		
        // This maps the game camera's viewport point into UI camera space. For example, a target
        // at screen centre gives viewport (0.5, 0.5) and lands at the UI camera's centre.
        mPos = mGameCam.WorldToViewportPoint(worldCoordinates);
        newPos = mUICam.ViewportToWorldPoint(mPos);
        mTrans.position = newPos;
		
		// reset z coord so it is on screen
		Vector3 lPos = mTrans.localPosition;
		// The depth carried over from the game camera is dropped, so the popup sits on the UI
		// plane.
		lPos.z = 0;
		mTrans.localPosition = lPos;
		
		if(alphaTweens != null)
		{
			foreach(TweenAlpha alphaTween in alphaTweens)
			{
				alphaTween.ResetToBeginning();
				alphaTween.duration = 1.3f;
				alphaTween.delay = 0f;
				
				// check for special case
				if(msg.StartsWith("+"))
				{
					alphaTween.delay = 0.9f;
					alphaTween.duration = 0.3f;
				}
				
				// Checked last, so tap-me timing overrides the "+" timing: a 2 s hold, then a 2 s
				// fade.
				if(tapMe)
				{
					alphaTween.delay = 2f;
					alphaTween.duration = 2f;
				}
				
				alphaTween.Play(true);
			}
		}
		
		// clear others
		label.text = string.Empty;
		
		if(widgets != null)
		{
			foreach(UIWidget widget in widgets)
			{
				widget.enabled = true;
			}
		}
		else
		{
			Debug.LogWarning("HudPopup '"+name+"' has no child widgets");
		}
		
		// image to replace text
		if(specialText)
		{
			specialText.enabled = false;
		}
		
		if(msg == "Critical!")
		{
			specialText.enabled = true; // use image now
			specialText.mainTexture = Resources.Load("Combos/Critical", typeof(Texture2D)) as Texture2D;
			
			// set to plus position to avoid cut off on left side
			Vector3 lPos2 = mTrans.localPosition;
			
			// Clamps x to the range -150 to 150 local units, so the wide combo text stays on
			// screen.
			if(lPos2.x < -150)
			{
				lPos2.x = -150;
			}
			else if(lPos2.x > 150)
			{
				lPos2.x = 150;
			}
			
			mTrans.localPosition = lPos2;
		}
		else if(msg == "Bullseye!")
		{
			
			// set to plus position to avoid cut off on left side
			Vector3 lPos2 = mTrans.localPosition;
			
			if(lPos2.x < -150)
			{
				lPos2.x = -150;
			}
			else if(lPos2.x > 150)
			{
				lPos2.x = 150;
			}
			
			mTrans.localPosition = lPos2;
				
			
			specialText.enabled = true; // use image now
			Truck.instance.ShowBullseye();	// show individual, do score after, as its +
			
			specialText.mainTexture = Resources.Load("Combos/Bullseye", typeof(Texture2D)) as Texture2D;
			
		}
		else if(msg.StartsWith("+"))
		{
			// The award starts at zero scale; AwardPoints grows it back.
			mTrans.localScale = Vector3.zero;
			// Kept at the UI position worked out above, from where AwardPoints flies it.
			mTrans.localPosition = lPos;
			
			// set color to yellow
			label.color = new Color(0.99f, 0.98f, 0.168f, 1f);
			label.text = msg;
			label.transform.localScale *= 2;
			
			// msg is read as "+<number>x". For example, "+50x" becomes "50x", then "50". If
			// parsing fails, 0 points are awarded. A one-character msg leaves an empty string, and
			// the second Substring throws.
			int num = 0;
			string numText = msg.Substring(1);	// remove +
			numText = numText.Substring(0, numText.Length-1);	// remove x
			
			int.TryParse(numText, out num);
			StartCoroutine(AwardPoints(1.5f, num));
			
			
		}
		else
		{
			label.text = msg;
		}
			
		// start fadeout
		if(gameObject.active)
		{
			StartCoroutine("Cleanup", duration);
		}
		
		return mTrans.localPosition; // view position
	}
	
	/// <summary>
	/// Sets wasComboPopup so Cleanup plays these tweens in reverse. The text rises 100 units and
	/// tilts 10 degrees toward the screen centre.
	/// </summary>
	private void PlayComboTweens(Vector3 localPos)
	{
		// set offset
		wasComboPopup = true;
		tweenPos.from = localPos;
		tweenPos.to = localPos;
		tweenPos.to.y += 100;
		tweenPos.to.z = 10; // keep on top
		tweenPos.ResetToBeginning();
		tweenPos.Play(true);
		
		tweenScale.from = Vector3.zero;
		tweenScale.method = UITweener.Method.BounceIn;
		tweenScale.Play(true);
		
		if(localPos.x < 0)
		{
			tweenRot.to.z = 10f;
		}
		else
		{
			tweenRot.to.z = -10f;
		}
		tweenRot.Play(true);
	}
	
	/// <summary>
	/// Returns how long Cleanup must wait for the reverse tweens: the rotation duration, or 0 when
	/// no combo tweens were played.
	/// </summary>
	private float PlayComboTweensReverse()
	{
		if(wasComboPopup)
		{
			// do reverse
			tweenScale.from = Vector3.zero;
			tweenScale.method = UITweener.Method.BounceIn;
			tweenScale.Play(false);
			
			tweenRot.Play(false);
			
			return tweenRot.duration;
		}
		
		return 0f;
	}
	
	// same as normal show, but fades up too...
	public Vector3 ShowAndFadeUp(Vector3 worldCoordinates, string msg, float duration=2.5f)
	{
		// Rises 60 units from the clamped position that Show returns.
		Vector3 pos = Show(worldCoordinates, msg, duration);
		
		if(tweenPos != null)
		{
			tweenPos.ResetToBeginning();
			tweenPos.from = pos;
			tweenPos.to = pos;
			tweenPos.to.y += 60;
			tweenPos.to.z = 10;
			tweenPos.Play(true);
		}
		
		return pos;
	}
	
	// show tap me, use for bonus levels
	public Vector3 ShowTapMe(Vector3 worldCoordinates, string msg, float duration=5f)
	{
		Vector3 pos = Show(worldCoordinates, msg, duration, true);
		
		// Applied after Show, because Show sets the label scale and colour for its own cases.
		label.transform.localScale = origSize * 2f;
		label.color = Color.white;
		
		if(tweenScale != null)
		{
			tweenScale.from = Vector3.one * 5f;
			tweenScale.method = UITweener.Method.Linear;
			tweenScale.Play(true);
			
			SoundManager.instance.PlaySoundFromResourcesDelayed("Sounds/Game/SndGame_mallet_hit1", null, 0.5f, true, 1f, false);
		}
		
		return pos;
	}
	
	/// <summary>
	/// Replays the prefab's own tweens at the current position. The returned time is the position
	/// tween's duration plus delay (for example 1 + 0.5 = 1.5 s); without a position tween it is
	/// the first alpha tween's duration. That time also schedules Cleanup.
	/// </summary>
	public float JustPlayTweens(string msg)
	{
		if(showing)
		{
			StopCoroutine("Cleanup");
			label.transform.localScale = origSize;
			label.color = origColor;
		}
		
		showing = true;
		
		label.text = msg;
		
		foreach(UIWidget widget in widgets)
		{
			widget.enabled = true;
		}
		
		float duration = 0f;
		
		if(tweenPos != null)
		{
			tweenPos.ResetToBeginning();
			tweenPos.Play(true);
			
			duration = tweenPos.duration + tweenPos.delay;
		}
		
		foreach(TweenAlpha twan in alphaTweens)
		{
			twan.ResetToBeginning();
			twan.Play(true);
			
			if(duration == 0f)	// duration
			{
				duration = twan.duration;
			}
		}
		
		if(tweenScale != null)
		{
			tweenScale.ResetToBeginning();
			tweenScale.from = Vector3.zero;
			tweenScale.method = UITweener.Method.BounceIn;
			tweenScale.Play(true);
		}
		
		if(gameObject.active)
		{
			StartCoroutine("Cleanup", duration);
		}
		
		return duration;
	}
	
	public float PlayTweensFixedX(string msg)
	{
		if(showing)
		{
			StopCoroutine("Cleanup");
			label.transform.localScale = origSize;
			label.color = origColor;
		}
		
		showing = true;
		
		label.text = msg;
		
		foreach(UIWidget widget in widgets)
		{
			widget.enabled = true;
		}
		
		float duration = 0f;
		
		if(tweenPos != null)
		{
			// Keeps the prefab's y and z path but pins x to where the popup currently is.
			tweenPos.from = new Vector3(transform.localPosition.x, tweenPos.from.y, tweenPos.from.z);
			tweenPos.to = new Vector3(transform.localPosition.x, tweenPos.to.y, tweenPos.to.z);
			
			tweenPos.to.z = 10;
			tweenPos.ResetToBeginning();
			tweenPos.Play(true);
			
			duration = tweenPos.duration + tweenPos.delay;
		}
		
		foreach(TweenAlpha twan in alphaTweens)
		{
			twan.ResetToBeginning();
			twan.Play(true);
			
			if(duration == 0f)	// duration
			{
				duration = twan.duration;
			}
		}
		
		if(tweenScale != null)
		{
			tweenScale.ResetToBeginning();
			tweenScale.from = Vector3.zero;
			tweenScale.method = UITweener.Method.BounceIn;
			tweenScale.Play(true);
		}
		
		if(gameObject.active)
		{
			StartCoroutine("Cleanup", duration);
		}
		
		return duration;
	}
	
	/// <summary>
	/// Disables the widgets only after any combo reverse has finished. It then resets the label so
	/// the next Show starts clean.
	/// </summary>
	IEnumerator Cleanup(float wait=2.5f)
	{
		// wait to clean up
		yield return new WaitForSeconds(wait);
		
		// special case, wait for delay if needed
		yield return new WaitForSeconds(PlayComboTweensReverse());
		
		foreach(UIWidget widget in widgets)
		{
			widget.enabled = false;
		}
		
		showing = false;
		
		// reset scale
		label.transform.localScale = origSize;
		label.color = origColor;
		label.text = string.Empty;
		
		if(specialText != null)
		{
			specialText.mainTexture = (Texture)null;
		}
	}
	
	IEnumerator GrowAndShrink()
	{
		// set 0
		transform.localScale = Vector3.zero;
		
		
		float startTime = Time.time;
		
		while(Time.time < startTime + 0.25f)
		{
			transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, (Time.time - startTime)/0.5f);
			
			yield return new WaitForEndOfFrame();
		}
		
		
		
		// wait
		startTime = Time.time;
		
		float scale = 1f;
		
		while(Time.time < startTime + 2f)
		{
			// Mathf.PingPong(t, 1) goes 0, 1, 0 over 2 s, so the scale swings once between 1 and
			// 1.2.
			scale = 1f + 0.2f * Mathf.PingPong(Time.time - startTime, 1f);
			transform.localScale = Vector3.one * scale;
			
			yield return new WaitForEndOfFrame();
		}		
		
		
		
		startTime = Time.time;
		while(Time.time < startTime + 0.25f)
		{
			transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, (Time.time - startTime)/0.5f);
			
			yield return new WaitForEndOfFrame();
		}
		
		
		
	}
	
	
	
	/// <summary>
	/// With duration 1.5: the grow takes 0.375 s, the hold is 0.99 s, and the flight takes 0.495 s.
	/// Points are scored only after the flight ends.
	/// </summary>
	IEnumerator AwardPoints(float duration, int points)
	{
		tweenScale.from = Vector3.zero;
		tweenScale.to = Vector3.one;
		tweenScale.duration = duration * 0.25f;
		tweenScale.method = UITweener.Method.BounceIn;
		tweenScale.Play(true);
		
		// wait
		yield return new WaitForSeconds(duration * 0.66f);
		
		// fly to top left
		tweenPos.from = transform.localPosition;
		
		// Assumes the local origin is at screen centre. On 960x640 this gives (-480 + 130, 320 -
		// 82) = (-350, 238).
		Vector3 targetPos = new Vector3(-0.5f * Screen.width, 0.5f * Screen.height, transform.localPosition.z);
		targetPos.x += 130;
		targetPos.y -= 82;
		
		tweenPos.to = targetPos;
		tweenPos.duration = duration * 0.33f;
		tweenPos.ResetToBeginning();
		tweenPos.Play(true);
		
		yield return new WaitForSeconds(duration * 0.33f);
		
		GameController.instance.ScorePoints(points);
	}
}
