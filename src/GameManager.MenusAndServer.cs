/*
 * Runs the menu popups, tutorial pages, skill start notices, rewarded videos, the VR view, sharing
 * and cloud save requests. TutorialEventCheck advances tutorialSelectPageNum, and TutorialPopup
 * pauses Time.timeScale until the last page resumes play. A video reward takes two calls:
 * videoRewardStart requests it and mediationVideoFinishedCallBack pays it out. The WWW coroutines
 * report failures through CloudErrorPopup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class GameManager : MonoBehaviour {

	// チュートリアル中のポップアップの popupMode (PopupMenu の番号の外)
	const int POPUP_MODE_TUTORIAL = 9;
	// 動画広告を要求したポップアップ 0:復帰ポイント 1:チャージスキル
	int videoRewardType;
	// skillSpawnEvent が前回見たスキルの状態
	int[] skillSpawnStatus = new int[3];

	/// <summary>
	/// popupMenu の直下のメニュー ("1_Top", "2_Play") を1つだけ表示する
	/// </summary>
	void NguiMenuSwitch (string name) {
		// With no popupMenu, nothing is shown or hidden, but selectedMenu is still recorded. A
		// name other than the two hides both menus.
		if (popupMenu) {
			foreach (string menu in new[] { "1_Top", "2_Play" }) {
				if (popupMenu.transform.Find (menu)) {
					popupMenu.transform.Find (menu).gameObject.SetActive (menu == name);
				}
			}
		}
		selectedMenu = name;
	}

	// ページごとに押せるボタン (3,5,7,9 はアイテムのレベル, 4,6,8,10 はタブ, 11 はスキル)
	static string TutorialLimitBtnName (int page) {
		switch (page) {
			case 3: case 5: case 7: case 9: return "Btn_Growth_LvUp";
			case 4: return "BtnItemTab_2";
			case 6: return "BtnItemTab_4";
			case 8: return "BtnItemTab_3";
			case 10: return "BtnItemTab_1";
			case 11: return "Btn_Skill_0";
			default: return string.Empty;
		}
	}

	void TutorialPopup (bool active, int type) {
		Transform popup = popupMenu.transform.Find ("TutorialPopup");
		popup.gameObject.SetActive (active);
		if (active) {
			popupMode = POPUP_MODE_TUTORIAL;
			// The game stays paused while the tutorial shows. Only the end branch of
			// TutorialEventCheck sets timeScale back to 1.
			Time.timeScale = 0f;
			tutorialLimitBtnName = TutorialLimitBtnName (tutorialSelectPageNum);
			// Page 4 reads the key TUTORIAL_PAGE_4. A key missing from the strings file shows the
			// key itself.
			popup.Find ("Label_Body").GetComponent<UILabel> ().text = LocalizationManager.Get ("TUTORIAL_PAGE_" + tutorialSelectPageNum);
		} else {
			popupMode = 0;
		}
	}

	/// <summary>
	/// 次のページへ進めて表示する。12 以上で終了し、そのページを保存する
	/// </summary>
	void TutorialEventCheck () {
		// Page 10 steps to 11, and page 11 is shown. Page 11 steps to 12, which saves 12, closes
		// the popup and resumes play. A page already at 12 stays at 12 and takes the end branch
		// again.
		if (tutorialSelectPageNum < 12) {
			tutorialSelectPageNum++;
		}
		if (tutorialSelectPageNum < 12) {
			TutorialPopup (true, 0);
		} else {
			PlayerPrefs.SetInt (Constant.PREF_NAME_TUTORIAL_PAGE_NUM, tutorialSelectPageNum);
			PlayerPrefs.Save ();
			TutorialPopup (false, 0);
			Time.timeScale = 1f;
			gameStatus = (int)Constant.GAME_STATUS.Play;
			GameSceneSingleton.Instance.setGameStatus (gameStatus);
		}
	}

	void ReviewPopup (bool active, int type) {
		if (popupMenu && popupMenu.transform.Find ("ReviewPopup")) {
			popupMenu.transform.Find ("ReviewPopup").gameObject.SetActive (active);
		}
	}

	/// <summary>
	/// スキルの発動と停止: 状態表示、発動のお知らせバルーン、1日の使用回数
	/// </summary>
	void skillSpawnEvent () {
		UiSkillStatusUpdate ();
		for (int i = 0; i < 3; i++) {
			// Example: previous [1,1,2] and now [1,2,2]. Only index 1 has just started, so balloon
			// 2 is added and the daily count rises by one.
			if (skillStatus[i] == 2 && skillSpawnStatus[i] != 2) {
				StatusBallonAdd (i + 1, string.Empty, 1);
				SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT++;
			}
			skillSpawnStatus[i] = skillStatus[i];
		}
	}

	// 葉の成長スキル: 全ての枝の葉を満たす
	void Skill3LeafPowerUp () {
		GameObject bonsai = GameObject.FindGameObjectWithTag ("Bonsai");
		if (!bonsai || !bonsai.GetComponent<LSystemsB> ()) {
			return;
		}
		// Makes one senteiEvent call with 1f per leafGrowthBarometer entry, on the generator
		// object and not on the bonsai found above.
		int branches = bonsai.GetComponent<LSystemsB> ().read.leafGrowthBarometer.Count;
		for (int i = 0; i < branches; i++) {
			lSystemGenObj.GetComponent<LSystemsGen> ().senteiEvent (i, 1f);
		}
	}

	void videoRewardStart (int type) {
		// The type has to be stored before pushAds, because the payout arrives later through
		// mediationVideoFinishedCallBack.
		videoRewardType = type;
		GameSceneSingleton.Instance.pushAds ();
	}

	/// <summary>
	/// 動画広告の結果 0:報酬獲得 1:閉じた
	/// </summary>
	public void mediationVideoFinishedCallBack (int result) {
		if (result != 0) {
			return;
		}
		if (videoRewardType == 0) {
			heartPoint += returnRewardHeartPoint;
			UiHeartPointUpdate ();
		} else if (videoRewardType == 1) {
			for (int i = 0; i < 3; i++) {
				// Skill 0 is never locked. Skills 1 and 2 stay locked until tapItemLv[0] reaches
				// their release levels. Only idle (status 0) unlocked skills are set to status 1
				// with a full cooldown timer.
				bool locked = (i == 1 && tapItemLv[0] < Constant.SKILL_DOUBLE_RELEASE_LV) || (i == 2 && tapItemLv[0] < Constant.SKILL_LEAF_GROWTH_RELEASE_LV);
				if (skillStatus[i] == 0 && !locked) {
					skillCoolDownTime[i] = skillCoolDownTimeLimit[i];
					skillStatus[i] = 1;
				}
			}
			skillChargeStatus = 0;
			skillChargeCoolDownTime = 0f;
		}
		Sound.PlaySe ("se_dia_get_point", -1, 0.7f);
	}

	IEnumerator changeCardBoard (bool flag) {
		// Returns at once when the VR object is already in the wanted state. Otherwise the 3D
		// camera is switched the other way, and orientation handling waits one frame.
		if (googleVRObj.activeSelf == flag) {
			yield break;
		}
		googleVRObj.SetActive (flag);
		cam3D.GetComponent<Camera> ().enabled = !flag;
		yield return null;
		ScreenOrientationEvent (0);
	}

	IEnumerator Share () {
		yield return null;
		Application.OpenURL ("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString (LocalizationManager.Get ("SNS_SHARE_MSG")));
	}

	IEnumerator SaveDataPost (string url, string json, int type) {
		WWW www = new WWW (url, Encoding.UTF8.GetBytes (json), new Dictionary<string, string> { { "Content-Type", "application/json" } });
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log ("SaveDataPost: " + www.error);
			// Only type 0 reports to the player, on success or failure; other types just log their
			// errors.
			if (type == 0) {
				CloudErrorPopup (www.error);
			}
		} else if (type == 0) {
			Popups (true, PopupMenu.CommonConfirmMenu, PopupArgType.TimeScaleNoneStop, LocalizationManager.Get ("POPUP_CLOUD_SAVE_MSG"), PopupCommonTypeArg.Default);
		}
	}

	IEnumerator SaveDataDownload (string url) {
		WWW www = new WWW (url);
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			CloudErrorPopup (www.error);
		} else {
			SaveData.Instance.ServerSaveLoad (www.text);
		}
	}

	IEnumerator UserTagPost (string url, string json) {
		WWW www = new WWW (url, Encoding.UTF8.GetBytes (json), new Dictionary<string, string> { { "Content-Type", "application/json" } });
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			CloudErrorPopup (www.error);
		}
	}

	// サーバーのエラー応答と未接続は共通確認ダイアログで伝える
	void CloudErrorPopup (string error) {
		// The error text fills placeholder {0} of the localized message. If that key is missing,
		// the key itself becomes the format, and the error text is dropped.
		Popups (true, PopupMenu.CommonConfirmMenu, PopupArgType.TimeScaleNoneStop, string.Format (LocalizationManager.Get ("POPUP_CLOUD_ERROR_MSG"), error), PopupCommonTypeArg.Default);
	}
}
