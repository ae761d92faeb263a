// The rules the jobs rest on that can break on their own, related cases grouped, and the mends
// of the plain slips that the job tests do not already hold.
using System;
using UnityEngine;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// The current time as a Unix timestamp from the game's own converter.
	/// </summary>
	static long Now => GameManager.TimeUtil.GetUnixTime(DateTime.Now);
	/// <summary>
	/// Builds a UTC DateTime, so the timestamp does not depend on the machine's time zone.
	/// </summary>
	static long Utc(int y, int mo, int d, int h, int mi, int s) => GameManager.TimeUtil.GetUnixTime(new DateTime(y, mo, d, h, mi, s, DateTimeKind.Utc));

	[Fact]
	public void ItemBuyConditionBuyableUnmetConditionAndTooFewPoints()
	{
		using (var p = new Play(12).Start())
		{
			// This BigInteger takes a string, so it is the game's type and not System.Numerics.
			p.Set("heartPoint", new BigInteger("1000"));
			// Returns 2 while the tap item is at its starting level. Get returns the live array,
			// so setting element 0 to 10 changes GameManager itself, and the same call then
			// returns 1.
			Assert.Equal(2, p.Call("ItemBuyCondition", 2, 0, 1, "100"));
			p.Get<int[]>("tapItemLv")[0] = 10;
			Assert.Equal(1, p.Call("ItemBuyCondition", 2, 0, 1, "100"));
			// A price of 1001 against 1000 points gives 4.
			Assert.Equal(4, p.Call("ItemBuyCondition", 2, 0, 1, "1001"));
			// With diaPoint at its initial value the price of 20 gives 4; at 50 it gives 1, while
			// index 3 of the same type gives 2.
			Assert.Equal(4, p.Call("ItemBuyCondition", 4, 1, 1, "20"));
			p.Set("diaPoint", new BigInteger("50"));
			Assert.Equal(1, p.Call("ItemBuyCondition", 4, 1, 1, "20"));
			Assert.Equal(2, p.Call("ItemBuyCondition", 4, 3, 1, "20"));
		}
	}

	[Fact]
	public void MyMathCoefficientDoublesEverySpanAndClampsTheMultiple()
	{
		using (var p = new Play(12).Start())
		{
			// Calls MyMathCoefficient(c, lv, t) and compares the text of the result.
			Func<int, int, int, string> f = (c, lv, t) => p.Call("MyMathCoefficient", c, lv, t).ToString();
			// With c 3 and t 1 the result is the level times a factor that doubles every 25
			// levels: 24 gives 24, 25 gives 50, 50 gives 50 x 4 = 200.
			Assert.Equal("24", f(3, 24, 1));
			Assert.Equal("50", f(3, 25, 1));
			Assert.Equal("200", f(3, 50, 1));
			// Coefficient 9 instead of 3 triples the level-24 result, from 24 to 72.
			Assert.Equal("72", f(9, 24, 1));
			Assert.Equal("120", f(3, 1, 0));
			// At level 5000 the multiple no longer doubles: the result is the level times the same
			// fixed multiple used below. It is parsed with System.Numerics because the value
			// exceeds long.
			Assert.Equal((System.Numerics.BigInteger)5000 * 9223372036854770000, System.Numerics.BigInteger.Parse(f(3, 5000, 1)));
			// past level 1000 the speed term uses four times the level: 120 + 8000 / 80 = 220
			Assert.Equal((System.Numerics.BigInteger)2000 * 9223372036854770000 * 220, System.Numerics.BigInteger.Parse(f(3, 2000, 0)));
		}
	}

	[Fact]
	public void IntUnitizationPicksTheSuffixByThousands()
	{
		using (var p = new Play(12).Start())
		{
			// Values below 1000 come back unchanged, with no suffix.
			Assert.Equal("999", p.Call("IntUnitization", "999"));
			Assert.Equal("1.000 K", p.Call("IntUnitization", "1000"));
			// The digits are cut, not rounded: 1234567 gives 1.234, not 1.235.
			Assert.Equal("1.234 M", p.Call("IntUnitization", "1234567"));
			Assert.Equal("98.765 T", p.Call("IntUnitization", "98765432109876"));
		}
	}

	[Fact]
	public void DateUpdateAndDailyLimitTimeAcrossMidnight()
	{
		using (var p = new Play(12).Start())
		{
			// Thirty seconds before midnight UTC, with the saved daily date equal to that same
			// day.
			p.Set("now", Utc(2026, 12, 13, 23, 59, 30));
			PlayerPrefs.SetInt(Constant.PREF_NAME_DAILY_SAVE_DATE, 20261213);
			// Time left to midnight, written as hours:minutes:seconds without zero padding.
			Assert.Equal("0:0:30", p.Call("DailyLimitTime", 0));
			Assert.False((bool)p.Call("DateUpdate", true));
			p.Set("now", Utc(2026, 12, 14, 0, 0, 10));
			Assert.Equal("23:59:50", p.Call("DailyLimitTime", 0));
			// With false, DateUpdate reports the new day but leaves the saved date as it was.
			Assert.True((bool)p.Call("DateUpdate", false));
			Assert.Equal(20261213, PlayerPrefs.GetInt(Constant.PREF_NAME_DAILY_SAVE_DATE));
			// With true it writes the new date, so the next call finds nothing new.
			Assert.True((bool)p.Call("DateUpdate", true));
			Assert.Equal(20261214, PlayerPrefs.GetInt(Constant.PREF_NAME_DAILY_SAVE_DATE));
			Assert.False((bool)p.Call("DateUpdate", true));
		}
	}

	[Fact]
	public void BonsaiGrowthUpdateCapsAtTheTapLevelLimitAndKeepsOnlyAPartUnitAsLeftover()
	{
		using (var p = new Play(12).Start())
		{
			int unit = Constant.TIME_TO_GROWTH_POINT_UNIT;
			long now = Now;
			p.Set("now", now);
			// Ten whole units of growth time have passed, yet only 5 segments are added and the
			// growth time is reset to now.
			PlayerPrefs.SetString(Constant.PREF_NAME_GROWTH_POINT_TIME, (now - 10 * unit).ToString());
			p.Call("BonsaiGrowthUpdate");
			Assert.Equal(5, PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD));
			Assert.Equal(now.ToString(), PlayerPrefs.GetString(Constant.PREF_NAME_GROWTH_POINT_TIME));
			PlayerPrefs.SetString(Constant.PREF_NAME_GROWTH_POINT_TIME, (now - 100).ToString());
			// A hundred seconds after a stored 200 gives 300, one point per elapsed second.
			PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_POINT, 200);
			p.Call("BonsaiGrowthUpdate");
			Assert.Equal(300, PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_POINT));
			PlayerPrefs.SetString(Constant.PREF_NAME_GROWTH_POINT_TIME, (now - unit + 100).ToString());
			// With the tap level raised to 10 the count goes from 5 to 6, and the stored growth
			// point ends at 0.
			p.Get<int[]>("tapItemLv")[0] = 10;
			p.Call("BonsaiGrowthUpdate");
			Assert.Equal(0, PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_POINT));
			Assert.Equal(6, PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD));
		}
	}

	[Fact]
	public void InitDataLoadClockSetBackFillsTheMetersAndNoAutoItemsPayNoOfflineReward()
	{
		using (var p = new Play(12))
		{
			// A progress time 500 seconds ahead of now looks like a clock set back.
			PlayerPrefs.SetString(Constant.PREF_NAME_PROGRESS_TIME, (Now + 500).ToString());
			PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, "7");
			p.Start();
			// The skill meters start full: charge at 300 and the first skill at 60.
			Assert.Equal(300f, p.Get<float>("skillChargeCoolDownTime"));
			Assert.Equal(60f, p.Get<float[]>("skillCoolDownTime")[0]);
			// heartPoint stays 7 and no popup opens, so no offline reward is paid without auto
			// items.
			Assert.Equal("7", p.Get<BigInteger>("heartPoint").ToString());
			Assert.False(p.Active("Popup_Switch"));
		}
	}

	[Fact]
	public void BugFixUpdateParamV2CapsOversizedSavedValuesAndGrantsDiamondsOnce()
	{
		using (var p = new Play(12))
		{
			// Oversized saved levels and a 41-digit heart point are in place before Start.
			PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "1_0", 2000);
			PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "2_3", 5000);
			PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, new string('9', 41));
			p.Start();
			// Start cuts the tap level to 1400 and item 2_3 to 1300, replaces the heart point,
			// grants 3000 diamonds and shows the notice.
			Assert.Equal(1400, p.Get<int[]>("tapItemLv")[0]);
			Assert.Equal(1300, PlayerPrefs.GetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "2_3"));
			Assert.Equal("1203000000000000000000000000000000000000", p.Get<BigInteger>("heartPoint").ToString());
			Assert.Equal("3000", p.Get<BigInteger>("diaPoint").ToString());
			Assert.Equal(LocalizationManager.Get("POPUP_BUG_TRADE_MES"), p.Label("MenuType_5/Label_Body"));
			// A second direct call leaves diaPoint at 3000.
			p.Call("BugFixUpdateParamV2");
			Assert.Equal("3000", p.Get<BigInteger>("diaPoint").ToString());
		}
	}

	[Fact]
	public void TutorialLetsOnlyThePagesButtonThrough()
	{
		using (var p = new Play(4).Start())
		{
			// On page 4 only the Next button acts; Stop and tab 3 open nothing.
			p.Run("click Btn_MesNext", "click Btn_Stop", "click BtnItemTab_3");
			Assert.False(p.Active("Popup_Switch"));
			Assert.False(p.Active("ScrollView_3"));
			p.Run("click BtnItemTab_2");
			Assert.True(p.Active("ScrollView_2"));
			// Tab 2 is the page's own button: it opens its list and moves the tutorial to page 5.
			Assert.Equal(5, p.Get<int>("tutorialSelectPageNum"));
			// In that list only Item_0's level-up button passes; Item_1's is ignored.
			p.Run("click Btn_MesNext", "click ScrollView_2/UIGrid/Item_1/LockMenu/Btn_Growth_LvUp");
			Assert.False(p.Active("Popup_Switch"));
			p.Run("click ScrollView_2/UIGrid/Item_0/LockMenu/Btn_Growth_LvUp");
			Assert.True(p.Active("Popup_Switch/MenuType_4"));
		}
	}

	[Fact]
	public void CloudSaveAndRestoreAgainstTheServerAndItsErrorAnswer()
	{
		using (var p = new Play(12))
		{
			PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, "777");
			p.Start();
			// the interval save has put every point into PlayerPrefs by then
			p.Run("wait 10.1", "click Btn_Stop", "click Btn_PopupMenuType_3_CloudSave", "wait 0.1", "click Btn_PopupMenu_Close");
			string saved = PlayerPrefs.GetString(Constant.PREF_NAME_HEART_POINT);
			// Only the first digit is checked, since the exact saved value is not fixed here.
			Assert.StartsWith("7", saved);
			// The local value is overwritten, so a real restore shows as a change.
			PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, "1");
			p.Run("click Btn_Stop", "click Btn_PopupMenuType_3_CloudRestore");
			Assert.True(p.Active("Popup_Switch/MenuType_7"));
			// The left button of the confirm popup goes back to menu 3 without restoring.
			p.Run("click Btn_PopupMenuType_7_Left");
			Assert.True(p.Active("Popup_Switch/MenuType_3"));
			p.Run("click Btn_PopupMenuType_3_CloudRestore");
			// The right button restores and reloads MainBonsai, after which both PlayerPrefs and
			// the new GameManager hold the saved value.
			string printed = p.Run("click Btn_PopupMenuType_7_Right", "wait 0.1");
			Assert.Contains("[Application] LoadLevel MainBonsai", printed);
			Assert.Equal(saved, PlayerPrefs.GetString(Constant.PREF_NAME_HEART_POINT));
			Assert.Equal(saved, p.Get<BigInteger>("heartPoint").ToString());
			// An unknown uuid makes the server answer 404, and the popup shows that error.
			PlayerPrefs.SetString(Constant.PREF_NAME_UUID, "nobody");
			p.Run("click Btn_Stop", "click Btn_PopupMenuType_3_CloudRestore", "click Btn_PopupMenuType_7_Right", "wait 0.1");
			Assert.Equal("The cloud data request failed (404 Not Found).", p.Label("MenuType_5/Label_Body"));
		}
	}

	[Fact]
	public void RankBandsPickupNextGainAndMissionTapRewardKeepTheirBase()
	{
		using (var p = new Play(12))
		{
			// Enough points for the purchases below.
			PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, "100000");
			p.Start();
			var gen = p.Gm.lSystemGenObj.GetComponent<LSystemsGen>();
			gen.numberSegmentsAdd = 9;
			// The rank steps from 1 to 2 between 9 and 10 segments.
			Assert.Equal(1, p.Call("GetBonsaiRank"));
			gen.numberSegmentsAdd = 10;
			Assert.Equal(2, p.Call("GetBonsaiRank"));
			// one more pickup level adds one level's gain: 2 x 2 - 2 x 1
			p.Run("click BtnItemTab_3", "click ScrollView_3/UIGrid/Item_0/LockMenu/Btn_Growth_LvUp");
			Assert.Equal("+2", p.Label("ScrollView_3/UIGrid/Item_0/UnLockMenu/Btn_Growth_LvUp/Label_BtnGrowthPlusPoint"));
			// the +10 levels reward keeps the base 1 of the tap gain
			SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT = 5;
			p.Run("click Btn_MissionBoard", "click Mission_Daily_3/LockMenu/Btn_Mission_RewardGet", "click Btn_PopupMenu_Close");
			Assert.Equal(10, p.Get<int[]>("tapItemLv")[0]);
			p.Set("heartPoint", new BigInteger("0"));
			p.Run("wait 0.3", "tap 100 100");
			// One tap after zeroing heartPoint gives 11.
			Assert.Equal("11", p.Get<BigInteger>("heartPoint").ToString());
		}
	}
}
