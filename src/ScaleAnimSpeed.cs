/*
 * On start, sets the speed of the listed clips, or of the default clip when none are listed. Names
 * with no clip are skipped.
 */
using UnityEngine;

public class ScaleAnimSpeed : MonoBehaviour {
	
	public string[] clipsToScale;
	public float newSpeed = 1.0f;
	
	void Start()
	{
		Animation anim = GetComponent<Animation>();
		if(anim != null)
		{
			if(clipsToScale != null && clipsToScale.Length > 0)
			{	
				foreach(string clipName in clipsToScale)
				{
					if(anim[clipName] != null)
					{
						anim[clipName].speed = newSpeed;	
					}
				}
			}
			else if(anim.clip != null)
			{
				anim[anim.clip.name].speed = newSpeed;
			}
		}
	}
}
