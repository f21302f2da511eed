/*
 * Plays an effect made of a root ParticleSystem and its children. ActivateAndPlay activates the
 * object tree and renderers, then plays the root. For a non-looping root, a coroutine waits out
 * the root's duration, deactivates everything and calls the optional callback. Deactivate stops
 * and clears at once, while DeactivateSlow stops the root now and clears after a delay.
 */
using UnityEngine;
using System.Collections;

public class ParticleHelper : MonoBehaviour {
	/// Return playable durration
	public float duration { get { if (particles != null && particles.Length > 0 && particles[0]) return particles[0].duration; else return 1; }	}
	
	/// True if playing
	public bool isPlaying { get { if (particles.Length > 0) return particles[0].isPlaying; else return false; } }
	
	public delegate void OnFinished();
	
	public bool deactivateOnStart = true;
	public bool UpdateBendPos = false;
	
	private ParticleSystem[] particles;
	private ParticleSystem topLevelParticles;
	
	/// <summary>
	/// Set by ActivateAndPlay so that a Start running afterwards does not deactivate an effect
	/// already playing.
	/// </summary>
	private bool alreadyActivated = false;
	
    void Awake()
    {
		// Get child and top-level particles
        particles = GetComponentsInChildren<ParticleSystem>();
        // GetComponentsInChildren includes this object's own component, so particles also contains
        // topLevelParticles.
        topLevelParticles = GetComponent<ParticleSystem>();		
    }

	void Start()
	{
		if (deactivateOnStart && !alreadyActivated)
		{
			Deactivate();
		}
	}
	
	public void Reset()
	{
			topLevelParticles.Stop();
	}
	
	public void ActivateAndPlay(OnFinished del = null)
	{
		if (particles == null)
		{
			Debug.Log("particles null on helper: "+this.name);
			return;
		}
		
		if(UpdateBendPos) 
		{
			ParticlesBendUpdate bendUpdate = this.gameObject.GetComponent<ParticlesBendUpdate>();
			bendUpdate.ExecArb();
		}
		alreadyActivated = true;
		// The object must be active before StartCoroutine below can run AutoCollect.
		gameObject.SetActiveRecursively(true);

		
		foreach (ParticleSystem ps in particles)
		{
			if (ps != null)
			{
				ps.renderer.enabled = true;
			}
		}
		topLevelParticles.Play();
		
		if (!topLevelParticles.loop)
		{
			StartCoroutine(AutoCollect(del));
		}
	}
	
	IEnumerator AutoCollect(OnFinished del)
	{
		// Uses the root's duration only; longer-lived child systems are cut off by Deactivate.
		yield return new WaitForSeconds(topLevelParticles.duration);
			
		Deactivate();
		
		if (del != null)
		{
			del();
		}
	}
	
	public void Deactivate()
	{
		topLevelParticles.Stop();
		topLevelParticles.Clear();
			
		foreach (ParticleSystem ps in particles)
		{
			if (ps != null)
			{
				
				ps.renderer.enabled = false;
				ps.Stop();
			}
			
		}
		gameObject.SetActiveRecursively(false);
	}
	
	public void DeactivateSlow(float wait)
	{
		topLevelParticles.Stop();
		StartCoroutine(DelayedClear(wait));
	}
	
	IEnumerator DelayedClear(float wait)
	{
		yield return new WaitForSeconds(wait);
		
		// Stops the children only after the wait, so existing particles finish their motion first.
		foreach (ParticleSystem ps in particles)
		{
			if (ps != null)
			{
				ps.renderer.enabled = false;
				ps.Stop();
			}
			
		}
		topLevelParticles.Clear();
		gameObject.SetActiveRecursively(false);
	}
}
