/*
 * Plays stage 7 through taps and waits, checking answer and presentation routes, gauge costs,
 * wrong mode, scene changes, resumes and the stage clear. StartAt starts a new trial and passes
 * the scene end at talk 42 before tapping on, while ResumeAt starts from a saved talk. Answer and
 * Present each step forward and assert the talk reached, so most tests read as a chain of talk
 * numbers.
 */
using UnityEngine;
using Xunit;

public class Stg7Tests
{
	static GameObject Find (string strName) => GameObject.Find (strName);

	/// <summary>
	/// Talk 42 ends the first scene; six seconds let the next one start before tapping on.
	/// </summary>
	static void StartAt (int iTalk)
	{
		Trial.New (7);
		Trial.Wait (8);
		Trial.TapTo (42);
		Trial.Tap ("Mask");
		Trial.Wait (6);
		Trial.TapTo (iTalk);
	}

	static void ResumeAt (int iTalk) => Trial.ResumeAt (7, iTalk);

	static void Answer (int iQuestion, string strAns, int iTalk)
	{
		Trial.TapTo (iQuestion);
		Trial.Tap ("QuestionAns" + strAns);
		Assert.Equal ("……" + iTalk, Trial.Talk);
	}

	static void Present (int iEnd, string strIcon, int iTalk)
	{
		Trial.TapTo (iEnd);
		Trial.Tap ("Mask");
		Trial.Tap ("FileButton");
		if (strIcon.StartsWith ("Chara")) {
			Trial.Tap ("PersonTab");
		}
		Trial.Tap (strIcon + "icon(Clone)");
		Trial.Tap ("PresentButton");
		Assert.Equal ("……" + iTalk, Trial.Talk);
	}

	static void EndTalk (int iEnd, float fWait, int iTalk) => Trial.EndTalk (iEnd, fWait, iTalk);

	[Fact]
	public void EachAnswerOfTheFirstQuestionCosts02AndRoutes ()
	{
		// Talks reached by answers 1 to 4; each answer leaves the hidden gauge at 0.8.
		int[] iArrTalk = { 81, 102, 146, 122 };
		for (int i = 0; i < 4; i++) {
			StartAt (72);
			Assert.Equal ("-ハートの女王が白ウサギに-", Find ("QuestionText").GetComponent<UILabel> ().text);
			Assert.Equal (0.8f, Trial.Fill ("PowerGauge"), 3);
			Trial.Tap ("QuestionAns" + (i + 1));
			Assert.Equal ("……" + iArrTalk [i], Trial.Talk);
			Assert.Equal (0.8f, Trial.Fill ("PowerGaugeHide"), 3);
		}
	}

	[Fact]
	public void HakkenJikokuOptionUnlocksItem5InTheSecondPresentation ()
	{
		ResumeAt (224);
		Answer (232, "1", 252);
		Answer (255, "1", 259);
		// First pass with answer 1 at 255: Item5 leads to 266, and Item10 then shows in the
		// detail.
		Present (265, "Item5", 266);
		Trial.TapTo (268);
		Trial.Tap ("Mask");
		Assert.Equal ("Item10", Find ("ZmItem(Clone)").GetComponent<UISprite> ().spriteName);
		Trial.Tap ("BatuButton");
		// Talk 279 loops back to 224; with answer 2 at 255, Item5 now leads to 284.
		EndTalk (279, 6, 224);
		Answer (232, "1", 252);
		Answer (255, "2", 259);
		Present (265, "Item5", 284);
		EndTalk (285, 0.2f, 297);
	}

	[Fact]
	public void EmptyGaugeEndsAt1022WithTheHiddenGaugeHidden ()
	{
		StartAt (72);
		Find ("PowerGaugeHide").GetComponent<UISprite> ().fillAmount = 0.2f;
		Trial.Tap ("QuestionAns1");
		Assert.Equal ("……1022", Trial.Talk);
		Assert.False (Trial.Shown ("PowerGaugeHide"));
	}

	[Fact]
	public void WrongModeRoutesTo132OrTo207AndItsGameOver1037 ()
	{
		StartAt (72);
		Trial.Tap ("QuestionAns4");
		Trial.TapTo (131);
		Trial.Tap ("Mask");
		Trial.Tap ("WrongPoint");
		// The right spot sets the tap button's sprite to Button_Tap; confirming leads to 132 and
		// leaves the hidden gauge at 0.85.
		Assert.Equal ("Button_Tap", Find ("WrongModeTap").GetComponent<UISprite> ().spriteName);
		Trial.Tap ("WrongModeTap");
		Assert.Equal ("……132", Trial.Talk);
		Assert.Equal (0.85f, Trial.Fill ("PowerGaugeHide"), 3);

		Answer (138, "4", 122);
		Trial.TapTo (131);
		Trial.Tap ("Mask");
		// Tapping the background instead goes to 207 with the hidden gauge at 0.6, and the next
		// tap ends at 1037.
		Trial.Tap ("Bg01");
		Trial.Tap ("WrongModeTap");
		Assert.Equal ("……207", Trial.Talk);
		Assert.Equal (0.6f, Trial.Fill ("PowerGaugeHide"), 3);
		Trial.Tap ("Mask");
		Assert.Equal ("……1037", Trial.Talk);
	}

