using System;
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

public abstract class FetchService : MonoBehaviour {
	/// <summary>
	/// 15 minutes expressed as 900 seconds, compared against Unix time.
	/// </summary>
	private const float MinTimeBetweenDownloads = 60f * 15f; //15 minutes IN SECONDS
	private bool didSucceed = true;
	
	private enum CacheStatus {
		Valid,
		Invalid,
		Ignored
	}
	
	public float timeOut = 15.0f;
	private bool didTimeOut = false;
	
	// Used to hint which file to read for file version management
	public const string VersionsJSONObject = "FileVersions";
	
	/// <summary>
	/// Holds the version currently being fetched so the same version is not requested twice.
	/// </summary>
	private int? downloadingVersion; // The version expected to be downloaded (avoid multiple downloads)
	
	// To be overridden by subclasses (entirely)
	protected abstract string BaseKeyString(); // Used for persistance and caching
	protected abstract void Parse(string contents);
	protected abstract string RemoteFile(); // File name only
	
	// To be overridden by subclasses (optional)
	protected string GetURL (bool forceDefault, out bool usedDefault) {
		// Empty, so the default version is always used and usedDefault is always true.
		string urlOpt = "";
		string version = "default";
		
		usedDefault = true;
		if(forceDefault == false && string.IsNullOrEmpty(urlOpt) == false) {
			version = urlOpt;
			usedDefault = false;
		}
		
		// The timestamp query defeats caches so each request gets the current file.
		return "Explosions/" + GameConstants.app_platform + "/1.1/" + version + "/" + RemoteFile() + "?t=" + UtilScript.CurrentUnixTime();
	} // Defaults to default
	
	protected virtual string ResourcesPath() {
		return null;
	} // Reads from resources
	protected virtual string LocalCacheFile() {
		return null;
	} // Reads and writes to file (differs from BaseKeyString!, don't make them the same)
	
	protected virtual bool DisableDownload() {
		return false;
	}
	
	protected virtual bool DisableVersioning() {
		return false;
	}
	
	/// <summary>
	/// Reads the cached contents, trying the local cache file, then the resources.
	/// </summary>
	protected virtual string ReadCachedContents() {
		// The disk cache wins over the built-in resource only when its signature matches.
		if(LocalCacheFile() != null) {
			string ret = ReadFromDisk();
			if(ret != null) {
				return ret;
			}
		}
		
		if(ResourcesPath() != null) {
			TextAsset resourceTextAsset = Resources.Load(ResourcesPath(), typeof(TextAsset)) as TextAsset;
			if(resourceTextAsset != null) {
				return resourceTextAsset.text;
			}
		}
		
		return null;
	}
	
	// Implementation (don't override)
	private string LastSuccessfulDownloadKey() {
		return BaseKeyString() + "LastDownload";
	}
	
	private string LastVersionDownloadKey() {
		return VersionsJSONObject + BaseKeyString();
	}
	
	private string LastVersionSignatureKey() {
		return BaseKeyString() + "Signature";
	}
	
	/// <summary>
	/// Hex MD5 of the UTF-8 text, stored in PlayerPrefs to detect edits to the cached file.
	/// </summary>
	public string trustworthySig(string input) {
		MD5 md5 = new MD5CryptoServiceProvider();
        byte[] encodedBytes = new UTF8Encoding().GetBytes(input); 
        encodedBytes = md5.ComputeHash(encodedBytes);
        StringBuilder sb = new StringBuilder();
        foreach(byte b in encodedBytes) 
        	sb.Append(b.ToString("x2").ToLower());
        string ret = sb.ToString();
        return ret;
	}
	
	protected virtual void Awake() {
		// Initial Read from cache
		string contents = ReadCachedContents();
		if(contents != null) {
			Parse(contents);
		}
	}
	
	protected virtual void Start() {
		// No updates at boot, they'll come from the always checking OnApplicationPause
	}
	
	protected virtual void OnDestroy() {
		FetchSettings.SettingsChangedEvent -= SettingsChanged;
	}
	
	protected virtual void OnApplicationPause(bool paused) {
		// Check every time our app leaves the background
		if(paused == false)
		{StartDownloadIfNeeded(false);}
	}
	
	private void ABTagUpdated() {
		// Retries only when no download is in flight.
		if(didSucceed || didTimeOut)
		{StartDownloadIfNeeded(true);}
		// A/B test tag updated - see if we can get the designated version
	}
	
	private void SettingsChanged() {
		// Ditto
		StartDownloadIfNeeded(false);
	}
	
	private float LastDownloadTime() {
		return PlayerPrefs.GetFloat(LastSuccessfulDownloadKey(), 0);
	}
	
	private CacheStatus CachedVersionStatus() {
		if(DisableVersioning()) {
			return CacheStatus.Ignored;
		} else {
			int cloudVersion = FetchSettings.GetInstance.GetSetting<int>(-1, VersionsJSONObject, BaseKeyString ());
			int cachedVersion = PlayerPrefs.GetInt(LastVersionDownloadKey(), -1);
			
			// Is our cloud version valid?
			if(cloudVersion < 0) {
				// A missing version number means versioning is off, so the time-based check
				// decides.
				return CacheStatus.Ignored; // If we aren't even using file versioning, short circuit out to allow downloads (e.g. disconnected scenario)
			}
			
			// Did we already try the download for this version?
			if(downloadingVersion.HasValue && downloadingVersion.Value == cloudVersion) {
				// Ignored still permits a time-based download below.
				return CacheStatus.Ignored; // Don't try twice
			}
			
			return cloudVersion == cachedVersion ? CacheStatus.Valid : CacheStatus.Invalid; 
		}
	}
	
