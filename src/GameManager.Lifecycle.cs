/*
 * Runs the game manager's per-frame life. Start loads saved data on the play screen, requests ads
 * once per process, rebuilds the four item lists and opens the menu named by selectedMenu. Update
 * drives play, counts down the post-click guard and turns bare screen touches into heart points,
 * and a pause saves progress. Points are held as BigInteger, and every change is followed by the
 * matching label update. The scene fields are filled by the scene builder right after the
 * component is added, and the play-only steps are gated on selectedMenu being "2_Play".
 */
using System;
using System.Numerics;
using UnityEngine;

public partial class GameManager : MonoBehaviour {

	// シーンの参照 (インスペクターで設定)
	public GameObject camEvent3D;
	public GameObject cam3D;
	public GameObject camera3dObservationObj;
	public GameObject mainStageObj;
	public GameObject secondIslandStageObj;
	public GameObject thirdIslandStageObj;
	public GameObject fourthIslandStageObj;
	public GameObject popupMenu;
	public GameObject MenusObj;
	public GameObject tabsObj;
	public GameObject[] ScrollViewTypeObjs = new GameObject[4];
	public GameObject skillsMenuObj;
	public GameObject skillStatusObj;
	public GameObject BtnMenuAccordion;
	public GameObject googleVRObj;
	public GameObject DebugMenusObj;
	public GameObject lSystemGenObj;
	public UILabel heartPointLabel;
	public UILabel diaPointLabel;
	public GameObject heartPointParentObj;
	public GameObject BalloonParentObj;
	public GameObject StatusUIParentObj;

	// アイテムレベル
	int[] tapItemLv = new int[1];
	int[] autoItemLv = new int[15];
	int[] pickupItemLv = new int[12];
	int[] collectionItemLv = new int[12];

	// 獲得係数とコスト係数
	public float tapItemLvCoefficient = 3f;
	/// <summary>
	/// Gain per item, indexed like autoItemLv. Each cost entry below is ten times its gain entry:
	/// auto item 0 gains 3 and costs 30.
	/// </summary>
	public int[] autoItemLvCoefficient = { 3, 6, 9, 15, 24, 36, 54, 81, 120, 180, 270, 400, 600, 900, 1350 };
	public int[] pickupItemLvCoefficient = { 6, 9, 15, 24, 36, 54, 81, 120, 180, 270, 400, 600 };
	public float costTapItemLvCoefficient = 3f;
	public int[] costAutoItemLvCoefficient = { 30, 60, 90, 150, 240, 360, 540, 810, 1200, 1800, 2700, 4000, 6000, 9000, 13500 };
	public int[] costPickupItemLvCoefficient = { 60, 90, 150, 240, 360, 540, 810, 1200, 1800, 2700, 4000, 6000 };
	// コレクションはダイヤで一律 (最初の1つはチュートリアル用に無料)
	public int[] costCollectionItemLvCoefficient = { 0, 20, 30, 40, 50, 100, 60, 150, 80, 90, 200, 120 };

	/// <summary>
	/// Held as BigInteger so totals can grow past long's range; the per-event gains start at 1.
	/// </summary>
	BigInteger heartPoint = 0;
	BigInteger diaPoint = 0;
	BigInteger plusTapPoint = 1;
	BigInteger plusAutoPoint = 1;
	BigInteger pickItemPlusPoint = 1;
	BigInteger returnRewardHeartPoint = 0;
	public int money;

	// スキル 0:自動タップ 1:ダブル 2:葉の成長 (0:クールダウン 1:準備完了 2:発動中)
	int[] skillStatus = new int[3];
	float[] skillCoolDownTime = new float[3];
	public float[] skillCoolDownTimeLimit = { 60f, 120f, 180f };
	float[] skillFeverTime = new float[3];
	public float[] skillFeverTimeLimit = { 10f, 30f, 30f };
	int skillChargeStatus;
	float skillChargeCoolDownTime;
	public float skillChargeCoolDownTimeLimit = 300f;

