/*
 * Pins this object's NGUI widgets over a world-space target. Each LateUpdate projects the target
 * through the camera that renders its layer, places this object at the same viewport point through
 * the UI camera, and scales it by depth. Widgets show only after Activate(true) and only while the
 * target is on screen. Once the target is gone, the HUD destroys itself.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Unit HUD")]
public class UnitHUD : MonoBehaviour {
	public Transform target;

    private bool isActive = false;

    private Transform mTrans;
	private Camera mGameCam;
	private Camera mUICam;
	private bool mVisible = true;
	
	private Vector3 mPos;
	private Vector3 newPos;
	private Vector3 newScale;
	
	float scaleFactor;
	Vector3 initialScale;

	void Start(){
		if (target == null)
		{
			Destroy(gameObject);
			return;
		}

        this.mTrans = transform;
        this.mGameCam = NGUITools.FindCameraForLayer(target.gameObject.layer);
        this.mUICam = NGUITools.FindCameraForLayer(this.gameObject.layer);
	}
	
    public void Activate(bool setactive)
    {
        this.isActive = setactive;
        UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>();
        if (!setactive)
        {
            foreach (UIWidget w in widgets)
                w.enabled = false;
        }
        else
        {
            // Shown as last seen: LateUpdate changes them only when the visibility changes.
            foreach (UIWidget w in widgets)
                w.enabled = mVisible;
        }
    }

	void LateUpdate(){
		if (target == null)
		{
			Destroy(gameObject);
			return;
		}
        if (!this.isActive)
        {
            UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget w in widgets)
                w.enabled = false;
            return;
        }
		mPos = mGameCam.WorldToViewportPoint(target.position);
		// On screen means in front of the camera and strictly inside the 0 to 1 viewport on both
		// axes.
		bool visible = (mPos.z > 0f && mPos.x > 0f && mPos.x < 1f && mPos.y > 0f && mPos.y < 1f);

        if (mVisible != visible){
			mVisible = visible;
			UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>();
			foreach (UIWidget w in widgets) 
				w.enabled = mVisible;
		}
        if (mVisible){
			// Scale is 3 over depth, clamped: depth 6 gives 0.5, depth 3 or nearer gives 1, and
			// depth 30 or beyond gives 0.1.
			scaleFactor = Mathf.Clamp(1f / mPos.z * 3f, 0.1f, 1f);
			newScale.x = scaleFactor;
			newScale.y = scaleFactor;
			newScale.z = 1f;
			
			newPos = mUICam.ViewportToWorldPoint(mPos);
			newPos.z = 0f;
			
			mTrans.position = newPos;
			mTrans.localScale = newScale;
		}
	}

}
