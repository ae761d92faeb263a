// One test a job of the bonsai game (shared/jobs.md 1 to 17), started through the host.
using System;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test wraps its Play in a using block, so Dispose runs even when an assertion throws. Tests
/// that need a saved game write PlayerPrefs before calling Start, so the values already exist when
/// the scene starts.
/// </summary>
public class BonsaiJobTests
{
	/// <summary>
	/// Unix time of the local clock. Tests subtract seconds from it to backdate stored times: Now -
	/// 100 sets a last progress time 100 s ago.
	/// </summary>
	static long Now => GameManager.TimeUtil.GetUnixTime(DateTime.Now);
	/// <summary>
	/// Blocks on Result to fetch, as text, what the save server holds for the uuid appended to the
	/// GET URL. A failed request surfaces as an AggregateException that fails the test.
	/// </summary>
	static string ServerGet(string uuid) { using (var c = new HttpClient()) return c.GetStringAsync(Constant.MY_GET_API_URL + uuid).Result; }

	[Fact]
	public void Job01_TitleStartSwitchesCamerasAndLoadsMainBonsai()
	{
		// Starts from the Title scene so that pressing the start button can be seen to load
		// MainBonsai.
		using (var p = new Play().Start("Title"))
		{
			Camera eventCam = p.Gm.camEvent3D.GetComponent<Camera>(), cam = p.Gm.cam3D.GetComponent<Camera>();
			// A pref written by hand must still hold its value after Host.Leave; this is checked
			// before the start button is pressed.
			PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, "5");
			Host.Leave();
			Assert.Equal("5", PlayerPrefs.GetString(Constant.PREF_NAME_HEART_POINT));
			// Run returns what was printed during its commands, and that output is how the
			// LoadLevel call is observed.
			string printed = p.Run("click Btn_Start");
			Assert.False(eventCam.enabled);
			Assert.True(cam.enabled);
			Assert.Contains("[Application] LoadLevel MainBonsai", printed);
			Assert.Equal("2_Play", p.Gm.selectedMenu);
			Assert.NotNull(GameObject.Find("MainStage"));
		}
	}

	[Fact]
	public void Job02_FirstStartMakesUuidDefaultsTimesSeedsAndEntersTutorial()
	{
		using (var p = new Play().Start())
		{
			Assert.Contains("GcG", PlayerPrefs.GetString(Constant.PREF_NAME_UUID));
			Assert.Equal(1, PlayerPrefs.GetInt("EcoQuality"));
			// The fallbacks in these reads are values no game code writes: 9 for BgmMute and "0"
			// for the start time. Passing asserts therefore prove the keys were really written on
			// first start.
			Assert.Equal(0, PlayerPrefs.GetInt("BgmMute", 9));
			Assert.NotEqual("0", PlayerPrefs.GetString(Constant.PREF_NAME_PLAY_START_TIME, "0"));
			Assert.Equal(PlayerPrefs.GetString(Constant.PREF_NAME_PLAY_START_TIME), PlayerPrefs.GetString(Constant.PREF_NAME_GROWTH_POINT_TIME));
			var seeds = DataManager.Load<LSystemsModel>("LSystemsModel_0");
			// At least one random seed of the first L-system model must be nonzero, showing the
			// seeds were generated rather than left at zero.
			Assert.Contains(seeds.RandFloatP5, v => v != 0f);
			Assert.Empty(GameObject.FindGameObjectsWithTag("Bonsai"));
			Assert.Equal((int)Constant.GAME_STATUS.Tutorial1, GameSceneSingleton.Instance.gameStatus);
			Assert.Equal(LocalizationManager.Get("TUTORIAL_PAGE_0"), p.Label("TutorialPopup/Label_Body"));
			Assert.True(System.IO.File.Exists(PlayerPrefs.FilePath));
		}
	}

	[Fact]
	public void Job03_LaterStartRestoresPaysOfflineIncomeResetsMissionsAndCloudSaves()
	{
		// The Play is built without Start so the prefs below can be seeded first; p.Start()
		// follows the writes.
		using (var p = new Play(12))
		{
			PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, "1000");
			PlayerPrefs.SetString(Constant.PREF_NAME_DIA_POINT, "5");
			PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "1_0", 10);
			PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "2_0", 3);
			PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "3_0", 1);
			PlayerPrefs.SetFloat(Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + "0_", 5f);
			PlayerPrefs.SetString(Constant.PREF_NAME_PROGRESS_TIME, (Now - 100).ToString());
			// A stored daily save date far in the past makes this start a new day, so the daily
			// login bonus count becomes 1 and the date is rewritten.
			PlayerPrefs.SetInt(Constant.PREF_NAME_DAILY_SAVE_DATE, 20000101);
			p.Start();
			// auto income 1 + 3 a second times one animal + 1, 100 s away
			int hearts = int.Parse(p.Get<BigInteger>("heartPoint").ToString());
			// Worked: 8 hearts a second over 100 s gives 800 offline (shown as Hearts800), and
			// adding the 1000 seeded gives 1800. The upper bound of 1824 leaves room for 3 s of
			// play at 8 a second before the read.
			Assert.InRange(hearts, 1800, 1824);
			Assert.Equal("5", p.Get<BigInteger>("diaPoint").ToString());
			Assert.True(p.Active("Popup_Switch/MenuType_1"));
			Assert.Contains("Hearts800", p.Label("MenuType_1/Label_Body"));
			// offline seconds charge the skills: 5 + 100 passes skill 0's limit, the charge gets 100
			Assert.Equal(60f, p.Get<float[]>("skillCoolDownTime")[0]);
			// The charge cool-down should match the 100 offline seconds, with 2 s spare for the
			// time spent starting.
			Assert.InRange(p.Get<float>("skillChargeCoolDownTime"), 100f, 102f);
			// Tab 2 lists item type 2, whose slot 0 was seeded at level 3 above.
			Assert.Equal("Level 3", p.Label("ScrollView_2/UIGrid/Item_0/UnLockMenu/Label_Growth_1_Lv"));
			Assert.Equal(-36f, p.Gm.camera3dObservationObj.GetComponent<ObservationCamera>().cameraMaxZoomOut);
			Assert.Contains("openSeedFlg", GameObject.Find("Sky_Island_Lid").GetComponent<Animator>().triggers);
			Assert.Equal(1, SaveData.Instance.jsonUtility_DAILY_LOGIN_BONUS);
			Assert.NotEqual(20000101, PlayerPrefs.GetInt(Constant.PREF_NAME_DAILY_SAVE_DATE));
			// After 5.1 s the lid object must be gone and the cloud save must hold the 5 seeded
			// diamonds, read back from the server by this player's uuid.
			p.Run("wait 5.1");
			Assert.Null(GameObject.Find("Sky_Island_Lid"));
			Assert.Contains("\"jsonUtility_PREF_NAME_DIA_POINT\":\"5\"", ServerGet(PlayerPrefs.GetString(Constant.PREF_NAME_UUID)));
		}
	}

	[Fact]
	public void Job04_TapEarnsTheTapGainShowsPlusAndCountsTheDay()
	{
		using (var p = new Play(12))
		{
			// With item type 1 slot 0 at level 9, one tap from zero hearts is expected to be worth
			// 10. The balance, its label and the plus text therefore all read 10.
			PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "1_0", 9);
			p.Start();
			p.Run("tap 100 100");
			Assert.Equal("10", p.Get<BigInteger>("heartPoint").ToString());
			Assert.Equal("10", p.Label("HeartPoint/Label_HeartPoint"));
			Assert.Equal("+10", p.Label("HeartPointPlusObj/Label_HeartPointPlus"));
			Assert.Equal(1, SaveData.Instance.jsonUtility_DAILY_TAP_COUNT);
		}
	}

	[Fact]
	public void Job05_IncomeOverTimeAutoPointsHeartsBalloonsRewardAndIntervalSave()
	{
		using (var p = new Play(12).Start())
		{
			// 12.2 s of income should leave 12 to 13 hearts. That is also long enough for a
			// pick-up heart and a balloon to appear and for the interval save to store a progress
			// time.
			p.Run("wait 12.2");
			Assert.InRange(int.Parse(p.Get<BigInteger>("heartPoint").ToString()), 12, 13);
			Assert.NotNull(GameObject.Find("PickUpHeart(Clone)"));
			Assert.NotEmpty(p.Gm.BalloonParentObj.transform.Cast<Transform>());
			Assert.NotEqual("0", PlayerPrefs.GetString(Constant.PREF_NAME_PROGRESS_TIME, "0"));
			// Tapping the screen centre collects the pick-up heart, which moves the expected range
			// from 12–13 up to 14–15.
			p.Run("tap 360 640");
			Assert.Null(GameObject.Find("PickUpHeart(Clone)"));
			Assert.InRange(int.Parse(p.Get<BigInteger>("heartPoint").ToString()), 14, 15);
			// the reward object comes once play time passes 30 s
			p.Set("starttime", Now - 40);
			p.Run("wait 1.1");
			Assert.NotNull(GameObject.Find("RewardObj(Clone)"));
			// Tapping the reward object and waiting 2 s pays 10 diamonds from zero and removes the
			// object.
			p.Run("tap 360 640", "wait 2");
			Assert.Equal("10", p.Get<BigInteger>("diaPoint").ToString());
			Assert.Null(GameObject.Find("RewardObj(Clone)"));
		}
	}

	[Fact]
	public void Job06_ItemShopTabsLevelUpsConditionsShortageAndStage()
	{
		using (var p = new Play(12))
		{
			// 100000 hearts and 100 diamonds are seeded so the purchases below can be paid; the
			// lantern at the end is left short.
			PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, "100000");
			PlayerPrefs.SetString(Constant.PREF_NAME_DIA_POINT, "100");
			p.Start();
			p.Run("click BtnItemTab_2");
			Assert.True(p.Active("ScrollView_2"));
			Assert.False(p.Active("ScrollView_1"));
			Assert.False(p.Active("Skills"));
			// Tab 2's first item is locked behind bonsai level 10, so the click opens the
			// condition popup instead of buying.
			p.Run("click ScrollView_2/UIGrid/Item_0/LockMenu/Btn_Growth_LvUp");
			Assert.True(p.Active("Popup_Switch/MenuType_4"));
			Assert.Equal("Needs: Bonsai Level 10", p.Label("MenuType_4/Label_Body"));
			p.Run("click Btn_PopupMenu_Close", "click BtnItemTab_1");
			string button = "ScrollView_1/UIGrid/Item_0/UnLockMenu/Btn_Growth_";
			// Worked: the LockMenu click unlocks at level 1, two LvUp clicks reach 3, and Jump10
			// then adds 10 to reach 13. The label and the stored pref both agree on 13.
			p.Run("click ScrollView_1/UIGrid/Item_0/LockMenu/Btn_Growth_LvUp", "click " + button + "LvUp", "click " + button + "LvUp");
			Assert.True(p.Active(button + "Jump10_LvUp"));
			p.Run("click " + button + "Jump10_LvUp");
			Assert.Equal("Level 13", p.Label("Item_0/UnLockMenu/Label_Growth_1_Lv"));
			Assert.Equal(13, PlayerPrefs.GetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "1_0"));
			Assert.True(100000 > int.Parse(p.Get<BigInteger>("heartPoint").ToString()));
			// the fourth tab pays in diamonds and unlocks the second island
			p.Run("click BtnItemTab_4", "click ScrollView_4/UIGrid/Item_5/LockMenu/Btn_Growth_LvUp");
			Assert.True(p.Gm.secondIslandStageObj.activeSelf);
			// Unlocking item 5 on tab 4 uses up all 100 diamonds, which is why the lantern below
			// is refused.
			Assert.Equal("0", p.Get<BigInteger>("diaPoint").ToString());
			p.Run("click ScrollView_4/UIGrid/Item_0/LockMenu/Btn_Growth_LvUp");
			Assert.NotNull(GameObject.Find("Item_Obj_Deco_Torii(Clone)"));
			p.Run("click ScrollView_4/UIGrid/Item_1/LockMenu/Btn_Growth_LvUp");
			// The expected popup text ends in a newline, which is part of the body label.
			Assert.Equal("Not enough Diamonds to unlock 「Lantern」.\n", p.Label("MenuType_4/Label_Body"));
		}
	}

	[Fact]
	public void Job07_SkillsRunStopAndChargeAfterTheVideo()
	{
		using (var p = new Play(12))
		{
			// Seeding 60 s of progress for skill 0 and 300 s for the charge makes skill 0 ready
			// (status 1) as soon as the game starts.
			PlayerPrefs.SetFloat(Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + "0_", 60f);
			PlayerPrefs.SetFloat(Constant.PREF_NAME_SKILL_CHARGE_PROGRESS, 300f);
			p.Start();
			p.Run("wait 0.1");
			Assert.Equal(1, p.Get<int[]>("skillStatus")[0]);
			Assert.Null(Host.Find("Btn_Skill_0/Label_UnLock"));
			p.Run("click Btn_Skill_0", "wait 1");
			Assert.Equal(2, p.Get<int[]>("skillStatus")[0]);
			// One second of auto tap at 10 taps a second puts the balance between 10 and 13
			// hearts.
			Assert.InRange(int.Parse(p.Get<BigInteger>("heartPoint").ToString()), 10, 13);
			Assert.Equal("Auto tap: 10 taps a second, 8 s left", p.Label("Balloon_SkillStatus_1/Label"));
			Assert.Equal("Auto tap started", p.Gm.StatusUIParentObj.transform.Cast<Transform>().First().Find("Label").GetComponent<UILabel>().text);
			Assert.Equal(1, SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT);
			// After 10 more seconds the skill has ended (status 0), and its balloon label is
			// emptied.
			p.Run("wait 10");
			Assert.Equal(0, p.Get<int[]>("skillStatus")[0]);
			Assert.Equal("", p.Label("Balloon_SkillStatus_1/Label"));
			p.Run("click Btn_Skill_Charge");
			Assert.True(p.Active("Popup_Switch/MenuType_2"));
			// Confirming the charge popup prints a rewarded video. The skill is then ready again
			// (status 1) and the charge status drops to 0.
			string printed = p.Run("click Btn_PopupMenuType_2_Right", "wait 0.1");
			Assert.Contains("[Ads] rewarded video shown", printed);
			Assert.Equal(1, p.Get<int[]>("skillStatus")[0]);
			Assert.Equal(0, p.Get<int>("skillChargeStatus"));
			p.Run("click Btn_Skill_0");
			Assert.Single(p.Gm.StatusUIParentObj.transform.Cast<Transform>());
		}
	}

	[Fact]
	public void Job08_TutorialAdvancesOnTheAskedActionAndSkips()
	{
		using (var p = new Play().Start())
		{
			p.Run("click Btn_MesNext", "click Btn_MesNext", "click Btn_MesNext", "click Btn_MesNext");
			Assert.False(p.Active("TutorialPopup"));
			p.Set("heartPoint", new BigInteger("100000"));
			// Worked: the first click unlocks item 0 through LockMenu, and the next nine level it
			// through UnLockMenu. Those ten purchases move the tutorial to page 4.
			for (int i = 0; i < 10; i++) p.Run("click Item_0/" + (i == 0 ? "LockMenu" : "UnLockMenu") + "/Btn_Growth_LvUp");
			Assert.Equal(4, p.Get<int>("tutorialSelectPageNum"));
			Assert.Equal(LocalizationManager.Get("TUTORIAL_PAGE_4"), p.Label("TutorialPopup/Label_Body"));
			p.Run("click Btn_MesNext", "click BtnItemTab_2");
			Assert.Equal(5, p.Get<int>("tutorialSelectPageNum"));
			// Mid-tutorial the page number is not saved to prefs, though the flag for page 4 is;
			// the page is stored only by the tutorial skip below, as 20.
			Assert.False(PlayerPrefs.HasKey(Constant.PREF_NAME_TUTORIAL_PAGE_NUM));
			Assert.Equal(1, PlayerPrefs.GetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_4"));
			p.Run("click Btn_Skip");
			Assert.False(p.Active("TutorialPopup"));
			Assert.Equal(1, PlayerPrefs.GetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG));
			// The two skips differ: Btn_Skip hides the popup and sets the status flag, while
			// Btn_TutorialSkip stores page 20 and switches the game to Play.
			p.Run("click Btn_TutorialSkip");
			Assert.Equal(20, PlayerPrefs.GetInt(Constant.PREF_NAME_TUTORIAL_PAGE_NUM));
			Assert.Equal((int)Constant.GAME_STATUS.Play, GameSceneSingleton.Instance.gameStatus);
			p.Run("click Btn_Stop");
			Assert.True(p.Active("Popup_Switch/MenuType_3"));
		}
	}

	[Fact]
	public void Job09_DailyMissionBadgeBoardAndReward()
	{
		using (var p = new Play(12))
		{
			// Daily counters are seeded in SaveData before start, and afterwards only mission 1's
			// reward button is enabled; missions 2 to 4 stay disabled.
			SaveData.Instance.jsonUtility_DAILY_TAP_COUNT = 2500;
			SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT = 5;
			SaveData.Instance.jsonUtility_DAILY_PLAY_TIME = "1800";
			p.Start();
			p.Run("wait 1.1");
			Assert.True(p.Active("Btn_MissionBoard/BadgeObj"));
			p.Run("click Btn_MissionBoard");
			Assert.False(p.Active("Btn_MissionBoard/BadgeObj"));
			Assert.True(p.Active("Popup_Switch/MenuType_6"));
			Assert.StartsWith("Missions reset in ", p.Label("MenuType_6/Label_LimitMessage"));
			Assert.True(Host.Find("Mission_Daily_1/LockMenu/Btn_Mission_RewardGet").GetComponent<UIButton>().isEnabled);
			for (int i = 2; i <= 4; i++) Assert.False(Host.Find("Mission_Daily_" + i + "/LockMenu/Btn_Mission_RewardGet").GetComponent<UIButton>().isEnabled);
			p.Run("click Mission_Daily_1/LockMenu/Btn_Mission_RewardGet");
			Assert.Equal("20", p.Get<BigInteger>("diaPoint").ToString());
			// Status 2 marks the reward as taken: the button then reads Received and is disabled.
			Assert.Equal(2, SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[0]);
			Assert.Equal("Received", p.Label("Mission_Daily_1/LockMenu/Btn_Mission_RewardGet/Label_RewardGetPoint"));
			Assert.False(Host.Find("Mission_Daily_1/LockMenu/Btn_Mission_RewardGet").GetComponent<UIButton>().isEnabled);
			// Leaving the host writes the 20 diamonds back into PlayerPrefs, as checked right
			// after.
			Host.Leave();
			Assert.Equal("20", PlayerPrefs.GetString(Constant.PREF_NAME_DIA_POINT));
		}
	}

	[Fact]
	public void Job10_TotalDataBoardShowsTotalsRankAndEveryFourthCloseAnInterstitial()
	{
		using (var p = new Play(12))
		{
			// Item 1 at level 9 gives "Total  10 / Tap", and decoration slot 4_0 at 1 gives "Total
			// 1 decorations".
			PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "1_0", 9);
			PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "4_0", 1);
			p.Start();
			p.Run("click Btn_TotalDataBoard");
			Assert.True(p.Active("Popup_Switch/MenuType_8"));
			Assert.Equal("Seedling", p.Label("MenuType_8/Label_BonsaiRank"));
			Assert.Equal("Level 9", p.Label("BonsaiData/RecordObj/Label_Level"));
			Assert.Equal("Total  10 / Tap", p.Label("BonsaiData/RecordObj/Label_Info"));
			Assert.Equal("Total  1 decorations", p.Label("DecoData/RecordObj/Label_Info"));
			Assert.Equal("Life force x0", p.Label("AnimalData/RecordObj/Label_Level"));
			string printed = "";
			// Worked: there is one open before the loop and then four open-close pairs. Exactly
			// one interstitial line is printed across those four closes, which matches one per
			// fourth close.
			for (int i = 0; i < 4; i++) printed += p.Run("click Btn_TotalDataBoard", "click Btn_PopupMenu_Close");
			Assert.Single(printed.Split('\n'), l => l.StartsWith("[Ads] interstitial shown"));
		}
	}

	[Fact]
	public void Job11_SettingsSwitchesPersistAndTakeEffect()
	{
		using (var p = new Play(12))
		{
			PlayerPrefs.SetInt("EcoQuality", 1);
			p.Start();
			p.Run("click Btn_Stop");
			// Opening the stop popup pauses the game by setting timeScale to 0.
			Assert.Equal(0f, Time.timeScale);
			Assert.Contains("[Audio] stop bgm_main", p.Run("click Btn_PopupMenuType_3_BgmSwitch"));
			Assert.Equal(1, PlayerPrefs.GetInt("BgmMute"));
			Assert.Equal("\uf204", p.Label("Btn_PopupMenuType_3_BgmSwitch/Label"));
			p.Run("click Btn_PopupMenuType_3_SeSwitch");
			Assert.Equal(1, PlayerPrefs.GetInt("SeMute"));
			// Sound effects were muted one click earlier, so the eco switch click prints no common
			// button sound.
			Assert.DoesNotContain("se_btn_common", p.Run("click Btn_PopupMenuType_3_EcoSwitch"));
			Assert.Equal(0, PlayerPrefs.GetInt("EcoQuality"));
			// Switching eco quality off turns bloom on and raises the target frame rate to 60.
			Assert.True(p.Gm.cam3D.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().enabled);
			Assert.Equal(60, Application.targetFrameRate);
			Assert.Contains("[Application] OpenURL " + Constant.PRIVACYPOLICY_URL, p.Run("click Btn_PopupMenuType_3_Privacy"));
			Assert.Contains("[Device] app settings opened", p.Run("click Btn_PopupMenuType_3_Notification"));
			p.Run("click Btn_PopupMenuType_3_UserTag");
			// Reads Host's private static server field by reflection, to get the tag the server
			// keeps for this uuid.
			var server = (SaveServer)typeof(Host).GetField("server", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
			Assert.Equal("Tag:" + server.Tags[PlayerPrefs.GetString(Constant.PREF_NAME_UUID)], p.Label("Btn_PopupMenuType_3_UserTag/Label"));
			p.Run("click Btn_PopupMenuType_3_CloudSave", "wait 0.1");
			Assert.Equal("Saved to the server.", p.Label("MenuType_5/Label_Body"));
			// Restoring from the server after confirming leaves 0 hearts, and the item list is
			// rebuilt, so its first entry must exist again.
			p.Run("click Btn_PopupMenu_Close", "click Btn_Stop", "click Btn_PopupMenuType_3_CloudRestore", "click Btn_PopupMenuType_7_Right", "wait 0.1");
			Assert.Equal("0", p.Get<BigInteger>("heartPoint").ToString());
			Assert.NotNull(Host.Find("ScrollView_1/UIGrid/Item_0"));
		}
	}

	[Fact]
	public void Job12_GrowthPointsGrowTheLSystemBonsaiSameEachTime()
	{
		using (var p = new Play(12))
		{
			// The growth time lies three growth units back while progress time is now, so three
			// growth steps are pending at start.
			PlayerPrefs.SetString(Constant.PREF_NAME_GROWTH_POINT_TIME, (Now - 3 * Constant.TIME_TO_GROWTH_POINT_UNIT).ToString());
			PlayerPrefs.SetString(Constant.PREF_NAME_PROGRESS_TIME, Now.ToString());
			p.Start();
			var bonsai = GameObject.FindGameObjectWithTag("Bonsai").GetComponent<LSystemsB>();
			Assert.Equal(3, bonsai.read.numberSegmentsAdd);
			Assert.Equal(3, bonsai.read.numberSegments.Sum());
			Assert.Equal(bonsai.read.numberSegments.Count, bonsai.read.leafGrowthBarometer.Count);
			// Worked: each segment adds 2 × nbSides vertices, so with 3 segments and nbSides 8 the
			// mesh holds 48.
			Assert.Equal(3 * 2 * bonsai.read.nbSides, bonsai.GetComponent<MeshFilter>().mesh.vertices.Length);
			Assert.Equal(3, PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD));
			var before = bonsai.GetComponent<MeshFilter>().mesh.vertices;
			// Rebuilding with LSysInit(0f) must give identical vertices, showing that generation
			// from the stored seeds repeats exactly.
			bonsai.LSysInit(0f);
			Assert.Equal(before, bonsai.GetComponent<MeshFilter>().mesh.vertices);
			p.Gm.lSystemGenObj.GetComponent<LSystemsGen>().growthEvent(4);
			p.Run("wait 0.1");
			var grown = GameObject.FindGameObjectWithTag("Bonsai").GetComponent<LSystemsB>();
			// After growthEvent(4) the re-found bonsai has 4 segments: with nbSides 8 that is 64
			// vertices.
			Assert.Equal(4 * 2 * bonsai.read.nbSides, grown.GetComponent<MeshFilter>().mesh.vertices.Length);
			Assert.Equal(1f, grown.read.leafGrowthBarometer[0]);
			// full leaves get a pruning mark; pruning empties them, the leaf-growth skill fills them
			p.Run("wait 1.1");
			Assert.NotNull(GameObject.Find("SenteiMark_0"));
			p.Run("tap 360 640");
			Assert.Equal(0f, grown.read.leafGrowthBarometer[0]);
			Assert.Null(GameObject.Find("SenteiMark_0"));
			// Setting the item level to the release level and skill 2's status to 1 makes the
			// leaf-growth skill usable without buying it, so the click refills leaf 0.
			p.Get<int[]>("tapItemLv")[0] = Constant.SKILL_LEAF_GROWTH_RELEASE_LV;
			p.Get<int[]>("skillStatus")[2] = 1;
			p.Run("click Btn_Skill_2");
			Assert.Equal(1f, grown.read.leafGrowthBarometer[0]);
		}
	}

	[Fact]
	public void Job13_SaveFileIsEncryptedJsonReloadedDeletedAndMirroredWithPlayerPrefs()
	{
		using (var p = new Play(12).Start())
		{
			PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, "4321");
			p.Gm.PlayerPrefsToSaveData();
			string file = System.IO.File.ReadAllText(System.IO.Path.Combine(p.Dir, "binS"));
			Assert.DoesNotContain("4321", file);
			// The binS file must not show 4321 in plain text, but must contain it once decrypted.
			Assert.Contains("\"jsonUtility_PREF_NAME_HEART_POINT\":\"4321\"", StringEncryptor.Decrypt(file));
			// Clearing the SaveData singleton and its cached JSON forces the next Instance read to
			// load from the file, proving 4321 round-trips through it.
			Play.SetStatic(typeof(SaveData), "_instance", null);
			Play.SetStatic(typeof(SaveData), "_jsonText", string.Empty);
			Assert.Equal("4321", SaveData.Instance.jsonUtility_PREF_NAME_HEART_POINT);
			PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, "1");
			p.Gm.SaveDataToPlayerPrefs();
			// SaveDataToPlayerPrefs overwrites the pref that was just set to 1 with the saved
			// 4321.
			Assert.Equal("4321", PlayerPrefs.GetString(Constant.PREF_NAME_HEART_POINT));
			SaveData.Instance.Delete();
			// After Delete, the heart point in the fresh SaveData instance reads "0".
			Assert.Equal("0", SaveData.Instance.jsonUtility_PREF_NAME_HEART_POINT);
		}
	}

	[Fact]
	public void Job14_AdsBannerAndRewardedVideoPaysTheOfflineRewardAgain()
	{
		using (var p = new Play(12))
		{
			// Fifty seconds offline with these item levels yields an offline reward. Watching the
			// video pays it once more, so hearts rise by exactly returnRewardHeartPoint.
			PlayerPrefs.SetString(Constant.PREF_NAME_PROGRESS_TIME, (Now - 50).ToString());
			PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "2_0", 3);
			PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "1_0", 10);
			p.Start();
			Assert.Contains("[Ads] banner loaded", p.Printed);
			Assert.Contains("[Ads] banner shown", p.Printed);
			BigInteger reward = p.Get<BigInteger>("returnRewardHeartPoint"), before = p.Get<BigInteger>("heartPoint");
			Assert.True(Host.Find("Btn_PopupMenuType_1_Right").GetComponent<UIButton>().isEnabled);
			Assert.Contains("[Ads] rewarded video shown", p.Run("click Btn_PopupMenuType_1_Right"));
			Assert.Equal((before + reward).ToString(), p.Get<BigInteger>("heartPoint").ToString());
			Assert.False(p.Active("Popup_Switch"));
		}
	}

	[Fact]
	public void Job15_ObservationModeAutoTurnsCardboardShareHomeAndBackKey()
	{
		using (var p = new Play(12).Start())
		{
			p.Run("click BtnMenuAccordionHide");
			Assert.True(p.Active("BtnMenuAccordionShow"));
			// 3.5 s without input should start auto rotation, hide the stop button and fade the
			// heart label to alpha 0.
			p.Run("wait 3.5");
			var observation = p.Gm.camera3dObservationObj.GetComponent<ObservationCamera>();
			Assert.True(observation.isAutoRotate);
			Assert.False(p.Active("Meters/Btn_Stop"));
			Assert.Equal(0f, p.Gm.heartPointParentObj.GetComponent<UILabel>().alpha);
			p.Run("wait 1");
			// One more second of auto rotation must have turned the pivot away from yaw 0.
			Assert.NotEqual(0f, GameObject.Find("Camera3dPivot").transform.eulerAngles.y);
			// Any tap stops auto rotation and brings the stop button back.
			p.Run("tap 100 100");
			Assert.False(observation.isAutoRotate);
			Assert.True(p.Active("Meters/Btn_Stop"));
			p.Run("click Btn_GoogleVRCardBoard");
			Assert.True(p.Gm.googleVRObj.activeSelf);
			Assert.False(p.Gm.cam3D.GetComponent<Camera>().enabled);
			Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
			// Escape in cardboard mode returns to portrait and leaves no popup open; a second
			// Escape outside it opens the quit popup.
			p.Run("key Escape", "wait 0.1");
			Assert.False(p.Gm.googleVRObj.activeSelf);
			Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
			Assert.False(p.Active("Popup_Switch"));
			Assert.Contains("[Application] OpenURL https://twitter.com/intent/tweet?text=", p.Run("click BtnMenuAccordionShow", "click Btn_SnsShare", "wait 0.1"));
			p.Run("key Escape");
			Assert.True(p.Active("Popup_Switch/MenuType_7"));
			Assert.Contains("[Application] Quit", p.Run("click Btn_PopupMenuType_7_Right"));
			// The left button cancels the quit popup, after which Home in the stop menu loads the
			// Title scene.
			Assert.Contains("[Application] LoadLevel Title", p.Run("click Btn_PopupMenuType_7_Left", "click Btn_Stop", "click Btn_Home"));
		}
	}

	[Fact]
	public void Job16_DebugMenuShowsAndActs()
	{
		using (var p = new Play(12))
		{
			PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, "21");
			p.Start();
			p.Run("click Btn_DebugMenusShow", "wait 0.1");
			Assert.True(p.Gm.DebugMenusObj.activeSelf);
			Assert.Contains("tutorialSelectPageNum:12", p.Label("DebugMenus/Label_SandBoxMes"));
			p.Run("click Btn_DebugHeartAdd");
			// The debug heart button turns the seeded 21 into 42, and the diamond label shows 100.
			Assert.Equal("42", PlayerPrefs.GetString(Constant.PREF_NAME_HEART_POINT));
			Assert.Equal("100", p.Label("DiaPoint/Label_DiaPoint"));
			p.Run("click Btn_DebugTimeScale");
			Assert.Equal(2f, Time.timeScale);
			// Worked: one click gives 2, and two more bring the scale back to 1, so it cycles
			// through three values starting at 1.
			p.Run("click Btn_DebugTimeScale", "click Btn_DebugTimeScale", "click Btn_DebugHighQuality");
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(Color.black.ToString(), RenderSettings.ambientSkyColor.ToString());
			p.Run("click Btn_DebugGrowthNext");
			Assert.Equal(2, PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD));
			Assert.Contains("[Application] LoadLevel MainBonsai", p.Run("click Btn_DebugLevelHigh", "wait 0.1"));
			// The high-level debug button reloads MainBonsai and stores 200 in slot 3_11.
			Assert.Equal(200, PlayerPrefs.GetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "3_11"));
			string uuid = PlayerPrefs.GetString(Constant.PREF_NAME_UUID);
			// Growth reset, run after reopening the debug menu, creates a new uuid and clears slot
			// 3_11 to 0.
			p.Run("click Btn_DebugMenusShow", "click Btn_DebugGrowthReset", "wait 0.1");
			Assert.NotEqual(uuid, PlayerPrefs.GetString(Constant.PREF_NAME_UUID));
			Assert.Equal(0, PlayerPrefs.GetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "3_11"));
		}
	}

	[Fact]
	public void Job17_BigNumbersShortenedAndDailyLimitCountsDown()
	{
		using (var p = new Play(12))
		{
			PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, "1234567");
			p.Start();
			// Worked: 1234567 shows as "1.234 M", so the value is cut to three decimals rather
			// than rounded (rounding would give 1.235).
			Assert.Equal("1.234 M", p.Label("HeartPoint/Label_HeartPoint"));
			p.Run("click Btn_MissionBoard");
			var left = TimeSpan.Parse(p.Label("MenuType_6/Label_LimitMessage").Replace("Missions reset in ", ""));
			var expected = DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow;
			// The expected time is the span until the next UTC midnight. The label is read
			// earlier, so the range allows 3 s below and 2 s above for whole-second text and
			// elapsed time.
			Assert.InRange(left.TotalSeconds, expected.TotalSeconds - 3, expected.TotalSeconds + 2);
		}
	}
}
