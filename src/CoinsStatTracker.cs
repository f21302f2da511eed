/*
 * Times a play session in real seconds minus paused spans while AddCoins counts coins; EndTracking
 * logs the per-minute rate as a range label. PauseTracking folds the running span into
 * accumulatedTime and UnpauseTracking restarts it, so the two must alternate.
 */
using UnityEngine;

// Reports the average coins collected per minute, bucketed in ranges of ten.

public class CoinsStatTracker : MonoBehaviour {
	
	const string CounterName = "CoinsPerMinute";
	const int CounterMaxIndex = 30;
	
	public static CoinsStatTracker instance;
	
	float accumulatedTime;
	float lastTimerStart;
	int coinsAccumulated;
	
	void Awake() {
		instance = this;
	}
	
	public void StartTracking() {
		lastTimerStart = Time.realtimeSinceStartup;
		accumulatedTime = 0;
		coinsAccumulated = 0;
	}
	
	public void EndTracking() {
		accumulatedTime += Time.realtimeSinceStartup - lastTimerStart;
		
		float minutes = accumulatedTime / 60f;
		if(minutes < 3) {
			// Minimum timespan 3 minutes, ignore
			return;
		}
		
		float coinsPerMinute = coinsAccumulated / minutes;
		// For example 47 coins over 4 minutes gives 11.75 per minute, bucket 1 and the label
		// "10-19".
		int bucket = (int) Mathf.Floor(coinsPerMinute / 10);
		string value = string.Format("{0}-{1}", bucket * 10, bucket * 10 + 9);
		StatsTracking.logEvent("CoinsPerMinuteReport", CounterName, value);
	}
	
	public void PauseTracking() {
		accumulatedTime += Time.realtimeSinceStartup - lastTimerStart;
	}
	
	public void UnpauseTracking() {
		lastTimerStart = Time.realtimeSinceStartup;
	}
	
	public void AddCoins(int count) {
		coinsAccumulated += count;
	}
	
	void OnApplicationPause(bool paused) {
		if(paused == false) {
			UnpauseTracking();
		} else {
			// A session with coins is reported and restarted on backgrounding; the new one then
			// pauses with near-zero time.
			if(coinsAccumulated > 0) {
				EndTracking();
				StartTracking();
			}
			PauseTracking();
		}
	}
	
	int GetFLIPCounterBucket(float coinsPerMinute) {
		const float binSize = 25;
		int index = (int) Mathf.Floor(coinsPerMinute / binSize);
		if(index > 10) {
			index = 10;
		}
		return index;
	}
}
