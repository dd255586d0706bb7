/*
 * Measures game time between calls: GetElapsedGameTime returns the Time.time seconds since the
 * last mark, then moves the mark to now.
 */
using System;
using UnityEngine;

public class GRTimer {
	//===============================
	// プロパティ変数
	//===============================
	public float CurrentGameTime { get; set; }

	private DateTime ApplicationLaunchRealTime;

	private void Start () {
		ApplicationLaunchRealTime = DateTime.Now;
		CurrentGameTime = Time.time;
	}

	public float GetElapsedGameTime() {
		float Elapsed = Time.time - CurrentGameTime;
		CurrentGameTime = Time.time;
		return Elapsed;
	}
}
