/*
 * Shows and toggles the music and sound settings, stored in KeychainPrefs as 1 for on (also the
 * default when unset) and 0 for off. Awake paints each sprite and label from the saved value, and
 * each click flips the value and repaints. Music clicks also drive GameBGManager when an instance
 * exists.
 */
using UnityEngine;

public class LevelSelSettingPanel : MonoBehaviour {
	
	
	public static string musicParam = "MusicOnPref";
	public static string soundParam = "SoundOnPref";
	public UILabel MusicText;
	public UISprite MusicSpr;
	public UILabel SoundText;
	public UISprite SoundSpr;
	
	

	// Use this for initialization
	void Awake () {
		
		if(KeychainPrefs.GetInt(musicParam, 1) == 1)
		{
			MusicSpr.spriteName = "music";
			MusicText.text = "开";
		}
		else
		{
			MusicSpr.spriteName = "musicClose";
			MusicText.text = "关";
		}
		
		// Tested with != 1, so any stored value other than 1 shows as off, matching how SoundClick
		// reads it.
		if(KeychainPrefs.GetInt(soundParam, 1) != 1)
		{
			SoundSpr.spriteName = "jingyin";
			SoundText.text = "关";
		}
		else
		{
			SoundSpr.spriteName = "shengyin";
			SoundText.text = "开";
		}
	}
	
	public void MusicClick()
	{
		if(KeychainPrefs.GetInt(musicParam, 1) == 1)
		{
			KeychainPrefs.SetInt(musicParam, 0);
			
			if(GameBGManager.Instance != null)
			{
				// Switching music off pauses a track that is playing and otherwise stops it.
				if (GameBGManager.Instance.IsPlaying)
				{
					GameBGManager.Instance.PauseSound();
				}
				else
				{
					GameBGManager.Instance.StopSound();
				}
			}
			

			
			MusicSpr.spriteName = "musicClose";
			MusicText.text = "关";
		}
		else
		{
			KeychainPrefs.SetInt(musicParam, 1);
			
			if(GameBGManager.Instance != null)
			{
				// Whether the track was paused or stopped, it is stopped before being played on
				// switch-on.
				GameBGManager.Instance.StopSound();
				GameBGManager.Instance.PlaySound();
			}
			
			MusicSpr.spriteName = "music";
			MusicText.text = "开";
			
		}
	}
	
	public void SoundClick()
	{
		if(KeychainPrefs.GetInt(soundParam, 1) == 1)
		{
			KeychainPrefs.SetInt(soundParam, 0);
			SoundSpr.spriteName = "jingyin";
			SoundText.text = "关";
		}
		else
		{
			KeychainPrefs.SetInt(soundParam, 1);
			SoundSpr.spriteName = "shengyin";
			SoundText.text = "开";
		}
	}
	
	public void QuitClick()
	{
		Singleton<SceneManager>.GetInstance.GameExit();
	}
}
