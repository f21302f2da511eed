/*
 * Keeps the downloaded settings JSON as nested dictionaries and answers typed lookups by key path.
 * The FetchService base loads cached or bundled text and later downloads, handing each to Parse,
 * which stores the result and raises SettingsChangedEvent so listeners re-read their values.
 * GetDictionarySetting and GetListSetting fetch a container through GetSetting and convert each
 * element.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedMiniJSON;

public class FetchSettings : FetchService {
	public delegate void SettingsChangedDelegate();
	/// <summary>
	/// Starts as an empty delegate so Parse can invoke it with no subscribers.
	/// </summary>
	public static SettingsChangedDelegate SettingsChangedEvent = delegate {};
	private Dictionary<string, object> downloadedJson;
	
	protected override string BaseKeyString() {
		return "FetchSettings";
	}
	protected override string RemoteFile() {
		return "settings.txt";
	}
	protected override string ResourcesPath () {
		return "settings";
	}
	protected override string LocalCacheFile () {
		return "settings.txt";
	}
	
	// Singleton Parts
	private static FetchSettings myInstance;
	public static FetchSettings GetInstance {
		get {
			return myInstance;
		}
	}
	/// <summary>
	/// A later copy destroys its own GameObject and returns before base.Awake, so only the first
	/// instance loads and stays across scenes.
	/// </summary>
	protected override void Awake() {
		if(myInstance != null) {
			Destroy(gameObject);
			return;
		}
		
		Debug.Log("FetchSettings, touching GameParameters to read bear start health = " + GameParameters.bearStartHealth);
		
		myInstance = this;
		DontDestroyOnLoad(gameObject);
		// Runs after myInstance is set because base.Awake may call Parse, whose listeners read
		// through GetInstance.
		base.Awake();
	}
	
	protected override void Parse(string contents) {
		// Text that is not a JSON object leaves downloadedJson null, so lookups return defaults,
		// yet the event still fires.
		downloadedJson = Json.Deserialize(contents) as Dictionary<string, object>;
		SettingsChangedEvent();
	}
	
	public T GetSetting<T>(T defaultValue, params string[] keyPath) {
		if(downloadedJson == null || keyPath == null || keyPath.Length == 0) {
			return defaultValue;
		}
		
		bool isNumeric = NumberConverter.IsNumeric(typeof(T));
		Dictionary<string, object> currentDictionary = downloadedJson;
		// Every key before the last must lead to a dictionary; a missing key or a non-dictionary
		// step returns defaultValue.
		for(int i = 0; i < keyPath.Length; i++) {
			object cur;
			if(!currentDictionary.TryGetValue(keyPath[i], out cur)) {
				return defaultValue;
			}
			
			if(i == keyPath.Length - 1) {
				if(cur is T) {
					return (T) cur;
				}
				// Numeric T also accepts a long or double the converter can turn into T; any other
				// type falls to the default.
				if(isNumeric) {
					if(cur is long || cur is double) {
						object ret = NumberConverter.Convert(cur, typeof(T));
						if(ret != null) {
							return (T) ret;
						}
					}
				}
			} else if(cur is Dictionary<string, object>) {
				currentDictionary = (Dictionary<string, object>) cur;
			} else {
				return defaultValue;
			}
		}
		
		return defaultValue;
	}
	
	public Dictionary<string, T> GetDictionarySetting<T>(Dictionary<string, T> defaultValue, params string[] keyPath) {
		// A single element that is neither T nor convertible makes the whole default return, never
		// a partial dictionary.
		Dictionary<string, object> valueDict = GetSetting<Dictionary<string, object>>(null, keyPath);
		if(valueDict == null) {
			return defaultValue;
		}
		
		// Check if our dictionary's object type is as expected or a convertable numeric
		bool isNumeric = NumberConverter.IsNumeric(typeof(T));
		Dictionary<string, T> resultDictionary = new Dictionary<string, T>(valueDict.Count);
		
		foreach(KeyValuePair<string, object> pair in valueDict) {
			object rawValue = pair.Value;
			object newValue = null;
			if(rawValue is T) {
				newValue = rawValue;
			} else if(isNumeric) {
				if(rawValue is long || rawValue is double) {
					object converted = NumberConverter.Convert(rawValue, typeof(T));
					if(converted != null) {
						newValue = (T) converted;
					}
				}
			}
			if(newValue != null) {
				resultDictionary.Add(pair.Key, (T) newValue);
			} else {
				return defaultValue;
			}
		}
		return resultDictionary;
	}
	
	public List<T> GetListSetting<T>(List<T> defaultValue, params string[] keyPath) {
		// Lists follow the same rule: one unconvertible element, or a null one, returns
		// defaultValue.
		List<object> valueList = GetSetting<List<object>>(null, keyPath);
		if(valueList == null) {
			return defaultValue;
		}
		
		// Check if our list's object type is as expected or a convertable numeric
		bool isNumeric = NumberConverter.IsNumeric(typeof(T));
		List<T> resultList = new List<T>(valueList.Count);
		
		foreach(object rawValue in valueList) {
			object newValue = null;
			if(rawValue is T) {
				newValue = rawValue;
			} else if(isNumeric) {
				if(rawValue is long || rawValue is double) {
					object converted = NumberConverter.Convert(rawValue, typeof(T));
					if(converted != null) {
						newValue = (T) converted;
					}
				}
			}
			if(newValue != null) {
				resultList.Add((T) newValue);
			} else {
				return defaultValue;
			}
		}
		return resultList;
	}
}
