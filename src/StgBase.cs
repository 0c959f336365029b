using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using MyLib;

/// <summary>
/// The trial engine under Stg4 and Stg7. It sits on the trial screen's root, loads the stage's
/// story from Resources/StgN.csv into strStgLoadText[talk, column] and plays it: a tap on the Mask
/// goes to the next row, and the last row of a talk says what follows. The stages fill in the
/// abstract members and may override the virtual ones.
/// </summary>
public abstract class StgBase : MonoBehaviour
{
	// Story columns: 0 the talk number, 6 the line.
	protected const int COL_CHARA = 1;		// character shown from the end of this talk
	protected const int COL_SAVE = 2;		// save flag handed to setTalkSave
	protected const int COL_NEXT = 3;		// empty: the next row; else the end of a talk and what follows
	protected const int COL_GET = 4;		// item or person granted when the row shows
	protected const int COL_GAMEOVER = 5;	// game-over code handed to setGameOver at the row's tap
	protected const int COL_TEXT = 6;
	protected const int MAX_FILE_BOX = 24;

	protected string[,] strStgLoadText;
	protected int iFirstStartFlg;
	protected int iNowTalk;
	protected int iNowBg;
	protected string strNowBGM;
	protected string strThinkStatus;
	protected bool bDead;
	protected bool bAddPlacePanel;
	protected bool bSearchMode;
	protected bool bGameOverTextStart;
	protected float fDownPower;

	// File menu
	protected List<string> listItem = new List<string> ();
	protected List<string> listChara = new List<string> ();
	protected bool bFirstFileMenu;
	protected bool bFileMenuActive;
	protected bool bFileMenuClear;
	protected bool bPersonMenuActive;
	protected bool bZmItemSelect;
	protected bool bItemSelect;
	protected bool bCharaSelect;
	protected bool bCharaListContains;
	protected bool bUsingChara;
	protected int iClickCount = 1;
	protected string strItemSelectNum;
	protected string strCharaSelectNum;
	protected GameObject goItemBoxSelect;
	protected GameObject goCharaBoxSelect;
	protected GameObject goZmFileLabelTitle;
	protected GameObject goZmFileLabelTitle2;
	protected GameObject goItemOne;
	protected GameObject goItemTwo;
	protected GameObject goItemThree;
	protected GameObject goItemFour;
	protected GameObject goItemFive;

	// Screen objects
	protected GameObject goChara;
	protected GameObject goGrayScreen;
	protected GameObject goBg;
	protected GameObject goStill;
	protected GameObject goSceneFadeIn;
	protected GameObject goSceneFadeOut;
	protected string strCharaName;
	protected string strCharaNameTmp;
	protected string strCharaNumTmp;
	protected string strFileNum;

	// Question menu
	protected GameObject goQuestionMenu;
	protected GameObject goQuestionText;
	protected GameObject goQuestionText1;
	protected GameObject goQuestionText2;
	protected GameObject goQuestionText3;
	protected GameObject goQuestionText4;
	protected GameObject goQuestionAns3;
	protected GameObject goQuestionAns4;

	// Wrong mode
	protected GameObject goWrongModeBg;
	protected GameObject goWrongModeTap;
	protected UISprite uisWrongModeOkButton;
	protected UILabel uilWrongModeTitle;
	protected bool bTriggerPoint;