	[Fact]
	public void FirstPresentationWrongEvidenceCostsTheNextOpening ()
	{
		StartAt (72);
		Trial.Tap ("QuestionAns3");
		Present (163, "Item1", 164);
		// After Item1 at 163 the shown gauge is 0.8; the next opening after 183 shows 0.6.
		Assert.Equal (0.8f, Trial.Fill ("PowerGauge"), 3);
		Trial.TapTo (183);
		Trial.Tap ("Mask");
		Trial.Tap ("FileButton");
		Assert.Equal (0.6f, Trial.Fill ("PowerGauge"), 3);
		Trial.Tap ("Item19icon(Clone)");
		Trial.Tap ("PresentButton");
		Assert.Equal ("……184", Trial.Talk);
	}

	[Fact]
	public void LaterPresentationsFollowTheTeijiOrder ()
	{
		ResumeAt (314);
		// Answer 1 at 324 loops back to 314 through 342; answer 2 sends the same Item13 to 370.
		Answer (324, "1", 331);
		Present (334, "Item13", 335);
		EndTalk (342, 6, 314);
		Answer (324, "2", 348);
		Present (354, "Item13", 370);
		Present (394, "Chara9", 418);
		EndTalk (444, 6, 453);
		Present (482, "Chara5", 502);
		Trial.TapTo (512);
		Trial.Tap ("Mask");
		Trial.Tap ("FileButton");
		Trial.Tap ("PersonTab");
		// Once presented, Chara5's icon has its collider disabled and is tinted with red at
		// 70/255, and Chara66 appears.
		Assert.False (Find ("Chara5icon(Clone)").GetComponent<BoxCollider> ().enabled);
		Assert.Equal (70f / 255f, Find ("Chara5icon(Clone)").GetComponent<UISprite> ().color.r, 3);
		Assert.NotNull (Find ("Chara66icon(Clone)"));
	}

	[Fact]
	public void ResumeRestoresTheTeijiFlagsOfItsBand ()
	{
		ResumeAt (469);
		Present (482, "Item18", 513);
		Answer (529, "2", 571);
		Trial.TapTo (588);
		Trial.Tap ("Mask");
		// Resumed at 469, the shown gauge after talk 588 is 0.6 and drops to 0.4 on opening.
		Assert.Equal (0.6f, Trial.Fill ("PowerGauge"), 3);
		Trial.Tap ("FileButton");
		Assert.Equal (0.4f, Trial.Fill ("PowerGauge"), 3);
		Trial.Tap ("PersonTab");
		Trial.Tap ("Chara9icon(Clone)");
		Trial.Tap ("PresentButton");
		EndTalk (617, 6, 624);
		ResumeAt (513);
		Answer (529, "2", 571);
		Present (588, "Chara9", 606);
		ResumeAt (407);
		Present (417, "Chara9", 418);

		ResumeAt (680);
		Answer (682, "2", 796);
		Present (803, "Item1", 804);
		EndTalk (812, 6, 691);
		ResumeAt (680);
		Answer (682, "2", 796);
		Present (803, "Chara10", 818);

		// Resumed at 184, Item19 reaches 266 as Item5 does on the first pass of the Item5 test.
		ResumeAt (184);
		EndTalk (214, 6, 224);
		Answer (232, "1", 252);
		Answer (255, "2", 259);
		Present (265, "Item19", 266);
	}

	[Fact]
	public void TalkEndsChangeTheScene ()
	{
		StartAt (54);
		Assert.True (Trial.Shown ("bg_saiban2"));
		Assert.NotNull (Find ("Chara6(Clone)"));

		ResumeAt (691);
		EndTalk (700, 6, 707);
		Assert.True (Trial.Shown ("Bg03(Clone)"));
		EndTalk (714, 6, 721);
		EndTalk (735, 6, 742);
		// Bg06 comes with both sepia masks at 742; by 765 Bg01 is back and SepiaMask is gone.
		Assert.True (Trial.Shown ("Bg06(Clone)") && Trial.Shown ("SepiaMask") && Trial.Shown ("SepiaMask2"));
		EndTalk (758, 6, 765);
		Assert.True (Trial.Shown ("Bg01(Clone)"));
		Assert.False (Trial.Shown ("SepiaMask"));

		ResumeAt (513);
		Answer (529, "1", 537);
		EndTalk (543, 0.2f, 1022);
	}

	[Fact]
	public void StageClearRaisesTheClearCountAndANewTrialDropsTheSaves ()
	{
		ResumeAt (818);
		EndTalk (852, 6, 859);
		EndTalk (866, 6, 874);
		EndTalk (928, 3, 936);
		EndTalk (953, 6, 959);
		EndTalk (975, 6, 980);
		Trial.TapTo (999);
		Trial.Tap ("Mask");
		// Clearing stage 7 sets the clear count to 7 and the challenge stage to 8, and removes
		// Start.
		Assert.Equal (7, PlayerPrefs.GetInt ("ClearStgNum"));
		Assert.Equal (8, PlayerPrefs.GetInt ("ChallengeStgNum"));
		Assert.False (PlayerPrefs.HasKey ("Start"));
		Trial.Wait (6);
		Assert.Equal ("Title", Engine.sceneRequested);

		// Opening stage 4 next drops the saved talk and item keys but keeps the clear count.
		Trial.Open (4);
		Trial.Wait (0.1f);
		Assert.False (PlayerPrefs.HasKey ("Talk818") || PlayerPrefs.HasKey ("Item19"));
		Assert.Equal (7, PlayerPrefs.GetInt ("ClearStgNum"));
	}
}
