using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// These classes wrap the more generic structures in FetchSettings. They specialize the types and key paths for this
/// game, making it easier to use said data in game.
/// </summary>

public class CloudDiceRoll<T> : DiceRoll<T> {
	/// <summary>
	/// Key path into the settings JSON for this roll's weights.
	/// </summary>
	private string[] path;
	
	public CloudDiceRoll(params string[] settingsPath) {
		path = settingsPath;
		FetchSettings.SettingsChangedEvent += SettingChanged;
	}
	/// <summary>
	/// Finalizers only run after collection, but the static event keeps the object reachable, so in
	/// practice this never runs.
	/// </summary>
	~CloudDiceRoll() {
		FetchSettings.SettingsChangedEvent -= SettingChanged;
	}
	
	private void SettingChanged() {
		Dictionary<string, float> updatedValue = FetchSettings.GetInstance.GetDictionarySetting<float>(null, path);
		if(updatedValue == null) {
			return;
		}
		
		// Our dictionary type has to match the deserialized JSON, which is only ever string
		// Additionally, the string representations only match up when the type is a string
		// Use a list to keep track of indexes and late bind Key->Value pairs
		List<string> keys = new List<string>();
		List<T> values = new List<T>();
		foreach(KeyValuePair<float, T> pair in this) {
			if(pair.Value != null) {
				keys.Add(pair.Value.ToString ());
			} else {
				keys.Add(null);
			}
			values.Add(pair.Value);
		}
		
		foreach(KeyValuePair<string, float> cloudPair in updatedValue) {
			int i = keys.IndexOf(cloudPair.Key);
			// Unknown keys and weights of zero or less are ignored, so the cloud cannot disable an
			// outcome.
			if(i != -1 && cloudPair.Value > 0) {
				SetOutcomeWeight(cloudPair.Value, values[i]);
			}
		}
	}
}

public class CloudList<T> {
	private List<T> currentValue;
	private List<T> defaultValue;
	private string[] settingsPath;
	
	public CloudList(List<T> defaultVal, params string[] path) {
		currentValue = defaultVal;
		defaultValue = defaultVal;
		settingsPath = path;
		FetchSettings.SettingsChangedEvent += SettingsChanged;
	}
	~CloudList() {
		FetchSettings.SettingsChangedEvent -= SettingsChanged;
	}
	
	private void SettingsChanged() {
		// Falls back to the default whenever the path is missing or any element fails to convert.
		currentValue = FetchSettings.GetInstance.GetListSetting<T>(defaultValue, settingsPath);
	}
	
	public static explicit operator List<T>(CloudList<T> cloudList) {
		return cloudList.currentValue;
	}
	public List<T> Value {
		get {
			return currentValue;
		}
	}
}

public class CloudSetting<T> {
	private T currentValue;
	private T defaultValue;
	private string[] settingsPath;
	
	public CloudSetting(T defaultVal, params string[] path) {
		currentValue = defaultVal;
		defaultValue = defaultVal;
		settingsPath = path;
		FetchSettings.SettingsChangedEvent += SettingsChanged;
	}
	~CloudSetting() {
		FetchSettings.SettingsChangedEvent -= SettingsChanged;
	}
	
	private void SettingsChanged() {
		// Re-read on every settings change; a missing path reverts to the default rather than
		// keeping the last value.
		currentValue = FetchSettings.GetInstance.GetSetting<T>(defaultValue, settingsPath);
	}
	
	public static implicit operator T(CloudSetting<T> cloudSetting) {
		return cloudSetting.currentValue;
	}
}
