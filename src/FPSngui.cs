using UnityEngine;
using System;

public class FPSngui : MonoBehaviour {
	
	public float updateInterval = 0.5f;
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	public bool show;
	
	public double totalFPS = 0;
	
	public UILabel label;
	
	// Use this for initialization
	void Start () {
		timeleft = updateInterval;
	}
	
	/// <summary>
	/// NGUI sends OnClick when this object's collider is clicked; toggles measuring and display.
	/// </summary>
	void OnClick(){
		show = !show;
	}
	
	void  Update()
	{
		// While hidden, counting pauses; a partial interval resumes when shown again.
		if(!show){
			return;
		}
		
		timeleft -= Time.deltaTime;
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// keep one fractional digit
			totalFPS = System.Math.Round(accum / frames,1);
			// label must be assigned, or the first completed interval throws.
			label.text = totalFPS.ToString();
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