	/// <summary>
	/// selectTab is 1-based, so itemCost10Cost100BtnUpdate indexes ScrollViewTypeObjs with
	/// selectTab - 1.
	/// </summary>
	int selectTab = 1;
	int popupMode;
	int commonPopupArg;
	int gameMode;
	int gameStatus;
	int tutorialSelectPageNum;
	string tutorialLimitBtnName = string.Empty;
	// 1_Top (Title) か 2_Play (MainBonsai) をシーンで設定
	public string selectedMenu = "2_Play";
	/// <summary>
	/// Counts down in Update; while it is above zero, bare screen touches earn nothing, so a button
	/// tap is not also counted as a screen tap.
	/// </summary>
	float onClickingTime;

	float leftTime;
	float heartGenIntervalTime;
	float autoPointTime;
	public float autoPointSpan = 1f;
	float time1secDuration;
	float skillAutoScreenTapTime;
	float cameraAutoRotateTime;
	long now;
	long starttime;
	long playDurationTime;
	int frameCount;
	float prevTime;

	int renzokuLvUpCnt;
	int lastItemType = -1;
	int lastItemNum = -1;
	int animalCnt;
	int debugTypeCnt;
	int InterstitialShowEventCnt;
	int statusBalloonCnt;
	int rewardObjGenCnt;
	bool missionAlertFlg;
	bool initDataLoadFlg;
	// 広告のリクエストはプロセスで1回 (ハンドラーの二重登録を防ぐ)
	static bool adsRequested;

	void Start () {
		if (selectedMenu == "2_Play") {
			InitDataGen ();
			tutorialSelectPageNum = PlayerPrefs.GetInt (Constant.PREF_NAME_TUTORIAL_PAGE_NUM, 0);
			starttime = TimeUtil.GetUnixTime (DateTime.Now);
			now = starttime;
			// 復帰ポイントのポップアップが動画の読み込みを見るので先に広告をリクエストする
			if (!adsRequested) {
				adsRequested = true;
				GameSceneSingleton.Instance.RequestBanner ();
				GameSceneSingleton.Instance.RequestAdmobInit ();
			}
			GameSceneSingleton.Instance.BannerShow ();
			GameSceneSingleton.Instance.setVideoSdkCallbackListener (this);
			initDataLoad ();
			BugFixUpdateParamV2 ();
			EcoMode ();
			UiHeartPointUpdate ();
			UiDiaPointUpdate ();
			// 保存レベルからステージを復元する (addModeType 1)
			for (int i = 0; i < ScrollViewTypeObjs.Length; i++) {
				UiItemScrollViewUpdate (i, true, false, 1);
			}
			// A saved page of 12 or more means the tutorial is finished; the default of 0 opens
			// it.
			if (tutorialSelectPageNum < 12) {
				TutorialPopup (true, 0);
			}
		}
		// This check runs in every scene, not only 2_Play, and any BgmMute value other than 0
		// keeps the music off.
		if (PlayerPrefs.GetInt ("BgmMute", 0) == 0) {
			Sound.PlayBgm ("bgm_main", true);
		}
		NguiMenuSwitch (selectedMenu);
	}

	void Update () {
		// VR 中の戻るキーは VR を終えるだけ (playingUpdate)
		bool vrFlg = googleVRObj && googleVRObj.activeSelf;
		if (selectedMenu == "2_Play") {
			playingUpdate ();
		}
		if (onClickingTime > 0f) {
			onClickingTime -= Time.deltaTime;
		}
		// UIに当たらなかった画面タッチ (ボタンタップ直後とポップアップ中は除く)
		if (Input.GetMouseButtonDown (0) && UICamera.lastHit.collider == null && onClickingTime <= 0f && popupMode == 0 && selectedMenu == "2_Play") {
			screenTouchPoint (false);
		}
		if (Input.GetKeyDown (KeyCode.Escape) && popupMode == 0 && !vrFlg) {
			Popups (true, PopupMenu.CommonYesNoMenu, PopupArgType.TimeScaleStop, LocalizationManager.Get ("POPUP_QUIT_CONFIRM_MSG"), PopupCommonTypeArg.AndroidQuit);
		}
	}

	// アプリを離れるときに保存する (タイトルはポイントを読み込んでいない)
	void OnApplicationPause (bool pause) {
		if (pause && selectedMenu == "2_Play") {
			IntervalSave ();
		}
	}

	// UiItemButtonEventAdd で登録したアイテムボタン
	void OnClick () {
		OnClickNotify ();
	}

