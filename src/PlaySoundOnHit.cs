/*
 * Plays one of the named impact sounds through an AudioSource when a collider hits. The collider
 * must match either the tag or, case-insensitively, contain the name filter.
 */
using UnityEngine;

public class PlaySoundOnHit : MonoBehaviour
{
	public string checkTag = null;
	public string checkObjName = null;
	public string[] sound_impact;
	public AudioSource sourceToUse;
	
	private void Awake()
	{
		if(sourceToUse == null)
		{
			sourceToUse = GetComponent<AudioSource>();
		}
	}
	
	void OnCollisionEnter(Collision collision) 
    {
		// && binds tighter than ||, so either test alone triggers the sound. An empty filter skips
		// its test, so with both empty nothing plays.
		if (!string.IsNullOrEmpty(checkTag) && collision.collider.CompareTag(checkTag) ||
			!string.IsNullOrEmpty(checkObjName) && collision.collider.name.ToLower().Contains(checkObjName.ToLower()))
		{	
			SoundManager.instance.PlaySoundFromResources(sound_impact, sourceToUse);
		}
    }
}
