/*
 * Static clock helpers: a countdown started by StartCountDown and read through TimeLeft, which
 * never goes below zero, plus a Unix-epoch millisecond timestamp that the ad code uses for the
 * interstitial cap.
 */
using System;
using UnityEngine;

public static class GlobalCountDown
{
	public static DateTime TimeStarted;
	public static TimeSpan TotalTime;

	private static DateTime Jan1st1970 = new DateTime
		(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static void StartCountDown(TimeSpan totalTime)
	{
		TimeStarted = DateTime.UtcNow;
		TotalTime = totalTime;
	}

	public static TimeSpan TimeLeft
	{
		get
		{
			TimeSpan timeleft =  TotalTime - (DateTime.UtcNow - TimeStarted);
			if(timeleft.TotalSeconds <= 0) return TimeSpan.Zero;
			return timeleft;
		}

	}

	public static  long currentTimeMillis()
	{
		return (long) (DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
	}

}
