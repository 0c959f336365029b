/*
 * Plays stage 4 through taps and waits, checking where answers, presentations and talk ends lead,
 * the power gauges, the file menu, evidence details, wrong mode, saves and resumes. StartAt begins
 * a new run and taps on to a talk, ResumeAt starts from a saved talk, and the other helpers chain
 * the taps for opening the file and presenting. As the asserts read them, PowerGauge drops as soon
 * as a question or file opening appears, while PowerGaugeHide changes once an answer or
 * presentation is made.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Stg4Tests
{
	static GameObject Find (string strName) => GameObject.Find (strName);

	static void StartAt (int iTalk)
	{
		Trial.New (4);
		Trial.Wait (8);
		Trial.TapTo (iTalk);
	}

	// A run of the player saved at talk n: the next run resumes there.
	static void ResumeAt (int iTalk) => Trial.ResumeAt (4, iTalk);

	/// <summary>
	/// Mask ends the scene at its last talk, then FileButton opens the file.
	/// </summary>
	static void OpenFileAfterTalk (int iEnd)
	{
		Trial.TapTo (iEnd);
		Trial.Tap ("Mask");
		Trial.Tap ("FileButton");
	}

	static void Present (string strIcon)
	{
		Trial.Tap (strIcon + "icon(Clone)");
		Trial.Tap ("PresentButton");
	}

	/// <summary>
	/// Reaches wrong mode: answer 2 at talk 17, Item9 presented after talk 97, then past talk 130.
	/// </summary>
	static void ToWrongMode ()
	{
		StartAt (17);
		Trial.Tap ("QuestionAns2");
		OpenFileAfterTalk (97);
		Present ("Item9");
		Trial.TapTo (130);
		Trial.Tap ("Mask");
	}

	[Fact]
	public void TalksGoOnWithTapsAndSaveAtSavePoints ()
	{
		StartAt (15);
		Assert.False (PlayerPrefs.HasKey ("Talk16"));
		// Set just under 0.7, so the save at talk 16 must store 0.7 rather than the raw fill.
		Find ("PowerGaugeHide").GetComponent<UISprite> ().fillAmount = 0.6999999f;
		Trial.Tap ("Mask");
		Assert.Equal ("……16", Trial.Talk);
		Assert.Equal (16, PlayerPrefs.GetInt ("Talk16"));
		Assert.Equal (12, PlayerPrefs.GetInt ("Bg"));
		Assert.Equal (0.7f, PlayerPrefs.GetFloat ("Power"));
	}

	[Fact]
	public void FirstQuestionCostsAndEachAnswerRoutes ()
	{
		StartAt (17);
		Assert.Equal ("-事件当時、私は-", Find ("QuestionText").GetComponent<UILabel> ().text);
		Assert.NotNull (Find ("QuestionAns4"));
		// Showing the question already takes 0.3 off the shown gauge, 1 → 0.7; answer 2 brings it
		// back to 1.
		Assert.Equal (0.7f, Trial.Fill ("PowerGauge"), 3);
		Trial.Tap ("QuestionAns2");
		Assert.Equal ("……72", Trial.Talk);
		Assert.Equal (1f, Trial.Fill ("PowerGauge"));

		// Answer 1 commits the cost, hidden gauge 0.7, and asking again at talk 38 previews 0.7 −
		// 0.3 = 0.4.
		StartAt (17);
		Trial.Tap ("QuestionAns1");
		Assert.Equal ("……24", Trial.Talk);
		Assert.Equal (0.7f, Trial.Fill ("PowerGaugeHide"), 3);
		Trial.TapTo (38);
		Assert.Equal ("-事件当時、私は-", Find ("QuestionText").GetComponent<UILabel> ().text);
		Assert.Equal (0.4f, Trial.Fill ("PowerGauge"), 3);
	}

	[Fact]
	public void TwoAnswerQuestionsHideAnswersThreeAndFour ()
	{
		ResumeAt (201);
		Trial.TapTo (204);
		Assert.Null (Find ("QuestionAns3"));
		Assert.Null (Find ("QuestionAns4"));
		Trial.Tap ("QuestionAns2");
		Trial.TapTo (231);
		Assert.Equal ("―私は本当にチャシャ猫に―", Find ("QuestionText").GetComponent<UILabel> ().text);
		// Answer 2 after talk 231 ends the run at game-over talk 499.
		Trial.Tap ("QuestionAns2");
		Assert.Equal ("……499", Trial.Talk);
	}

	[Fact]
	public void EmptyGaugeEndsTheRunAtTalk499AndBackToTheTitle ()
	{
		StartAt (17);
		// Three wrong answers take the hidden gauge 1 → 0.7 → 0.4 → 0.1; the preview 0.1 − 0.3
		// shows as 0, and a fourth wrong answer goes to 499.
		for (int i = 0; i < 3; i++) {
			Trial.Tap ("QuestionAns1");
			Trial.TapTo (38);
		}
		Assert.Equal (0.1f, Trial.Fill ("PowerGaugeHide"), 3);
		Assert.Equal (0f, Trial.Fill ("PowerGauge"));
		Trial.Tap ("QuestionAns1");
		Assert.Equal ("……499", Trial.Talk);
		Trial.TapTo (505);
		Trial.Tap ("Mask");
		Trial.Wait (2);
		Assert.Equal ("Title", Engine.sceneRequested);
	}

	[Fact]
	public void GameOverCodeOfARowLeadsToTalk514 ()
	{
		ResumeAt (281);
		Trial.TapTo (283);
		Trial.Tap ("QuestionAns2");
		Trial.TapTo (300);
		Trial.Tap ("Mask");
		Assert.Equal ("……514", Trial.Talk);
	}

	[Fact]
	public void FileMenuChargesEachOpeningUntilTheWrongModeIsSolved ()
	{
		StartAt (17);
		Trial.Tap ("QuestionAns2");
		OpenFileAfterTalk (97);
		Assert.NotNull (Find ("File(Clone)"));
		// Each opening takes 0.2 off the shown gauge, 1 → 0.8 and after a reopen 0.6, while
		// presenting Item7 leaves the hidden gauge at 0.8.
		Assert.Equal (0.8f, Trial.Fill ("PowerGauge"), 3);
		Trial.Tap ("BackButton");
		Trial.Wait (0.1f);
		Assert.Null (Find ("File(Clone)"));
		Trial.Tap ("FileButton");
		Assert.Equal (0.6f, Trial.Fill ("PowerGauge"), 3);
		Present ("Item7");
		Assert.Equal ("……98", Trial.Talk);
		Assert.Equal (0.8f, Trial.Fill ("PowerGaugeHide"), 3);
	}

	[Fact]
	public void AfterTheWrongModeTheFirstOpeningIsFreeAndThenCosts025 ()
	{
		ResumeAt (189);
		PlayerPrefs.SetInt ("UseItem9", 1);
		Trial.Open (4);
		Trial.Wait (0.1f);
		Trial.TapTo (204);
		Trial.Tap ("QuestionAns1");
		Trial.TapTo (246);
		Trial.Tap ("Mask");
		Trial.Wait (6);
		Trial.TapTo (283);
		Trial.Tap ("QuestionAns1");
		Trial.TapTo (309);
		Trial.Tap ("Mask");
		// At talk 309 search mode is on; an open file hides its text and Back shows it again.
		Assert.True (Trial.Shown ("SearchText") && Trial.Shown ("SerchMode"));
		Trial.Tap ("FileButton");
		Assert.False (Trial.Shown ("SearchText"));
		// The shown gauge reads 0.75 on the first opening and 0.5 on the second, a 0.25 step.
		Assert.Equal (0.75f, Trial.Fill ("PowerGauge"), 3);
		Trial.Tap ("BackButton");
		Assert.True (Trial.Shown ("SearchText"));
		Trial.Tap ("FileButton");
		Assert.Equal (0.5f, Trial.Fill ("PowerGauge"), 3);
		Trial.Tap ("PersonTab");
		Present ("Chara1");
		Assert.Equal ("……310", Trial.Talk);
		Trial.TapTo (324);
		Trial.Tap ("Mask");
		Trial.Tap ("FileButton");
		Present ("Item8");
		Assert.Equal ("……325", Trial.Talk);
		Assert.False (Trial.Shown ("SearchText") || Trial.Shown ("SerchMode"));
	}

	[Fact]
	public void PresentingBeforeTalk202RoutesItem9To120AndTheRestTo98 ()
	{
		StartAt (17);
		Trial.Tap ("QuestionAns2");
		OpenFileAfterTalk (97);
		Trial.Tap ("PersonTab");
		// Before talk 202 Chara5 goes to talk 98, while Item9 after talk 105 goes to 120.
		Present ("Chara5");
		Assert.Equal ("……98", Trial.Talk);
		OpenFileAfterTalk (105);
		Present ("Item9");
		Assert.Equal ("……120", Trial.Talk);
	}

	[Fact]
	public void EvidenceDetailsShowTextPictureAndClose ()
	{
		StartAt (17);
		Trial.Tap ("QuestionAns2");
		OpenFileAfterTalk (97);
		Trial.Tap ("Item4icon(Clone)");
		Assert.Equal ("東校舎視聴覚室の現場写真だ", Find ("ZmFileLabelDetail").GetComponent<UILabel> ().text);
		Assert.NotNull (Find ("ZmItem(Clone)"));
		Trial.Tap ("ZmPicDetailButton");
		// The picture raises the gray screen's depth to 6004, and closing the picture restores
		// 1200.
		Assert.Equal (6004, Find ("GrayScreen(Clone)").GetComponent<UISprite> ().depth);
		Trial.Tap ("ZmItem4PicDetail(Clone)");
		Assert.Null (Find ("ZmItem4PicDetail(Clone)"));
		Assert.Equal (1200, Find ("GrayScreen(Clone)").GetComponent<UISprite> ().depth);
		Trial.Tap ("BatuButton");
		Assert.Null (Find ("ZmItem(Clone)"));
		Assert.False (Find ("ZmFileLabelDetail").GetComponent<UILabel> ().enabled);
		Assert.True (Find ("Item4icon(Clone)").GetComponent<BoxCollider> ().enabled);

		Trial.Tap ("PersonTab");
		Trial.Tap ("Chara3icon(Clone)");
		Assert.Equal ("???", Find ("ZmCharaLabelTitle").GetComponent<UILabel> ().text);
		Assert.False (Find ("ZmPicDetailButton").GetComponent<UISprite> ().enabled);
	}

	[Fact]
	public void WrongModeRightSpotLeadsTo131AndTheBackgroundTo207 ()
	{
		ToWrongMode ();
		// The right spot leads to 131, sets UseItem9 and leaves the hidden gauge full.
		Trial.Tap ("WrongPoint");
		Trial.Tap ("WrongModeTap");
		Assert.Equal ("……131", Trial.Talk);
		Assert.Equal (1, PlayerPrefs.GetInt ("UseItem9"));
		Assert.Equal (1f, Trial.Fill ("PowerGaugeHide"));

		ToWrongMode ();
		// Tapping the background sets the tap button's sprite to Button_OK; confirming goes to 207
		// with the hidden gauge at 0.6, and wrong mode then returns with its spot.
		Trial.Tap ("Bg01");
		Assert.Equal ("Button_OK", Find ("WrongModeTap").GetComponent<UISprite> ().spriteName);
		Trial.Tap ("WrongModeTap");
		Assert.Equal ("……207", Trial.Talk);
		Assert.Equal (0.6f, Trial.Fill ("PowerGaugeHide"), 3);
		Trial.Tap ("Mask");
		Assert.NotNull (Find ("WrongPoint"));
	}

	[Fact]
	public void TalkEndsChangeTheSceneAndGoOn ()
	{
		StartAt (17);
		Trial.Tap ("QuestionAns1");
		Trial.TapTo (37);
		Trial.Tap ("Mask");
		Assert.NotNull (Find ("Chara6(Clone)"));
		Trial.Tap ("QuestionAns2");
		Trial.TapTo (97);
		Trial.Tap ("Mask");
		Trial.Wait (0.1f);
		Assert.Null (Find ("Chara6(Clone)"));

		ResumeAt (245);
		Trial.TapTo (246);
		Trial.Tap ("Mask");
		Trial.Wait (1);
		// Ending talk 246 fades to black first, and five more seconds reach talk 253 on
		// bg_saiban5.
		Assert.True (Trial.Shown ("BlackFadeInNoDes(Clone)"));
		Trial.Wait (5);
		Assert.Equal ("……253", Trial.Talk);
		Assert.True (Trial.Shown ("bg_saiban5"));

		ResumeAt (379);
		Trial.Tap ("QuestionAns3");
		Trial.EndTalk (392, 0.1f, 397);
		Trial.EndTalk (403, 0.1f, 407);

		ResumeAt (444);
		Trial.EndTalk (459, 6, 460);
		Trial.EndTalk (461, 6, 470);
		Assert.True (Trial.Shown ("Bg01(Clone)"));
	}

	[Fact]
	public void ANewRunResumesAtTheFurthestSavePointWithItsBackgroundEvidenceAndGauge ()
	{
		ResumeAt (245);
		Trial.TapTo (246);
		Trial.Tap ("Mask");
		Trial.Wait (6);
		// The hidden gauge is set to 0.55 before the save at talk 271, so the resume below must
		// restore it.
		Find ("PowerGaugeHide").GetComponent<UISprite> ().fillAmount = 0.55f;
		Trial.TapTo (271);

		// Reopening resumes at 271 with its background, its gauge and persons 12 and 13 in the
		// file.
		Trial.Open (4);
		Trial.Wait (0.1f);
		Assert.Equal ("……271", Trial.Talk);
		Assert.True (Trial.Shown ("bg_saiban5"));
		Assert.Equal (0.55f, Trial.Fill ("PowerGauge"));
		Trial.TapTo (283);
		Trial.Tap ("QuestionAns1");
		OpenFileAfterTalk (309);
		Trial.Tap ("PersonTab");
		Assert.NotNull (Find ("Chara12icon(Clone)"));
		Assert.NotNull (Find ("Chara13icon(Clone)"));
	}

	[Fact]
	public void ResumeRules ()
	{
		// A run saved on a game-over talk resumes lost: the talk replays, no ad is offered.
		ResumeAt (499);
		Assert.Equal ("……499", Trial.Talk);
		Assert.False (Trial.Shown ("AdPanel"));

		// With no talk saved nothing is replayed.
		Trial.New (4);
		PlayerPrefs.SetInt ("Start", 1);
		Trial.Open (4);
		Trial.Wait (8);
		Assert.False (Trial.Shown ("TalkText"));
	}

	[Fact]
	public void StageEndRecordsTheClearAndGoesBackToTheTitle ()
	{
		ResumeAt (444);
		// A stored clear count of 6 stays 6 after clearing stage 4; the challenge stage becomes 5
		// and Start is removed.
		PlayerPrefs.SetInt ("ClearStgNum", 6);
		Trial.EndTalk (459, 6, 460);
		Trial.EndTalk (461, 6, 470);
		Trial.TapTo (479);
		Trial.Tap ("Mask");
		Assert.Equal (6, PlayerPrefs.GetInt ("ClearStgNum"));
		Assert.Equal (5, PlayerPrefs.GetInt ("ChallengeStgNum"));
		Assert.False (PlayerPrefs.HasKey ("Start"));
		// The title is requested between 5.9 and 6.1 seconds after the last tap.
		Trial.Wait (5.9f);
		Assert.Null (Engine.sceneRequested);
		Trial.Wait (0.2f);
		Assert.Equal ("Title", Engine.sceneRequested);
	}
}
