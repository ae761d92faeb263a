/*
 * Copies game progress between the SaveData singleton and Unity PlayerPrefs in both directions,
 * and caps values above fixed limits. SaveDataToPlayerPrefs writes each SaveData field under a
 * Constant key and flushes. PlayerPrefsToSaveData reads the same keys back and saves SaveData.
 * Item level arrays are keyed by type number 1 to 4 plus index, and their counts come from this
 * GameManager's tapItemLv, autoItemLv, pickupItemLv and collectionItemLv, so the SaveData arrays
 * must be at least that long. The nested TimeUtil converts between DateTime and Unix seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Numerics;

public partial class GameManager : MonoBehaviour {

	/// <summary>
	/// Calls SaveData.Reload before reading any field, so what gets written is whatever Reload
	/// leaves in the singleton, not earlier in-memory values.
	/// </summary>
	public void SaveDataToPlayerPrefs(){
		SaveData.Instance.Reload();              
		PlayerPrefs.SetString (Constant.PREF_NAME_HEART_POINT, SaveData.Instance.jsonUtility_PREF_NAME_HEART_POINT);                      // ハート数                   
		PlayerPrefs.SetString (Constant.PREF_NAME_DIA_POINT, SaveData.Instance.jsonUtility_PREF_NAME_DIA_POINT);                          // キング守護石数                 
		PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_POINT,SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_POINT);                    // 成長因子                   
		PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD,SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD); // スキル経験値加算区間
		PlayerPrefs.SetString (Constant.PREF_NAME_PLAY_START_TIME, SaveData.Instance.jsonUtility_PREF_NAME_PLAY_START_TIME);              // ゲームスタート時間
		PlayerPrefs.SetString (Constant.PREF_NAME_PROGRESS_TIME, SaveData.Instance.jsonUtility_PREF_NAME_PROGRESS_TIME);                 // プレイ時間
		PlayerPrefs.SetString (Constant.PREF_NAME_GROWTH_POINT_TIME, SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_POINT_TIME);         // 現在の成長因子計算時間
		 
		// The outer loop only picks which array to write. For type 2, index 5, the key is
		// PREF_NAME_ITEMS_TYPE_VAL followed by "2_5".
		for(int i=1;i<=4;i++){
			if (i == 1) {
				for(int j=0;j<tapItemLv.Length;j++){
					PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString() + "_" + j.ToString(), SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1 [j]);
				}
			} else if (i == 2) {
				for(int j=0;j<autoItemLv.Length;j++){
					PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString() + "_" + j.ToString(), SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2 [j]);
				}
			} else if (i == 3) {
				for(int j=0;j<pickupItemLv.Length;j++){
					PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString() + "_" + j.ToString(), SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3 [j]);
				}
			} else if (i == 4) {
				for(int j=0;j<collectionItemLv.Length;j++){
					PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString() + "_" + j.ToString(), SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type4 [j]);
				}					
			}
		}

		// There are three per-skill charge values. Each key is the prefix, the index, then a
		// trailing underscore, e.g. prefix + "0_".
		for(int j=0;j<3;j++){
			PlayerPrefs.SetFloat (Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + j.ToString() + "_", SaveData.Instance.jsonUtility_PREF_NAME_SKILL_EACH_CHARGE_PROGRESS[j]);
		}
		PlayerPrefs.SetFloat(Constant.PREF_NAME_SKILL_CHARGE_PROGRESS,SaveData.Instance.jsonUtility_PREF_NAME_SKILL_CHARGE_PROGRESS);    // スキル溜まり割合
		PlayerPrefs.SetInt(Constant.PREF_NAME_TUTORIAL_PAGE_NUM,SaveData.Instance.jsonUtility_PREF_NAME_TUTORIAL_PAGE_NUM);             // チュートリアルページ              
		PlayerPrefs.SetInt(Constant.PREF_NAME_PLAY_COUNT,SaveData.Instance.jsonUtility_PREF_NAME_PLAY_COUNT);                          // プレイカウント

		// Flushes to disk now instead of waiting for Unity's own save of PlayerPrefs on quit.
		PlayerPrefs.Save ();
	}


	/// <summary>
	/// Reverse of SaveDataToPlayerPrefs. Missing numeric keys read as 0 and missing time and point
	/// strings as "0".
	/// </summary>
	public void PlayerPrefsToSaveData(){
		SaveData.Instance.jsonUtility_PREF_NAME_HEART_POINT = PlayerPrefs.GetString (Constant.PREF_NAME_HEART_POINT, "0");
		SaveData.Instance.jsonUtility_PREF_NAME_DIA_POINT = PlayerPrefs.GetString (Constant.PREF_NAME_DIA_POINT, "0");
		SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_POINT = PlayerPrefs.GetInt (Constant.PREF_NAME_GROWTH_POINT, 0);
		SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD = PlayerPrefs.GetInt (Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, 0);
		SaveData.Instance.jsonUtility_PREF_NAME_PLAY_START_TIME = PlayerPrefs.GetString (Constant.PREF_NAME_PLAY_START_TIME, "0");
		SaveData.Instance.jsonUtility_PREF_NAME_PROGRESS_TIME = PlayerPrefs.GetString (Constant.PREF_NAME_PROGRESS_TIME, "0");
		SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_POINT_TIME = PlayerPrefs.GetString (Constant.PREF_NAME_GROWTH_POINT_TIME, "0");

		// These keys must match the ones written above. Concatenating the int directly gives the
		// same text as ToString(), e.g. prefix + "1_0".
		for (int j = 0; j < tapItemLv.Length; j++) {
			SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1 [j] = PlayerPrefs.GetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + 1 + "_" + j, 0);
		}
		for (int j = 0; j < autoItemLv.Length; j++) {
			SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2 [j] = PlayerPrefs.GetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + 2 + "_" + j, 0);
		}

		for (int j = 0; j < pickupItemLv.Length; j++) {
			SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3 [j] = PlayerPrefs.GetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + 3 + "_" + j, 0);
		}

		for (int j = 0; j < collectionItemLv.Length; j++) {
			SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type4 [j] = PlayerPrefs.GetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + 4 + "_" + j, 0);
		}
		for (int j = 0; j < 3; j++) {
			SaveData.Instance.jsonUtility_PREF_NAME_SKILL_EACH_CHARGE_PROGRESS [j] = PlayerPrefs.GetFloat (Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + j + "_", 0f);
		}

		SaveData.Instance.jsonUtility_PREF_NAME_SKILL_CHARGE_PROGRESS = PlayerPrefs.GetFloat (Constant.PREF_NAME_SKILL_CHARGE_PROGRESS, 0f);
		SaveData.Instance.jsonUtility_PREF_NAME_TUTORIAL_PAGE_NUM = PlayerPrefs.GetInt (Constant.PREF_NAME_TUTORIAL_PAGE_NUM, 0);
		SaveData.Instance.jsonUtility_PREF_NAME_PLAY_COUNT = PlayerPrefs.GetInt (Constant.PREF_NAME_PLAY_COUNT, 0);
		// Persists SaveData once, after every field has been read.
		SaveData.Instance.Save ();
	}


	//RC検査対応 20171120
	private void BugFixUpdateParamV2() {
		// cappedFlg records whether anything was capped, so the compensation and popup below
		// happen at most once per call, however many values changed.
		bool cappedFlg = false;
		// The heart total is held as a decimal string. Past 40 characters it is replaced by a
		// fixed value, written to PlayerPrefs and reparsed into heartPoint before the UI refresh.
		if (SaveData.Instance.jsonUtility_PREF_NAME_HEART_POINT.ToString().Length > 40) {
			cappedFlg = true;
			SaveData.Instance.jsonUtility_PREF_NAME_HEART_POINT = "1203000000000000000000000000000000000000";
			PlayerPrefs.SetString (Constant.PREF_NAME_HEART_POINT, SaveData.Instance.jsonUtility_PREF_NAME_HEART_POINT);
			heartPoint = new BigInteger(SaveData.Instance.jsonUtility_PREF_NAME_HEART_POINT, 10);
			UiHeartPointUpdate ();
		}
		for (int i = 1; i <= 4; i++) {
			if (i == 1) {
				// Type 1 checks only index 0 against 1400. Types 2 and 3 check indexes 0 to 24
				// against 1300, so those arrays need at least 25 entries. Type 4 has no branch and
				// is not checked.
				for (int j = 0; j < 1; j++) {
					if (SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1 [j] > 1400) {
						cappedFlg = true;
						SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1 [j] = 1400;
						// Each capped value goes to SaveData, PlayerPrefs and the live level array
						// together, so all three hold the same level.
						PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString() + "_" + j.ToString(), SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1 [j]);
						tapItemLv [j] = 1400;
					}
				}
			} else if (i == 2) {
				for (int j = 0; j < 25; j++) {
					if (SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2 [j] > 1300) {
						cappedFlg = true;
						SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2 [j] = 1300;
						PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString() + "_" + j.ToString(), SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2 [j]);
						autoItemLv [j] = 1300;
					}
				}
			} else if (i == 3) {
				for (int j = 0; j < 25; j++) {
					if (SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3 [j] > 1300) {
						cappedFlg = true;
						SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3 [j] = 1300;
						PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString() + "_" + j.ToString(), SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3 [j]);
						pickupItemLv [j] = 1300;
					}
				}
			}
		}

		// Flushes PlayerPrefs even when nothing was capped.
		PlayerPrefs.Save ();
		if (cappedFlg) {
			// diaPoint rises by 3000 only when something was capped. A confirm popup that does not
			// stop the time scale then shows the localized message.
			diaPoint += 3000;
			UiDiaPointUpdate ();
			Popups (true, GameManager.PopupMenu.CommonConfirmMenu, GameManager.PopupArgType.TimeScaleNoneStop, LocalizationManager.Get("POPUP_BUG_TRADE_MES"), GameManager.PopupCommonTypeArg.Default);
		}
	}



	//メニューのID
	public enum PopupMenu
	{
		Default = 0,
		ResumePointBackMenu = 1,    // update 20170911 メンテナンス対応
			SkillChargeCheckMenu = 2,   // update 20171020 アイテム使用チャレンジ
			SettingMenu = 3,            // update 20171020 設定
			ConditionAlertMenu = 4,     // update 20171024 アイテム前提条件チェック
			CommonConfirmMenu = 5,      // update 20171025 共通確認ダイアログ（表示テキストは引数で指定する）
			MissionBoardMenu = 6,       // update 20171101 ミッション
			CommonYesNoMenu = 7,        // update 20171106 役割共通化
			TotalDataBoardMenu = 8,     // update 20170919 累計記録
	}

	public enum PopupArgType
	{
		TimeScaleStop = 0,
		TimeScaleNoneStop = 1,
	};

	public enum PopupCommonTypeArg // 通常は付与しないため省略と同義の値
	{
		Default = 0,
		CloudRestore = 1,
		AndroidQuit = 2,
	};

	private static int POPUP_MENUTYPE_COUNT_MAX = 8; // ポップアップ制御に使う配列数

	// 時間
	public static class TimeUtil {
		/// <summary>
		/// DateTime subtraction ignores Kind, so callers should pass UTC values. A local time would
		/// be offset by the zone difference.
		/// </summary>
		private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); // UTC 1970/1/1 0:00:00

		// Unix時間を取得する
		public static long GetUnixTime (DateTime dateTime) {
			// The cast truncates toward zero, so 90.9 seconds after the epoch returns 90.
			return (long)(dateTime - UnixEpoch).TotalSeconds;
		}

		// Unix時間(秒)からDateTimeを取得する
		public static DateTime GetDateTime (long unixTime) {
			// The result keeps the epoch's UTC Kind.
			return UnixEpoch.AddSeconds(unixTime);
		}

	}




}
