using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Opens a stage as the player does, on saves of its own, and plays it.
static class Trial
{
	public static readonly string strPrefs = Path.Combine (Path.GetTempPath (), "stg-tests-" + Environment.ProcessId + ".txt");

	// A new trial: no saves.
	public static void New (int iStage)
	{
		File.Delete (strPrefs);
		Open (iStage);
	}

	// The next run of the player on the same saves.
	public static void Open (int iStage)
	{
		Environment.SetEnvironmentVariable ("PLAYERPREFS_FILE", strPrefs);
		Player.Open (iStage);
	}

	public static void Wait (float fSeconds)
	{
		Engine.Run (fSeconds);
	}

	public static void Tap (string strName)
	{
		Assert.True (Engine.Tap (strName), "nothing to tap: " + strName);
	}

	public static string Talk => GameObject.Find ("TalkText")?.GetComponent<UILabel> ().text;

	// Taps the Mask until talk n shows.
	public static void TapTo (int iTalk)
	{
		for (int i = 0; i < 200 && Talk != "……" + iTalk; i++) {
			Tap ("Mask");
		}
		Assert.Equal ("……" + iTalk, Talk);
	}

	public static float Fill (string strName) => GameObject.Find (strName).GetComponent<UISprite> ().fillAmount;

	public static bool Shown (string strName) => Engine.Look ().Split ('\n').Any (l => l.Split (' ') [1] == strName);

	// A run of the player saved at talk n; the next run resumes there.
	public static void ResumeAt (int iStage, int iTalk)
	{
		New (iStage);
		Wait (0.1f);
		PlayerPrefs.SetInt ("Talk" + iTalk, iTalk);
		Open (iStage);
		Wait (0.1f);
	}

	// Ends the talk at its last row and waits for the next one.
	public static void EndTalk (int iEnd, float fWait, int iTalk)
	{
		TapTo (iEnd);
		Tap ("Mask");
		Wait (fWait);
		Assert.Equal ("……" + iTalk, Talk);
	}
}
