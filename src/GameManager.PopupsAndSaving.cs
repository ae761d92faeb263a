/*
 * Manages the popup menus, the slide-out menu, first-run setup and the saving and loading of game
 * progress through PlayerPrefs, and credits real time that passed while the game was closed.
 * InitDataGen decides between starting a new tutorial game and continuing play. initDataLoad
 * restores saved points, item levels and cooldowns, then applies the elapsed time to cooldowns,
 * automatic points and bonsai growth, resets daily counters on a new day and starts a cloud save.
 * IntervalSave writes the live values back. The `now` field, a Unix time in seconds, is shared by
 * all of these time calculations, and Popups records the open menu in popupMode and commonPopupArg
 * and controls Time.timeScale.
 */
using System;
using System.Numerics;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class GameManager : MonoBehaviour {

	/// <summary>
	/// Shows or hides the "Popup_Switch" child of popupMenu. When showing, it activates only the
	/// "MenuType_N" child whose N equals the menu enum's integer value, then fills in details for
	/// that menu. Hiding always clears popupMode and commonPopupArg and sets timeScale back to 1,
	/// even when the popup was opened with TimeScaleNoneStop.
	/// </summary>
	void Popups(bool active, PopupMenu menuType = PopupMenu.Default
                   , PopupArgType argType = PopupArgType.TimeScaleStop, string mesBody = ""
                           ,PopupCommonTypeArg commonArg = PopupCommonTypeArg.Default) {
        // When popupMenu is unset, nothing changes: the popup fields and the time scale keep their
        // values.
        if (popupMenu) {
            foreach (Transform parent in popupMenu.transform) {
                // Children are matched by exact name. If several children are named
                // "Popup_Switch", each one is toggled and reconfigured.
                if (parent.gameObject.name == "Popup_Switch") {
                    if (parent.gameObject) {
                        parent.gameObject.SetActive (active);
                    } else {
                        popupMode = 0;
                        commonPopupArg = 0;
                        return;
                    }
                    
                    if (active) {
                        popupMode = (int)menuType;
                        commonPopupArg = (int)commonArg;
                        // Only TimeScaleStop pauses the game. initDataLoad opens the resume popup
                        // with TimeScaleNoneStop so that time keeps running.
                        if((int)argType == (int)GameManager.PopupArgType.TimeScaleStop) {
                            Time.timeScale = 0;
                        }                        
                        // N runs from 1 up to POPUP_MENUTYPE_COUNT_MAX inclusive, and missing
                        // children are skipped. For example, a menu value of 3 turns MenuType_3 on
                        // and every other existing MenuType_N off.
                        for (int cnt = 1; cnt <= POPUP_MENUTYPE_COUNT_MAX; ++cnt) {
                            if (parent.Find("MenuType_" + cnt)) {
                                if ((int)menuType == cnt) {
                                    parent.Find("MenuType_" + cnt).gameObject.SetActive (true);
                                    // The body text is replaced only when mesBody is non-empty and
                                    // a Label_Body with a UILabel exists. An empty mesBody keeps
                                    // the label's current text.
                                    if(mesBody!=string.Empty && parent.Find("MenuType_" + cnt + "/Label_Body")){
                                        GameObject mesBodyLabel = parent.Find("MenuType_" + cnt + "/Label_Body").gameObject;
                                        if(mesBodyLabel.gameObject.GetComponent<UILabel>()){
                                            mesBodyLabel.GetComponent<UILabel>().text = mesBody;
                                        }
                                    }
                                    // The right button of the dialog can be pressed only while
                                    // GameSceneSingleton reports madiationIsLoaded() as true at
                                    // the moment the popup opens.
                                    if (menuType == PopupMenu.ResumePointBackMenu) {
                                        GameObject buttonObj = parent.Find("MenuType_" + cnt + "/SelectDialog/Btn_PopupMenuType_1_Right").gameObject;
                                        if(GameSceneSingleton.Instance.madiationIsLoaded()){
                                            buttonObj.GetComponent<UIButton>().isEnabled = true;
                                        }else{
                                            buttonObj.GetComponent<UIButton>().isEnabled = false;
                                        }
                                    }else if (menuType == PopupMenu.SkillChargeCheckMenu) {
                                        GameObject buttonObj = parent.Find("MenuType_" + cnt + "/SelectDialog/Btn_PopupMenuType_2_Right").gameObject;
                                        if(GameSceneSingleton.Instance.madiationIsLoaded()){
                                            buttonObj.GetComponent<UIButton>().isEnabled = true;
                                        }else{
                                            buttonObj.GetComponent<UIButton>().isEnabled = false;
                                        }
                                    } else if (menuType == PopupMenu.SettingMenu) {
                                        // BgmMute and SeMute store 0 for on, but EcoQuality stores
                                        // 1 for on. Each label therefore gets the first character
                                        // string when its feature is on and the second when it is
                                        // off. With no saved keys, sound shows as on and eco shows
                                        // as off.
                                        if(PlayerPrefs.GetInt("BgmMute", 0) == 0){
                                            GameObject buttonLabel = parent.Find("MenuType_" + cnt + "/Btn_PopupMenuType_3_BgmSwitch/Label").gameObject;
                                            buttonLabel.GetComponent<UILabel>().text = "\uF205";
                                        }else{
                                            GameObject buttonLabel = parent.Find("MenuType_" + cnt + "/Btn_PopupMenuType_3_BgmSwitch/Label").gameObject;
                                            buttonLabel.GetComponent<UILabel>().text = "\uF204";
                                        }
                                        if(PlayerPrefs.GetInt("SeMute", 0) == 0){
                                            GameObject buttonLabel = parent.Find("MenuType_" + cnt + "/Btn_PopupMenuType_3_SeSwitch/Label").gameObject;
                                            buttonLabel.GetComponent<UILabel>().text = "\uF205";
                                        }else{
                                            GameObject buttonLabel = parent.Find("MenuType_" + cnt + "/Btn_PopupMenuType_3_SeSwitch/Label").gameObject;
                                            buttonLabel.GetComponent<UILabel>().text = "\uF204";
                                        }
                                        if(PlayerPrefs.GetInt("EcoQuality", 0) == 1){
                                            GameObject buttonLabel = parent.Find("MenuType_" + cnt + "/Btn_PopupMenuType_3_EcoSwitch/Label").gameObject;
                                            buttonLabel.GetComponent<UILabel>().text = "\uF205";
                                        }else{
                                            GameObject buttonLabel = parent.Find("MenuType_" + cnt + "/Btn_PopupMenuType_3_EcoSwitch/Label").gameObject;
                                            buttonLabel.GetComponent<UILabel>().text = "\uF204";
                                        }
                                    } else if (menuType == PopupMenu.MissionBoardMenu) {
                                        // The board data is refreshed before the rows are drawn.
                                        // The rows are redrawn only while the daily scroll view is
                                        // active. The grid and scroll view are then repositioned
                                        // so the layout matches the refreshed rows.
                                        UiMissionBoardUpdate();
                                        GameObject scrollViewObj = parent.Find("MenuType_" + cnt + "/ScrollView_Mission_Daily").gameObject;
                                        if(scrollViewObj.active){
                                            GameObject gridObj = scrollViewObj.transform.Find("UIGrid").gameObject;
                                            // Exactly five rows, Mission_Daily_1 to
                                            // Mission_Daily_5, must exist. This matches the five
                                            // daily mission status slots that initDataLoad clears
                                            // on a new day.
                                            for (int cntU = 1; cntU <= 5; ++cntU) {
                                                GameObject parentMission = gridObj.transform.Find("Mission_Daily_" + cntU).gameObject;
                                                UiMissionUpdate(parentMission, 0, cntU, false);
                                            }
                                            gridObj.GetComponent<UIGrid>().Reposition();
                                            scrollViewObj.GetComponentInChildren<UIScrollView>().ResetPosition();
                                        }
                                    }
                                    
                                } else {
                                    parent.Find("MenuType_" + cnt).gameObject.SetActive (false);
                                }
                            }
                        }
                    } else {
                        popupMode = 0;
                        commonPopupArg = 0;
                        Time.timeScale = 1;
                    }
                    
                }
            }
        }
    }

    /// <summary>
    /// Returns false and does nothing when BtnMenuAccordion is unset. Otherwise it swaps the show
    /// and hide buttons and plays the tweens on MenusObj: tween group 0 when opening, group 1 when
    /// closing. While the menu is open, the third button is hidden and the ObservationCamera
    /// component is disabled. Closing re-enables both.
    /// </summary>
    bool AccordionMenuSwitch(bool showFlg) {
        if (!BtnMenuAccordion) {
            return false;
        }
        if (showFlg) {
            BtnMenuAccordion.transform.Find ("BtnMenuAccordionShow").gameObject.SetActive (false);
            BtnMenuAccordion.transform.Find ("BtnMenuAccordionHide").gameObject.SetActive (true);
            BtnMenuAccordion.transform.Find ("Btn_GoogleVRCardBoard").gameObject.SetActive (false);
            camera3dObservationObj.GetComponent<ObservationCamera> ().enabled = false;
            foreach (UITweener tween in MenusObj.GetComponents<UITweener>()) {
                if (tween.tweenGroup == 0) {
                    // Resetting before PlayForward restarts each tween from its start, even if it
                    // has already finished once.
                    tween.ResetToBeginning();
                    tween.PlayForward ();
                }
            }
        } else {
            BtnMenuAccordion.transform.Find ("BtnMenuAccordionShow").gameObject.SetActive (true);
            BtnMenuAccordion.transform.Find ("BtnMenuAccordionHide").gameObject.SetActive (false);
            BtnMenuAccordion.transform.Find ("Btn_GoogleVRCardBoard").gameObject.SetActive (true);
            camera3dObservationObj.GetComponent<ObservationCamera> ().enabled = true;
            foreach (UITweener tween in MenusObj.GetComponents<UITweener>()) {
                if (tween.tweenGroup == 1) {
                    tween.ResetToBeginning();
                    tween.PlayForward ();
                }
            }
        }
        
        return true;
    }
    
    /// <summary>
    /// A first run is detected by the UUID pref still holding its default "0". That run creates the
    /// ID, default settings, start timestamps and a randomised bonsai, then enters Tutorial1. Every
    /// later run enters Play. The status is written both to the singleton and to the local
    /// gameStatus.
    /// </summary>
    void InitDataGen() {
        if (PlayerPrefs.GetString(Constant.PREF_NAME_UUID, "0") == "0") {

        	var time = DateTime.Now;
            var guid = Guid.NewGuid();
            // The ID joins a new GUID, the literal "GcG", the binary form of the local time and a
            // random integer. The integer version of Random.Range excludes its upper bound, so the
            // number is 1 to 9999998.
            var myuuid = guid.ToString() + "GcG" + time.ToBinary().ToString() + UnityEngine.Random.Range (1, 9999999).ToString();
            PlayerPrefs.SetString (Constant.PREF_NAME_UUID, myuuid);
             
            PlayerPrefs.SetInt ("BgmMute", 0);//0:on,1:off
            PlayerPrefs.SetInt ("SeMute", 0);//0:on,1:off
            PlayerPrefs.SetInt("EcoQuality", 1);//0:off,1:on

            // Vibration is stored as 0 when the device reports vibration support and as 1
            // otherwise.
            if (SystemInfo.supportsVibration) {
                PlayerPrefs.SetInt ("Vibration", 0);
            } else {
                PlayerPrefs.SetInt ("Vibration", 1);
            }
            
            var unixTime = TimeUtil.GetUnixTime (DateTime.Now);
            // Both timestamps start at the same moment, so BonsaiGrowthUpdate first measures
            // growth from the creation of the save.
            setSaveTimeStamp(Constant.PREF_NAME_PLAY_START_TIME, unixTime);
            setSaveTimeStamp(Constant.PREF_NAME_GROWTH_POINT_TIME, unixTime);
            PlayerPrefs.Save ();

            GameObject lsysTypeBonsaiB = (GameObject)Resources.Load ("Prefabs/Bonsai/Gen/LSystemB");
            GameObject clone = (GameObject)GameObject.Instantiate (lsysTypeBonsaiB, lsysTypeBonsaiB.transform.position, Quaternion.identity);
            clone.name = "LSystemGenObj";
            // Fills the first 100 entries of each random array, so every array must hold at least
            // 100 values. The ranges are ±1.4 for P2, ±1.0 for P3, ±0.4 for P4 and 0 to 1 for P5.
            for(int cnt = 0; cnt < 100; ++cnt){
                clone.GetComponent<LSystemsB> ().read.RandFloatP2 [cnt] = UnityEngine.Random.Range(-1.4f, 1.4f);
                clone.GetComponent<LSystemsB> ().read.RandFloatP3 [cnt] = UnityEngine.Random.Range(-1.0f, 1.0f);
                clone.GetComponent<LSystemsB> ().read.RandFloatP4 [cnt] = UnityEngine.Random.Range(-0.4f, 0.4f);
                clone.GetComponent<LSystemsB> ().read.RandFloatP5 [cnt] = UnityEngine.Random.Range(0.0f, 1.0f);
            }
            
            // The generated data is saved through SerializableDataSave(0) before any scene
            // cleanup. Every object tagged "Bonsai" is then destroyed, which includes the clone if
            // its prefab carries that tag.
            clone.GetComponent<LSystemsB> ().SerializableDataSave (0);
            GameObject[] bonsaiObjs = GameObject.FindGameObjectsWithTag ("Bonsai");
            foreach (GameObject bonsai in bonsaiObjs) {
                Destroy (bonsai);
            }
            GameSceneSingleton.Instance.setGameStatus((int)Constant.GAME_STATUS.Tutorial1);
            gameStatus = (int)Constant.GAME_STATUS.Tutorial1;
        }else{
            GameSceneSingleton.Instance.setGameStatus((int)Constant.GAME_STATUS.Play);
            gameStatus = (int)Constant.GAME_STATUS.Play;
        }
    }
    /// <summary>
    /// The long is stored as a string because PlayerPrefs holds only int, float and string values,
    /// and a Unix time in a long does not fit safely into an int.
    /// </summary>
    void setSaveTimeStamp(string prefNameTimeData, long longTime){
        
        PlayerPrefs.SetString (prefNameTimeData, longTime.ToString());
    }
    long getSaveTimeStamp(string prefNameTimeData){
        // A missing key reads as "0", so 0 means "never saved" to every caller. Stored text that
        // is not a number makes long.Parse throw.
        long saveTime = long.Parse(PlayerPrefs.GetString (prefNameTimeData, "0"));
        return saveTime;
    }
    /// <summary>
    /// Finds the start of the next day by converting `now` through TimeUtil, adding one day and
    /// dropping the time of day. It then subtracts to get the seconds remaining. Type 0 reads that
    /// remainder as a DateTime and joins its hour, minute and second without zero padding, so 5 h 3
    /// min 7 s gives "5:3:7".
    /// </summary>
    string DailyLimitTime(int type = 0) {
        var nowTimeDt = TimeUtil.GetDateTime (now);
        DateTime tomorrowDt = nowTimeDt.AddDays (1);
        DateTime toTomorrowTimeDt = new DateTime (tomorrowDt.Year, tomorrowDt.Month, tomorrowDt.Day);
        long toTomorrowTimeUnix = TimeUtil.GetUnixTime (toTomorrowTimeDt);
        long nokoriTime = toTomorrowTimeUnix - now;
        DateTime nokoriTimeDt = TimeUtil.GetDateTime (nokoriTime);
        if (type == 0) {
            return nokoriTimeDt.Hour.ToString () + ":" + nokoriTimeDt.Minute.ToString () + ":" + nokoriTimeDt.Second.ToString ();
        } else {
            // toTomorrowTimeDt is built from year, month and day only, so this branch produces
            // "0:0:0".
            return toTomorrowTimeDt.Hour.ToString () + ":" + toTomorrowTimeDt.Minute.ToString () + ":" + toTomorrowTimeDt.Second.ToString ();
        }
    }
    /// <summary>
    /// Packs the date of `now` as year×10000 + month×100 + day, so any later calendar day gives a
    /// larger number. It returns true when no date is stored or the stored date is earlier. Only
    /// with updateFlg true does it store the new date, so a call with false is a read-only check. A
    /// clock set back gives a negative difference and returns false.
    /// </summary>
    bool DateUpdate(bool updateFlg = false) {
        bool flg = false;
        var nowTimeDt = TimeUtil.GetDateTime (now);
        int nowTime = 0;
        nowTime = nowTimeDt.Year * 10000 + nowTimeDt.Month * 100 + nowTimeDt.Day;
        if (!PlayerPrefs.HasKey(Constant.PREF_NAME_DAILY_SAVE_DATE)) {
            if(updateFlg){
                PlayerPrefs.SetInt (Constant.PREF_NAME_DAILY_SAVE_DATE, nowTime);
                PlayerPrefs.Save ();
            }
            flg = true;
        } else if (nowTime - PlayerPrefs.GetInt (Constant.PREF_NAME_DAILY_SAVE_DATE) > 0) {
            if(updateFlg){
                PlayerPrefs.SetInt (Constant.PREF_NAME_DAILY_SAVE_DATE, nowTime);
                PlayerPrefs.Save ();
            }
            flg = true;
        } else {
            flg = false;
        }
        return flg;
    }

    /// <summary>
    /// Points are stored as strings because they are BigIntegers. The three per-skill cooldowns use
    /// keys of the form prefix + index + "_", matching the keys initDataLoad reads.
    /// </summary>
    void IntervalSave(int type = 0) {
        PlayerPrefs.SetString (Constant.PREF_NAME_HEART_POINT, heartPoint.ToString ());
        PlayerPrefs.SetString (Constant.PREF_NAME_DIA_POINT, diaPoint.ToString ());
        setSaveTimeStamp(Constant.PREF_NAME_PROGRESS_TIME, now);

        for (int cnt = 0; cnt < 3; ++cnt) {
            PlayerPrefs.SetFloat (Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + cnt.ToString() + "_", skillCoolDownTime[cnt]);
        }
        PlayerPrefs.SetFloat (Constant.PREF_NAME_SKILL_CHARGE_PROGRESS, skillChargeCoolDownTime);

        // The daily play time grows by 10 only when type is 1 and DateUpdate(false) reports the
        // same stored day. On a new day it is left alone until initDataLoad's DateUpdate(true)
        // resets it to "0". The value is a string in SaveData, and long.Parse throws if it is not
        // numeric.
        if (!DateUpdate(false)) {
            if(type == 1){
                long playTime = long.Parse(SaveData.Instance.jsonUtility_DAILY_PLAY_TIME) + 10;
                SaveData.Instance.jsonUtility_DAILY_PLAY_TIME = playTime.ToString();
            }
            
        }
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// initDataLoadFlg makes the body run at most once per instance. The flag is set before the
    /// tutorial-page check. Type 0 loads the stored values, refreshes the badge and lid, and
    /// cloud-saves. Any other type skips those steps but still applies elapsed time and the daily
    /// reset.
    /// </summary>
    void initDataLoad(int type = 0) {
        if(initDataLoadFlg){
            return;
        }
        initDataLoadFlg = true;
        if (tutorialSelectPageNum < 12) {
            return;
        }
        if (type == 0) {
            // The current in-memory value is the default, so a missing key leaves heartPoint or
            // diaPoint unchanged.
            string loadHeartPoint = PlayerPrefs.GetString (Constant.PREF_NAME_HEART_POINT, heartPoint.ToString ());
            heartPoint = new BigInteger (loadHeartPoint, 10);
            string loadDiaPoint = PlayerPrefs.GetString (Constant.PREF_NAME_DIA_POINT, diaPoint.ToString ());
            diaPoint = new BigInteger (loadDiaPoint, 10);
            for (int cnt = 0; cnt < 3; ++cnt) {
                skillCoolDownTime [cnt] = PlayerPrefs.GetFloat (Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + cnt.ToString() + "_", 0);
            }
            skillChargeCoolDownTime = PlayerPrefs.GetFloat (Constant.PREF_NAME_SKILL_CHARGE_PROGRESS, 0);
            // Walks the category integers from TAP to COLLECTION. Only those four categories have
            // a branch, so any value between them is passed over.
            for (int cntItemCategory = (int)Constant.ITEM_CATEGORY.TAP; cntItemCategory <= (int)Constant.ITEM_CATEGORY.COLLECTION; ++cntItemCategory) {
                if (cntItemCategory == (int)Constant.ITEM_CATEGORY.TAP) {
                    for(int i = 0; i < tapItemLv.Length; ++i){
                        tapItemLv[i] = ItemsDataLoad (cntItemCategory, i);
                    }
                } else if (cntItemCategory == (int)Constant.ITEM_CATEGORY.AUTO) {
                    for(int i = 0; i < autoItemLv.Length; ++i){
                        autoItemLv[i] = ItemsDataLoad (cntItemCategory, i);
                    }
                    // The sum starts at 1, so the later check plusAutoPoint > 1 is true only when
                    // some auto item with a level above 0 added a positive value.
                    BigInteger loadAutoPoint = new BigInteger ("1", 10);
                    for(int i=0;i < autoItemLv.Length;++i){
                        if(autoItemLv[i]>0){
                            BigInteger addVal = MyMathCoefficient(autoItemLvCoefficient[i], autoItemLv[i], 1);
                            loadAutoPoint += addVal;
                        }
                    }
                    plusAutoPoint = loadAutoPoint;
                } else if(cntItemCategory == (int)Constant.ITEM_CATEGORY.PICKUP){
                    for(int i = 0; i < pickupItemLv.Length; ++i){
                        pickupItemLv[i] = ItemsDataLoad (cntItemCategory, i);
                        // animalCnt counts pickup items owned at level 1 or higher. It is
                        // incremented without being reset here, which the run-once flag keeps from
                        // counting twice.
                        if (pickupItemLv[i] > 0) { animalCnt++; }
                    }
                } else if(cntItemCategory == (int)Constant.ITEM_CATEGORY.COLLECTION){
                    for(int i = 0; i < collectionItemLv.Length; ++i){
                        collectionItemLv[i] = ItemsDataLoad (cntItemCategory, i);
                    }
                }
            }
        }

        // A nonzero progress time means IntervalSave has run before, so there is a gap to credit.
        if (getSaveTimeStamp(Constant.PREF_NAME_PROGRESS_TIME) != 0) {
            // `now` is refreshed here, and the later DateUpdate and BonsaiGrowthUpdate calls use
            // this value.
            now = TimeUtil.GetUnixTime (DateTime.Now);
            BigInteger nowTimeMinus = new BigInteger((now - getSaveTimeStamp(Constant.PREF_NAME_PROGRESS_TIME)).ToString(), 10);
            // nowTimeMinus is in whole seconds, like the cooldowns. A negative gap (clock set back)
            // also fills the meter to its limit.
            if (skillChargeCoolDownTimeLimit < float.Parse (nowTimeMinus.ToString ()) || float.Parse (nowTimeMinus.ToString ()) < 0) {
                // A gap above the limit sets the meter straight to the limit. Otherwise the gap is
                // added: with limit 600, a stored 200 and a gap of 100, the meter becomes 300,
                // while a gap of 900 gives 600.
                skillChargeCoolDownTime = skillChargeCoolDownTimeLimit;
            } else {
                skillChargeCoolDownTime = skillChargeCoolDownTime + float.Parse (nowTimeMinus.ToString ());
            }
            for (int cnt = 0; cnt < 3; ++cnt) {
                // Only skills whose status is 0 gain time. Cooldowns of skills in any other status
                // stay as loaded.
                if (skillStatus[cnt] == 0) {
                    if (skillCoolDownTimeLimit [cnt] < float.Parse (nowTimeMinus.ToString ()) || float.Parse (nowTimeMinus.ToString ()) < 0) {
                        skillCoolDownTime [cnt] = skillCoolDownTimeLimit [cnt];
                    } else {
                        skillCoolDownTime [cnt] += float.Parse (nowTimeMinus.ToString ());
                    }
                }
            }
            // The offline reward is plusAutoPoint × (animalCnt + 1) × the number of whole spans
            // elapsed, and BigInteger division drops partial spans. For example, 5 × 3 × (250 / 60
            // = 4) gives 60. autoPointSpan must be at least 1 after the int cast, because
            // BigInteger division by zero throws.
            if (plusAutoPoint > 1) {
                BigInteger returnAutoPoint = new BigInteger("0", 10);
                int animalCntPlus = animalCnt + 1;
                returnAutoPoint = plusAutoPoint * animalCntPlus;
                BigInteger autoPointSpanCount = new BigInteger("0", 10);
                autoPointSpanCount = nowTimeMinus / ((int)autoPointSpan);
                returnAutoPoint = returnAutoPoint * autoPointSpanCount;
                // A zero or negative reward, for example from a clock set back, adds nothing and
                // shows no popup.
                if (returnAutoPoint > 0) {
                    heartPoint += returnAutoPoint;
                    // The credited amount is also kept in returnRewardHeartPoint, next to the
                    // amount shown in the message.
                    returnRewardHeartPoint = returnAutoPoint;
                    string mesText = string.Format (LocalizationManager.Get ("MSG_RESUME_POINT_GET"), LocalizationManager.Get ("UI_HEART_POINT_NAME") + IntUnitization (returnAutoPoint.ToString ()));
                    Sound.PlaySe("se_dialog_get_point", (int)Constant.SE_TYPE.System, 0.7f);
                    Popups (true, GameManager.PopupMenu.ResumePointBackMenu, GameManager.PopupArgType.TimeScaleNoneStop, mesText);
                }
            }
            // Growth catch-up runs only inside this branch, so it needs a saved progress time as
            // well as its own growth timestamp.
            BonsaiGrowthUpdate ();
        }

        if (type == 0) {
            if (missionAlertFlg) {
                // The mission board badge shows or hides according to missionAlertFlg.
                popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive (true);
            } else {
                popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive (false);
            }
            // While the first tap item is below level 50, the lid is shown. If it has an Animator,
            // it gets the "openSeedFlg" trigger and is destroyed 5 seconds later. At level 50 or
            // above, the lid is removed at once.
            if (mainStageObj && mainStageObj.transform.Find("Sky_Island_Lid")) {
                GameObject objLid = mainStageObj.transform.Find("Sky_Island_Lid").gameObject;
                if(tapItemLv[0]<50){
                    if (objLid) {
                        objLid.SetActive(true);
                        if(objLid.GetComponent<Animator>()){
                            objLid.GetComponent<Animator>().SetTrigger("openSeedFlg");
                            Destroy (objLid, 5f);
                        }
                    } else {
                        objLid.SetActive(false);
                        Destroy (objLid);
                    }
                }else{
                    objLid.SetActive(false);
                    Destroy (objLid);
                }
            }
        }

        // DateUpdate(true) stores today's date. This reset therefore runs once per new day, and
        // later same-day calls to DateUpdate(false) in IntervalSave return false, which lets play
        // time build up.
        if (DateUpdate(true)) {
            for (int cnt = 0; cnt < 5; ++cnt) {
                SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS [cnt] = 0;
            }
            SaveData.Instance.jsonUtility_DAILY_LOGIN_BONUS = 1;
            SaveData.Instance.jsonUtility_DAILY_TAP_COUNT = 0;
            SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT = 0;
            SaveData.Instance.jsonUtility_DAILY_PLAY_TIME = "0";
        }
        if(type==0){
            // Only a type-0 load starts the cloud save, passing type 1 to CloudSave.
            CloudSave (1);
        }
        
        // The day-and-night update runs on every call that gets past the two early returns.
        DayAndNightEvent (0);

    }
    /// <summary>
    /// PlayerPrefsToSaveData runs first so the posted JSON holds the current prefs. The URL appends
    /// the UUID and the progress day as "&amp;pc=". The post runs as a coroutine, so this method
    /// returns before the request finishes.
    /// </summary>
    void CloudSave(int type = 0) {
        PlayerPrefsToSaveData ();
        string url = Constant.MY_SET_API_URL + PlayerPrefs.GetString (Constant.PREF_NAME_UUID, "0") + "&pc=" + PlayerPrefs.GetInt (Constant.PREF_NAME_PROGRESS_DAY, 0).ToString ();
        StartCoroutine (SaveDataPost (url, SaveData.Instance.ServerSaveGetJson (), type));

    }
    /// <summary>
    /// Builds the same URL shape on the GET endpoint and downloads the save in a coroutine. Nothing
    /// is applied before the coroutine runs.
    /// </summary>
    void CloudRestore() {
        string url = Constant.MY_GET_API_URL + PlayerPrefs.GetString (Constant.PREF_NAME_UUID, "0") + "&pc=" + PlayerPrefs.GetInt (Constant.PREF_NAME_PROGRESS_DAY, 0).ToString ();
        StartCoroutine (SaveDataDownload (url));

    }
    /// <summary>
    /// Must run from a UIButton click handler, because UIButton.current names the pressed button
    /// whose "Label" child shows the tag. The random tag, 1 to 99998, is sent as the "himo"
    /// parameter together with the save JSON.
    /// </summary>
    void UserTagPush() {
        // コルーチン
        string rndTag = UnityEngine.Random.Range (1, 99999).ToString ();
        GameObject buttonLabel = UIButton.current.transform.Find ("Label").gameObject;
        buttonLabel.GetComponent<UILabel> ().text = "Tag:" + rndTag;
        string url = Constant.MY_USERTAG_API_URL + PlayerPrefs.GetString (Constant.PREF_NAME_UUID, "0") + "&himo=" + rndTag + "&pc=" + PlayerPrefs.GetInt (Constant.PREF_NAME_PROGRESS_DAY, 0).ToString ();
        StartCoroutine (UserTagPost (url, SaveData.Instance.ServerSaveGetJson ()));

    }

    private long SetLongTime(long time){
        return time;
    }

    /// <summary>
    /// Maps the level of the first tap item to the growth cap: below 10 gives 5, 10–19 gives 6,
    /// 20–39 gives 7, 40–59 gives 8, 60–99 gives 10, then it rises step by step to 28 for 500–999
    /// and 30 from 1000 up. For example, level 150 gives 14.
    /// </summary>
    int GetBonsaiGrowthLimit() {
        int limit = 1;
        if(tapItemLv[0] < 10){
            limit = 5;
        }else if(tapItemLv[0] >= 10 && tapItemLv[0] < 20){
            limit = 6;
        }else if(tapItemLv[0] >= 20 && tapItemLv[0] < 40){
            limit = 7;
        }else if(tapItemLv[0] >= 40 && tapItemLv[0] < 60){
            limit = 8;
        }else if(tapItemLv[0] >= 60 && tapItemLv[0] < 100){
            limit = 10;
        }else if(tapItemLv[0] >= 100 && tapItemLv[0] < 140){
            limit = 12;
        }else if(tapItemLv[0] >= 140 && tapItemLv[0] < 180){
            limit = 14;
        }else if(tapItemLv[0] >= 180 && tapItemLv[0] < 200){
            limit = 15;
        }else if(tapItemLv[0] >= 200 && tapItemLv[0] < 250){
            limit = 18;
        }else if(tapItemLv[0] >= 250 && tapItemLv[0] < 320){
            limit = 20;
        }else if(tapItemLv[0] >= 320 && tapItemLv[0] < 400){
            limit = 23;
        }else if(tapItemLv[0] >= 400 && tapItemLv[0] < 500){
            limit = 25;
        }else if(tapItemLv[0] >= 500 && tapItemLv[0] < 1000){
            limit = 28;
        }else if(tapItemLv[0] >= 1000 && tapItemLv[0] < 2000){
            limit = 30;
        }else if(tapItemLv[0] >= 2000){
            limit = 30;
        }
        return limit;
    }
    
    /// <summary>
    /// Ranks the bonsai by numberSegmentsAdd in steps of 5: 0–4 gives 0, 5–9 gives 1 and so on, up
    /// to 30 or more giving 6. For example, 17 segments give rank 3. Both values are logged.
    /// </summary>
    int GetBonsaiRank() {
        int rank = 0;
        int segs = lSystemGenObj.GetComponent<LSystemsGen> ().numberSegmentsAdd;
        if (segs < 5) {
            rank = 0;
        } else if (segs >= 5 && segs < 10) {
            rank = 1;
        } else if (segs >= 10 && segs < 15) {
            rank = 2;
        } else if (segs >= 15 && segs < 20) {
            rank = 3;
        } else if (segs >= 20 && segs < 25) {
            rank = 4;
        } else if (segs >= 25 && segs < 30) {
            rank = 5;
        } else if (segs >= 30) {
            rank = 6;
        }
        Debug.Log("numSegsAdd  "+segs);
        Debug.Log("bonsaiRank  "+rank);
        return rank;
    }

    /// <summary>
    /// Adds the carried-over seconds to the seconds since the last growth timestamp and divides by
    /// TIME_TO_GROWTH_POINT_UNIT. With a unit of 3600, 3000 elapsed plus 1000 carried gives 4000,
    /// so growth is 1 and the carry is cleared. Below one unit, the whole total is carried forward
    /// instead.
    /// </summary>
    void BonsaiGrowthUpdate() {
        if (getSaveTimeStamp(Constant.PREF_NAME_GROWTH_POINT_TIME) != 0) {
            long timeDifference = now - getSaveTimeStamp(Constant.PREF_NAME_GROWTH_POINT_TIME);
            int timeDifferenceSave = PlayerPrefs.GetInt (Constant.PREF_NAME_GROWTH_POINT, 0);
            timeDifference += timeDifferenceSave;
            int timeDifferenceGrowth = (int)(timeDifference / Constant.TIME_TO_GROWTH_POINT_UNIT);
            if (timeDifferenceGrowth < 1) {
                PlayerPrefs.SetInt (Constant.PREF_NAME_GROWTH_POINT, (int)timeDifference);
            } else {
                PlayerPrefs.SetInt (Constant.PREF_NAME_GROWTH_POINT, 0);
            }
            int growthAddNumberSeg = PlayerPrefs.GetInt (Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, 0);
            int growthNumLimit = GetBonsaiGrowthLimit ();

            // Stored extra segments are added and the sum is capped by GetBonsaiGrowthLimit. With
            // a limit of 8, 3 + 6 = 9 becomes 8.
            if (timeDifferenceGrowth + growthAddNumberSeg > growthNumLimit) {
                timeDifferenceGrowth = growthNumLimit;
            } else {
                timeDifferenceGrowth += growthAddNumberSeg;
            }

            lSystemGenObj.GetComponent<LSystemsGen> ().growthEvent (timeDifferenceGrowth, timeDifference);
            // Moving the timestamp to `now` makes the next call count only the time after this
            // one.
            setSaveTimeStamp(Constant.PREF_NAME_GROWTH_POINT_TIME, now);
            PlayerPrefs.Save ();
        }
    }

    /// <summary>
    /// The key is prefix + category + "_" + type. A stored value only ever rises: a stored 5 stays
    /// 5 when num is 3. Save is called even when nothing changed.
    /// </summary>
    void ItemsDataSet(int category = 1, int type = 0, int num = 0) {
        if (PlayerPrefs.GetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + category.ToString () + "_" + type.ToString (), 0) < num) {
            PlayerPrefs.SetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + category.ToString () + "_" + type.ToString (), num);
        }
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// Here `type` is the category and `num` the index, matching the key layout of ItemsDataSet. A
    /// missing key returns 0.
    /// </summary>
    int ItemsDataLoad(int type = 1, int num = 0) {
        return PlayerPrefs.GetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + type.ToString () + "_" + num.ToString (), 0);
    }
    /// <summary>
    /// Cycles the time scale through 1, 2 and 50. Any other value, such as the 0 set by a pausing
    /// popup, goes back to 1.
    /// </summary>
    void DebugTimeScale() {
        if (Time.timeScale == 1) {
            Time.timeScale = 2;
        } else if (Time.timeScale == 2) {
            Time.timeScale = 50;
        } else if (Time.timeScale == 50) {
            Time.timeScale = 1;
        } else {
            Time.timeScale = 1;
        }
        
    }

    /// <summary>
    /// EcoQuality 1 turns Bloom off and caps the game at 30 fps, and 0 turns Bloom on at 60 fps.
    /// Other stored values change nothing, and without cam3D the frame rate is not changed either.
    /// </summary>
    void EcoMode() {
        if (PlayerPrefs.GetInt ("EcoQuality", 0) == 1) {
            if (cam3D) {
                cam3D.GetComponent<UnityStandardAssets.ImageEffects.Bloom> ().enabled = false;
                Application.targetFrameRate = 30;
            }
        } else if(PlayerPrefs.GetInt ("EcoQuality", 0) == 0) {
            if (cam3D) {
                cam3D.GetComponent<UnityStandardAssets.ImageEffects.Bloom> ().enabled = true;
                Application.targetFrameRate = 60;
            }
        }
    }

    /// <summary>
    /// Shortens a number by thousands and takes its suffix from INT_SUFFIX_STR. For example,
    /// 1234567 gives unitCount 2, y becomes 1000, and x/y gives 1234, shown as "1.234" plus suffix
    /// [2], "M": 1.234 million. The ',' of the grouping becomes the decimal point '.'.
    /// </summary>
    string IntUnitization(string orgBitInt = "0"){
        BigInteger x = new BigInteger(orgBitInt, 10);
        BigInteger y = new BigInteger("1000", 10);
        int unitCount = 0;
        // After the loop, y is 1000^(unitCount+1), one step past the largest group that fits, so
        // dividing by 1,000,000 leaves 1000^(unitCount−1). INT_SUFFIX_STR needs an entry for every
        // unitCount that can be reached.
        for(;x/y>=1;y*=1000){
            unitCount++;
        }
        y=y/1000000;
        string retStr = string.Empty;
        if(unitCount > 0){
            // The "#,##0" pattern and float.Parse follow the current culture's separators, and
            // only ',' is swapped for '.'.
            string buf = String.Format ("{0:#,##0}", float.Parse((x/y).ToString()));
        	buf = buf.Replace (",", ".");
            retStr = buf + " " + Constant.INT_SUFFIX_STR[unitCount];
            return retStr;
        }
        // Values below 1000 keep unitCount 0 and come back as plain digits, for example "999".
        retStr = x.ToString();
        return retStr;
    }

    /// <summary>
    /// Flips between portrait and landscape: either landscape goes to Portrait, Portrait goes to
    /// LandscapeLeft, and PortraitUpsideDown goes to LandscapeRight. Any other orientation value is
    /// left as it is.
    /// </summary>
    void ScreenOrientationEvent(int type = 0) {
        switch (Screen.orientation) {
        case UnityEngine.ScreenOrientation.LandscapeLeft:
        	Screen.orientation = UnityEngine.ScreenOrientation.Portrait;
        	break;
        case UnityEngine.ScreenOrientation.LandscapeRight:
        	Screen.orientation = UnityEngine.ScreenOrientation.Portrait;
        	break;
        case UnityEngine.ScreenOrientation.Portrait:
        	Screen.orientation = UnityEngine.ScreenOrientation.LandscapeLeft;
        	break;
        case UnityEngine.ScreenOrientation.PortraitUpsideDown:
        	Screen.orientation = UnityEngine.ScreenOrientation.LandscapeRight;
        	break;
        }
        
    }
}