	void Start ()
	{
		loadStory ();

		// "Start" is kept while a run of a stage is under way; without it this is a new trial.
		iFirstStartFlg = PlayerPrefs.HasKey ("Start") ? 1 : 0;
		if (iFirstStartFlg == 0) {
			PPManager.instance.resetStgSave ();
			PPManager.instance.setPP ("Start", 1);
		} else {
			loadFile ();
		}

		AudioManager.instance._SetData ("button", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData ("get", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData ("cancel", enumSoundType.SE, false, 1f, false);

		chkAddPlacePanel ();
		StartStg ();
	}

	void loadStory ()
	{
		TextAsset taStory = (TextAsset)Resources.Load (GetType ().Name);
		List<string[]> listRow = new List<string[]> ();
		int iMaxTalk = 0;
		foreach (string strLine in taStory.text.Split ('\n')) {
			string[] strArrRow = strLine.TrimEnd ('\r').Split (',');
			int iTalkNum;
			if (strArrRow.Length > COL_TEXT && int.TryParse (strArrRow [0], out iTalkNum)) {
				listRow.Add (strArrRow);
				iMaxTalk = Math.Max (iMaxTalk, iTalkNum);
			}
		}

		strStgLoadText = new string[iMaxTalk + 1, COL_TEXT + 1];
		foreach (string[] strArrRow in listRow) {
			for (int i = 0; i <= COL_TEXT; i++) {
				strStgLoadText [int.Parse (strArrRow [0]), i] = strArrRow [i];
			}
		}
	}

	// On resume: the evidence and the power as saved.
	void loadFile ()
	{
		for (int i = 1; i <= MAX_FILE_BOX; i++) {
			if (PPManager.instance.getPPHaveItem (i)) {
				listItem.Add ("Item" + i);
			}
			if (PPManager.instance.getPPHaveChara (i)) {
				listChara.Add ("Chara" + i);
			}
		}
		float fPower = PPManager.instance.getPPPower ();
		GC_GameManager.goPowerGauge.GetComponent<UISprite> ().fillAmount = fPower;
		GC_GameManager.goPowerGaugeHide.GetComponent<UISprite> ().fillAmount = fPower;
	}

	protected string[] getTalkRow (int iTalkNum)
	{
		string[] strArrRow = new string[COL_TEXT + 1];
		for (int i = 0; i <= COL_TEXT; i++) {
			strArrRow [i] = strStgLoadText [iTalkNum, i];
		}
		return strArrRow;
	}

	#region talk

	/// <summary>
	/// Shows row iTalkNum in the talk window. The pending fDownPower is applied first: the hidden
	/// gauge is what is saved, and the visible one, which questions and the file menu draw down
	/// ahead, is set back to it. An empty gauge ends the run through setGameOver("1").
	/// </summary>
	protected void ctrlTalk (int iTalkNum, bool bWindow, bool bMask)
	{
		iNowTalk = iTalkNum;
		string[] strArrRow = getTalkRow (iTalkNum);

		if (strArrRow [COL_TEXT] == "StgEnd") {
			setEndStg ();
			return;
		}

		if (fDownPower != 0f) {
			UISprite uisHide = GC_GameManager.goPowerGaugeHide.GetComponent<UISprite> ();
			uisHide.fillAmount = (float)Math.Round (Math.Min (1f, Math.Max (0f, uisHide.fillAmount + fDownPower)), 2);
			GC_GameManager.goPowerGauge.GetComponent<UISprite> ().fillAmount = uisHide.fillAmount;
			fDownPower = 0f;

			if (uisHide.fillAmount <= 0f && !bGameOverTextStart) {
				setGameOver ("1");
				return;
			}
		}

		GC_GameManager.C_TalkObj.goParrent.SetActive (bWindow);
		GC_GameManager.C_TalkObj.uilTalk.text = strArrRow [COL_TEXT];
		GC_GameManager.goMask.GetComponent<BoxCollider> ().enabled = bMask;
		strCharaName = strArrRow [COL_CHARA] == string.Empty ? null : strArrRow [COL_CHARA];

		setNextTalkOption (iTalkNum);
		setTalkSave (strArrRow [COL_SAVE], iTalkNum);

		if (strArrRow [COL_GET].StartsWith ("Item")) {
			ctrlGetItem (strArrRow [COL_GET]);
		} else if (strArrRow [COL_GET].StartsWith ("Chara")) {
			ctrlGetChara (strArrRow [COL_GET]);
		}

		if (strArrRow [COL_NEXT] == "Question") {
			setQuestionMenu (iTalkNum);
		}
	}

	// The Mask's tap. Menus and the wrong mode lie over the Mask, so it takes no tap under them,
	// nor before the first talk.
	public void setNextTalk ()
	{
		if (bFileMenuActive || goQuestionMenu != null || goWrongModeBg != null || strStgLoadText [iNowTalk, COL_TEXT] == null) {
			return;
		}

		string[] strArrRow = getTalkRow (iNowTalk);
		if (strArrRow [COL_GAMEOVER] != string.Empty) {
			setGameOver (strArrRow [COL_GAMEOVER]);
			return;
		}
		if (strArrRow [COL_NEXT] == string.Empty) {
			ctrlTalk (iNowTalk + 1, true, true);
			return;
		}

		setEndTalkOption (strArrRow);
		setEndCommonOption (iNowTalk);

		switch (strArrRow [COL_NEXT]) {
		case "End":			// the stage's setEndTalkOption goes on
			break;
		case "File":		// present evidence
			setPresentMode ();
			break;
		case "Search":		// present evidence in search mode
			setSearchMode (true);
			GC_GameManager.goThinkTitleText.GetComponent<UILabel> ().text = strThinkStatus;
			setPresentMode ();
			break;
		case "Wrong":
			setWrongUseObj ();
			setWrongModePos ();
			break;
		case "Title":		// the end of a game-over talk
			StartCoroutine ("scEndStg", 2.0f);
			break;
		default:
			ctrlTalk (int.Parse (strArrRow [COL_NEXT]), true, true);
			break;
		}
	}

	void setPresentMode ()
	{
		resetFileButtonColor ();
		GameObject goMessage = GameObject.Find ("FileSelectMessage");
		goMessage.GetComponent<UISprite> ().enabled = true;
		goMessage.GetComponent<TweenAlpha> ().enabled = true;
	}

	#endregion

	#region question

	void setQuestionMenu (int iTalkNum)
	{
		setMiddleObj ("QuestionMenu", ref goQuestionMenu);
		goQuestionText = GameObject.Find ("QuestionText");
		goQuestionText1 = GameObject.Find ("QuestionText1");
		goQuestionText2 = GameObject.Find ("QuestionText2");
		goQuestionText3 = GameObject.Find ("QuestionText3");
		goQuestionText4 = GameObject.Find ("QuestionText4");
		goQuestionAns3 = GameObject.Find ("QuestionAns3");
		goQuestionAns4 = GameObject.Find ("QuestionAns4");
		GC_GameManager.goMask.GetComponent<BoxCollider> ().enabled = false;

		resetTalkMenuOpt ();
		setQuestionMenuOption (iTalkNum);
	}

	// Answer button QuestionAnsK hands on "K".
	public void setAnswer (GameObject goAns)
	{
		AudioManager.instance._Play ("button");
		setQuestionAns (new string[] { goAns.name.Replace ("QuestionAns", string.Empty) });
	}

	#endregion

	#region file menu

	// The file button; the open menu lies over it.
	public void setFileMenu ()
	{
		if (bFileMenuActive) {
			return;
		}
		setFileMenuOpt ();
		StartCoroutine ("scFileMask", 0.5f);
	}

	public void setItemTab ()
	{
		setFileTab (false);
	}

	public void setPersonTab ()
	{
		setFileTab (true);
	}

	// The zoom view lies over the tabs.
	void setFileTab (bool bPerson)
	{
		if (bPersonMenuActive == bPerson || bZmItemSelect) {
			return;
		}
		AudioManager.instance._Play ("button");
		bPersonMenuActive = bPerson;
		setFirstItemBox ();
	}

	// Fills the boxes of the open tab with the icons of the evidence held.
	protected void setFirstItemBox ()
	{
		GameObject goFile = GameObject.Find ("File(Clone)");
		List<string> listFile = bPersonMenuActive ? listChara : listItem;
		MyMethod.setDestroyTag ("Icon");

		for (int i = 1; i <= MAX_FILE_BOX; i++) {
			Transform trBox = goFile.transform.FindChild ("Box" + i);
			trBox.FindChild ("Select").GetComponent<UISprite> ().enabled = false;
			if (i <= listFile.Count) {
				string strName = listFile [i - 1] == "Chara3" ? setForSangatuTaiou () : listFile [i - 1];
				GameObject goIcon = (GameObject)Instantiate (Resources.Load ("Icon/" + strName + "icon"));
				goIcon.transform.parent = trBox;
			}
		}

		if (bPersonMenuActive) {
			chkItemSelected ();
		}
	}

	// An icon's tap: select it and show its zoom, one at a time until the zoom is closed.
	public void setIconSelect (GameObject goIcon)
	{
		if (iClickCount != 1) {
			return;
		}
		iClickCount = 2;
		AudioManager.instance._Play ("button");

		string strName = goIcon.name.Replace ("icon(Clone)", string.Empty);
		GameObject goSelect = goIcon.transform.parent.FindChild ("Select").gameObject;
		goSelect.GetComponent<UISprite> ().enabled = true;
		goIcon.GetComponent<BoxCollider> ().enabled = false;

		GC_ItemManager.setZmItem (strName);
		GC_GameManager.goBatuButton.SetActive (true);
		bZmItemSelect = true;
		if (goZmFileLabelTitle == null) {
			goZmFileLabelTitle = GameObject.Find ("ZmCharaLabelTitle");
			goZmFileLabelTitle2 = GameObject.Find ("ZmCharaLabelTitle2");
		}
		goZmFileLabelTitle.GetComponent<UILabel> ().text = strName;

		if (bPersonMenuActive) {
			strCharaSelectNum = strName;
			bCharaSelect = true;
			bItemSelect = false;
			goCharaBoxSelect = goSelect;
			goItemBoxSelect = null;
			setCharaText (strName);
		} else {
			strItemSelectNum = strName;
			bItemSelect = true;
			bCharaSelect = false;
			goItemBoxSelect = goSelect;
			goCharaBoxSelect = null;
			setItemText (strName);
		}
		setPicDetail (strName);
	}

	// The present button: hands the evidence in the zoom to the stage, which starts the next talk.
	public void setPresent ()
	{
		if (!bZmItemSelect) {
			return;
		}
		bool bItem = bItemSelect;
		string strSelect = bItem ? strItemSelectNum : strCharaSelectNum;

		resetToFileMenu ();
		setButtonColorGray ();

		if (bItem) {
			setUseItemCharaAction (strSelect, null);
		} else {
			setUseCharaItemAction (strSelect, strSelect.Replace ("Chara", string.Empty));
		}

		if (bSearchMode) {
			setSearchMode (false);
		}
	}

	void setSearchMode (bool bOn)
	{
		bSearchMode = bOn;
		GC_GameManager.goSerchMode.SetActive (bOn);
		GC_GameManager.goThinkButton.GetComponent<UISprite> ().enabled = bOn;
		GC_GameManager.goThinkTitleText.GetComponent<UILabel> ().enabled = bOn;
		GameObject.Find ("SearchText").GetComponent<UISprite> ().enabled = bOn;
	}

	// The back button, and the close before evidence is presented.
	protected void resetToFileMenu ()
	{
		AudioManager.instance._Play ("cancel");
		if (bZmItemSelect) {
			destroyZmItem ();
		}
		Destroy (GameObject.Find ("File(Clone)"));
		MyMethod.setDestroyTag ("GrayScreen");
		bFileMenuActive = false;
		bPersonMenuActive = false;
		resetFileButtonColor ();

		resetToFileMenuOpt ();
	}

	#endregion

	#region wrong mode

	protected void setWrongUseObj ()
	{
		if (goWrongModeBg == null) {
			setMiddleObj ("WrongMode", ref goWrongModeBg);
		}
		goWrongModeTap = goWrongModeBg.transform.FindChild ("WrongModeTap").gameObject;
		uisWrongModeOkButton = goWrongModeTap.GetComponent<UISprite> ();
		uilWrongModeTitle = goWrongModeBg.transform.FindChild ("WrongModeTitle").GetComponent<UILabel> ();
	}

	// Puts the wrong mode in its first state: any spot can be tapped, no OK button or title yet.
	protected void setWrongModePos ()
	{
		uisWrongModeOkButton.enabled = false;
		goWrongModeTap.GetComponent<BoxCollider> ().enabled = false;
		uilWrongModeTitle.enabled = false;
		goWrongModeBg.transform.FindChild ("Bg01").GetComponent<BoxCollider> ().enabled = true;
	}

	// A tap on the background away from the right spot: the OK button, without the trigger.
	public void setWrongModeFalse ()
	{
		bTriggerPoint = false;
		uisWrongModeOkButton.spriteName = "Button_OK";
		uisWrongModeOkButton.enabled = true;
		goWrongModeTap.GetComponent<BoxCollider> ().enabled = true;
	}

	#endregion

	#region screen

	protected void setBottomObj (string strName)
	{
		GameObject goTmp = null;
		setBottomObj (strName, ref goTmp);
	}

	protected void setBottomObj (string strName, ref GameObject goObj)
	{
		setLayerObj ("Bottom", strName, ref goObj);
	}

	protected void setMiddleObj (string strName)
	{
		GameObject goTmp = null;
		setMiddleObj (strName, ref goTmp);
	}

	protected void setMiddleObj (string strName, ref GameObject goObj)
	{
		setLayerObj ("Middle", strName, ref goObj);
	}

	// Replaces goObj with a new copy of the prefab on the layer.
	void setLayerObj (string strLayer, string strName, ref GameObject goObj)
	{
		Destroy (goObj);
		goObj = (GameObject)Instantiate (Resources.Load (strName));
		goObj.transform.parent = transform.FindChild (strLayer);
	}

	protected void loadBg ()
	{
		iNowBg = PPManager.instance.getPPBg ();
		setPlace (iNowBg);
	}

	// Clears the background and still shown over the trial background.
	protected void resetBg ()
	{
		Destroy (goBg);
		goBg = null;
		Destroy (goStill);
		goStill = null;
	}

	protected void setFadeIn ()
	{
		setMiddleObj ("BlackFadeInNoDes", ref goSceneFadeIn);
	}

	protected void startFadeIn ()
	{
		goSceneFadeIn.GetComponent<TweenAlpha> ().enabled = true;
		StartCoroutine ("scFadeIn", 3.0f);
	}

	protected void setFadeOut ()
	{
		setMiddleObj ("BlackFadeOut", ref goSceneFadeOut);
	}

	protected void startFadeOut ()
	{
		goSceneFadeOut.GetComponent<TweenAlpha> ().enabled = true;
	}

	protected void setGrayScreen ()
	{
		if (goGrayScreen == null) {
			setMiddleObj ("GrayScreen", ref goGrayScreen);
		}
	}

	protected void startGrayScreen ()
	{
		goGrayScreen.GetComponent<TweenAlpha> ().enabled = true;
	}

	protected void setButtonColorGray ()
	{
		setButtonColor ("FileButton", false);
		setTwoButtonColorGray ();
	}

	protected void setTwoButtonColorGray ()
	{
		setButtonColor ("ThinkButton", false);
		setButtonColor ("PlaceButton", false);
	}

	protected void resetFileButtonColor ()
	{
		setButtonColor ("FileButton", true);
	}

	void setButtonColor (string strName, bool bOn)
	{
		GameObject goButton = transform.FindChild (strName).gameObject;
		goButton.GetComponent<UISprite> ().color = bOn ? new Color32 (255, 255, 255, 255) : new Color32 (70, 70, 70, 255);
		BoxCollider bcButton = goButton.GetComponent<BoxCollider> ();
		if (bcButton != null) {
			bcButton.enabled = bOn;
		}
	}

	// Makes room for the place panel under the buttons.
	protected void setDownButton ()
	{
		foreach (string strName in new string[] { "FileButton", "ThinkButton", "PlaceButton" }) {
			Transform trButton = transform.FindChild (strName);
			trButton.localPosition = new Vector3 (trButton.localPosition.x, trButton.localPosition.y - 100f, trButton.localPosition.z);
		}
	}

	protected void setAllNotActive (bool bNotActive)
	{
		GC_GameManager.C_TalkObj.goParrent.SetActive (!bNotActive);
		GC_GameManager.goMask.GetComponent<BoxCollider> ().enabled = !bNotActive;
		if (bNotActive) {
			setButtonColorGray ();
		}
	}

	// A lost run is offered the continue video only when the ads service has one.
	protected void chkAdUnityVideo ()
	{
		GC_GameManager.goAdPanel.GetComponent<UISprite> ().enabled = bDead && Advertisement.IsReady ();
	}

	#endregion

	#region stage end

	protected virtual void setEndStg ()
	{
		setAllNotActive (true);
		if (PPManager.instance.iClearStgNum < AppManager.instance.iChallengeStgNum) {
			PPManager.instance.setPP ("ClearStgNum", AppManager.instance.iChallengeStgNum);
		}
		AppManager.instance.iChallengeStgNum++;
		PPManager.instance.setPP ("ChallengeStgNum", AppManager.instance.iChallengeStgNum);
		PlayerPrefs.DeleteKey ("Start");

		StartCoroutine ("scEndStg", 6f);
	}

	protected IEnumerator scEndStg (float fTime)
	{
		yield return new WaitForSeconds (fTime);
		SceneManager.LoadScene ("Title");
	}

	#endregion

	#region stage members

	protected abstract void StartStg ();
	protected abstract void chkAddPlacePanel ();
	protected abstract void loadTalk ();
	protected abstract void setPlace ();
	protected abstract void setPlace (int iNowBg);
	protected abstract void setNextTalkOption (int talkNum);
	protected abstract void setTalkSave (string strSaveFlg, int iTalkNum);
	protected abstract void setEndTalkOption (string[] strArrArg);
	protected abstract void setEndCommonOption (int talkNum);
	protected abstract void setGameOver (string strGameOverNum);
	protected abstract void setQuestionMenuOption (int iTalkNum);
	protected abstract void setQuestionAns (string[] strArrArg);
	protected abstract void resetTalkMenuOpt ();
	protected abstract void ctrlGetItem (string strItemName);
	protected abstract void ctrlGetChara (string strArrArg);
	protected abstract void destroyViewItem (string strItemName);
	protected abstract void setFileMenuOpt ();
	protected abstract void resetToFileMenuOpt ();
	protected abstract void setItemText (string itemName);
	protected abstract void setCharaText (string charaName);
	protected abstract void setPicDetail (string itemName);
	protected abstract void showPicDetail ();
	protected abstract void resetPicDetail ();
	protected abstract void destroyZmItem ();
	protected abstract void setUseItemCharaAction (string itemNum, string charaNum);
	protected abstract void setUseCharaItemAction (string strSelectNum, string strNum);
	protected abstract void setWrongModeTrue ();
	protected abstract void setWrongModeAnsOpt ();
	protected abstract IEnumerator scFadeIn (float fTime);
	protected abstract IEnumerator scFadeOut (float fTime);
	protected abstract IEnumerator scFadePackToTalk (float fTime);
	protected abstract IEnumerator scFadePackToTalk2 (float fTime);
	protected abstract IEnumerator scFadePackToTalk3 (float fTime);
	protected abstract IEnumerator scFadePackToTalk4 (float fTime);

	// Only a stage with more scene changes fills these in.
	protected virtual IEnumerator scFadePackToTalk5 (float fTime)
	{
		yield break;
	}

	protected virtual IEnumerator scFadePackToTalk6 (float fTime)
	{
		yield break;
	}

	protected virtual IEnumerator scFadePackToTalk7 (float fTime)
	{
		yield break;
	}

	// Hooks a stage may split its talk end into.
	protected virtual void setEndTalkGetItem (string[] strArrArg)
	{
	}

	protected virtual void setEndTalkSpecialProcessing (string[] strArrArg)
	{
	}

	protected virtual void setEndTalkAfterChara ()
	{
	}

	// Called when the person tab is filled, for a stage that marks persons already used.
	protected virtual void chkItemSelected ()
	{
	}

	// The person shown for Chara3.
	protected virtual string setForSangatuTaiou ()
	{
		return "Chara3";
	}

	// Lifts the Mask over the file menu while it opens.
	protected virtual IEnumerator scFileMask (float fTime)
	{
		GC_GameManager.goMask.GetComponent<UISprite> ().depth = 1203;
		yield return new WaitForSeconds (fTime);
		GC_GameManager.goMask.GetComponent<UISprite> ().depth = 79;
	}

	#endregion
}
