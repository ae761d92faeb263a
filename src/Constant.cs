/*
 * Shared constants for the game's scripts: PlayerPrefs key names, item and status enums,
 * level-scaling and skill thresholds, display-suffix and resource-name tables, ad identifiers and
 * save-server addresses. API_URL and the three endpoint strings built from it are the only values
 * that depend on the environment, through the BONSAI_API_URL variable.
 */
using System;

/// <summary>
/// Keys, tables and settings shared by the game's scripts.
/// </summary>
public static class Constant
{
	// PlayerPrefs keys
	public const string PREF_NAME_UUID = "UUID";
	/// <summary>
	/// These strings are the keys under which values are saved in PlayerPrefs, so renaming one
	/// leaves the value saved under the old name unread.
	/// </summary>
	public const string PREF_NAME_HEART_POINT = "HeartPoint";
	public const string PREF_NAME_DIA_POINT = "DiaPoint";
	public const string PREF_NAME_GROWTH_POINT = "GrowthPoint";
	public const string PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD = "GrowthNumberSegmentAdd";
	public const string PREF_NAME_GROWTH_POINT_TIME = "GrowthPointTime";
	public const string PREF_NAME_PLAY_START_TIME = "PlayStartTime";
	public const string PREF_NAME_PROGRESS_TIME = "ProgressTime";
	public const string PREF_NAME_PROGRESS_DAY = "ProgressDay";
	public const string PREF_NAME_DAILY_SAVE_DATE = "DailySaveDate";
	public const string PREF_NAME_ITEMS_TYPE_VAL = "ItemsTypeVal_";
	public const string PREF_NAME_SKILL_EACH_CHARGE_PROGRESS = "SkillEachChargeProgress_";
	public const string PREF_NAME_SKILL_CHARGE_PROGRESS = "SkillChargeProgress";
	public const string PREF_NAME_TUTORIAL_PAGE_NUM = "TutorialPageNum";
	public const string PREF_NAME_STATUS_TUTORIAL_FLG = "StatusTutorialFlg";
	public const string PREF_NAME_PLAY_COUNT = "PlayCount";

	public enum ItemType { NONE = 0, SCREEN_TAP_PLUS = 1, AUTO_PLUS = 2, OBJ_TAP_PLUS = 3, COLLECTION_ITEM_OBJ = 4 }
	/// <summary>
	/// ITEM_CATEGORY's 1 to 4 match the itemType that GameManager derives as tab index plus one:
	/// tap, auto, pickup and collection.
	/// </summary>
	public enum ITEM_CATEGORY { TAP = 1, AUTO = 2, PICKUP = 3, COLLECTION = 4 }
	public enum GAME_STATUS { Play = 0, Tutorial1 = 1 }
	public enum SE_TYPE { System = 0 }

	// GameManager.popupMode の値 (GameManager.PopupMenu と同じ番号)
	public const int POPUP_MENU_TYPE_NONE = 0;
	/// <summary>
	/// Popup_Switch/MenuType_6 in the built scene is this mission board.
	/// </summary>
	public const int POPUP_MENU_TYPE_6_MISSION_BOARD = 6;

	// 獲得値とコストはこのレベル間隔ごとに倍になる
	public const int MATH_DOUBLE_SPAN_LV = 25;
	/// <summary>
	/// Float twin for division without truncation: level 30 divided by 25 is 1 with ints but 1.2
	/// with 25f.
	/// </summary>
	public const float MATH_DOUBLE_SPAN_LV_FLOAT = 25f;
	// スキル解放のタップアイテムレベル
	public const int SKILL_DOUBLE_RELEASE_LV = 30;
	public const int SKILL_LEAF_GROWTH_RELEASE_LV = 50;
	// 成長ポイント1つあたりの秒数
	public const int TIME_TO_GROWTH_POINT_UNIT = 3600;

	// IntUnitization: 1000 ごとの単位 (1234567 は "1.234 M")
	public static readonly string[] INT_SUFFIX_STR = {
		"", "K", "M", "B", "T", "aa", "ab", "ac", "ad", "ae", "af", "ag", "ah", "ai",
		"aj", "ak", "al", "am", "an", "ao", "ap", "aq", "ar", "as", "at", "au", "av", "aw"
	};

	// コインの種類 1 から
	public static readonly int[] COIN_TYPE_VALUE = { 1, 5, 10, 50, 100 };

	// ピックアップアイテム (Prefabs/Bonsai/GenerateObj/)
	public static readonly string[] GENERATE_ANIMAL_OBJS = {
		"Item_Obj_Animal_0", "Item_Obj_Animal_1", "Item_Obj_Animal_2", "Item_Obj_Animal_3",
		"Item_Obj_Animal_4", "Item_Obj_Animal_5", "Item_Obj_Animal_6", "Item_Obj_Animal_7",
		"Item_Obj_Animal_8", "Item_Obj_Animal_9", "Item_Obj_Animal_10", "Item_Obj_Animal_11"
	};

	// コレクションアイテム (Prefabs/Bonsai/GenerateDecoObj/), mod_resource_N は島の解放
	public static readonly string[] GENERATE_DECO_OBJS = {
		"Item_Obj_Deco_Torii", "Item_Obj_Deco_Lantern", "Item_Obj_Deco_Bridge", "Item_Obj_Deco_House",
		"Item_Obj_Deco_Pagoda", "mod_resource_1", "Item_Obj_Res1_Shrine", "mod_resource_2",
		"Item_Obj_Res2_Tower", "Item_Obj_Res2_Garden", "mod_resource_3", "Item_Obj_Res3_Castle"
	};

	public const string PRIVACYPOLICY_URL = "https://example.com/privacy";

	// 広告 (プレースホルダー)
	public const string SDK_ADMOB_BANNER_UNIT_ID = "ca-app-pub-0000000000000000/0000000001";
	public const string SDK_ADMOB_INSTI_UNIT_ID = "ca-app-pub-0000000000000000/0000000002";
	public const string SDK_ADMOB_VIDEO_REWARD_AD_UNIT_ID = "ca-app-pub-0000000000000000/0000000003";
	public const string SDK_APPLOVIN_API_KEY = "APPLOVIN_SDK_KEY";

	// セーブサーバー (設定 BONSAI_API_URL, 既定はこのマシン)
	public static readonly string API_URL = Environment.GetEnvironmentVariable("BONSAI_API_URL") ?? "http://127.0.0.1:8642/";
	public static readonly string MY_SET_API_URL = API_URL + "set?id=";
	public static readonly string MY_GET_API_URL = API_URL + "get?id=";
	public static readonly string MY_USERTAG_API_URL = API_URL + "usertag?id=";
}
