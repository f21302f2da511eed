using UnityEngine;

public class FPS : MonoBehaviour {
	
	public float updateInterval = 0.5f;
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	public double totalFPS = 0;
	
	private GUIStyle style;
	
	void  Start()
	{
		style = new GUIStyle();
		style.normal.textColor = Color.black;
		
		timeleft = updateInterval;
	}
	
	void OnGUI(){
		// Drawn every OnGUI call, but the value only changes once per interval.
		GUI.Box(new Rect(10, 80, 80, 25), "fps: "+totalFPS);
	}
	
	void  Update()
	{
		timeleft -= Time.deltaTime;
		// Averages per-frame rates scaled by timeScale. E.g. 0.02 s frames at timeScale 1 add 50
		// each.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// keep one fractional digit
			totalFPS = System.Math.Round(accum / frames,1);
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
