// The player: stands in for Unity and the title's stage choice. It builds the trial screen from
// its placeholder, sets the challenge stage, adds that stage's component, then reads commands from
// standard input: "wait SECONDS", "tap NAME", "look".
using System;
using System.Globalization;
using UnityEngine;

public static class Player
{
	public static GameObject Open (int iStage)
	{
		Engine.Reset ();
		GameObject goScreen = (GameObject)UnityEngine.Object.Instantiate (Resources.Load ("TrialScreen"));
		goScreen.name = "GameManager";
		AppManager.instance.iChallengeStgNum = iStage;
		goScreen.AddComponent (typeof (StgBase).Assembly.GetType ("Stg" + iStage));
		return goScreen;
	}

	public static void Main (string[] args)
	{
		Open (int.Parse (args [0]));
		string strLine;
		while (Engine.sceneRequested == null && (strLine = Console.ReadLine ()) != null) {
			string[] strArrWord = strLine.Trim ().Split (' ', 2);
			try {
				switch (strArrWord [0]) {
				case "wait":
					Engine.Run (float.Parse (strArrWord [1], CultureInfo.InvariantCulture));
					break;
				case "tap":
					if (!Engine.Tap (strArrWord [1])) {
						Console.WriteLine ("nothing to tap: " + strArrWord [1]);
					}
					break;
				case "look":
					Console.WriteLine (Engine.Look ());
					break;
				}
			} catch (Exception e) {
				Console.Error.WriteLine ("error: " + e);
			}
		}
		if (Engine.sceneRequested != null) {
			Console.WriteLine ("scene \"" + Engine.sceneRequested + "\" asked for: not here, the player ends");
		}
	}
}
