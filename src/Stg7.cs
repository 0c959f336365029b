/*
 * Runs one dialogue-driven stage on top of StgBase by overriding its hooks. StartStg either seeds
 * a new game (starting files, checkpoint 1, background 12, talk 1 after seven seconds) or resumes
 * from the last saved checkpoint and rebuilds progress flags from that talk number. The chain
 * bFirstTeiji to bSevenTeiji decides which talk a chosen file or character leads to. Question
 * menus, file-menu openings and wrong-mode answers lower the power gauge. When a talk ends,
 * setEndTalkOption grants items, then starts a coroutine keyed by talk number that fades, swaps
 * the background and calls ctrlTalk with a fixed talk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MyLib;

/// <summary>
/// Stage class whose state is mostly flags and cached UI objects shared between the StgBase hooks
/// below; the base class drives the calls, and this class chooses talk numbers, gauge costs and
/// backgrounds.
/// </summary>
public class Stg7:StgBase {
        /// <summary>
        /// Current background object. setBottomObj receives it by ref and the next lines use it,
        /// and the scene-change coroutines destroy or replace it when the location changes.
        /// </summary>
        protected GameObject goBgSaiban;
        private bool bItem3Get;
        private bool bItem4Get;
        private bool bItem5Get;
        private bool bItem6Get;
        /// <summary>
        /// Set once Chara5 is shown while bFiveTeiji is unset; chkItemSelected then greys out the
        /// Chara5 icon, and setPowerFileMenu stops charging in that stage.
        /// </summary>
        private bool bChara5Use;
        private bool bFirstTeiji;
        /// <summary>
        /// Progress chain read in order by setUseItemCharaAction and setUseCharaItemAction: the
        /// first flag still false picks the branch, so each must be set before the next one
        /// matters. StartStg restores them from the saved talk number.
        /// </summary>
        private bool bSecondTeiji;
        private bool bThirdTeiji;
        private bool bFourTeiji;
        private bool bFiveTeiji;
        private bool bSixTeiji;
        private bool bSevenTeiji;
        /// <summary>
        /// Set only by answer 2 on the question shown at talk 255; the second branch accepts Item5
        /// or Chara10 only while it is true.
        /// </summary>
        private bool bHakkenJikokuTrue;
        /// <summary>
        /// Set by answer 1 and cleared by answer 2 on the question shown at talk 324; while true,
        /// the third branch always goes to talk 335, whatever is chosen.
        /// </summary>
        private bool bHeartJyououMujyun;
        /// <summary>
        /// Set when a wrong choice in the first branch leads to talk 164; the next file-menu
        /// opening charges 0.2 of the gauge and clears it, so the penalty applies once per wrong
        /// choice.
        /// </summary>
        private bool bFirstFileMenuSaiban;
        private bool bFileMenuSecond;
        private bool bFileMenuThird;
        /// <summary>
        /// Enlarged picture created by showPicDetail and destroyed by resetPicDetail; only one
        /// exists at a time.
        /// </summary>
        private GameObject goZmItemTmp;
        /// <summary>
        /// Picture-detail button, looked up lazily by name in setPicDetail and cached from then on.
        /// </summary>
        private GameObject goZmItemPicDetail;
        /// <summary>
        /// Cached detail label. destroyZmItem sets it back to null, so the next setItemText or
        /// setCharaText enables the label again before writing.
        /// </summary>
        private UILabel uilZmFileLabelDetail;
        private int iItemCount;
        private int iCharaCount;
        private string strFaceNumTemp;
        private string strFaceTemp;
        private string strBodyNumTemp;
        private string strBodyTemp;
        private string strHandNumTemp;
        private string strHandTemp;
        /// <summary>
        /// Title text of the open question menu, read before the menu is destroyed so
        /// setQuestionAns can still tell which question was answered.
        /// </summary>
        private string strQuestionName;
        /// <summary>
        /// Scratch strings holding the number part of an item or character id while it is saved;
        /// they are set back to null right after.
        /// </summary>
        private string strItemNumReplace;
        private string strCharaNumReplace;
        /// <summary>
        /// Set by setItemText when an item's description is first shown. setPicDetail offers the
        /// picture button only for an item whose flag is set, and no shown line clears these flags.
        /// </summary>
        private bool bItemDetailPic1;
        private bool bItemDetailPic4;
        private bool bItemDetailPic7;
        private bool bItemDetailPic9;
        private bool bItemDetailPic10;
        private bool bItemDetailPic11;
        private bool bItemDetailPic12;
        private bool bItemDetailPic13;
        private bool bItemDetailPic17;
        private bool bItemDetailPic18;
        private bool bItemDetailPic19;
        /// <summary>
        /// Gray screen depth saved by showPicDetail before raising it to 6004, restored by
        /// resetPicDetail.
        /// </summary>
        private int iGrayScreenDepth;
        /// <summary>
        /// Last reached checkpoint, filled by loadTalk; StartStg and setPlace(int) compare it
        /// against talk numbers to rebuild progress.
        /// </summary>
        private int iTalkSaveLastNum;
        /// <summary>
        /// Checkpoint talk numbers in ascending order. loadTalk reads a saved value for each one,
        /// and several talks started below (54, 224, 297, 314, 453, 624, 691, 1022, 1037) are
        /// entries here.
        /// </summary>
        private int[] iMaxSavePoint = new int[]{1,54,71,94,111,135,184,224,297,314,341,359,407,453,469,513,560,595,624,680,691,818,1022,1037};

        protected override void StartStg() {
                // Background 12 is the starting place; setPlace() only handles this value.
                iNowBg = 12;
                // Each track is registered with the same settings before the first _Play below
                // asks for "saiban".
                AudioManager.instance._SetData("saiban", enumSoundType.BGM,false,0.3f,true);
                AudioManager.instance._SetData("mystery_harry", enumSoundType.BGM,false,0.3f,true);
                AudioManager.instance._SetData("mystery_aku", enumSoundType.BGM,false,0.3f,true);
                AudioManager.instance._SetData("kanasimi", enumSoundType.BGM,false,0.3f,true);
                AudioManager.instance._SetData("kinpaku_think", enumSoundType.BGM,false,0.3f,true);
                AudioManager.instance._SetData("mystery", enumSoundType.BGM,false,0.3f,true);
                AudioManager.instance._SetData("mystery2", enumSoundType.BGM,false,0.3f,true);
                AudioManager.instance._SetData("mystery_gouka", enumSoundType.BGM,false,0.3f,true);
                AudioManager.instance._SetData("horror_huan", enumSoundType.BGM,false,0.3f,true);
                AudioManager.instance._SetData("horror_inai", enumSoundType.BGM,false,0.3f,true);
                AudioManager.instance._SetData("tansaku", enumSoundType.BGM,false,0.3f,true);
                // Set true just before the check, so the ad panel sprite is hidden on every start
                // of this stage.
                GC_GameManager.bSaibanPart=true;

                if(GC_GameManager.bSaibanPart){
                		GC_GameManager.goAdPanel.GetComponent<UISprite>().enabled=false;
                }

                // Resume path: loadTalk restores iTalkSaveLastNum and may restart that talk
                // itself.
                if(iFirstStartFlg==1){

                		loadTalk();

                        // 1022 and 1037 are the two talks setGameOver jumps to, so a save sitting
                        // on either of them resumes in the dead state.
                        if(iTalkSaveLastNum==1022||iTalkSaveLastNum==1037){
                                bDead=true;
                        }

                        // Background and video checks run before the flag rebuild because the
                        // branches below may return early.
                        loadBg();
                        chkAdUnityVideo();

                        // Rebuilds the progress chain from the checkpoint. For example, a save at
                        // 624 passes >602 and sets six flags; a save at 469 takes the >452 branch
                        // with bFiveTeiji false because 469 is not above 512. These returns skip
                        // the mask collider and new-game setup below.
                        if(iTalkSaveLastNum>602){
                                bFirstTeiji=true;
                                bSecondTeiji=true;
                                bThirdTeiji=true;
                                bFourTeiji=true;
                                bFiveTeiji=true;
                                bSixTeiji=true;
                                return;
                        }else if(iTalkSaveLastNum>452){
                                bFirstTeiji=true;
                                bSecondTeiji=true;
                                bThirdTeiji=true;
                                bFourTeiji=true;
                                // 513 opens once the fifth presentation is solved.
                                bFiveTeiji=iTalkSaveLastNum>512;
                                return;
                        }else if(iTalkSaveLastNum>260){
                                bFirstTeiji=true;
                                bSecondTeiji=true;
                                // 370 opens once the third presentation is solved.
                                bThirdTeiji=iTalkSaveLastNum>369;
                                return;
                        }else if(iTalkSaveLastNum>158){
                                // Saves from 159 to 260 keep only the first flag and fall through,
                                // as do saves at or below 158, to enable the mask collider.
                                bFirstTeiji=true;
                        }
                }

                GC_GameManager.goMask.GetComponent<BoxCollider>().enabled=true;

                // New-game path: gives the starting files, saves checkpoint 1 and background 12 so
                // a later resume has a starting point, then starts talk 1 after the delay in
                // scTalkStart.
                if(iFirstStartFlg==0){

                		setAddFile();

                        PPManager.instance.setPPTalk(1);
                        PPManager.instance.setPPBg(12);

                        setPlace();

                        strThinkStatus="Step5";
                        // Started by name, so the string must match the coroutine's method name
                        // exactly; a rename compiles but breaks the call.
                        StartCoroutine("scTalkStart");
                        setButtonColorGray();

                        AudioManager.instance._Play("saiban");
                        strNowBGM="saiban";
                }
        }

        /// <summary>
        /// Waits seven seconds before opening talk 1, while the opening scene plays.
        /// </summary>
        private IEnumerator scTalkStart(){
                yield return new WaitForSeconds(7f);
                ctrlTalk(1,true,true);
        }

        protected override void chkAddPlacePanel(){

                // Cleared for this stage, so the check below does not move the buttons down from
                // here.
                bAddPlacePanel=false;

                //ボタンを下に下げる
                if(bAddPlacePanel){
                        setDownButton();
                }
        }

        /// <summary>
        /// Opens the file menu: charges the gauge first, hides the search-mode header, creates the
        /// "File" menu and a gray backdrop, then marks the menu active for destroyZmItem.
        /// </summary>
        protected override void setFileMenuOpt(){

        		AudioManager.instance._Play("button");

                // Runs before the menu is built so the charge is taken on each opening, whatever
                // the player then does.
                setPowerFileMenu();

        		// These three objects are shown again by resetToFileMenuOpt when search mode is
        		// still on.
        		if(bSearchMode){
                		GC_GameManager.goThinkButton.GetComponent<UISprite>().enabled=false;
                		GC_GameManager.goThinkTitleText.GetComponent<UILabel>().enabled=false;
						GameObject.Find("SearchText").GetComponent<UISprite>().enabled=false;
        		}

                setBottomObj("File");
        		bFirstFileMenu=true;
                setFirstItemBox();

                setButtonColorGray();
                // In search mode no gray screen is created here.
                if(!bSearchMode){
                	setGrayScreen();
                	startGrayScreen();
                }

                // Read by destroyZmItem to restore button colors and the mask collider when the
                // zoom view closes.
                bFileMenuActive=true;
        }

        /// <summary>
        /// Plays the sound and sets the description first; the rest runs only while listItem holds
        /// fewer than MAX_FILE_BOX entries, so with a full list only the sound and text change.
        /// </summary>
        protected override void ctrlGetItem(string strItemName){

        		AudioManager.instance._Play("get");

                setItemText(strItemName);

                if(listItem.Count<MAX_FILE_BOX){
                        GC_ItemManager.setZmItem(strItemName);
                        bZmItemSelect=true;
                        GC_GameManager.goBatuButton.SetActive(true);
                        // An item already held is not added twice, but it is still zoomed, saved
                        // and removed from the scene. The Item10 given at the end of talk 268 is
                        // already in the starting list, so it takes this path.
                        if(!listItem.Contains(strItemName)){
                                listItem.Add(strItemName);
                        }

                        // Strips the "Item" prefix, e.g. "Item10" becomes "10" and is saved under
                        // key "10" with value 10; int.Parse throws if the rest is not a plain
                        // number.
                        strItemNumReplace=strItemName.Replace("Item",string.Empty);
                        PPManager.instance.setPPHaveItem(strItemNumReplace,int.Parse(strItemNumReplace));
                        strItemNumReplace=null;
                        setGrayScreen();
                        startGrayScreen();
                        // Removes the scene object for the picked item, if it has one.
                        destroyViewItem(strItemName);
                }
        }

        /// <summary>
        /// Records a character once: a duplicate returns at once, so nothing is saved again.
        /// </summary>
        protected override void ctrlGetChara(string strArrArg){

                bCharaListContains=listChara.Contains(strArrArg);
                if(!bCharaListContains){
                        listChara.Add(strArrArg);
                }else{
                        return;
                }

                // "Chara9" becomes "9" and is saved with value 9; int.Parse throws if the suffix
                // is not numeric.
                strCharaNumReplace=strArrArg.Replace("Chara",string.Empty);
                PPManager.instance.setPPHaveChara(strCharaNumReplace,int.Parse(strCharaNumReplace));
                strCharaNumReplace=null;
        }

        /// <summary>
        /// Only Item1 to Item5 have scene objects here; any other name only triggers the asset
        /// unload.
        /// </summary>
        protected override void destroyViewItem(string strItemName){
                switch (strItemName) {
                        case "Item1":
                                Destroy(goItemOne);
                                goItemOne=null;
                        break;
                        case "Item2":
                                Destroy(goItemTwo);
                                goItemTwo=null;
                        break;
                        case "Item3":
                                Destroy(goItemThree);
                                goItemThree=null;
                        break;
                        case "Item4":
                                Destroy(goItemFour);
                                goItemFour=null;
                        break;
                        case "Item5":
                                Destroy(goItemFive);
                                goItemFive=null;
                        break;
                }

                // References are nulled before this so the destroyed objects' assets can be
                // released.
                Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Closes the zoomed file view and resets the selection so the next click starts fresh.
        /// </summary>
        protected override void destroyZmItem(){

        		AudioManager.instance._Play("cancel");

                // Only when opened from the file menu are the button colors and mask collider
                // restored.
                if(bFileMenuActive){
                        resetFileButtonColor();
                        GC_GameManager.goMask.GetComponent<BoxCollider>().enabled=true;
                }

                MyMethod.setDestroyTag("ItemZm");
                GC_GameManager.goZmItemBg.SetActive(false);
                GC_GameManager.goBatuButton.SetActive(false);

                // Hides the picture-detail button so it does not stay visible over the next view.
                if(goZmItemPicDetail!=null){
                        goZmItemPicDetail.GetComponent<UISprite>().enabled=false;
                }

                // The gray screen is removed only when no file menu is open, so closing a zoom
                // from inside the menu keeps the menu's backdrop.
                GameObject goFileMenu=GameObject.Find("File(Clone)");
                if(goFileMenu==null){
                        MyMethod.setDestroyTag("GrayScreen");
                }

                // Re-enables the clicked icon, found by name such as "Item4icon(Clone)"; that icon
                // must exist, or GetComponent on the null result throws.
                if(goItemBoxSelect!=null){
                        goItemBoxSelect.GetComponent<UISprite>().enabled=false;
                        GameObject goIcon=GameObject.Find(strItemSelectNum+"icon(Clone)");
                        goIcon.GetComponent<BoxCollider>().enabled=true;
                }

                if(goCharaBoxSelect!=null){
                        goCharaBoxSelect.GetComponent<UISprite>().enabled=false;
                        GameObject goCharaIcon=GameObject.Find(strCharaSelectNum+"icon(Clone)");
                        goCharaIcon.GetComponent<BoxCollider>().enabled=true;
                }

                // iClickCount goes back to 1 and the selected id is cleared, the same reset used
                // after a selection is acted on.
                iClickCount=1;
                strItemSelectNum=null;
                bZmItemSelect=false;

                Resources.UnloadUnusedAssets();

                // Dropping the cache makes the next description call enable the label again, which
                // is disabled just below.
                uilZmFileLabelDetail=null;
                GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel>().enabled=false;
        }

        /// <summary>
        /// Places the starting background. Only iNowBg 12 builds anything here; any other value
        /// leaves the background as it is.
        /// </summary>
        protected override void setPlace(){
                switch(iNowBg){
                        case 12:
                                setBottomObj("Bg_still/Bg12",ref goBgSaiban);
                                // Transform.FindChild looks up a direct child by name; the prefab
                                // must contain "bg_saiban1" or this line throws.
                                goBgSaiban.transform.FindChild("bg_saiban1").GetComponent<UISprite>().enabled=true;
                                break;
                }
                // While a character object is on screen the mask collider is turned off.
                if(goChara!=null){
                        GC_GameManager.goMask.GetComponent<BoxCollider>().enabled=false;
                }
        }

        /// <summary>
        /// Builds the prefab path with a two-digit number, e.g. 3 gives "Bg_still/Bg03" and 12
        /// gives "Bg_still/Bg12".
        /// </summary>
        protected override void setPlace(int iNowBg){
                setBottomObj("Bg_still/Bg"+iNowBg.ToString("00"),ref goBgSaiban);

                switch(iNowBg){
                        case 12:
                                // Past checkpoint 53 the second layer is shown too, matching
                                // scFadePackToTalk, which shows both layers before talk 54.
                                if(iTalkSaveLastNum>53){
                                        goBgSaiban.transform.FindChild("bg_saiban2").GetComponent<UISprite>().enabled=true;
                                }
                                break;
                }
        }

        /// <summary>
        /// After fTime the fade-in object is destroyed and the fade-out cleanup is chained two
        /// seconds later.
        /// </summary>
        protected override IEnumerator scFadeIn(float fTime){
                yield return new WaitForSeconds(fTime);
                Destroy(goSceneFadeIn);
                goSceneFadeIn=null;
                Resources.UnloadUnusedAssets();
                StartCoroutine("scFadeOut",2.0f);
        }

        /// <summary>
        /// Destroys the fade-out object once it has had fTime to play.
        /// </summary>
        protected override IEnumerator scFadeOut(float fTime){
                yield return new WaitForSeconds(fTime);
                Destroy(goSceneFadeOut);
                goSceneFadeOut=null;
                Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Handles a file chosen for presenting. The first unset flag in the chain picks the
        /// branch; the expected item sets that flag and opens the success talk, any other item
        /// opens that branch's retry talk.
        /// </summary>
        protected override void setUseItemCharaAction(string itemNum,string charaNum){

                GameObject.Find("FileSelectMessage").GetComponent<UISprite>().enabled=false;
                GameObject.Find("FileSelectMessage").GetComponent<TweenAlpha>().enabled=false;
                // The mask collider is turned off so the talk that follows can be clicked.
                GameObject.Find("Mask").GetComponent<BoxCollider>().enabled=false;

                if(!bFirstTeiji){
                        switch (itemNum) {
                                        // Item19 in the first branch succeeds with talk 184, which
                                        // is also a checkpoint.
                                        case "Item19":
                                                bFirstTeiji=true;
                                                ctrlTalk(184,true,true);
                                                break;
                                        default:
                                                // A wrong choice here marks the next file-menu
                                                // opening for an extra 0.2 gauge charge.
                                                bFirstFileMenuSaiban=true;
                                                ctrlTalk(164,true,true);
                                                break;
                        }
                }else if(!bSecondTeiji){
                        switch (itemNum) {
                                        case "Item5":
                                                // Item5 succeeds only after answer 2 on the talk-255
                                                // question; the return skips the selection reset at
                                                // the end.
                                                if(bHakkenJikokuTrue){
                                                        bSecondTeiji=true;
                                                        ctrlTalk(284,true,true);
                                                        return;
                                                }else{
                                                        ctrlTalk(266,true,true);
                                                }
                                                break;
                                        default:
                                                ctrlTalk(266,true,true);
                                                break;
                        }
                }else if(!bThirdTeiji){
                        // After answer 1 on the talk-324 question, this branch leads only to talk
                        // 335, whatever item is chosen.
                        if(bHeartJyououMujyun){
                                ctrlTalk(335,true,true);
                                return;
                        }
                        switch (itemNum) {

                                        // Item13 succeeds with talk 370, the number the StartStg
                                        // rebuild checks against.
                                        case "Item13":
                                                bThirdTeiji=true;
                                                ctrlTalk(370,true,true);
                                                break;
                                        default:
                                                ctrlTalk(355,true,true);
                                                break;
                        }
                }else if(!bFourTeiji){
                        // No item advances this branch; only Chara9 in setUseCharaItemAction sets
                        // bFourTeiji.
                        switch (itemNum) {
                                        default:
                                                ctrlTalk(395,true,true);
                                                break;
                        }
                }else if(!bFiveTeiji){
                        switch (itemNum) {
                                        // Item18 sets bFiveTeiji and opens talk 513, which
                                        // StartStg checks when resuming.
                                        case "Item18":
                                                bFiveTeiji=true;
                                                ctrlTalk(513,true,true);
                                                break;
                                        default:
                                                ctrlTalk(483,true,true);
                                                break;
                        }
                }else if(!bSixTeiji){
                        // No item advances the sixth or seventh branch; they move on only through
                        // character choices.
                        switch (itemNum) {
                                        default:
                                                ctrlTalk(589,true,true);
                                                break;
                        }
                }else if(!bSevenTeiji){
                        switch (itemNum) {
                                        default:
                                                ctrlTalk(804,true,true);
                                                break;
                        }
                }

                // Clears the item selection so the file menu starts unselected next time.
                iClickCount=1;
                strItemSelectNum=null;
                bItemSelect=false;

        }

        /// <summary>
        /// Character version of setUseItemCharaAction: the same flag chain and retry talks, but
        /// success depends on the chosen character's id.
        /// </summary>
        protected override void setUseCharaItemAction(string strSelectNum,string  strCharaNum){

                bUsingChara=true;

                GameObject.Find("FileSelectMessage").GetComponent<UISprite>().enabled=false;
                GameObject.Find("FileSelectMessage").GetComponent<TweenAlpha>().enabled=false;

                // Returns to the file menu and greys the buttons before a talk is started.
                resetToFileMenu();

                setButtonColorGray();

                if(bSearchMode){
                        GC_GameManager.goSerchMode.SetActive(false);
                }

                if(!bFirstTeiji){
                        switch (strSelectNum) {
                                // No character advances the first branch; Item19 is the only way
                                // through it.
                                default:
                                        bFirstFileMenuSaiban=true;
                                        ctrlTalk(164,true,true);
                                        break;
                        }
                }else if(!bSecondTeiji){
                        switch (strSelectNum) {

                                // Chara10 succeeds only while bHakkenJikokuTrue is set, with talk
                                // 290; other choices go to talk 266.
                                case "Chara10":
                                        if(bHakkenJikokuTrue){
                                                bSecondTeiji=true;
                                                ctrlTalk(290,true,true);
                                                return;
                                        }else{
                                                ctrlTalk(266,true,true);
                                        }
                                        break;
                                default:
                                        ctrlTalk(266,true,true);
                                        break;
                        }

                }else if(!bThirdTeiji){
                        if(bHeartJyououMujyun){
                                ctrlTalk(335,true,true);
                                return;
                        }

                        // No character advances the third branch; it needs Item13.
                        switch (strSelectNum) {
                                default:
                                        ctrlTalk(355,true,true);
                                        break;
                        }
                }else if(!bFourTeiji){
                        switch (strSelectNum) {

                                // Chara9 is the only way to set bFourTeiji, opening talk 418.
                                case "Chara9":
                                        bFourTeiji=true;
                                        ctrlTalk(418,true,true);
                                        break;
                                default:
                                        ctrlTalk(395,true,true);
                                        break;
                        }

                }else if(!bFiveTeiji){
                        switch (strSelectNum) {

                                // Chara5 opens talk 502 and sets bChara5Use, but not bFiveTeiji;
                                // that still needs Item18.
                                case "Chara5":
                                        bChara5Use=true;
                                        ctrlTalk(502,true,true);
                                        break;
                                default:
                                        ctrlTalk(483,true,true);
                                        break;
                        }
                }else if(!bSixTeiji){
                        switch (strSelectNum) {

                                // Chara9 again, now setting bSixTeiji with talk 606, which the
                                // StartStg rebuild checks against 602.
                                case "Chara9":
                                        bSixTeiji=true;
                                        ctrlTalk(606,true,true);
                                        break;
                                default:
                                        ctrlTalk(589,true,true);
                                        break;
                        }
                }else if(!bSevenTeiji){
                        switch (strSelectNum) {

                                // Chara10 opens talk 818, a checkpoint, without setting
                                // bSevenTeiji.
                                case "Chara10":
                                        ctrlTalk(818,true,true);
                                        break;
                                default:
                                        ctrlTalk(804,true,true);
                                        break;
                        }
                }

                // Clears the character selection, as the item version does.
                iClickCount=1;
                strCharaSelectNum=null;
                bCharaSelect=false;

        }


        /// <summary>
        /// Keeps the gray screen at depth 1201 on each talk step, below the mask's 1203 in
        /// scFileMask and the 6004 used by showPicDetail.
        /// </summary>
        protected override void setNextTalkOption(int talkNum){
                if(goGrayScreen!=null){
                        goGrayScreen.GetComponent<UISprite>().depth=1201;
                }


        }

        /// <summary>
        /// The order matters: items are granted, then the talk-specific coroutine starts, then the
        /// character object is synced with strCharaName.
        /// </summary>
        protected override void setEndTalkOption(string[] strArrArg){

                setEndTalkGetItem(strArrArg);
                setEndTalkSpecialProcessing(strArrArg);
                setEndTalkAfterChara();
        }

        protected override void setEndCommonOption(int talkNum){
                // The mask collider is turned off when any talk ends.
                GC_GameManager.goMask.GetComponent<BoxCollider>().enabled=false;
        }

        /// <summary>
        /// Fills the question menu for the talk that opens it; the title written here is what
        /// setQuestionAns later matches, so both places must use the same text.
        /// </summary>
        protected override void setQuestionMenuOption(int iTalkNum){

                float fTmp = GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount;

                // Charges the gauge without going below zero: with fill 0.12 the whole 0.12 is
                // taken, leaving 0, and with fill 0.5 only 0.2 is taken, leaving 0.3.
                if(iTalkNum==72||iTalkNum==95||iTalkNum==118||iTalkNum==138){
                        if(0.2 >= fTmp){
                                GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount-=fTmp;
                        }else{
                                GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount-=0.2f;
                        }
                        goQuestionText.GetComponent<UILabel>().text="-ハートの女王が白ウサギに-";
                        goQuestionText1.GetComponent<UILabel>().text="いじめられていたから";
                        goQuestionText2.GetComponent<UILabel>().text="ライバル視していたから";
                        goQuestionText3.GetComponent<UILabel>().text="弱みを握られていたから";
                        goQuestionText4.GetComponent<UILabel>().text="片思いしていたから";
                }else if(iTalkNum==232){
                        if(0.15 >= fTmp){
                                GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount-=fTmp;
                        }else{
                                GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount-=0.15f;
                        }
                        goQuestionText.GetComponent<UILabel>().text="―証言に矛盾はあるかな？―";
                        goQuestionText1.GetComponent<UILabel>().text="ある";
                        goQuestionText2.GetComponent<UILabel>().text="ない";
                        goQuestionAns3.SetActive(false);
                        goQuestionAns4.SetActive(false);
                }else if(iTalkNum==255){
                        goQuestionText.GetComponent<UILabel>().text="―不可解な事は―";
                        goQuestionText1.GetComponent<UILabel>().text="白ウサギのメール";
                        goQuestionText2.GetComponent<UILabel>().text="発見時刻";
                        goQuestionText3.GetComponent<UILabel>().text="被害者の様子";
                        goQuestionText4.GetComponent<UILabel>().text="視聴覚室の扉";
                }else if(iTalkNum==324){
                        if(0.20 >= fTmp){
                                GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount-=fTmp;
                        }else{
                                GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount-=0.2f;
                        }
                        goQuestionText.GetComponent<UILabel>().text="―ハートの女王様の証言には―";
                        goQuestionText1.GetComponent<UILabel>().text="矛盾がある";
                        goQuestionText2.GetComponent<UILabel>().text="矛盾はない";
                        goQuestionAns3.SetActive(false);
                        goQuestionAns4.SetActive(false);
                }else if(iTalkNum==529||iTalkNum==564){
                        goQuestionText.GetComponent<UILabel>().text="―校舎から出る時に手袋をしていた理由は？―";
                        goQuestionText1.GetComponent<UILabel>().text="手袋をして包丁を握ったから";
                        goQuestionText2.GetComponent<UILabel>().text="探しものをしていたから";
                        goQuestionText3.GetComponent<UILabel>().text="自分の手に血がついていたから";
                        goQuestionAns4.SetActive(false);
                }else if(iTalkNum==682){
                        goQuestionText.GetComponent<UILabel>().text="―ハートの女王様が隠したがっていた大事な事は―";
                        goQuestionText1.GetComponent<UILabel>().text="見当はついていない";
                        goQuestionText2.GetComponent<UILabel>().text="見当はついている";
                        goQuestionAns3.SetActive(false);
                        goQuestionAns4.SetActive(false);
                }
        }

        /// <summary>
        /// Resolves an answer: the menu title read before destroying the menu names the question,
        /// and strArrArg[0] ("1" to "4") names the answer.
        /// </summary>
        protected override void setQuestionAns(string[] strArrArg){
                strQuestionName=goQuestionText.GetComponent<UILabel>().text;
                Destroy(goQuestionMenu);
                goQuestionMenu=null;

                switch (strArrArg[0]) {
                        case "1":

                                // The titles compare by exact text; the first one uses a different
                                // dash character from the rest, so copying a title between places
                                // needs care.
                                if(strQuestionName=="-ハートの女王が白ウサギに-"){
                                        fDownPower=-0.2f;
                                        ctrlTalk(81,true,true);
                                }else if(strQuestionName=="―証言に矛盾はあるかな？―"){
                                        fDownPower=-0.15f;
                                        ctrlTalk(252,true,true);
                                }else if(strQuestionName=="―不可解な事は―"){
                                        fDownPower=-0.15f;
                                        ctrlTalk(259,true,true);
                                }else if(strQuestionName=="―ハートの女王様の証言には―"){
                                        fDownPower=-0.2f;
                                        bHeartJyououMujyun=true;
                                        ctrlTalk(331,true,true);
                                }else if(strQuestionName=="―校舎から出る時に手袋をしていた理由は？―"){
                                        fDownPower=-0.2f;
                                        ctrlTalk(537,true,true);
                                }else if(strQuestionName=="―ハートの女王様が隠したがっていた大事な事は―"){
                                        fDownPower=-0.2f;
                                        ctrlTalk(691,true,true);
                                }
                                break;
                        case "2":
                                if(strQuestionName=="-ハートの女王が白ウサギに-"){
                                        fDownPower=-0.2f;
                                        ctrlTalk(102,true,true);
                                }else if(strQuestionName=="―証言に矛盾はあるかな？―"){
                                        fDownPower=-0.15f;
                                        ctrlTalk(239,true,true);
                                }else if(strQuestionName=="―不可解な事は―"){
                                        fDownPower=-0.15f;
                                        ctrlTalk(259,true,true);
                                        bHakkenJikokuTrue=true;
                                }else if(strQuestionName=="―ハートの女王様の証言には―"){
                                        fDownPower=-0.2f;
                                        bHeartJyououMujyun=false;
                                        ctrlTalk(348,true,true);
                                }else if(strQuestionName=="―校舎から出る時に手袋をしていた理由は？―"){
                                        fDownPower=-0.2f;
                                        ctrlTalk(571,true,true);
                                }else if(strQuestionName=="―ハートの女王様が隠したがっていた大事な事は―"){
                                        fDownPower=-0.2f;
                                        ctrlTalk(796,true,true);
                                }
                                break;
                        case "3":
                                if(strQuestionName=="-ハートの女王が白ウサギに-"){
                                        fDownPower=-0.2f;
                                        ctrlTalk(146,true,true);
                                }else if(strQuestionName=="―不可解な事は―"){
                                        fDownPower=-0.15f;
                                        ctrlTalk(259,true,true);
                                }else if(strQuestionName=="―校舎から出る時に手袋をしていた理由は？―"){
                                        fDownPower=-0.2f;
                                        float fTmp = GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount;
                                        if(0.20 >= fTmp){
                                                GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount-=fTmp;
                                        }else{
                                                GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount-=0.2f;
                                        }
                                        ctrlTalk(549,true,true);
                                }
                                break;
                        // Two-answer questions have no case "3" or "4"; their hidden buttons leave
                        // nothing to match.
                        case "4":
                                if(strQuestionName=="-ハートの女王が白ウサギに-"){
                                        fDownPower=-0.2f;
                                        ctrlTalk(122,true,true);
                                }else if(strQuestionName=="―不可解な事は―"){
                                        fDownPower=-0.15f;
                                        ctrlTalk(259,true,true);
                                }
                                break;
                }

        }

        /// <summary>
        /// Only save flag "1" writes anything: the talk number and the hidden gauge fill.
        /// </summary>
        protected override void setTalkSave(string strSaveFlg,int iTalkNum){
                switch (strSaveFlg){
                        case "1":
                                PPManager.instance.setPPTalk(iTalkNum);

                                float fTmp=GC_GameManager.goPowerGaugeHide.GetComponent<UISprite>().fillAmount;

                                // Rounded to two places, e.g. 0.6666 is stored as 0.67;
                                // System.Math.Round uses round-half-to-even by default.
                                fTmp = (float)System.Math.Round(fTmp,2);
                                PPManager.instance.setPPPower(fTmp);


                                break;
                }
        }

        /// <summary>
        /// Each check object is looked up by name, so all four must be active in the scene when
        /// this runs.
        /// </summary>
        protected override void resetTalkMenuOpt(){
                //選択肢を表示させないように設定する
                GameObject.Find("Check1").GetComponent<UISprite>().enabled=false;
                GameObject.Find("Check2").GetComponent<UISprite>().enabled=false;
                GameObject.Find("Check3").GetComponent<UISprite>().enabled=false;
                GameObject.Find("Check4").GetComponent<UISprite>().enabled=false;
        }

        /// <summary>
        /// Writes the description for an item id and, for items with a picture, sets the flag that
        /// lets setPicDetail show the picture button. An unknown id leaves the previous text in
        /// place.
        /// </summary>
        protected override void setItemText(string itemName){


                // The label is enabled and cached on first use after destroyZmItem cleared it.
                if(uilZmFileLabelDetail==null){
                        GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel>().enabled=true;
                        uilZmFileLabelDetail=GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel>();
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
                                bItemDetailPic4=true;
                                break;
                        case "Item5":
                                uilZmFileLabelDetail.text = "死亡推定時刻は、１６時１０分から１８時２０分までと思われる";
                                break;
                        case "Item6":
                                uilZmFileLabelDetail.text = "東校舎視聴覚室のスペアキーだ、指紋はおそらく双子のもの";
                                break;
                        case "Item7":
                                uilZmFileLabelDetail.text = "私とチェシャ猫は、事件当日の昼休みと授業後の出席にサインをしている";
                                bItemDetailPic7=true;
                                break;
                        case "Item8":
                                uilZmFileLabelDetail.text = "メモには５羽の真っ黒な鳥が描かれている。カラスだろうか？";
                                break;
                        case "Item9":
                                uilZmFileLabelDetail.text = "パソコンから印刷した図書の貸出履歴";
                                bItemDetailPic9=true;
                                break;
                        case "Item10":
                                uilZmFileLabelDetail.text = "私の生徒手帳だ";
                                bItemDetailPic10=true;
                                break;
                        case "Item11":
                                uilZmFileLabelDetail.text = "ホコリのつもった床、新しい大きな足跡の下に、やや小さめの足跡がたくさんある";
                                bItemDetailPic11=true;
                                break;
                        case "Item12":
                                uilZmFileLabelDetail.text = "巨大なカラスの会のカード";
                                bItemDetailPic12=true;
                                break;
                        case "Item13":
                                uilZmFileLabelDetail.text = "おそらく双子が描いた学校の見取り図、雑だが間違っていない";
                                bItemDetailPic13=true;
                                break;
                        case "Item14":
                                uilZmFileLabelDetail.text = "中庭の排水口にあった手袋、少し血がついている…";
                                break;
                        case "Item15":
                                uilZmFileLabelDetail.text = "昇降口で見つけたホウキ、誰かが片付け忘れたのだろう";
                                break;
                        case "Item16":
                                uilZmFileLabelDetail.text = "中庭で見つけたスマホ、誰のものだろう？";
                                break;
                        case "Item17":
                                uilZmFileLabelDetail.text = "教室に掲示されていた、今月お誕生日じゃない人のリスト";
                                bItemDetailPic17=true;
                                break;
                        case "Item18":
                                uilZmFileLabelDetail.text = "いかれ帽子屋検事から渡された。東校舎唯一の出入口の資料";
                                bItemDetailPic18=true;
                                break;
                        case "Item19":
                                uilZmFileLabelDetail.text = "いかれ帽子屋から受け取った、白ウサギの携帯電話";
                                bItemDetailPic19=true;
                                break;

                }
        }

        /// <summary>
        /// Writes a character's description into the same label as setItemText; an unknown id
        /// leaves the previous text.
        /// </summary>
        protected override void setCharaText(string charaName)
        {

                if(uilZmFileLabelDetail==null){
                        GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel>().enabled=true;
                        uilZmFileLabelDetail=GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel>();
                }

          // From challenge stage 5 on, the title label fields are rebound to the character title
          // objects by name.
          if(AppManager.instance.iChallengeStgNum>=5){
              goZmFileLabelTitle = GameObject.Find("ZmCharaLabelTitle");
              goZmFileLabelTitle2 = GameObject.Find("ZmCharaLabelTitle2");
          }

          switch (charaName) {
                  case "Chara1":
                          uilZmFileLabelDetail.text = "犯人扱いされていたが無実を証明した。記憶はまだ戻っていない";
                          break;
                  case "Chara2":
                          uilZmFileLabelDetail.text = "東校舎視聴覚室で死体で発見された";
                          break;
                  case "Chara3":
                          uilZmFileLabelDetail.text = "神出鬼没な子ども、一体何者なんだろう…";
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
                  case "Chara9":
                          uilZmFileLabelDetail.text = "スペアキーの持ち主、事件の二日前にスペアキーを白ウサギに頼まれて貸した";
                          break;
                  case "Chara10":
                          uilZmFileLabelDetail.text = "２年３組の担任の先生だ、少し無愛想";
                          break;
                  case "Chara11":
                          uilZmFileLabelDetail.text = "精神裁判を統べる王様、誰も逆らう事はできないらしい";
                          break;
                  case "Chara12":
                          uilZmFileLabelDetail.text = "事件当時、図書室にいた。おとなしい性格";
                          break;
                  case "Chara13":
                          uilZmFileLabelDetail.text = "東校舎視聴覚室で死体で発見された";
                          break;
                  // Chara66 gets the same text as Chara3; setForSangatuTaiou returns this id.
                  case "Chara66":
                          uilZmFileLabelDetail.text = "神出鬼没な子ども、一体何者なんだろう…";
                          break;
          }
        }

        /// <summary>
        /// Shows the picture button only when the item matches a flag set by setItemText, e.g.
        /// Item4 after its description was shown; any other item, including Item3, hides it.
        /// </summary>
        protected override void setPicDetail(string itemName){
                if(goZmItemPicDetail==null){
                        goZmItemPicDetail=GameObject.Find("ZmPicDetailButton");
                }
                if((bItemDetailPic4&&itemName=="Item4")||
                        (bItemDetailPic7&&itemName=="Item7")||
                        (bItemDetailPic9&&itemName=="Item9")||
                        (bItemDetailPic10&&itemName=="Item10")||
                        (bItemDetailPic11&&itemName=="Item11")||
                        (bItemDetailPic12&&itemName=="Item12")||
                        (bItemDetailPic13&&itemName=="Item13")||
                        (bItemDetailPic17&&itemName=="Item17")||
                        (bItemDetailPic18&&itemName=="Item18")||
                        (bItemDetailPic19&&itemName=="Item19"))
                {
                        goZmItemPicDetail.GetComponent<UISprite>().enabled=true;
                        goZmItemPicDetail.GetComponent<BoxCollider>().enabled=true;
                }else{

                        goZmItemPicDetail.GetComponent<UISprite>().enabled=false;
                        goZmItemPicDetail.GetComponent<BoxCollider>().enabled=false;

                }
        }

        /// <summary>
        /// Raises the gray screen to depth 6004 and creates the picture for the selected item. A
        /// "GrayScreen(Clone)" object must exist, or the depth read throws.
        /// </summary>
        protected override void showPicDetail(){

        		AudioManager.instance._Play("button");

                iGrayScreenDepth=GameObject.Find("GrayScreen(Clone)").GetComponent<UISprite>().depth;
                if(goGrayScreen==null){
                        goGrayScreen=GameObject.Find("GrayScreen(Clone)");
                }
                goGrayScreen.GetComponent<UISprite>().depth=6004;

                // Prefab names follow "ZmItem{n}PicDetail" for the same ten items accepted by
                // setPicDetail; other ids create nothing.
                switch (strItemSelectNum) {
                        case "Item4":
                                setMiddleObj("ZmItem4PicDetail",ref goZmItemTmp);
                                break;
                        case "Item7":
                                setMiddleObj("ZmItem7PicDetail",ref goZmItemTmp);
                                break;
                        case "Item9":
                                setMiddleObj("ZmItem9PicDetail",ref goZmItemTmp);
                                break;
                        case "Item10":
                                setMiddleObj("ZmItem10PicDetail",ref goZmItemTmp);
                                break;
                        case "Item11":
                                setMiddleObj("ZmItem11PicDetail",ref goZmItemTmp);
                                break;
                        case "Item12":
                                setMiddleObj("ZmItem12PicDetail",ref goZmItemTmp);
                                break;
                        case "Item13":
                                setMiddleObj("ZmItem13PicDetail",ref goZmItemTmp);
                                break;
                        case "Item17":
                                setMiddleObj("ZmItem17PicDetail",ref goZmItemTmp);
                                break;
                        case "Item18":
                                setMiddleObj("ZmItem18PicDetail",ref goZmItemTmp);
                                break;
                        case "Item19":
                                setMiddleObj("ZmItem19PicDetail",ref goZmItemTmp);
                                break;
                }
        }

        /// <summary>
        /// Destroys the picture and puts the gray screen back at the depth saved in showPicDetail.
        /// </summary>
        protected override void resetPicDetail(){

        		AudioManager.instance._Play("cancel");

                Destroy(goZmItemTmp);
                goZmItemTmp=null;
                GameObject.Find("GrayScreen(Clone)").GetComponent<UISprite>().depth=iGrayScreenDepth;
        }

        /// <summary>
        /// Started at the end of talk 42: fades in and out with three-second tweens, shows both
        /// background layers, then opens checkpoint talk 54. goBgSaiban must already be set, which
        /// setEndTalkSpecialProcessing makes sure of.
        /// </summary>
        protected override IEnumerator scFadePackToTalk(float fTime){
                setFadeIn();
                startFadeIn();
                goSceneFadeIn.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);
                setFadeOut();
                startFadeOut();
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=3;

                goBgSaiban.transform.FindChild("bg_saiban1").GetComponent<UISprite>().enabled=true;
                goBgSaiban.transform.FindChild("bg_saiban2").GetComponent<UISprite>().enabled=true;
                yield return new WaitForSeconds(fTime);

                ctrlTalk(54,true,true);
        }

        /// <summary>
        /// Same fade pair, then checkpoint talk 224; started after talks 214, 246 and 279, once
        /// bSecondTeiji has been cleared.
        /// </summary>
        protected override IEnumerator scFadePackToTalk2(float fTime){
                setFadeIn();
                startFadeIn();
                goSceneFadeIn.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);
                setFadeOut();
                startFadeOut();
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);

                ctrlTalk(224,true,true);
        }

        /// <summary>
        /// Only a short wait, 0.1 seconds when started after talks 285 and 291, then checkpoint
        /// talk 297.
        /// </summary>
        protected override IEnumerator scFadePackToTalk3(float fTime){
                yield return new WaitForSeconds(fTime);
                ctrlTalk(297,true,true);
        }

        /// <summary>
        /// Two-second tweens, started with 1.8 after talk 306, then checkpoint talk 314.
        /// </summary>
        protected override IEnumerator scFadePackToTalk4(float fTime){
                setFadeIn();
                startFadeIn();
                goSceneFadeIn.GetComponent<TweenAlpha>().duration=2;
                yield return new WaitForSeconds(fTime);
                setFadeOut();
                startFadeOut();
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=2;
                yield return new WaitForSeconds(fTime);

                ctrlTalk(314,true,true);
        }

        /// <summary>
        /// Same as the fourth coroutine with three-second tweens; started after talks 342 and 363
        /// and also resumes at talk 314.
        /// </summary>
        protected override IEnumerator scFadePackToTalk5(float fTime){
                setFadeIn();
                startFadeIn();
                goSceneFadeIn.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);
                setFadeOut();
                startFadeOut();
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);

                ctrlTalk(314,true,true);
        }

        /// <summary>
        /// Started after talk 444; ends at checkpoint talk 453.
        /// </summary>
        protected override IEnumerator scFadePackToTalk6(float fTime){
                setFadeIn();
                startFadeIn();
                goSceneFadeIn.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);
                setFadeOut();
                startFadeOut();
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);

                ctrlTalk(453,true,true);
        }

        /// <summary>
        /// Started after talk 617; ends at checkpoint talk 624.
        /// </summary>
        protected override IEnumerator scFadePackToTalk7(float fTime){
                setFadeIn();
                startFadeIn();
                goSceneFadeIn.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);
                setFadeOut();
                startFadeOut();
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);

                ctrlTalk(624,true,true);
        }

        /// <summary>
        /// Started after talk 700: removes the black fade object by name, switches to background 3
        /// at depth 3, then opens talk 707.
        /// </summary>
        protected IEnumerator scToTaikukan1(float fTime){
                setFadeIn();
                startFadeIn();
                goSceneFadeIn.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);
                Destroy(GameObject.Find("BlackFadeInNoDes(Clone)"));

                setBottomObj("Bg_still/Bg03",ref goBgSaiban);
                iNowBg=3;
                goBgSaiban.GetComponent<UISprite>().depth=3;

                setFadeOut();
                startFadeOut();
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=3;

                yield return new WaitForSeconds(fTime);

                ctrlTalk(707,true,true);
        }

        /// <summary>
        /// Same change to background 3, started after talk 852, ending at talk 859.
        /// </summary>
        protected IEnumerator scToTaikukan2(float fTime){
                setFadeIn();
                startFadeIn();
                goSceneFadeIn.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);
                Destroy(GameObject.Find("BlackFadeInNoDes(Clone)"));

                setBottomObj("Bg_still/Bg03",ref goBgSaiban);
                iNowBg=3;
                goBgSaiban.GetComponent<UISprite>().depth=3;

                setFadeOut();
                startFadeOut();
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=3;

                yield return new WaitForSeconds(fTime);

                ctrlTalk(859,true,true);
        }

        /// <summary>
        /// Started after talk 714: destroys the current background, rebuilds background 12 with its
        /// bg_saiban1 child deactivated, then opens talk 721.
        /// </summary>
        protected IEnumerator scToSaiban1(float fTime){
                setFadeIn();
                startFadeIn();
                goSceneFadeIn.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);

                Destroy(goBgSaiban);
                goBgSaiban=null;
                setBottomObj("Bg_still/Bg12",ref goBgSaiban);
                goBgSaiban.transform.FindChild("bg_saiban1").gameObject.SetActive(false);

                iNowBg=12;
                goBgSaiban.GetComponent<UISprite>().depth=3;

                setFadeOut();
                startFadeOut();
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=3;

                yield return new WaitForSeconds(fTime);

                ctrlTalk(721,true,true);
        }

        /// <summary>
        /// Same return to background 12 after talk 866, without resetting the depth, then talk 874.
        /// </summary>
        protected IEnumerator scToSaiban2(float fTime){
                setFadeIn();
                startFadeIn();
                goSceneFadeIn.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);

                Destroy(goBgSaiban);
                goBgSaiban=null;
                setBottomObj("Bg_still/Bg12",ref goBgSaiban);
                goBgSaiban.transform.FindChild("bg_saiban1").gameObject.SetActive(false);

                iNowBg=12;

                setFadeOut();
                startFadeOut();
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=3;

                yield return new WaitForSeconds(fTime);

                ctrlTalk(874,true,true);
        }

        /// <summary>
        /// Started after talk 735: turns both sepia masks on, switches to background 6, then opens
        /// talk 742.
        /// </summary>
        protected IEnumerator scToSyoukouguti1(float fTime){
                setFadeIn();
                startFadeIn();
                goSceneFadeIn.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);

                Destroy(goBgSaiban);
                goBgSaiban=null;
                GC_GameManager.goSepiaMask.SetActive(true);
                GC_GameManager.goSepiaMask2.SetActive(true);
                setBottomObj("Bg_still/Bg06",ref goBgSaiban);
                iNowBg=6;
                goBgSaiban.GetComponent<UISprite>().depth=3;

                setFadeOut();
                startFadeOut();
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=3;

                yield return new WaitForSeconds(fTime);

                ctrlTalk(742,true,true);
        }

        /// <summary>
        /// Same sepia change to background 6 after talk 953, then talk 959.
        /// </summary>
        protected IEnumerator scToSyoukouguti2(float fTime){
                setFadeIn();
                startFadeIn();
                goSceneFadeIn.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);

                Destroy(goBgSaiban);
                goBgSaiban=null;
                GC_GameManager.goSepiaMask.SetActive(true);
                GC_GameManager.goSepiaMask2.SetActive(true);
                setBottomObj("Bg_still/Bg06",ref goBgSaiban);
                iNowBg=6;
                goBgSaiban.GetComponent<UISprite>().depth=3;

                setFadeOut();
                startFadeOut();
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=3;

                yield return new WaitForSeconds(fTime);

                ctrlTalk(959,true,true);
        }

        /// <summary>
        /// Started after talk 928: only fades out, destroying any fade-in object, and sets the fade
        /// to depth 69, the mask depth restored by scFileMask, before talk 936.
        /// </summary>
        protected IEnumerator scJyououKatariEnd(float fTime){
                setFadeOut();
                startFadeOut();
                Destroy(goSceneFadeIn);
                goSceneFadeIn=null;
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=3;
                goSceneFadeOut.GetComponent<UISprite>().depth=69;

                yield return new WaitForSeconds(fTime);

                ctrlTalk(936,true,true);
        }

        /// <summary>
        /// Started after talk 758: adds "MabutaWidget", turns the sepia masks off and switches to
        /// background 1, then opens talk 765.
        /// </summary>
        protected IEnumerator scToKyousitu1(float fTime){
                setFadeIn();
                startFadeIn();
                goSceneFadeIn.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);
                setMiddleObj("MabutaWidget");

                Destroy(goBgSaiban);
                goBgSaiban=null;
                GC_GameManager.goSepiaMask.SetActive(false);
                GC_GameManager.goSepiaMask2.SetActive(false);
                setBottomObj("Bg_still/Bg01",ref goBgSaiban);
                iNowBg=1;
                goBgSaiban.GetComponent<UISprite>().depth=3;

                setFadeOut();
                startFadeOut();
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=3;

                yield return new WaitForSeconds(fTime);

                ctrlTalk(765,true,true);
        }

        /// <summary>
        /// Same change to background 1 after talk 975, then talk 980.
        /// </summary>
        protected IEnumerator scToKyousitu2(float fTime){
                setFadeIn();
                startFadeIn();
                goSceneFadeIn.GetComponent<TweenAlpha>().duration=3;
                yield return new WaitForSeconds(fTime);

                setMiddleObj("MabutaWidget");

                Destroy(goBgSaiban);
                goBgSaiban=null;
                GC_GameManager.goSepiaMask.SetActive(false);
                GC_GameManager.goSepiaMask2.SetActive(false);
                setBottomObj("Bg_still/Bg01",ref goBgSaiban);
                iNowBg=1;
                goBgSaiban.GetComponent<UISprite>().depth=3;

                setFadeOut();
                startFadeOut();
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=3;

                yield return new WaitForSeconds(fTime);

                ctrlTalk(980,true,true);
        }


        /// <summary>
        /// Started after talk 812: destroys the background without replacing it, then opens
        /// checkpoint talk 691.
        /// </summary>
        protected IEnumerator scToFirstStory(float fTime){
                setFadeIn();
                startFadeIn();
                goSceneFadeIn.GetComponent<TweenAlpha>().duration=3;

                yield return new WaitForSeconds(fTime);

                Destroy(goBgSaiban);
                goBgSaiban=null;

                setFadeOut();
                startFadeOut();
                goSceneFadeOut.GetComponent<TweenAlpha>().duration=3;

                yield return new WaitForSeconds(fTime);

                ctrlTalk(691,true,true);
        }



        /// <summary>
        /// Finds the latest checkpoint reached. Keys "Talk1", "Talk54" and so on are read in array
        /// order, and the last non-zero value wins: with Talk224 and Talk297 saved, the result is
        /// 297. With none saved it stays 0.
        /// </summary>
        protected override void loadTalk(){
                for(int i=0;i<iMaxSavePoint.Length;i++){
                        int iTmp=PPManager.instance.getPPTalk("Talk"+iMaxSavePoint[i]);
                        if(iTmp!=0){
                                iTalkSaveLastNum=iTmp;
                        }
                }

                // The saved number is used as a row index into the talk table; an empty row or
                // "StgEnd" means there is nothing to restart, so the greying and mask below are
                // skipped too.
                if((strStgLoadText[iTalkSaveLastNum,COL_TEXT]==string.Empty||strStgLoadText[iTalkSaveLastNum,COL_TEXT]==null||strStgLoadText[iTalkSaveLastNum,COL_TEXT]=="StgEnd")){
                        return;
                }

                ctrlTalk(iTalkSaveLastNum,true,true);
                setButtonColorGray();
                GC_GameManager.goMask.GetComponent<BoxCollider>().enabled=true;

        }

        /// <summary>
        /// Resolves the wrong-mode tap: the gauge change defaults to -0.05, and if setWrongModeTrue
        /// armed bTriggerPoint, it becomes +0.05 and talk 132 opens instead of 207.
        /// </summary>
        protected override void setWrongModeAnsOpt(){

                fDownPower=-0.05f;

                if(uisWrongModeOkButton==null){
                        // The button sprite is cached from goWrongModeTap on first use and reset
                        // to its off image.
                        uisWrongModeOkButton=goWrongModeTap.GetComponent<UISprite>();
                }
                uisWrongModeOkButton.spriteName="Button_OK_off";

                if(goWrongModeTap!=null){
                        goWrongModeTap.GetComponent<UISprite>().enabled=false;
                        goWrongModeTap.GetComponent<BoxCollider>().enabled=false;
                }
                uilWrongModeTitle.GetComponent<UILabel>().enabled=false;
                if(bTriggerPoint){
                        fDownPower=0.05f;
                        Destroy(goWrongModeBg);
                        goWrongModeBg=null;
                        ctrlTalk(132,true,true);
                }else{
                        Destroy(goWrongModeBg);
                        goWrongModeBg=null;
                        ctrlTalk(207,true,true);
                }
        }

        /// <summary>
        /// Once Chara5 has been shown, its icon is dimmed to gray (70,70,70) and made unclickable
        /// whenever the person menu is active.
        /// </summary>
        protected override void chkItemSelected(){

                if(bChara5Use && bPersonMenuActive){
                        GameObject.Find("Chara5icon(Clone)").GetComponent<BoxCollider>().enabled=false;
                        GameObject.Find("Chara5icon(Clone)").GetComponent<UISprite>().color=new Color32(70,70,70,255);
                }

        }

        private void resetItemUseflg(){

        }

        /// <summary>
        /// Charges the gauge each time the file menu opens. The fill is read once here, and each
        /// charge takes 0.2 or whatever is left, so it never goes below zero.
        /// </summary>
        private void setPowerFileMenu(){

                float fTmp = GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount;



                // With bFourTeiji and bFiveTeiji set but not the later two, every opening costs
                // 0.2.
                if(bFourTeiji && bFiveTeiji && !bSixTeiji && !bSevenTeiji){
                        fDownPower=-0.2f;
                        if(0.2f>=fTmp){
                                GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount-=fTmp;
                        }else{
                                GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount-=0.2f;
                        }
                }else if(bFourTeiji && !bFiveTeiji && !bSixTeiji && !bSevenTeiji){
                        fDownPower=-0.2f;
                        if(bChara5Use){
                                return;
                        }
                        if(0.2f>=fTmp){
                                GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount-=fTmp;
                        }else{
                                GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount-=0.2f;
                        }
                }

                // The one-time charge from a wrong first-branch choice is taken here and then
                // cleared.
                if(!bFirstFileMenuSaiban){
                        return;
                }
                if(bFirstFileMenuSaiban){
                        fDownPower=-0.2f;
                        if(0.2f>=fTmp){
                                GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount-=fTmp;
                        }else{
                                GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount-=0.2f;
                        }
                        bFirstFileMenuSaiban=false;
                        return;
                }
        }

        /// <summary>
        /// Both game-over routes set bGameOverTextStart; route "1" also hides the hidden gauge.
        /// StartStg treats talks 1022 and 1037 as dead on resume.
        /// </summary>
        protected override void setGameOver(string strGameOverNum){
                bGameOverTextStart=true;
                if(strGameOverNum=="1"){
                        GC_GameManager.goPowerGaugeHide.SetActive(false);
                        ctrlTalk(1022,true,true);
                }else if(strGameOverNum=="2"){
                        ctrlTalk(1037,true,true);
                }
        }

        /// <summary>
        /// Arms the wrong mode: sets fDownPower, shows the tap button and sets bTriggerPoint so the
        /// next setWrongModeAnsOpt takes the +0.05 path. The "Bg01" collider is disabled so
        /// background taps do not get through.
        /// </summary>
        protected override void setWrongModeTrue(){
                fDownPower=0.05f;
                setWrongUseObj();

                setWrongModePos();

                uisWrongModeOkButton.spriteName="Button_Tap";
                uisWrongModeOkButton.GetComponent<UISprite>().enabled=true;
                uisWrongModeOkButton.GetComponent<BoxCollider>().enabled=true;
                uilWrongModeTitle.GetComponent<UILabel>().enabled=true;

                bTriggerPoint=true;
                GameObject.Find("Bg01").GetComponent<BoxCollider>().enabled=false;
        }

        /// <summary>
        /// Opens talk 397 after the given delay.
        /// </summary>
        protected IEnumerator scClowTalkStart(float fTime){
        		yield return new WaitForSeconds(fTime);
                ctrlTalk(397,true,true);
        }

        /// <summary>
        /// Opens checkpoint talk 407 after the given delay.
        /// </summary>
        protected IEnumerator scClowTalkStart2(float fTime){
        		yield return new WaitForSeconds(fTime);
                ctrlTalk(407,true,true);
        }

        /// <summary>
        /// Undoes the search-mode hiding done in setFileMenuOpt and greys the two buttons.
        /// </summary>
        protected override void resetToFileMenuOpt(){
                if(bSearchMode){
                GC_GameManager.goThinkButton.GetComponent<UISprite>().enabled=true;
                GC_GameManager.goThinkTitleText.GetComponent<UILabel>().enabled=true;
                GameObject.Find("SearchText").GetComponent<UISprite>().enabled=true;
                setTwoButtonColorGray();
                }
        }

        /// <summary>
        /// Parses the talk number, so strArrArg[0] must be numeric; the end of talk 268 gives
        /// Item10.
        /// </summary>
        protected override void setEndTalkGetItem(string[] strArrArg){
                if(int.Parse(strArrArg[0])==268){
                        ctrlGetItem("Item10");
                }
        }

        /// <summary>
        /// Hides the talk window, then starts the scene coroutine tied to the finished talk;
        /// coroutines are started by name, so their method names must not change.
        /// </summary>
        protected override void setEndTalkSpecialProcessing(string[] strArrArg){
                GC_GameManager.C_TalkObj.goParrent.SetActive(false);

                // The background object is looked up by name if it is not cached yet, because
                // scFadePackToTalk changes its children.
                if(strArrArg[0]=="42"){
                        if(goBgSaiban==null){
                                goBgSaiban=GameObject.Find("Bg12(Clone)");
                        }
                        resetBg();

                        StartCoroutine("scFadePackToTalk",2.8f);


                }else if(strArrArg[0]=="214"||strArrArg[0]=="246"||strArrArg[0]=="279"){
                        bSecondTeiji=false;
                        StartCoroutine("scFadePackToTalk2",2.8f);
                }else if(strArrArg[0]=="285"||strArrArg[0]=="291"){
                        StartCoroutine("scFadePackToTalk3",.1f);
                }else if(strArrArg[0]=="306"){
                        StartCoroutine("scFadePackToTalk4",1.8f);
                }else if(strArrArg[0]=="342"||strArrArg[0]=="363"){
                        StartCoroutine("scFadePackToTalk5",2.8f);
                }else if(strArrArg[0]=="444"){
                        StartCoroutine("scFadePackToTalk6",2.8f);
                }else if(strArrArg[0]=="617"){
                        StartCoroutine("scFadePackToTalk7",2.8f);
                }else if(strArrArg[0]=="700"){
                        StartCoroutine("scToTaikukan1",2.8f);
                }else if(strArrArg[0]=="714"){
                        StartCoroutine("scToSaiban1",2.8f);
                }else if(strArrArg[0]=="735"){
                        StartCoroutine("scToSyoukouguti1",2.8f);
                }else if(strArrArg[0]=="758"){
                        StartCoroutine("scToKyousitu1",2.8f);
                }else if(strArrArg[0]=="852"){
                        StartCoroutine("scToTaikukan2",2.8f);
                }else if(strArrArg[0]=="866"){
                        StartCoroutine("scToSaiban2",2.8f);
                }else if(strArrArg[0]=="928"){
                        StartCoroutine("scJyououKatariEnd",2.8f);
                }else if(strArrArg[0]=="953"){
                        StartCoroutine("scToSyoukouguti2",2.8f);
                }else if(strArrArg[0]=="975"){
                        StartCoroutine("scToKyousitu2",2.8f);
                }else if(strArrArg[0]=="812"){
                        StartCoroutine("scToFirstStory",2.8f);
                }else if(strArrArg[0]=="543"){
                        // Talk 543 ends in the game over at talk 1022.
                        StartCoroutine("scGameOver",0.1f);
                }
        }

        /// <summary>
        /// Syncs the on-screen character with strCharaName: it is created when a name is set and
        /// none exists, and destroyed when one exists and the name is null. When both exist, the
        /// current object is kept.
        /// </summary>
        protected override void setEndTalkAfterChara(){
                if(strCharaNumTmp==null&&strFileNum!=null){
                        strCharaNumTmp=strFileNum;
                }

                // The mask goes back to depth 64 at the end of each talk.
                GC_GameManager.goMask.GetComponent<UISprite>().depth=64;

                if(goChara==null && strCharaName!=null){
                        setBottomObj("Chara/"+strCharaName,ref goChara);
                }else if(goChara!=null && strCharaName==null){
                        Destroy(goChara);
                        goChara=null;
                }

        }

        /// <summary>
        /// Lifts the mask to 1203, just above the gray screen's 1201, for fTime, then drops it to
        /// 69.
        /// </summary>
        protected override IEnumerator scFileMask(float fTime){
                  GC_GameManager.goMask.GetComponent<UISprite>().depth=1203;
                  yield return new WaitForSeconds(fTime);
                  GC_GameManager.goMask.GetComponent<UISprite>().depth=69;
        }

        /// <summary>
        /// New-game files: 18 items (Item1 to Item15 and Item17 to Item19, no Item16) and 10
        /// characters, each also saved. Add is used without a duplicate check, so this expects
        /// empty lists.
        /// </summary>
        protected void setAddFile(){

                listItem.Add("Item1");
                listItem.Add("Item2");
                listItem.Add("Item3");
                listItem.Add("Item4");
                listItem.Add("Item5");
                listItem.Add("Item6");
                listItem.Add("Item7");
                listItem.Add("Item8");
                listItem.Add("Item9");
                listItem.Add("Item10");
                listItem.Add("Item11");
                listItem.Add("Item12");
                listItem.Add("Item13");
                listItem.Add("Item14");
                listItem.Add("Item15");
                listItem.Add("Item17");
                listItem.Add("Item18");
                listItem.Add("Item19");

                listChara.Add("Chara1");
                listChara.Add("Chara3");
                listChara.Add("Chara4");
                listChara.Add("Chara5");
                listChara.Add("Chara6");
                listChara.Add("Chara9");
                listChara.Add("Chara10");
                listChara.Add("Chara11");
                listChara.Add("Chara12");
                listChara.Add("Chara13");

                PPManager.instance.setPPHaveItem("1",1);
                PPManager.instance.setPPHaveItem("2",2);
                PPManager.instance.setPPHaveItem("3",3);
                PPManager.instance.setPPHaveItem("4",4);
                PPManager.instance.setPPHaveItem("5",5);
                PPManager.instance.setPPHaveItem("6",6);
                PPManager.instance.setPPHaveItem("7",7);
                PPManager.instance.setPPHaveItem("8",8);
                PPManager.instance.setPPHaveItem("9",9);
                PPManager.instance.setPPHaveItem("10",10);
                PPManager.instance.setPPHaveItem("11",11);
                PPManager.instance.setPPHaveItem("12",12);
                PPManager.instance.setPPHaveItem("13",13);
                PPManager.instance.setPPHaveItem("14",14);
                PPManager.instance.setPPHaveItem("15",15);
                PPManager.instance.setPPHaveItem("17",17);
                PPManager.instance.setPPHaveItem("18",18);
                PPManager.instance.setPPHaveItem("19",19);

                PPManager.instance.setPPHaveChara("1",1);
                PPManager.instance.setPPHaveChara("3",3);
                PPManager.instance.setPPHaveChara("4",4);
                PPManager.instance.setPPHaveChara("5",5);
                PPManager.instance.setPPHaveChara("6",6);
                PPManager.instance.setPPHaveChara("9",9);
                PPManager.instance.setPPHaveChara("10",10);
                PPManager.instance.setPPHaveChara("11",11);
                PPManager.instance.setPPHaveChara("12",12);
                PPManager.instance.setPPHaveChara("13",13);


        }

        /// <summary>
        /// This stage returns "Chara66" for the base class.
        /// </summary>
        protected override string setForSangatuTaiou(){
          return "Chara66";
        }

        /// <summary>
        /// Opens game-over talk 1022 after the given delay.
        /// </summary>
        protected IEnumerator scGameOver(float fTime){

                yield return new WaitForSeconds(fTime);
                ctrlTalk(1022,true,true);
        }

        /// <summary>
        /// Records the stage as cleared: ClearStgNum is raised only if lower, e.g. clear 6 and
        /// challenge 7 store 7, then the challenge number becomes 8 and is saved. The "Start" key
        /// is deleted, and the end coroutine runs after six seconds.
        /// </summary>
        protected override void setEndStg(){
          setAllNotActive(true);
          if(PPManager.instance.iClearStgNum<AppManager.instance.iChallengeStgNum){
            PPManager.instance.setPP("ClearStgNum",AppManager.instance.iChallengeStgNum);
          }
          AppManager.instance.iChallengeStgNum++;
          PPManager.instance.setPP("ChallengeStgNum",AppManager.instance.iChallengeStgNum);
          PlayerPrefs.DeleteKey("Start");

          StartCoroutine("scEndStg",6f);
        }

}
