using UnityEngine;

/// <summary>
/// Names and numbers shared by the menu and the levels.
/// </summary>
public static class Global
{
	// Kills that unlock each zone, indexed by AreaType; FARM is open from the start.
	static readonly int[] zombiesNeeded = { 0, 100, 250, 500 };

	// Statistic and user data names
	public static string GetHighScoreName(AreaType area)
	{
		return "HighScore_" + area;
	}

	public static string GetHighScoreName()
	{
		return GetHighScoreName(ProgressData.data.selectedArea);
	}

	public static string GetWeeklyScore(string name)
	{
		return name + "_Weekly";
	}

	public static string GetCarExtraData(string name)
	{
		return name + "_Car";
	}

	public static string GetCarExtraDataWeekly(string name)
	{
		return GetCarExtraData(GetWeeklyScore(name));
	}

	public static int GetZombiesNeeded(AreaType area)
	{
		return zombiesNeeded[(int)area];
	}

	/// <summary>
	/// Bar fill from min (empty) to max (full).
	/// </summary>
	public static float GetFillAmount(float current, float max, float min)
	{
		return (current - min) / (max - min);
	}

	// Clock arrow angles on a 12-hour dial: 12 at the top, 30 degrees an hour, clockwise is -z.
	// The day half sweeps 07:00 to 18:00 (11 hours), the night half 18:00 to 07:00 (13 hours).
	public static Vector3 GetClockDayStart()
	{
		return new Vector3(0, 0, -210);
	}

	public static Vector3 GetClockDayEnd()
	{
		return new Vector3(0, 0, -540);
	}

	public static Vector3 GetClockNightStart()
	{
		return new Vector3(0, 0, -180);
	}

	public static Vector3 GetClockNightEnd()
	{
		return new Vector3(0, 0, -570);
	}
}
