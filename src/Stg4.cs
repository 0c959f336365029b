/*
 * Runs the courtroom stage of a story game as a subclass of StgBase, overriding its hooks for
 * talks, the file menu, item and character details, questions, saving and scripted fades. StartStg
 * either resumes from saved progress or starts fresh with every item and most characters
 * pre-owned. Most branches key on talk numbers. ctrlTalk jumps to a talk, and setEndTalkOption and
 * setQuestionAns choose the next talk from the current talk number or the chosen answer.
 * iTalkSaveLastNum and bUseItem9 split the stage into an early and a late phase, which change
 * file-menu costs and the talks reached. Power-gauge costs are subtracted directly here or passed
 * to the base class through fDownPower.
 */
using UnityEngine;
using System.Collections;
using MyLib;
using System.Collections.Generic;
using System.Linq;
using System;

public class Stg4 : StgBase
{
	/// <summary>
	/// Court background instance shared by both setPlace overloads and the fade coroutines.
	/// scFadePackToTalk2 destroys it, and scFadePackToTalk4 reuses the field for the Bg01
	/// background.
	/// </summary>
	GameObject goBgSaiban;

	// アイテム
	bool bItem3Get;
	bool bItem4Get;
	bool bItem5Get;
	bool bItem6Get;
    public bool bUseItem9;

	bool bStayKyousitu;
	bool bStayTosyositu;
	bool bFirstFileMenuSaiban;
	bool bFileMenuSecond;

	string strFaceNumTemp;
	string strFaceTemp;
	string strBodyNumTemp;
	string strBodyTemp;
	string strHandNumTemp;
	string strHandTemp;

	string strQuestionName;
	string strItemNumReplace;
	string strCharaNumReplace;

	// イナイの詳細画面
	GameObject goZmItemTmp;
	/// <summary>
	/// Picture-detail button, looked up lazily by name in setPicDetail and hidden again in
	/// destroyZmItem.
	/// </summary>
	GameObject goZmItemPicDetail;
	/// <summary>
	/// Cached detail label. destroyZmItem sets it back to null, so the next setItemText or
	/// setCharaText finds it null and re-enables the label that destroyZmItem disabled.
	/// </summary>
	UILabel uilZmFileLabelDetail; // アイテム詳細欄

	int iItemCount;
	int iCharaCount;

	// fileMenu画像のみ表示
	bool bItemDetailPic1;
	bool bItemDetailPic4;
	bool bItemDetailPic7;
	bool bItemDetailPic9;
	bool bItemDetailPic10;

	/// <summary>
	/// Gray screen depth saved by showPicDetail and restored by resetPicDetail.
	/// </summary>
	int iGrayScreenDepth;
	/// <summary>
	/// Talk number found by loadTalk. Only loadTalk assigns this private field, so in a session
	/// started fresh it stays 0, and the late-phase checks (&gt;201, &gt;202, &gt;=253) then pass
	/// only through bUseItem9 where it is tested.
	/// </summary>
	int iTalkSaveLastNum;

	// if文を使わず、セーブポイントを指定する
	int[] iMaxSavePoint = new int[]  { 
		1, 
		16,
		72,
		89,
		132,
		141,
		143,
		161,
		182,
		189,
		201,
		245,
		253,
		271,
		281,
		348,
		371,
		379,
		407,
		425,
		444,
		499,
		514 
	};	//stage4セーブポイント

	#region IStgBase members