	void screenTouchPoint (bool autoFlg) {
		// While the double skill is active (status 2), the gain is ten times plusTapPoint, so 4
		// becomes 40.
		BigInteger addPoint = plusTapPoint;
		// ダブルスキル発動中は10倍
		if (skillStatus[1] == 2) {
			addPoint *= 10;
		}
		heartPoint += addPoint;
		UiPlusHeartPointUpdate (addPoint.ToString ());
		UiHeartPointUpdate ();
		// The daily tap count also rises for auto taps. Auto taps, and scenes without cam3D, stop
		// before the sound and the raycast.
		SaveData.Instance.jsonUtility_DAILY_TAP_COUNT++;
		if (autoFlg || !cam3D) {
			return;
		}
		Sound.PlaySe ("se_tap", -1, 0.5f);
		// タップしたオブジェクト (100:ピックアップハート 300:剪定マーク 500:報酬)
		RaycastHit hit;
		// Casts a ray from cam3D through the pointer. Only a hit carrying a TouchObjParam of type
		// 100, 300 or 500 pays out, plays an effect and is destroyed; any other hit returns
		// untouched.
		if (Physics.Raycast (cam3D.GetComponent<Camera> ().ScreenPointToRay (Input.mousePosition), out hit)) {
			TouchObjParam param = hit.collider.gameObject.GetComponent<TouchObjParam> ();
			if (!param) {
				return;
			}
			if (param.objectType == 100) {
				heartPoint += pickItemPlusPoint;
				UiPlusHeartPointUpdate (pickItemPlusPoint.ToString ());
				Sound.PlaySe ("se_heart_get", -1, 0.7f);
			} else if (param.objectType == 300) {
				lSystemGenObj.GetComponent<LSystemsGen> ().senteiEvent (param.objectId, 0f);
				Sound.PlaySe ("se_sentei", -1, 0.7f);
			} else if (param.objectType == 500) {
				// objectVal is cast to int before it is added to diaPoint.
				diaPoint += (int)param.objectVal;
				UiDiaPointUpdate ();
				Sound.PlaySe ("se_dia_get_point", -1, 0.7f);
			} else {
				return;
			}
			UiHeartPointUpdate ();
			GenerateEffect (hit.collider.transform, 2);
			Destroy (hit.collider.gameObject);
		}
	}

	// 自動獲得 (動物の数で倍率)
	void autoPoint () {
		// Each call adds plusAutoPoint times one more than the animal count: with 2 animals and
		// plusAutoPoint 5, it adds 5 × 3 = 15.
		heartPoint += plusAutoPoint * (animalCnt + 1);
		UiHeartPointUpdate ();
	}

	void PickUpHeartGen () {
		GameObject prefab = (GameObject)Resources.Load ("Prefabs/Bonsai/PickUpHeart");
		// Spawns within two units of the prefab's own position in x and y, and removes the heart
		// after 10 seconds.
		Vector3 pos = prefab.transform.position + new Vector3 (UnityEngine.Random.Range (-2f, 2f), UnityEngine.Random.Range (-2f, 2f), 0f);
		GameObject heart = Instantiate (prefab, pos, Quaternion.identity);
		Destroy (heart, 10f);
	}

	void rewardEvent () {
		// rewardObjGenCnt counts every spawn; each reward object is placed at the prefab's own
		// position.
		rewardObjGenCnt++;
		GameObject prefab = (GameObject)Resources.Load ("Prefabs/Bonsai/RewardObj");
		Instantiate (prefab, prefab.transform.position, Quaternion.identity);
		Sound.PlaySe ("se_reward_gen", -1, 0.7f);
	}

	// 葉が満ちた枝に剪定マークを出す
	void SenteiMarkGen () {
		GameObject bonsai = GameObject.FindGameObjectWithTag ("Bonsai");
		// Without a Bonsai-tagged object carrying LSystemsB there are no branches to mark.
		if (!bonsai || !bonsai.GetComponent<LSystemsB> ()) {
			return;
		}
		LSystemsModel model = bonsai.GetComponent<LSystemsB> ().read;
		GameObject prefab = (GameObject)Resources.Load ("Prefabs/Bonsai/SenteiMark");
		for (int i = 0; i < model.leafGrowthBarometer.Count; i++) {
			// A branch whose barometer is 1 or more gets one mark, named SenteiMark_i so that the
			// name check stops duplicates. Its objectId i lets a tap call senteiEvent for that
			// branch, and each mark sits one unit higher per index.
			if (model.leafGrowthBarometer[i] >= 1f && !GameObject.Find ("SenteiMark_" + i)) {
				GameObject mark = Instantiate (prefab, bonsai.transform.position + prefab.transform.position + Vector3.up * i, Quaternion.identity);
				mark.name = "SenteiMark_" + i;
				mark.GetComponent<TouchObjParam> ().objectId = i;
			}
		}
	}

