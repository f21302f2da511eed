/*
 * Slides a settings panel in and out with a TweenPosition, and applies or resets every
 * SliderWidget under this object. Showing activates the panel and plays the tween forward. Hiding
 * plays it in reverse and deactivates the panel through the DeactivateSettings callback once the
 * tween finishes.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour {	
	public static SettingsManager instance;

	public UIPanel settingsPanel;
	public UILabel labelPrefab;
	
	public TweenPosition settingsPanelTween;
	
	void Awake() {
		instance = this;

		// Places the panel at the tween's from position, the point where the forward play starts.
		settingsPanelTween.transform.localPosition = settingsPanelTween.from;
	}
	
	void Start() {
		NGUITools.SetActive(settingsPanelTween.gameObject, false);
	}
	
	public void SettingsClicked() {
		NGUITools.SetActive(settingsPanelTween.gameObject, true);
		
		// Clearing the finish callback keeps a forward play from calling a DeactivateSettings left
		// over from an earlier hide.
		settingsPanelTween.eventReceiver = null;
		settingsPanelTween.callWhenFinished = string.Empty;
		
		settingsPanelTween.Play(true);
	} 
	
	public void HideSettings() {
		settingsPanelTween.eventReceiver = gameObject;
		settingsPanelTween.callWhenFinished = "DeactivateSettings";
		settingsPanelTween.Play(false);
	}
	
	public void DeactivateSettings() {
		NGUITools.SetActive(settingsPanelTween.gameObject, false);
	}
	
	public void ResetSettings() {
		SliderWidget[] sliders = GetComponentsInChildren<SliderWidget>();
		foreach(SliderWidget s in sliders) {
			s.Reset();
		}
	}
	
	public void ApplySettings() {
		HideSettings();
		
		// Each applied slider adds a label 22 units below the previous one: 390, then 368, then
		// 346, and so on.
		float textTop = 390f;
		const float SPACER = 22;
		
		SliderWidget[] sliders = GetComponentsInChildren<SliderWidget>();
		foreach(SliderWidget s in sliders) {
			s.ApplyChanges();
			
			if (settingsPanel != null)
			{
				UILabel l = (UILabel)Instantiate(labelPrefab);
				l.text = s.settingName + ": " + (s.useFloats ? s.currFloatValue.ToString() : s.currIntValue.ToString());
				l.transform.parent = settingsPanel.transform;
				l.transform.localPosition = new Vector3(-40, textTop, 0);
				l.transform.localScale = new Vector3(15, 15, 15);
				textTop -= SPACER;
			}
		}
		
		KeychainPrefs.Save();
		GameController.instance.ResetGameStats();
	}
}