	/// <summary>
	/// Both start paths end with a talk running. The saved path resumes through loadTalk, and the
	/// fresh path pre-fills the file box and starts talk 1 after a delay.
	/// </summary>
	protected override void StartStg ()
	{
		// 値の代入
		iNowBg = 12;
		// Registers every BGM this stage can switch to before any of them is played, each with the
		// same volume and flag arguments.
		AudioManager.instance._SetData ("saiban", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData ("kanasimi", enumSoundType.BGM, false, 0.3f, true);
        AudioManager.instance._SetData("horror_inai", enumSoundType.BGM, false, 0.3f, true);
        AudioManager.instance._SetData("horror_huan", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData ("youki", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData ("mystery", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData ("kinpaku_think", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData ("mystery_aku", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData ("mystery_harry", enumSoundType.BGM, false, 0.3f, true);

		AudioManager.instance._Play ("saiban");
		strNowBGM = "saiban";

		// Stage4フラグ
		GC_GameManager.bSaibanPart = true;

		// UnityADを非表示
		if (GC_GameManager.bSaibanPart) {
			GC_GameManager.goAdPanel.GetComponent<UISprite> ().enabled = false;
		}

		// Restores the flag that setWrongModeTrue persisted with setPPUseItem(9), so the
		// late-phase branches survive a reload.
		bUseItem9 = PPManager.instance.getPPUseItem ("UseItem9"); // アイテムを使ったかどうか

		// ストーリー読み込んだら
		if (iFirstStartFlg == 1) {
			// セーブデータの読み込み
			loadTalk();
			// loadTalk runs before this point, so iTalkSaveLastNum is already known when the dead
			// check below runs.
			loadBg();

			// 499 and 514 are the two talks setGameOver jumps to, so resuming at either marks the
			// player dead.
			if (iTalkSaveLastNum == 499 || iTalkSaveLastNum == 514) {
				bDead = true;
			}

			chkAdUnityVideo ();
		}

		// Turns the mask collider on for both start paths. Later setPlace, setEndCommonOption and
		// the item-use handlers turn it off again.
		GC_GameManager.goMask.GetComponent<BoxCollider> ().enabled = true;

		// ストーリー読み込まないで最初にスタートしたら
		if (iFirstStartFlg == 0) {
			// Fresh start only: fills the file box with the evidence and characters from earlier
			// stages and persists them.
			setAddFile();

			// Writes talk 1 and background 12 as the starting save so a reload has a point to
			// resume from.
			PPManager.instance.setPPTalk(1);
			PPManager.instance.setPPBg(12);

			setPlace();

			strThinkStatus = "Step5";

			// Started by name, so it can also be stopped by name. scTalkStart waits 7 seconds
			// before the first talk.
			StartCoroutine("scTalkStart");

			// Grays out the buttons while the opening wait runs.
			setButtonColorGray();

		}
	}

	/// <summary>
	/// Holds the first talk back for 7 seconds, then starts talk 1.
	/// </summary>
	IEnumerator scTalkStart (){
		yield return new WaitForSeconds(7.0f);
		ctrlTalk (1, true, true);
	}

	protected override void chkAddPlacePanel ()
	{
		// 所持場所未追加の場合黒くする
		bAddPlacePanel = false;
		
		if (bAddPlacePanel) {
			setDownButton ();
		}
	}

	/// <summary>
	/// The order here matters. setPowerFileMenu runs before bFirstFileMenuSaiban is set to true, so
	/// the very first opening still sees the flag as false and pays the 0.2 cost.
	/// </summary>
	protected override void setFileMenuOpt ()
	{
		// SE
		AudioManager.instance._Play ("button");
		
		//file menuに入ったら、powerを減らす
		setPowerFileMenu ();
		
		
		// ThinkStep5を消す
		if (bSearchMode) {
			// In search mode the Think button, its title and the search text are hidden while the
			// file menu is open. resetToFileMenuOpt shows them again.
			GC_GameManager.goThinkButton.GetComponent<UISprite> ().enabled = false;
			GC_GameManager.goThinkTitleText.GetComponent<UILabel> ().enabled = false;
			GameObject.Find ("SearchText").GetComponent<UISprite> ().enabled = false;
		}
		
		// storyを非表示にする
		setBottomObj("File");
		
		// Set only after the power charge, so each later opening is judged by setPowerFileMenu
		// with this flag already true.
		bFirstFileMenu = true;
		bFirstFileMenuSaiban = true;
		
		setFirstItemBox ();
		
		// ボタンを非アクティブにする
		setButtonColorGray ();
		
		// Outside search mode a gray screen is laid behind the file menu. destroyZmItem keeps it
		// while File(Clone) still exists.
		if (!bSearchMode) {
			setGrayScreen ();
			startGrayScreen ();
		}
		
		bFileMenuActive = true;
	}

	/// <summary>
	/// The sound and setItemText run before the capacity check, so a full box still shows the item
	/// text but adds nothing.
	/// </summary>
	protected override void ctrlGetItem(string strItemName){

		// se
		AudioManager.instance._Play ("get");

		// アイテム欄に表示する
		setItemText (strItemName);
		
		// アイテムをシークレットボックスにセット
		if (listItem.Count < MAX_FILE_BOX) {
			// アイテムをイナイに表示
			GC_ItemManager.setZmItem (strItemName);

			// アイテム詳細ウィンドウ表示
			bZmItemSelect = true;

			// The close (batu) button is what leads to destroyZmItem, which undoes the detail
			// window opened here.
			GC_GameManager.goBatuButton.SetActive (true);
			
			// Duplicates are not added to the list, but the item is still saved and its view
			// object destroyed.
			if (!listItem.Contains (strItemName)) {
				listItem.Add (strItemName);
			}
			
			// listSaveのセーブ
			strItemNumReplace = strItemName.Replace ("Item", string.Empty);
			// Derives the save key by removing "Item", for example "Item7" gives the key "7" and
			// the value 7. int.Parse throws a FormatException if anything but digits is left.
			PPManager.instance.setPPHaveItem (strItemNumReplace, int.Parse (strItemNumReplace));
			strItemNumReplace = null;

			// グレースクリーン
			setGrayScreen();
			startGrayScreen();
			
			// 　ビューアイテムを消す
			destroyViewItem (strItemName);
		} else {
			// Box is full (Count has reached MAX_FILE_BOX), so the item is neither listed, saved
			// nor removed from view.
			return;
		}
	}

	/// <summary>
	/// Records a character once, both in listChara and in PlayerPrefs.
	/// </summary>
	protected override void ctrlGetChara (string strArrArg)
	{
		// キャラクターをシークレットボックスにセット
		
		// リストにCharaがあるかどうか
		bCharaListContains = listChara.Contains (strArrArg);
		
		// A character already in the list returns before the save, so each character is persisted
		// only on its first pickup.
		if (!bCharaListContains) {
			listChara.Add (strArrArg);
		} else {
			return;
		}
		
		// PlayerPrefsにセーブ
		strCharaNumReplace = strArrArg.Replace ("Chara", string.Empty);
		// Same key derivation as for items, for example "Chara13" gives "13" and 13.
		PPManager.instance.setPPHaveChara (strCharaNumReplace, int.Parse (strCharaNumReplace));
		strCharaNumReplace = null;
	}

	/// <summary>
	/// Only Item1 to Item5 have on-screen view objects. Any other name skips straight to unloading
	/// unused assets.
	/// </summary>
	protected override void destroyViewItem (string strItemName)
	{
		switch (strItemName) {
		case "Item1":
			Destroy (goItemOne);
			goItemOne = null;
			break;
		case "Item2":
			Destroy (goItemTwo);
			goItemTwo = null;
			break;
		case "Item3":
			Destroy (goItemThree);
			goItemThree = null;
			break;
		case "Item4":
			Destroy (goItemFour);
			goItemFour = null;
			break;
		case "Item5":
			Destroy (goItemFive);
			goItemFive = null;
			break;
		}

		// Frees the textures of the objects just destroyed.
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Closes the item or character detail window and restores whatever state was active underneath
	/// it.
	/// </summary>
	protected override void destroyZmItem ()
	{
		// アイテム詳細ウィンドウ破壊
		AudioManager.instance._Play("cancel");

		// When the window was opened from the file menu, the menu's buttons and mask must work
		// again. Mask depth 79 puts it back under the menu layer.
		if (bFileMenuActive) {
			resetFileButtonColor();

			GC_GameManager.goMask.GetComponent<BoxCollider>().enabled = true;		//fileMenu中にアイテムを閉じて、ファイルが使えなくなるバグ絶対に許さない
			GC_GameManager.goMask.GetComponent<UISprite>().depth = 79;
		}

		// Removes every object tagged ItemZm, which is how the detail window's pieces are cleared
		// in one call.
		MyMethod.setDestroyTag("ItemZm");

		GC_GameManager.goZmItemBg.SetActive (false);
		GC_GameManager.goBatuButton.SetActive (false);

		if (goZmItemPicDetail != null) {
			goZmItemPicDetail.GetComponent<UISprite>().enabled = false;
		}
		

		// The gray screen is only removed when no file menu instance exists, so closing a detail
		// window inside the menu keeps the backdrop.
		GameObject goFileMenu = GameObject.Find ("File(Clone)");
		if (goFileMenu == null) {
			MyMethod.setDestroyTag("GrayScreen");
		}

		if (goItemBoxSelect != null) {
			goItemBoxSelect.GetComponent<UISprite> ().enabled = false;
			// The icon is found by its name, for example "Item4icon(Clone)". This has to happen
			// before strItemSelectNum is cleared further down, and it re-enables the icon's
			// collider so it can be tapped again.
			GameObject goIcon = GameObject.Find (strItemSelectNum + "icon(Clone)");
			goIcon.GetComponent<BoxCollider> ().enabled = true;	
		}
		
		if (goCharaBoxSelect != null) {
			goCharaBoxSelect.GetComponent<UISprite> ().enabled = false;	
			GameObject goCharaIcon = GameObject.Find (strCharaSelectNum + "icon(Clone)");
			goCharaIcon.GetComponent<BoxCollider> ().enabled = true;	
		}

		// Resets the selection state so the next tap starts a fresh selection, with a click count
		// of 1 and nothing selected.
		iClickCount = 1;
		strItemSelectNum = null;
		bZmItemSelect = false;
		Resources.UnloadUnusedAssets ();
		uilZmFileLabelDetail = null;

		GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel>().enabled = false;
	}

	/// <summary>
	/// Builds the court background for the current iNowBg. Only background 12 is handled, and it
	/// shows bg_saiban3 in place of bg_saiban1.
	/// </summary>
	protected override void setPlace ()
	{
		switch (iNowBg) {
		case 12:
            setBottomObj("Bg_still/Bg12", ref goBgSaiban);
            // FindChild looks up the layers by name, so renaming them in the prefab breaks these
            // lines.
            goBgSaiban.transform.FindChild("bg_saiban1").GetComponent<UISprite>().enabled = false;
            goBgSaiban.transform.FindChild("bg_saiban3").GetComponent<UISprite>().enabled = true;

			break;
		}

		// 法廷にいない時、マスクのコライダーが働かない
		if (goChara != null) {
			// When a character is on screen, the mask's collider is switched off so taps reach the
			// scene.
			GC_GameManager.goMask.GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	/// <summary>
	/// The parameter shadows the iNowBg field. From talk 253 on it also shows bg_saiban5, matching
	/// the layer scFadePackToTalk reveals right before jumping to talk 253.
	/// </summary>
	protected override void setPlace (int iNowBg)
	{
		switch (iNowBg) {
		case 12:
			setBottomObj("Bg_still/Bg12", ref goBgSaiban);
			if (iTalkSaveLastNum >= 253) {
				goBgSaiban.transform.FindChild ("bg_saiban1").GetComponent<UISprite> ().enabled = false;
				goBgSaiban.transform.FindChild ("bg_saiban3").GetComponent<UISprite> ().enabled = true;
				goBgSaiban.transform.FindChild ("bg_saiban5").GetComponent<UISprite> ().enabled = true;
			} else {
				goBgSaiban.transform.FindChild("bg_saiban1").GetComponent<UISprite>().enabled = false;
				goBgSaiban.transform.FindChild("bg_saiban3").GetComponent<UISprite>().enabled = true;
			}
			break;
		}
	}
	
	/// <summary>
	/// After fTime seconds removes the fade-in object and chains scFadeOut with a 2-second delay.
	/// </summary>
	protected override IEnumerator scFadeIn(float fTime){
		yield return new WaitForSeconds (fTime);
		Destroy (goSceneFadeIn);
		goSceneFadeIn = null;

		Resources.UnloadUnusedAssets ();

		// The value 2.0 passes through StartCoroutine's object argument as the fTime of scFadeOut.
		StartCoroutine ("scFadeOut", 2.0f);
	}

	/// <summary>
	/// Removes the fade-out object after fTime seconds and frees its assets.
	/// </summary>
	protected override IEnumerator scFadeOut(float fTime){
		yield return new WaitForSeconds (fTime);
		Destroy (goSceneFadeOut);
		goSceneFadeOut = null;
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Handles using an item in the file menu. The talk reached depends on the phase and the item,
	/// and the selection state is cleared in both phases.
	/// </summary>
	protected override void setUseItemCharaAction(string itemNum, string charaNum)
	{
		//fileMenuMessageを消す
		GameObject.Find ("FileSelectMessage").GetComponent<UISprite> ().enabled = false;
		GameObject.Find ("FileSelectMessage").GetComponent<TweenAlpha> ().enabled = false;

		//メニューが開けてしまうバグを治す
		GameObject.Find ("Mask").GetComponent<BoxCollider> ().enabled = false;
		
		// Late phase means a loaded talk past 202 or item 9 already used. For example, Item8 leads
		// to talk 325, while Item7, Item9 and any other item lead to talk 310.
		if (iTalkSaveLastNum > 202 || bUseItem9) {
            switch (itemNum)
            {
                case "Item7":
                    ctrlTalk(310, true, true);
                    // Only Item7, Item8 and Item9 mark the file menu cleared in the late phase.
                    // The default case still plays talk 310 but leaves bFileMenuClear as it was.
                    bFileMenuClear = true;

                    break;
                case "Item8":
                    ctrlTalk(325, true, true);
                    bFileMenuClear = true;
                    break;
                case "Item9":
                    ctrlTalk(310, true, true);
                    bFileMenuClear = true;
                    break;
                default:
                    ctrlTalk(310, true, true);
                    break;
            }
            
			iClickCount = 1;
			strItemSelectNum = null;
			bItemSelect = false;
			return;
		} else {
            // Early phase: most items lead to talk 98. Item9 leads to talk 120 and is the only one
            // that sets bFileMenuClear here.
            switch (itemNum)
            {
                case "Item7":
                    ctrlTalk(98, true, true);
                    break;
                case "Item8":
                    ctrlTalk(98, true, true);
                    break;
                case "Item9":
                    ctrlTalk(120, true, true);
                    bFileMenuClear = true;
                    break;
                default:
                    ctrlTalk(98, true, true);
                    break;
            }

			iClickCount = 1;
			strItemSelectNum = null;
			bItemSelect = false;
		}
	}
	
	/// <summary>
	/// Same phase test as for items, but every character leads to talk 310 (late) or 98 (early),
	/// and bFileMenuClear is never set.
	/// </summary>
	protected override void setUseCharaItemAction(string strSelectNum, string strNum)
	{
		GameObject.Find ("FileSelectMessage").GetComponent<UISprite> ().enabled = false;
		GameObject.Find ("FileSelectMessage").GetComponent<TweenAlpha> ().enabled = false;
		GameObject.Find ("Mask").GetComponent<BoxCollider> ().enabled = false;
		
		if (iTalkSaveLastNum > 202 || bUseItem9) {
			switch (strSelectNum) {
			default:
				ctrlTalk (310, true, true);
				break;
			}
			
			iClickCount = 1;
			strCharaSelectNum = null;
			bCharaSelect = false;
		} else {
			switch (strSelectNum) {
			default:
				ctrlTalk (98, true, true);
				break;
			}
			
			iClickCount = 1;
			strCharaSelectNum = null;
			bCharaSelect = false;
		}
	}

	protected override void setNextTalkOption (int talkNum)
	{
        if (goGrayScreen != null) {
           // Depth 1201 raises the gray screen for each following talk, as the existing comment
           // explains.
           goGrayScreen.GetComponent<UISprite>().depth = 1201;    // GC_GameManager.goZmItemDetailを一番上に表示させるため、Depthを上げる
        }
	}

	/// <summary>
	/// Runs when a talk line ends. It keeps the character sprite in step with strCharaName, then
	/// starts any follow-up that this talk number requires.
	/// </summary>
	protected override void setEndTalkOption (string[] strArrArg)
	{   
		// Falls back to the file number when no character number is stored yet.
		if (strCharaNumTmp == null && strFileNum != null) {
			strCharaNumTmp = strFileNum;
		}

        // Depth 64 puts the mask back to its talk-time level. destroyZmItem uses 79 while the file
        // menu is open.
        GC_GameManager.goMask.GetComponent<UISprite>().depth = 64;

		// A character named but not shown is instantiated, and one shown but no longer named is
		// destroyed. If both exist or both are missing, nothing changes.
		if (goChara == null && strCharaName != null) {
			setBottomObj("Chara/" + strCharaName, ref goChara);
		} else if (goChara != null && strCharaName == null) {
			Destroy(goChara);
			goChara = null;
        }

		strCharaNameTmp = null;

		GC_GameManager.C_TalkObj.goParrent.SetActive (false);

		// strArrArg[0] is the talk number as a string. Only the listed numbers trigger scripted
		// follow-ups, and every other talk ends with no extra effect.
		switch (strArrArg [0]) {
            case "246":		// Stage4ギミック49-3雪降る法廷（スライド演出
                // Looks the background up by its clone name when the field is empty, for example
                // after a reload, because scFadePackToTalk needs it to reveal bg_saiban5.
                if (goBgSaiban == null){ goBgSaiban = GameObject.Find("Bg12(Clone)"); };
                resetBg();
                StartCoroutine("scFadePackToTalk", 2.8f);
                break;
            
            case "384":		// clow戦（キャラフェードアウト
            case "388":     // clow戦（キャラフェードアウト
            case "392":     // clow戦（キャラフェードアウト

                // Each of these three talks leads, through a 0.01-second deferral, to talk 397.
                // ctrlTalk is not called directly inside this handler.
                StartCoroutine("scClowTalkStart", 0.01f);
			    break;

            // Same deferral pattern, leading to talk 407.
            case "403":
                StartCoroutine("scClowTalkStart2", 0.01f);
                break;

            // scFadePackToTalk2 fades out, removes the court background and continues at talk 444.
            case "432":
                StartCoroutine("scFadePackToTalk2", 2.8f);
                break;

            // scFadePackToTalk3 removes goBg under the fade and continues at talk 460.
            case "459":		// Stage4ギミック99-3本当の法廷(fade
                StartCoroutine("scFadePackToTalk3", 2.8f);
                break;

            // scFadePackToTalk4 swaps in background Bg01 and continues at talk 470.
            case "461":		// Stage4ギミック99-4本当の法廷（fade
                StartCoroutine("scFadePackToTalk4", 2.8f);
                break;
        }
	
    }

	/// <summary>
	/// Runs when a dialog ends. It disables the mask collider so scene taps work again.
	/// </summary>
	protected override void setEndCommonOption (int talkNum)
	{
		//ダイアログが終わったら、マスクが働かないようにする,リセットをかける
		GC_GameManager.goMask.GetComponent<BoxCollider> ().enabled = false;	
	}

	//質問が出てきたらここを通る
	protected override void setQuestionMenuOption (int iTalkNum){
		// Reads the gauge once, and every cost below is clamped with it, so the gauge never goes
		// below 0. For example, with a cost of 0.3, a fill of 0.2 drops to 0 and a fill of 0.5
		// drops to 0.2.
		float fTmp = GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount;

		// These four talks all show the same four-choice alibi question for a cost of 0.3.
		// setQuestionAns later tells the questions apart by the title text written here.
		if (iTalkNum == 17 || iTalkNum == 38 || 
			iTalkNum == 51 || iTalkNum == 66) {

			if (0.3 >= fTmp) { GC_GameManager.goPowerGauge.GetComponent<UISprite> ().fillAmount -= fTmp;}
			else {GC_GameManager.goPowerGauge.GetComponent<UISprite> ().fillAmount -= 0.3f;}

			goQuestionText.GetComponent<UILabel>().text = "-事件当時、私は-";
			goQuestionText1.GetComponent<UILabel>().text = "教室で寝ていた";
			goQuestionText2.GetComponent<UILabel>().text = "図書室にいた";
			goQuestionText3.GetComponent<UILabel>().text = "視聴覚室にいた";
			goQuestionText4.GetComponent<UILabel>().text = "廊下にいた";
			
		} else if (iTalkNum == 204) {
			// The two defense questions offer only two answers and cost nothing. Answers 3 and 4
			// are deactivated.
			goQuestionText.GetComponent<UILabel>().text = "―私はチェシャ猫に―";
			goQuestionText1.GetComponent<UILabel>().text = "弁護を頼む";
			goQuestionText2.GetComponent<UILabel>().text = "弁護を頼まない";
			goQuestionAns3.SetActive(false);
			goQuestionAns4.SetActive(false);
		} else if (iTalkNum == 231) {
			goQuestionText.GetComponent<UILabel>().text = "―私は本当にチャシャ猫に―";
			goQuestionText1.GetComponent<UILabel>().text = "弁護を頼む";
			goQuestionText2.GetComponent<UILabel>().text = "弁護を頼まない";
			goQuestionAns3.SetActive(false);
			goQuestionAns4.SetActive(false);
		} else if (iTalkNum == 283) {
			// The mischief-proof question costs 0.2 and has two answers.
			if (0.2 >= fTmp) { GC_GameManager.goPowerGauge.GetComponent<UISprite> ().fillAmount -= fTmp;}
			else {GC_GameManager.goPowerGauge.GetComponent<UISprite> ().fillAmount -= 0.2f;}

			goQuestionText.GetComponent<UILabel>().text = "―事件当時、いたずらがあったと…―";
			goQuestionText1.GetComponent<UILabel>().text = "証明できる";
			goQuestionText2.GetComponent<UILabel>().text = "証明できない";
			goQuestionAns3.SetActive(false);
			goQuestionAns4.SetActive(false);
        }else if (iTalkNum == 354 || iTalkNum == 367) {
			// The memo question (talks 354 and 367) and the crow question below each cost 0.25 and
			// have four answers.
			if (0.25 >= fTmp) { GC_GameManager.goPowerGauge.GetComponent<UISprite> ().fillAmount -= fTmp;}
			else {GC_GameManager.goPowerGauge.GetComponent<UISprite> ().fillAmount -= 0.25f;}

			goQuestionText.GetComponent<UILabel>().text = "―このメモの意味は―";
			goQuestionText1.GetComponent<UILabel>().text = "いたずら犯の忘れ物";
			goQuestionText2.GetComponent<UILabel>().text = "いたずら犯の犯行予告";
			goQuestionText3.GetComponent<UILabel>().text = "いたずら犯のダジャレ";
			goQuestionText4.GetComponent<UILabel>().text = "いかれ帽子屋のメモ";
        } else if (iTalkNum == 379)
        {
            if (0.25 >= fTmp) { GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= fTmp; }
            else { GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= 0.25f; }

            goQuestionText.GetComponent<UILabel>().text = "―カラスを英語で言うと？―";
            goQuestionText1.GetComponent<UILabel>().text = "Chicken";
            goQuestionText2.GetComponent<UILabel>().text = "Swan";
            goQuestionText3.GetComponent<UILabel>().text = "Eagle";
            goQuestionText4.GetComponent<UILabel>().text = "Crow";
        }
	}

	//質問が選ばれたらここを通る
	protected override void setQuestionAns (string[] strArrArg){
		// Reads the title back to identify the question, so every title compared below must match
		// the text set in setQuestionMenuOption exactly. The first title uses ASCII hyphens, while
		// the others use horizontal bars.
		strQuestionName = goQuestionText.GetComponent<UILabel>().text;

		Destroy (goQuestionMenu);
		goQuestionMenu = null;

		// strArrArg[0] is the chosen answer from 1 to 4, and each title maps it to a talk. Titles
		// with only two answers have no case under 3 or 4, so nothing happens there.
		switch (strArrArg [0]) {		//switch内はstrArgをtalkNumに変換する
		case "1":
			// For the alibi question, answer 2 is the only one with a positive fDownPower (+0.3,
			// talk 72). Answers 1, 3 and 4 each set -0.3 and go to talks 24, 46 and 57.
			if (strQuestionName == "-事件当時、私は-") {
				fDownPower = -0.3f;
				ctrlTalk (24, true, true);
			} else if (strQuestionName == "―私はチェシャ猫に―") {
				ctrlTalk (241, true, true);
			} else if (strQuestionName == "―私は本当にチャシャ猫に―") {
				ctrlTalk (241, true, true);
			} else if (strQuestionName == "―事件当時、いたずらがあったと…―") {
				fDownPower = -0.25f;
				ctrlTalk (301, true, true);
			} else if (strQuestionName == "―このメモの意味は―") {
				fDownPower = -0.25f;
				ctrlTalk (365, true, true);
			} else if (strQuestionName == "―カラスを英語で言うと？―") {
				fDownPower = -0.25f;
				ctrlTalk (383, true, true);
			}
			break;

		case "2":
			if (strQuestionName == "-事件当時、私は-") {
				fDownPower = 0.3f;
				ctrlTalk (72, true, true);
			} else if (strQuestionName == "―私はチェシャ猫に―") {
				ctrlTalk (227, true, true);
			} else if (strQuestionName == "―私は本当にチャシャ猫に―") {
				// Refusing the defense a second time goes to talk 499, which is the game-over talk
				// setGameOver also uses.
				ctrlTalk (499, true, true);
			} else if (strQuestionName == "―事件当時、いたずらがあったと…―") {
				fDownPower = -0.25f;
				ctrlTalk (293, true, true);
			} else if (strQuestionName == "―このメモの意味は―") {
				fDownPower = -0.25f;
				ctrlTalk (365, true, true);
            } else if (strQuestionName == "―カラスを英語で言うと？―")
            {
                fDownPower = -0.25f;
                ctrlTalk(387, true, true);
            }
			break;
		case "3":
			if (strQuestionName == "-事件当時、私は-") {
				fDownPower = -0.3f;
				ctrlTalk (46, true, true);
			} else if (strQuestionName == "―このメモの意味は―") {
				fDownPower = -0.25f;
				ctrlTalk (371, true, true);
            }
            else if (strQuestionName == "―カラスを英語で言うと？―")
            {
                fDownPower = -0.25f;
                ctrlTalk(391, true, true);
            }
            break;
		case "4":
			if (strQuestionName == "-事件当時、私は-") {
				fDownPower = -0.3f;
				ctrlTalk (57, true, true);
			} else if (strQuestionName == "―このメモの意味は―") {
				fDownPower = -0.25f;
				ctrlTalk (365, true, true);
            }
            else if (strQuestionName == "―カラスを英語で言うと？―")
            {
                fDownPower = -0.25f;
                ctrlTalk(404, true, true);
            }
            break;
		}
        
	}

	//ここでセーブポイントの保存をする
	protected override void setTalkSave (string strSaveFlg, int iTalkNum)
	{
		// Only the flag "1" writes a save. Any other flag leaves PlayerPrefs untouched.
		switch (strSaveFlg) {
		case "1":			//SAVE
			PPManager.instance.setPPTalk(iTalkNum);
			PPManager.instance.setPPBg(iNowBg);
			
			
			// The saved power comes from the hidden gauge rather than the visible one, rounded to
			// two decimals, for example 0.4567 is saved as 0.46.
			float temp = GC_GameManager.goPowerGaugeHide.GetComponent<UISprite> ().fillAmount;
			temp = (float)Math.Round(temp, 2);
			
			PPManager.instance.setPPPower (temp);
			
			break;
		}
	}

	//タイトルから選択肢の色を消す
	protected override void resetTalkMenuOpt (){
		// Clears the four answer check marks so no earlier choice shows as selected.
		GameObject.Find ("Check1").GetComponent<UISprite> ().enabled = false;	
		GameObject.Find ("Check2").GetComponent<UISprite> ().enabled = false;	
		GameObject.Find ("Check3").GetComponent<UISprite> ().enabled = false;	
		GameObject.Find ("Check4").GetComponent<UISprite> ().enabled = false;
	}

	/// <summary>
	/// Writes the description of an item into the shared detail label. For Item4, Item7, Item9 and
	/// Item10 it also records that a picture view exists.
	/// </summary>
	protected override void setItemText (string itemName)
	{
		// Lazy setup: the label is re-enabled and re-cached only after destroyZmItem has cleared
		// the cache.
		if (uilZmFileLabelDetail == null) {
			GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel>().enabled = true;
			uilZmFileLabelDetail = GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel>();
		}
		
		switch (itemName) {
		case "Item1":
			uilZmFileLabelDetail.text = "私が通学に使っている鞄だ、教科書や辞書が入っている";
			break;
		case "Item2":
			uilZmFileLabelDetail.text = "私の筆記用具だ、シャープペンや消しゴム、定規などが入っている";
			break;
		case "Item3":
			uilZmFileLabelDetail.text = "犯行に使われた凶器、どこでも手に入る、指紋は見つからなかった";
			break;
		case "Item4":
			uilZmFileLabelDetail.text = "東校舎視聴覚室の現場写真だ";
			// These picture flags are private and nothing here clears them, so once an item's text
			// has been shown, setPicDetail keeps offering its picture.
			bItemDetailPic4 = true;
			break;
		case "Item5":
			uilZmFileLabelDetail.text = "死亡推定時刻は、１６時１０分から１８時２０分までと思われる";
			break;
		case "Item6":
			uilZmFileLabelDetail.text = "東校舎視聴覚室のスペアキーだ、指紋が見つかったが誰のものかはわからない";
			break;
		case "Item7":
			uilZmFileLabelDetail.text = "私とチェシャ猫は、事件当日の昼休みと授業後の出席にサインをしている";
			bItemDetailPic7 = true;
			break;
		case "Item8":
			uilZmFileLabelDetail.text = "メモには５羽の真っ黒な鳥が描かれている。カラスだろうか？";
			break;
		case "Item9":
			uilZmFileLabelDetail.text = "パソコンから印刷した図書の貸出履歴";
			bItemDetailPic9 = true;
			break;
		case "Item10":
			uilZmFileLabelDetail.text = "私の生徒手帳だ";
			bItemDetailPic10 = true;
			break;
		}
	}
	
	/// <summary>
	/// Same lazy label setup as setItemText, but with character descriptions. Names without a case
	/// leave the previous text in place.
	/// </summary>
	protected override void setCharaText (string charaName)
	{
		if (uilZmFileLabelDetail == null) {
			GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel>().enabled = true;
			uilZmFileLabelDetail = GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel>();
		}
		
		switch (charaName) {
		case "Chara1":
			uilZmFileLabelDetail.text = "記憶を失ったせいで、白ウサギの事件の殺人者扱いされている";
			break;
		case "Chara2":
            // 目次の友人の文字が、ゲーム内の友人の文字と微妙に違うので情報に修正
            uilZmFileLabelDetail.text = "東校舎視聴覚室で死体で発見された";		
			break;
		case "Chara3":
			uilZmFileLabelDetail.text = "教室で出会った子ども\u3000一体誰なんだろう";
			// Chara3 also replaces the visible title with "???".
			GameObject.Find("ZmCharaLabelTitle").GetComponent<UILabel>().text = "???";
			break;
		case "Chara4":
			uilZmFileLabelDetail.text = "事件当時の私の行動を知っていた。話すことができないようで、筆談している";
			break;
		case "Chara5":
			uilZmFileLabelDetail.text = "事件の第一発見者、白ウサギをいじめていたと言われている";
			break;
		case "Chara6":
			uilZmFileLabelDetail.text = "精神裁判の検事\u3000煙にまくような話し方をする";
			break;
		case "Chara10":
			uilZmFileLabelDetail.text = "２年３組の担任の先生だ、少し無愛想";
			break;
		case "Chara11":
			uilZmFileLabelDetail.text = "精神裁判を統べる王様、誰も逆らう事はできないらしい";
			break;
		case "Chara12":
			uilZmFileLabelDetail.text = "検事側の証人。事件当時、図書室にいたらしい";
			break;
		case "Chara13":
			// 目次の友人の文字が、ゲーム内の友人の文字と微妙に違うので情報に修正
			uilZmFileLabelDetail.text = "東校舎視聴覚室で死体で発見された";
			break;
		}
	}
	
	/// <summary>
	/// Shows the picture button only for an item whose picture flag was set by setItemText.
	/// &amp;&amp; binds tighter than ||, so each flag pairs with its own item name.
	/// </summary>
	protected override void setPicDetail (string itemName)
	{
		// 画像で表示するイナイは、「判事の箱」を押したときだけ動く。
		if (goZmItemPicDetail == null) {
			// Found once by name, then cached for later calls and for destroyZmItem.
			goZmItemPicDetail = GameObject.Find("ZmPicDetailButton");
		}
		
		if (bItemDetailPic4 && itemName == "Item4" || bItemDetailPic7 && itemName == "Item7" || bItemDetailPic9 && itemName == "Item9" || bItemDetailPic10 && itemName == "Item10") {
			goZmItemPicDetail.GetComponent<UISprite>().enabled = true;
			goZmItemPicDetail.GetComponent<BoxCollider>().enabled = true;
		} else {
			goZmItemPicDetail.GetComponent<UISprite>().enabled = false;
			goZmItemPicDetail.GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	/// <summary>
	/// Opens the full-size picture of the selected item above the gray screen.
	/// </summary>
	protected override void showPicDetail (){
		AudioManager.instance._Play ("button");

		// Saves the current depth first so resetPicDetail can restore it. Overwriting it first
		// would lose the original value.
		iGrayScreenDepth = GameObject.Find ("GrayScreen(Clone)").GetComponent<UISprite> ().depth;	//depth
		
		// Depth 6004 lifts the gray screen for the picture layer. An item without a picture keeps
		// its depth, and its saved value is simply restored later.
		switch (strItemSelectNum) {
		case "Item4":
			setMiddleObj("ZmItem4PicDetail", ref goZmItemTmp);
			GameObject.Find ("GrayScreen(Clone)").GetComponent<UISprite> ().depth = 6004;	//depth
			break;
		case "Item7":
			setMiddleObj("ZmItem7PicDetail", ref goZmItemTmp);
			GameObject.Find ("GrayScreen(Clone)").GetComponent<UISprite> ().depth = 6004;	//depth
			break;
		case "Item9":
			setMiddleObj("ZmItem9PicDetail", ref goZmItemTmp);
			GameObject.Find ("GrayScreen(Clone)").GetComponent<UISprite> ().depth = 6004;	//depth
			break;
		case "Item10":
			setMiddleObj("ZmItem10PicDetail", ref goZmItemTmp);
			GameObject.Find ("GrayScreen(Clone)").GetComponent<UISprite> ().depth = 6004;	//depth
			break;
		}
	}
	
	/// <summary>
	/// Closes the picture view and returns the gray screen to the depth saved in showPicDetail.
	/// </summary>
	protected override void resetPicDetail (){
		AudioManager.instance._Play ("cancel");

		Destroy (goZmItemTmp);
		goZmItemTmp = null;
		
		GameObject.Find ("GrayScreen(Clone)").GetComponent<UISprite> ().depth = iGrayScreenDepth;	//depth
	}

	/// <summary>
	/// Called with fTime 2.8 from talk 246. Each fade tween is set to 3.0 seconds, but the waits
	/// are fTime, so the next step starts slightly before a fade finishes (about 5.6 seconds in
	/// total).
	/// </summary>
	protected override IEnumerator scFadePackToTalk(float fTime){
		setFadeIn();
		startFadeIn();
		
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3.0f;

		yield return new WaitForSeconds(fTime);

		//fadeOut開始
		setFadeOut();
		startFadeOut();
		
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3.0f;

		// bg_saiban5 is revealed while the screen is covered. setPlace(int) shows the same layer
		// for saves at talk 253 or later, so a reload looks the same.
		goBgSaiban.transform.FindChild("bg_saiban5").GetComponent<UISprite>().enabled = true;
		
		yield return new WaitForSeconds(fTime);
		
		// The talk number matches the bg_saiban5 threshold in setPlace(int).
		ctrlTalk(253, true, true);
	}

	/// <summary>
	/// Removes the court background while the screen is faded, then continues at talk 444.
	/// </summary>
	protected override IEnumerator scFadePackToTalk2(float fTime){
		setFadeIn();
		startFadeIn();
		
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3.0f;
		
		yield return new WaitForSeconds(fTime);
		// Nulling the field matters, because the talk-246 branch and setPlace test or rebuild
		// goBgSaiban from it.
		Destroy (goBgSaiban);
		goBgSaiban = null;

		setFadeOut();
		startFadeOut();
		
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3.0f;

		yield return new WaitForSeconds(fTime);
		
		ctrlTalk(444, true, true);
	}

	/// <summary>
	/// Same fade pattern, but it removes the base-class goBg and continues at talk 460.
	/// </summary>
	protected override IEnumerator scFadePackToTalk3(float fTime){
		setFadeIn();
		startFadeIn();
		
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3.0f;
		
		yield return new WaitForSeconds(fTime);
		Destroy (goBg);
		goBg = null;

		setFadeOut();
		startFadeOut();
		
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3.0f;

		yield return new WaitForSeconds(fTime);
		
		ctrlTalk(460, true, true);
	}

	/// <summary>
	/// Removes the still image at once and builds Bg01 under the fade, then continues at talk 470.
	/// </summary>
	protected override IEnumerator scFadePackToTalk4(float fTime){
		setFadeIn();
		startFadeIn();
		
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3.0f;

		// Unlike the other fades, this destruction happens before the first wait, right as the
		// fade-in starts.
		Destroy (goStill);
		goStill = null;
		
		yield return new WaitForSeconds(fTime);

		// iNowBg is set to 1 so the next setTalkSave persists background 1. Depth 3 keeps Bg01 low
		// in the draw order.
		setBottomObj ("Bg_still/Bg01", ref goBgSaiban);
		iNowBg = 1;
		goBgSaiban.GetComponent<UISprite> ().depth = 3;
		
		//fadeOut開始
		setFadeOut();
		startFadeOut();
		
		goSceneFadeOut.GetComponent<TweenAlpha> ().duration = 3.0f;
		
		yield return new WaitForSeconds(fTime);
		
		ctrlTalk(470, true, true);
	}

	/// <summary>
	/// Scans every save-point key in iMaxSavePoint, an ascending list of talk numbers read as
	/// "Talk"+n. The last key in list order with a nonzero stored value wins, and the talk is
	/// resumed from there.
	/// </summary>
	protected override void loadTalk (){
		// セーブポイントごとにif文を書く代わりに、
		// arrayを使えばif文不要と判断し、arrayで記述する方法をとる
		
		for (int i = 0; i < iMaxSavePoint.Length; i++) {
			// getPPTalk is assumed to return 0 for a key never saved, which is why 0 means no save
			// here.
			int temp = PPManager.instance.getPPTalk ("Talk" + iMaxSavePoint [i]);
			// Later keys overwrite earlier ones. For example, if Talk16 and Talk72 both hold
			// values, the value stored under Talk72 is kept.
			if (temp != 0) {
				//一番大きい値を取ってくる
				iTalkSaveLastNum = temp;
			}
		}
		
		// 最後にストーリーが空だったら（エピローグ・フェード中）は通常の再開はさせない
		if (strStgLoadText [iTalkSaveLastNum, COL_TEXT] == string.Empty || strStgLoadText [iTalkSaveLastNum, COL_TEXT] == null || strStgLoadText [iTalkSaveLastNum, COL_TEXT] == "StgEnd") {
			// Stops without resuming when the saved talk has no text or is the "StgEnd" marker.
			// The button graying and mask below are then skipped too.
			return;
		}
		
		// Resumes the saved talk, then grays the buttons and enables the mask just as a fresh
		// start does.
		ctrlTalk (iTalkSaveLastNum, true, true);
		setButtonColorGray ();
		GC_GameManager.goMask.GetComponent<BoxCollider>().enabled = true;
		
	}

	/// <summary>
	/// Closes the wrong-answer dialog and picks the next talk from bTriggerPoint, which only
	/// setWrongModeTrue sets.
	/// </summary>
	protected override void setWrongModeAnsOpt (){
		fDownPower = -0.2f;
		
		// Caches the OK button sprite on first use, and its spriteName is switched back to the off
		// state.
		if (uisWrongModeOkButton == null) {
			uisWrongModeOkButton = goWrongModeTap.GetComponent<UISprite>();
		}
		
		// spriteNameを書き換える
		uisWrongModeOkButton.spriteName = "Button_OK_off";
		
		if (goWrongModeTap != null) {
			goWrongModeTap.GetComponent<UISprite>().enabled = false;
			goWrongModeTap.GetComponent<BoxCollider>().enabled = false;
		}
		
		uilWrongModeTitle.GetComponent<UILabel>().enabled = false;
		
		// After a correct answer fDownPower becomes +0.3 and the story continues at talk 131.
		// Otherwise the -0.2 set above stays and it goes to talk 207.
		if (bTriggerPoint) {
			fDownPower = 0.3f;
			Destroy(goWrongModeBg);
			goWrongModeBg = null;
			ctrlTalk(131, true, true);
		} else {
			Destroy(goWrongModeBg);
			goWrongModeBg = null;
			ctrlTalk(207, true, true);
		}	
	}

	void resetItemUseflg(){
		bUseItem9 = false;
	}

	/// <summary>
	/// Charges the power gauge when the file menu opens, using the same clamp as the questions. It
	/// depends on bFileMenuSecond, bUseItem9, bFirstFileMenuSaiban and bFileMenuClear.
	/// </summary>
	void setPowerFileMenu (){
        // エピローグまで始まったらダメージ無し
		// 一段階目の推理でここに入った時は減らさない、偽を返したらMaskを消して、答えを表示させる
		if (iTalkSaveLastNum > 201) {
			// Past talk 201 all three flags are forced on, so the only cost left is the 0.25 one
			// that follows the first late opening.
			bFirstFileMenuSaiban = true;        // Stage4エピローグからFileを開いたら、bFirstFileMenuをTrueにして、判事の前の減らない　を通さない
            bFileMenuClear = true;               // Stage4エピローグからFileを開いたら、bFileMenuClearをTrueにして、判事の前の減らない　を通さない

			bUseItem9 = true;                   // シークレットボックスの中立トークを判事の前でもうひと押ししたら読まないようにするクリアフラグを立てるおまじない（Stage4）
		}
		
		// The fill is read once, before any subtraction.
		float fTmp = GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount;
		
		// Set by an earlier call that took the bUseItem9 exit. For example, the first late opening
		// is free, and each later opening costs 0.25.
		if (bFileMenuSecond) {
			fDownPower = -0.25f;
			if (0.25 >= fTmp) { GC_GameManager.goPowerGauge.GetComponent<UISprite> ().fillAmount -= fTmp;}
			else {GC_GameManager.goPowerGauge.GetComponent<UISprite> ().fillAmount -= 0.25f;}
		}
		
		// After item 9 is used, the 0.2 charge below is never reached.
		if (bUseItem9) {
			bFileMenuSecond = true;
			return;
		}
		
		
		// The 0.2 charge applies while either flag is false. Because setFileMenuOpt sets
		// bFirstFileMenuSaiban only after calling this method, the first opening in the early
		// phase always pays it.
		if (!bFirstFileMenuSaiban || !bFileMenuClear) {
			fDownPower = -0.2f;
			
			if (0.2 >= fTmp) { GC_GameManager.goPowerGauge.GetComponent<UISprite> ().fillAmount -= fTmp;}
			else {GC_GameManager.goPowerGauge.GetComponent<UISprite> ().fillAmount -= 0.2f;}
		}
		return;
	}

	/// <summary>
	/// Maps the game-over code to its talk, "1" to talk 499 and "2" to talk 514, the same numbers
	/// StartStg treats as dead on reload. Any other code only sets bGameOverTextStart.
	/// </summary>
	protected override void setGameOver (string strGameOverNum){
		// goPower減少
		bGameOverTextStart = true;
		
		if (strGameOverNum == "1") {
			ctrlTalk(499, true, true);
		} else if (strGameOverNum == "2") {
			ctrlTalk(514, true, true);
		}
	}

	/// <summary>
	/// Accepting the correct answer in wrong mode persists item 9 as used, which moves the stage
	/// into its late phase. StartStg reads this back as "UseItem9".
	/// </summary>
	protected override void setWrongModeTrue ()
	{
		fDownPower = 0.2f;
		
		PPManager.instance.setPPUseItem(9);
		bUseItem9 = true;
		
		setWrongUseObj();
		setWrongModePos();
		
		uisWrongModeOkButton.spriteName = "Button_OK";
		
		uisWrongModeOkButton.GetComponent<UISprite>().enabled = true;
		uisWrongModeOkButton.GetComponent<BoxCollider>().enabled = true;
		
		uilWrongModeTitle.GetComponent<UILabel>().enabled = true;
		
		// Read by setWrongModeAnsOpt to choose talk 131 over talk 207.
		bTriggerPoint = true;
		
		// Disables the Bg01 collider and enables the mask, so only the wrong-mode dialog takes
		// taps.
		GameObject.Find ("Bg01").GetComponent<BoxCollider> ().enabled = false;
		GC_GameManager.goMask.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Waits fTime (0.01 from setEndTalkOption) and then starts talk 397.
	/// </summary>
	protected IEnumerator scClowTalkStart(float fTime){
		//クラウトークが終わったらキャラクターが消えるようにするコルーチン
		//スライドイン
		
		yield return new WaitForSeconds(fTime);
		ctrlTalk(397, true, true);
	}

    /// <summary>
    /// Same deferral as scClowTalkStart, ending in talk 407.
    /// </summary>
    protected IEnumerator scClowTalkStart2(float fTime)
    {
        //クラウトークが終わったらキャラクターが消えるようにするコルーチン
        //スライドイン


        yield return new WaitForSeconds(fTime);
        ctrlTalk(407, true, true);
    }

	/// <summary>
	/// Shows the search-mode Think controls again that setFileMenuOpt hid, and grays two buttons.
	/// </summary>
	protected override void resetToFileMenuOpt (){
		if (bSearchMode) {
			GC_GameManager.goThinkButton.GetComponent<UISprite>().enabled = true;
			GC_GameManager.goThinkTitleText.GetComponent<UILabel>().enabled = true;
			GameObject.Find("SearchText").GetComponent<UISprite>().enabled = true;
			
			setTwoButtonColorGray();
		}
	}
	
	/// <summary>
	/// Called only from StartStg's fresh-start branch. Unlike ctrlGetItem and ctrlGetChara it adds
	/// without a Contains check, so calling it twice would duplicate entries. Chara2 and Chara12
	/// are left out.
	/// </summary>
	protected void setAddFile(){
		// アイテムナンバー1～10と、キャラクター1、3～6、10、11、13を所持済みにする。
		listItem.Add ("Item1");
		listItem.Add ("Item2");
		listItem.Add ("Item3");
		listItem.Add ("Item4");
		listItem.Add ("Item5");
		listItem.Add ("Item6");
		listItem.Add ("Item7");
		listItem.Add ("Item8");
		listItem.Add ("Item9");
		listItem.Add ("Item10");
		listChara.Add ("Chara1");
		listChara.Add ("Chara3");
		listChara.Add ("Chara4");
		listChara.Add ("Chara5");
		listChara.Add ("Chara6");
		listChara.Add ("Chara10");
		listChara.Add ("Chara11");
		listChara.Add ("Chara13");
		
		PPManager.instance.setPPHaveItem ("1", 1);
		PPManager.instance.setPPHaveItem ("2", 2);
		PPManager.instance.setPPHaveItem ("3", 3);
		PPManager.instance.setPPHaveItem ("4", 4);
		PPManager.instance.setPPHaveItem ("5", 5);
		PPManager.instance.setPPHaveItem ("6", 6);
		PPManager.instance.setPPHaveItem ("7", 7);
		PPManager.instance.setPPHaveItem ("8", 8);
		PPManager.instance.setPPHaveItem ("9", 9);
		PPManager.instance.setPPHaveItem ("10", 10);
		
		PPManager.instance.setPPHaveChara ("1", 1);
		PPManager.instance.setPPHaveChara ("3", 3);
		PPManager.instance.setPPHaveChara ("4", 4);
		PPManager.instance.setPPHaveChara ("5", 5);
		PPManager.instance.setPPHaveChara ("6", 6);
		PPManager.instance.setPPHaveChara ("10", 10);
		PPManager.instance.setPPHaveChara ("11", 11);
		PPManager.instance.setPPHaveChara ("13", 13);
	}

	#endregion


}
