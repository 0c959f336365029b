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
	static void ResumeAt (int iTalk, int iBg = 12)
	{
		Trial.New (4);
		Trial.Wait (0.1f);
		PlayerPrefs.SetInt ("Talk" + iTalk, iTalk);
		PlayerPrefs.SetInt ("Bg", iBg);
		Trial.Open (4);
		Trial.Wait (0.1f);
	}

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
		Assert.Equal (0.7f, Trial.Fill ("PowerGauge"), 3);
		Trial.Tap ("QuestionAns2");
		Assert.Equal ("……72", Trial.Talk);
		Assert.Equal (1f, Trial.Fill ("PowerGauge"));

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
		Trial.Tap ("QuestionAns2");
		Assert.Equal ("……499", Trial.Talk);
	}

	[Fact]
	public void EmptyGaugeEndsTheRunAtTalk499AndBackToTheTitle ()
	{
		StartAt (17);
		for (int i = 0; i < 3; i++) {
			Trial.Tap ("QuestionAns1");
			Trial.TapTo (38);
		}
		Assert.Equal (0.1f, Trial.Fill ("PowerGaugeHide"), 3);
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
}
