/*
 * Tests that play stages through Trial, tapping and waiting on a fresh or resumed save, then check
 * widget sprites, visibility, colliders and depths. Each test sets up its own saves, so the tests
 * do not depend on one another.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WidgetTests
{
	static GameObject Find (string strName) => GameObject.Find (strName);

	/// <summary>
	/// Plays stage 4 from new saves past the first question and talk 37, which is where the test
	/// below expects Chara6(Clone).
	/// </summary>
	static void ShowChara ()
	{
		Trial.New (4);
		Trial.Wait (8);
		Trial.TapTo (17);
		Trial.Tap ("QuestionAns1");
		Trial.TapTo (37);
		Trial.Tap ("Mask");
	}

	[Fact]
	public void EyeBlinkReplaysTheBlinkAtOneToFiveSecondGaps ()
	{
		ShowChara ();
		UISprite uisEye = Find ("Chara6(Clone)").transform.FindChild ("Eye").GetComponent<UISprite> ();
		List<float> listStart = new List<float> ();
		string strLast = null;
		// 600 steps of 0.05 seconds sample 30 seconds; a blink start is a step where the sprite
		// turns eye0.
		for (int i = 0; i < 600; i++) {
			Trial.Wait (0.05f);
			if (uisEye.spriteName == "eye0" && strLast != "eye0") {
				listStart.Add (Time.time);
			}
			strLast = uisEye.spriteName;
		}
		Assert.True (listStart.Count >= 5);
		for (int i = 1; i < listStart.Count; i++) {
			// Allows one sampling step of lag on the upper bound.
			Assert.InRange (listStart [i] - listStart [i - 1], 1f, 5.05f);
		}
	}

	[Fact]
	public void ClickkunBlinksTheTapCueEveryHalfSecond ()
	{
		Trial.New (4);
		Trial.Wait (8);
		bool bOn = Trial.Shown ("ClickCue");
		// Each half second wait should flip the cue, and a second flip restores it.
		Trial.Wait (0.5f);
		Assert.NotEqual (bOn, Trial.Shown ("ClickCue"));
		Trial.Wait (0.5f);
		Assert.Equal (bOn, Trial.Shown ("ClickCue"));
	}

	[Fact]
	public void MabutaPlaysItsClipWhenStg7ShowsIt ()
	{
		Trial.ResumeAt (7, 691);
		Trial.EndTalk (700, 6, 707);
		Trial.EndTalk (714, 6, 721);
		Trial.EndTalk (735, 6, 742);
		Trial.EndTalk (758, 6, 765);
		Assert.Contains ("MabutaWidget(Clone) sprite=mabuta fill=1.00 alpha=1.00 playing=MabutaAnimation", Engine.Look ());
	}

	[Fact]
	public void SearchModeTapTurnsTheMaskOff ()
	{
		Trial.ResumeAt (4, 281);
		Trial.TapTo (283);
		Trial.Tap ("QuestionAns1");
		Trial.TapTo (309);
		Trial.Tap ("Mask");
		Trial.Tap ("FileButton");
		Trial.Tap ("Item1icon(Clone)");
		Trial.Tap ("BatuButton");
		Trial.Tap ("BackButton");
		Assert.Equal (79, Find ("Mask").GetComponent<UISprite> ().depth);
		Trial.Tap ("SerchMode");
		Assert.False (Find ("Mask").GetComponent<BoxCollider> ().enabled);
		Assert.Equal (64, Find ("Mask").GetComponent<UISprite> ().depth);
	}

	[Fact]
	public void DestoryFadeRemovesTheTappedFade ()
	{
		Trial.ResumeAt (4, 245);
		Trial.TapTo (246);
		Trial.Tap ("Mask");
		Trial.Wait (3);
		Trial.Tap ("BlackFadeOut(Clone)");
		Assert.Null (Find ("BlackFadeOut(Clone)"));
	}
}
