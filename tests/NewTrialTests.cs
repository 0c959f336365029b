/*
 * For stages 4 and 7, a new trial should play the court music and show its background with no ad
 * panel or talk for six seconds, then reach talk 1 and save its starting keys two seconds later.
 */
using UnityEngine;
using Xunit;

public class NewTrialTests
{
	[Theory]
	[InlineData (4, "bg_saiban3")]
	[InlineData (7, "bg_saiban1")]
	public void NewTrialOpensTheCourtAndTalkOneAfterSevenSeconds (int iStage, string strBgShown)
	{
		Trial.New (iStage);
		Trial.Wait (6);
		Assert.Contains ("BGM saiban", Engine.Look ());
		Assert.False (Trial.Shown ("AdPanel"));
		Assert.True (Trial.Shown (strBgShown));
		Assert.False (Trial.Shown ("TalkText"));

		Trial.Wait (2);
		Assert.Equal ("……1", Trial.Talk);
		Assert.Equal (1, PlayerPrefs.GetInt ("Talk1"));
		Assert.Equal (12, PlayerPrefs.GetInt ("Bg"));
		Assert.Equal (10, PlayerPrefs.GetInt ("Item10"));
		Assert.Equal (13, PlayerPrefs.GetInt ("Chara13"));
	}
}
