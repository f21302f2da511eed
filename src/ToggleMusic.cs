/*
 * Keeps a slash sprite over a music or sound button in step with SoundManager. The slash shows
 * while that channel is off, and a click flips the channel and the slash together. myType, set in
 * the inspector, chooses the channel.
 */
using UnityEngine;

public class ToggleMusic : MonoBehaviour {

	public UIWidget slash; // 划线的Sprite

	public ToggleType myType;
	public enum ToggleType
	{
		Music,
		Sounds
	}

	void Start()
	{
		InitButton ();
	}


	void OnEnabled()
	{
		InitButton ();
	}

	/// <summary>
	/// Shows the slash only when the chosen channel is disabled. It reads SoundManager state and
	/// changes nothing.
	/// </summary>
	void InitButton()
	{
		if (myType == ToggleType.Music) 
		{
			if( SoundManager.instance.MusicEnabled() )
			{
				slash.enabled = false;
			}
			else
			{
				slash.enabled = true;
			}
		}
		else
		{
			if( SoundManager.instance.SoundEnabled() )
			{
				slash.enabled = false;
			}
			else
			{
				slash.enabled = true;
			}
		}
	}
	

	void OnClick()
	{
		if (myType == ToggleType.Music)
		{
			// Follows MusicEnabled, as the slash does in InitButton.
			if (SoundManager.instance.MusicEnabled())
			{
				SoundManager.instance.SetMusicEnabled (false);
				slash.enabled = true; 
				Debug.LogError("Turn music off!");
			} 
			else 
			{
				SoundManager.instance.SetMusicEnabled (true);
				slash.enabled = false; 
				Debug.LogError("Turn music back on!");
			}
		}
		else // 声音
		{
			// Turning sound off or on also passes the new state to the enemy, truck, grenade and
			// fence singletons, which the music branch does not do. Each of those instances must
			// exist when the button is clicked.
			if (SoundManager.instance.SoundEnabled()) 
			{
				SoundManager.instance.SetSoundEnabled(false);
				slash.enabled = true;
				Debug.LogError("Turn sound off!");
				EnemyManager.instance.EnableSounds(false);
				Truck.instance.EnableSounds(false);
				GrenadeManager.instance.EnableSounds(false);
				ElectricFence.instance.EnableSounds(false);
			} 
			else 
			{
				SoundManager.instance.SetSoundEnabled(true);
				slash.enabled = false;
				Debug.LogError("Turn sound back on!");
				EnemyManager.instance.EnableSounds(true);
				Truck.instance.EnableSounds(true);
				GrenadeManager.instance.EnableSounds(true);
				ElectricFence.instance.EnableSounds(true);
			}
		}
		
	}
}