	void UiItemScrollViewUpdate (int tabIndex, bool resetPositionFlg, bool repositionFlg, int addModeType = 0, int type = 0) {
		// tabIndex runs 0 to 3; an out-of-range index or an unset view returns without change.
		if (tabIndex < 0 || tabIndex >= ScrollViewTypeObjs.Length || !ScrollViewTypeObjs[tabIndex]) {
			return;
		}
		int itemType = tabIndex + 1;
		// tabIndex 1 gives itemType 2, the auto list, so there are 15 rows, Item_0 to Item_14.
		int itemCount = itemType == 1 ? tapItemLv.Length : itemType == 2 ? autoItemLv.Length : itemType == 3 ? pickupItemLv.Length : collectionItemLv.Length;
		GameObject grid = ScrollViewTypeObjs[tabIndex].transform.Find ("UIGrid").gameObject;
		GameObject rowPrefab = (GameObject)Resources.Load ("Prefabs/UI/Item");
		bool addFlg = false;
		for (int i = 0; i < itemCount; i++) {
			Transform row = grid.transform.Find ("Item_" + i);
			// Missing rows are made from the Item prefab, and both of their menus are wired only
			// at that point; existing rows are just refreshed.
			if (!row) {
				addFlg = true;
				row = NGUITools.AddChild (grid, rowPrefab).transform;
				row.name = "Item_" + i;
				UiItemButtonEventAdd (row.Find ("UnLockMenu").gameObject);
				UiItemButtonEventAdd (row.Find ("LockMenu").gameObject);
			}
			UiItemUpdate (row.gameObject, itemType, i, addModeType, type, false);
		}
		// The grid is laid out again only when rows were added or the caller asks; resetting the
		// scroll position is a separate request.
		if (addFlg || repositionFlg) {
			grid.GetComponent<UIGrid> ().Reposition ();
		}
		if (resetPositionFlg) {
			ScrollViewTypeObjs[tabIndex].GetComponent<UIScrollView> ().ResetPosition ();
		}
	}

	// 連続レベルアップが切れたら x10 x100 ボタンを隠す
	void itemCost10Cost100BtnUpdate () {
		if (selectTab < 1 || selectTab > ScrollViewTypeObjs.Length || !ScrollViewTypeObjs[selectTab - 1]) {
			return;
		}
		// Covers every row of the selected tab in both menus; Find is checked first because a row
		// need not have these buttons.
		foreach (Transform row in ScrollViewTypeObjs[selectTab - 1].transform.Find ("UIGrid")) {
			foreach (string menu in new[] { "UnLockMenu", "LockMenu" }) {
				foreach (string btn in new[] { "/Btn_Growth_Jump10_LvUp", "/Btn_Growth_Jump100_LvUp" }) {
					if (row.Find (menu + btn)) {
						row.Find (menu + btn).gameObject.SetActive (false);
					}
				}
			}
		}
	}

	void LookAtEvent (GameObject effect) {
		if (cam3D) {
			effect.transform.LookAt (cam3D.transform.position);
		}
	}

	void DelayPowerLight () {
		RenderSettings.ambientSkyColor = Color.white;
		Sound.PlaySe ("se_power_light", -1, 0.7f);
	}

	// 時間帯で環境光を変える (6時〜17時は昼)
	void DayAndNightEvent (int type) {
		int hour = DateTime.Now.Hour;
		// hour < 18 keeps 17:59 in daytime, while 18:00 to 5:59 gets the dark blue ambient light.
		if (hour >= 6 && hour < 18) {
			RenderSettings.ambientSkyColor = Color.white;
		} else {
			RenderSettings.ambientSkyColor = new Color (0.2f, 0.2f, 0.4f, 1f);
		}
	}
}