	private void StartDownloadIfNeeded(bool fullBootup) {
		if(DisableDownload()) {
			return;
		}
		
		CacheStatus status = CachedVersionStatus();
		
		// Full Reset
		bool forceLatest = false;
		switch (status) {
		case CacheStatus.Valid:
			return; // Don't bother
		case CacheStatus.Invalid:
			forceLatest = true; // If the file version doesn't match, just do it right away
			break;
		}
		
		float lastDownloadTime = LastDownloadTime();
		float currentTime = UtilScript.CurrentUnixTime();
		
		// Zero means never downloaded; Abs also handles a clock set backwards.
		if(forceLatest || fullBootup || lastDownloadTime == 0 || Mathf.Abs(currentTime - lastDownloadTime) > MinTimeBetweenDownloads) {
			DownloadLatest();
		}
	}
	
	private void DownloadLatest(bool forceDefault = false) {
		didTimeOut = false;
		didSucceed = false;
		try {
			// Cancels a previous request and timer so only one download runs at once.
			StopAllCoroutines();
			// Recorded before the request so CachedVersionStatus skips this version while it is in
			// flight.
			downloadingVersion = FetchSettings.GetInstance.GetSetting<int>(-1, VersionsJSONObject, BaseKeyString());
			
			// Download
			bool usedDefault;
			string url = GetURL(forceDefault, out usedDefault);
			UtilScript.Log("Fetching from: " + url);
			
			StartCoroutine(TimeOut(timeOut));
			WWW www = new WWW(url);
			// Retry-on-failure is off when the default URL was used, preventing an endless retry
			// loop.
			StartCoroutine(WaitForRequest(www, !usedDefault));
		} catch (Exception e) {
			// Ends the attempt as a timeout does, so a later one may start.
			UtilScript.LogError(name + ": Error downloading: " + e.Message);
			downloadingVersion = null;
			didTimeOut = true;
		}
	}
	
	private IEnumerator TimeOut(float timeout) {
		float waitTime = Time.realtimeSinceStartup + timeout;
		while(Time.realtimeSinceStartup < waitTime) {
			yield return new WaitForSeconds(0.5f);
		}
		
		// Frees the version for a later retry only if nothing succeeded in time.
		if(didSucceed == false) {
			downloadingVersion = null;
			didTimeOut = true;
		}
	}
	
	private IEnumerator WaitForRequest(WWW www, bool tryDefaultOnFailure)
	{
		// Wait for download to complete
		yield return www;
		
		// A response that arrives after the timeout is dropped entirely.
		if(didTimeOut == false) {
			// Timed out already, we've already fell back on defaults
			downloadingVersion = null;
			didSucceed = true;
			
			// Empty bodies and storage error pages are treated as failures.
			if(www.error == null && www.text != null && www.text != "" && !www.text.Contains("<Error><Code>"))
			{
				Debug.LogError (www.text);
				// Parse json
				Parse(www.text);
				WriteToDisk(www.text);
				
				// Signature is stored together with the written file; one without the other fails
				// the check on the next read.
				PlayerPrefs.SetString(LastVersionSignatureKey(), trustworthySig(www.text));
				
				int cloudVersion = FetchSettings.GetInstance.GetSetting<int>(-1, VersionsJSONObject, BaseKeyString());
				PlayerPrefs.SetInt(LastVersionDownloadKey(), cloudVersion);
				PlayerPrefs.SetFloat(LastSuccessfulDownloadKey(), UtilScript.CurrentUnixTime());
			} else {
				UtilScript.LogError(name + ": Error downloading: " + "WWW Error: " + www.error);
				if(tryDefaultOnFailure) {
					DownloadLatest(true);
				}
			}
		}
	}
	
	private string PersistantFilePath() {
		return Application.persistentDataPath + "/" + LocalCacheFile();
	}
	
	private void WriteToDisk(string contents) {
		if(LocalCacheFile() == null) {
			return;
		}
		
		string path = PersistantFilePath();
		try {
			System.IO.StreamWriter sw = System.IO.File.CreateText(path);
			try {
				sw.Write(contents);
			} finally {
				sw.Close();
			}
		} catch {
			UtilScript.Log("Failed to write to path! (" + path + ")");
		}
	}
	   	
	private string ReadFromDisk() {
		if(LocalCacheFile() == null) {
			return null;
		}
		string path = PersistantFilePath();
		try {
			System.IO.StreamReader sr = System.IO.File.OpenText(path);
   			string contents = sr.ReadToEnd();
			sr.Close();
			
			string hasRead = PlayerPrefs.GetString(LastVersionSignatureKey(), "");
			// A file with no stored signature fails as well, falling back to resources.
			if(hasRead != trustworthySig(contents)) {
				UtilScript.Log("Cached has been tampered with or never properly established! (" + path + ")");
				return null;
			}
			
			return contents;
		} catch {
			UtilScript.Log("Failed to open cached file! (" + path + ")");
		}
		
		return null;
	}
}
