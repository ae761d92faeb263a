// The scenes the scripts load, built in plain code: only the objects, names, tags, components and
// inspector values that the scripts look up or are handed (no engine scene files).
using System;
using UnityEngine;

/// <summary>
/// Host.Start hands Build to EngineLoop.SceneBuilder, so every scene name passed to LoadScene
/// arrives here and is turned into objects by one of the scene functions below.
/// </summary>
public static class Scenes
{
	// Build order: ProxyScene loads by index.
	public static readonly string[] Names = { "Title", "MainBonsai", "Action", "Proxy" };

	/// <summary>
	/// The GameManager of the scene being built. Manager sets it and Button wires every button's
	/// click to its OnClickNotify, so Manager must run before any Button call; Proxy never sets it
	/// and keeps the previous scene's value.
	/// </summary>
	static GameManager gm;

	public static void Build(string name)
	{
		// Names must match the Names entries; anything else throws, which stops the load instead
		// of leaving an empty scene.
		switch (name)
		{
			case "Title": Title(); break;
			case "MainBonsai": MainBonsai(); break;
			case "Action": Action(); break;
			case "Proxy": Add<ProxyScene>(Obj("ProxyScene")); break;
			default: throw new ArgumentException("unknown scene " + name);
		}
	}

	// --- helpers: an object at a path under root (made as needed), its components, a button or a label
	static GameObject Obj(string path, GameObject root = null, string tag = null, bool active = true)
	{
		// Walks the path one segment at a time, reusing a child of that name under the current
		// object and creating it otherwise. With no root, the first segment always becomes a new
		// top-level object, so Obj("UI Root/A") and Obj("UI Root/B") make two separate UI Root
		// objects; under a root, both land under one shared child.
		GameObject go = root;
		foreach (var part in path.Split('/'))
		{
			var found = go == null ? null : go.transform.Find(part);
			if (found != null) { go = found.gameObject; continue; }
			var child = new GameObject(part);
			if (go != null) child.transform.parent = go.transform;
			go = child;
		}
		// Tag and inactive state apply to the last segment only: parents made on the way stay
		// untagged and active, and active=true never reactivates an object that was found.
		if (tag != null) go.tag = tag;
		if (!active) go.SetActive(false);
		return go;
	}
	/// <summary>
	/// Get-or-add: a second Add of the same type returns the first component, so a second one needs
	/// AddComponent, as with MenusObj's two TweenScales.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();
	static UILabel Label(GameObject root, string path, string text = "") { var l = Add<UILabel>(Obj(path, root)); l.text = text; return l; }
	static GameObject Button(GameObject root, string path, bool active = true)
	{
		// Makes or reuses the object and gives it a Collider and a UIButton whose onClick calls
		// OnClickNotify on gm; the host's click command looks up exactly this UIButton.
		var go = Obj(path, root, null, active);
		Add<Collider>(go);
		Add<UIButton>(go).onClick.Add(new EventDelegate(gm, "OnClickNotify"));
		return go;
	}
	static GameObject Camera(string name, Vector3 position, bool enabled, bool orthographic = false)
	{
		// Every camera this helper makes is tagged MainCamera; callers that want another tag
		// change it afterwards, as Main Camera2 does.
		var go = Obj(name, null, "MainCamera");
		go.transform.position = position;
		var cam = Add<UnityEngine.Camera>(go);
		cam.enabled = enabled; cam.orthographic = orthographic;
		return go;
	}
	static GameObject Manager(string selectedMenu)
	{
		// AddComponent rather than Add, so each call makes a new GameManager. selectedMenu is set
		// here, before its Start runs, and Start only does the save-data setup for "2_Play".
		var go = Obj("GameManager", null, "GameManager");
		gm = go.AddComponent<GameManager>();
		gm.selectedMenu = selectedMenu;
		return go;
	}

	// NGUI draws with its own camera: its colliders stay out of the 3D camera's rays.
	static void UiRootApart() { GameObject.Find("UI Root").transform.position = new Vector3(10000, 0, 0); }

	static void Title()
	{
		// The title has only the start button; EventCamera is enabled and the play camera is not.
		Manager("1_Top");
		gm.camEvent3D = Camera("EventCamera", new Vector3(0, 5, -40), true);
		gm.cam3D = Camera("Main Camera", new Vector3(0, 0, -28), false);
		gm.popupMenu = Obj("UI Root/PopupMenu");
		// Must follow the Obj call that creates UI Root, since UiRootApart looks that object up by
		// name.
		UiRootApart();
		Button(gm.popupMenu, "1_Top/Btn_Start");
	}

	static void MainBonsai()
	{
		var manager = Manager("2_Play");
		Add<DataManager>(manager);
		var pivot = Obj("Camera3dPivot");
		var cam = Camera("Main Camera", Vector3.zero, true);
		// The main camera hangs 28 units back from Camera3dPivot, so rotating the pivot swings the
		// camera around the pivot's position.
		cam.transform.parent = pivot.transform;
		cam.transform.localPosition = new Vector3(0, 0, -28);
		Add<ObservationCamera>(cam);
		Add<UnityStandardAssets.ImageEffects.Bloom>(cam);
		// cam3D, which GameManager uses for tap raycasts, and camera3dObservationObj are the same
		// object.
		gm.cam3D = gm.camera3dObservationObj = cam;
		gm.camEvent3D = Camera("EventCamera", new Vector3(0, 5, -40), false);
		var cam2 = Camera("Main Camera2", Vector3.zero, false);
		// Main Camera2 shares the pivot and offset but drops the MainCamera tag the helper gave
		// it.
		cam2.tag = "Untagged";
		cam2.transform.parent = pivot.transform;
		cam2.transform.localPosition = new Vector3(0, 0, -28);
		gm.googleVRObj = Obj("GoogleVR", null, null, false);

		// the stage: the lid, the growing objects (type 400) and the bases (type 200) it levels up
		gm.mainStageObj = Obj("MainStage");
		Add<Animator>(Obj("Sky_Island_Lid", gm.mainStageObj));
		// Fifteen growing objects, as many as autoItemLv has entries. Index 8 is named Base_Yama
		// instead of Growth_8 but keeps objectId 8, type 400 and the same tag.
		for (int i = 0; i < 15; i++)
		{
			var p = Add<TouchObjParam>(Obj(i == 8 ? "Item_Obj_Auto_Base_Yama" : "Item_Obj_Auto_Growth_" + i, gm.mainStageObj, "GrowthAutoObj"));
			p.objectType = 400; p.objectId = i;
		}
		// Twelve bases, as many as pickupItemLv has entries, with objectId running 0 to 11.
		for (int i = 0; i < 12; i++)
		{
			var p = Add<TouchObjParam>(Obj("Item_Obj_Base_" + i, gm.mainStageObj, "GenerateBaseObj"));
			p.objectType = 200; p.objectId = i;
		}
		gm.secondIslandStageObj = Obj("SecondIsland", null, null, false);
		gm.thirdIslandStageObj = Obj("ThirdIsland", null, null, false);
		gm.fourthIslandStageObj = Obj("FourthIsland", null, null, false);
		gm.lSystemGenObj = Obj("LSystemGen");
		Add<LSystemsGen>(gm.lSystemGenObj);
		Add<TextMesh>(gm.lSystemGenObj);
		Add<BonsaiGrowthLogic>(Obj("BonsaiGrowthLogic")).sunObj = Obj("Sun");
		Add<TouchObjController>(Obj("TouchObjController"));
		Add<HogeTest>(Obj("HogeTest"));
		Add<NKPrefabMan>(Obj("NKPrefabMan"));

		// the UI
		var ui = gm.popupMenu = Obj("UI Root/PopupMenu");
		UiRootApart();
		var play = Obj("2_Play", ui);
		// BadgeObj is made first and inactive; the next line reuses its parent Btn_MissionBoard
		// and turns it into a button.
		Obj("Meters/Btn_MissionBoard/BadgeObj", play, null, false);
		Button(play, "Meters/Btn_MissionBoard");
		Button(play, "Meters/Btn_Stop");
		Button(play, "Meters/Btn_TotalDataBoard");
		gm.heartPointParentObj = Obj("HeartPoint", play);
		Add<UILabel>(gm.heartPointParentObj);
		gm.heartPointLabel = Label(play, "HeartPoint/Label_HeartPoint", "0");
		Add<TweenScale>(Obj("HeartPoint/HeartPointPlusObj", play)).tweenGroup = 1;
		Label(play, "HeartPoint/HeartPointPlusObj/Label_HeartPointPlus");
		gm.diaPointLabel = Label(play, "DiaPoint/Label_DiaPoint", "0");
		gm.MenusObj = Obj("Menus", play);
		// The first TweenScale (group 0) comes from Add; AddComponent then adds a second one for
		// group 1, which Add could not do.
		Add<TweenScale>(gm.MenusObj).tweenGroup = 0;
		gm.MenusObj.AddComponent<TweenScale>().tweenGroup = 1;
		Add<TweenScale>(Obj("ParentBoardObj", gm.MenusObj)).tweenGroup = 1;
		gm.tabsObj = Obj("Tabs", gm.MenusObj);
		// Four tabs, 1 to 4, each with a button, a background sprite and ScrollView_i stored at
		// ScrollViewTypeObjs[i - 1]; only ScrollView_1 starts active. UiItemScrollViewUpdate finds
		// the UIGrid child and calls UIGrid.Reposition and UIScrollView.ResetPosition, so every
		// view needs both components.
		for (int i = 1; i <= 4; i++)
		{
			Button(gm.tabsObj, "BtnItemTab_" + i);
			var bg = Obj("BtnItemTab_" + i + "/Background", gm.tabsObj);
			Add<UISprite>(bg); Add<TweenScale>(bg).tweenGroup = 2;
			var view = gm.ScrollViewTypeObjs[i - 1] = Obj("ScrollView_" + i, gm.MenusObj, null, i == 1);
			Add<UIPanel>(view); Add<UIScrollView>(view);
			Add<UIGrid>(Obj("UIGrid", view));
		}
		gm.skillsMenuObj = Obj("Skills", gm.MenusObj);
		foreach (var skill in new[] { "Btn_Skill_0", "Btn_Skill_1", "Btn_Skill_2", "Btn_Skill_Charge" })
		{
			var b = Button(gm.skillsMenuObj, "UIGridSkills/" + skill);
			Add<UISprite>(Obj("Sprite_Meter", b));
			Add<UISprite>(Obj("Background", b));
			// Btn_Skill_0 gets no label, Btn_Skill_Charge gets an empty Label_IconFont, and skills
			// 1 and 2 get a Label_UnLock reading Lock.
			if (skill != "Btn_Skill_0") Label(b, skill == "Btn_Skill_Charge" ? "Label_IconFont" : "Label_UnLock", skill == "Btn_Skill_Charge" ? "" : "Lock");
		}
		gm.skillStatusObj = Obj("SkillStatus", play);
		for (int i = 1; i <= 3; i++) Label(gm.skillStatusObj, "Balloon_SkillStatus_" + i + "/Label");
		gm.BtnMenuAccordion = Obj("BtnMenuAccordion", play);
		Button(gm.BtnMenuAccordion, "BtnMenuAccordionShow", false);
		Button(gm.BtnMenuAccordion, "BtnMenuAccordionHide");
		Button(gm.BtnMenuAccordion, "Btn_GoogleVRCardBoard", false);
		Button(play, "Btn_SnsShare");
		Button(play, "Btn_TutorialSkip");
		Button(play, "Btn_DebugMenusShow");
		gm.DebugMenusObj = Obj("DebugMenus", play, null, false);
		Label(gm.DebugMenusObj, "Label_SandBoxMes");
		foreach (var b in new[] { "GrowthNext", "GrowthReset", "HighQuality", "HeartAdd", "TimeScale", "LevelHigh", "LevelHigh2" })
			Button(gm.DebugMenusObj, "Btn_Debug" + b);
		gm.BalloonParentObj = Obj("Balloons", play);
		gm.StatusUIParentObj = Obj("StatusUI", play);

		// the popups under Popup_Switch, numbered as GameManager.PopupMenu
		var popups = Obj("Popup_Switch", ui, null, false);
		// Eight popups, all inactive under an inactive Popup_Switch. Menus 1 and 2 put their Left
		// and Right buttons under SelectDialog, menu 7 puts them directly under itself, and the
		// rest get a close button. MenuType_6 is the mission board, matching
		// Constant.POPUP_MENU_TYPE_6_MISSION_BOARD.
		for (int i = 1; i <= 8; i++)
		{
			var menu = Obj("MenuType_" + i, popups, null, false);
			Label(menu, "Label_Body");
			if (i == 1 || i == 2)
			{
				Button(menu, "SelectDialog/Btn_PopupMenuType_" + i + "_Left");
				Button(menu, "SelectDialog/Btn_PopupMenuType_" + i + "_Right");
			}
			else if (i == 7)
			{
				Button(menu, "Btn_PopupMenuType_7_Left");
				Button(menu, "Btn_PopupMenuType_7_Right");
			}
			else Button(menu, "Btn_PopupMenu_Close");
		}
		// This Find cannot fail because the loop made MenuType_3. Its first four switches each
		// carry a child Label; the other four entries are bare buttons.
		var setting = popups.transform.Find("MenuType_3").gameObject;
		foreach (var b in new[] { "BgmSwitch", "SeSwitch", "EcoSwitch", "UserTag" }) Label(Button(setting, "Btn_PopupMenuType_3_" + b), "Label");
		foreach (var b in new[] { "Privacy", "Notification", "CloudSave", "CloudRestore" }) Button(setting, "Btn_PopupMenuType_3_" + b);
		Button(setting, "Btn_Home");
		var mission = popups.transform.Find("MenuType_6").gameObject;
		Label(mission, "Label_LimitMessage");
		Add<UIScrollView>(Obj("ScrollView_Mission_Daily", mission));
		var missionGrid = Obj("ScrollView_Mission_Daily/UIGrid", mission);
		Add<UIGrid>(missionGrid);
		// Five daily mission rows, each with its widgets under LockMenu and a reward button
		// holding two labels.
		for (int i = 1; i <= 5; i++)
		{
			var row = Obj("Mission_Daily_" + i + "/LockMenu", missionGrid);
			Add<UISprite>(Obj("Sprite_SpanMeter", row));
			Label(row, "Label_Growth_1_ItemName");
			Label(row, "Label_Growth_Info");
			var get = Button(row, "Btn_Mission_RewardGet");
			Label(get, "Label_IconFont"); Label(get, "Label_RewardGetPoint");
		}
		var total = popups.transform.Find("MenuType_8").gameObject;
		Label(total, "Label_BonsaiRank");
		foreach (var d in new[] { "BonsaiData", "EnvironmentData", "DecoData", "AnimalData" })
		{
			Label(total, "TotalData/UIGrid/" + d + "/RecordObj/Label_Level");
			Label(total, "TotalData/UIGrid/" + d + "/RecordObj/Label_Info");
		}
		var tutorial = Obj("TutorialPopup", ui, null, false);
		Label(tutorial, "Label_Body");
		Button(tutorial, "Btn_MesNext");
		Button(tutorial, "Btn_Skip");
		Button(Obj("ReviewPopup", ui, null, false), "popup_review");
	}

	static void Action()
	{
		// Action calls Manager so that a GameManager exists, but "3_Action" keeps Start from
		// loading play data; the orthographic camera at z -10 suits the 2D layout.
		Manager("3_Action");
		var cam = Camera("Main Camera", new Vector3(0, 0, -10), true, true);
		Add<ScreenManager>(Obj("ScreenManager"));
		Obj("TouchTarget", null, "TouchTarget");
		var player = Obj("Player", null, "Player");
		Add<PlayerController>(player).speed = 2f;
		// A gravity scale of zero makes the 2D body ignore gravity, so the player does not fall.
		Add<Rigidbody2D>(player).gravityScale = 0f;
		Add<Collider2D>(player);
		Add<Animator>(player);
		// Add returns the PlayerDamageCollider, whose gameObject then gets the Collider2D, so both
		// sit on DamageCollider.
		Add<Collider2D>(Add<PlayerDamageCollider>(Obj("DamageCollider", player)).gameObject);
		var hand = Obj("Hand", player);
		Add<HandController>(hand);
		Add<HandArmController>(Obj("HandArm", hand));
		Add<TargetCamera>(cam).player = player;

		var partner = Obj("Partner");
		partner.transform.position = new Vector3(-3, 0, 0);
		Add<PartnerController>(partner);
		Add<Collider2D>(partner);
		// Coin_1 sits at (-1, 0) and Coin_2 at (3, 3), both tagged RetrieveItem.
		for (int i = 1; i <= 2; i++)
		{
			var coin = Obj("Coin_" + i, null, "RetrieveItem");
			coin.transform.position = i == 1 ? new Vector3(-1, 0, 0) : new Vector3(3, 3, 0);
			Add<Collider2D>(coin);
		}
		var enemy = Obj("Enemy", null, "Enemy");
		enemy.transform.position = new Vector3(6, 0, 0);
		Add<Collider2D>(enemy);
		var spirit = Obj("Spirit", null, "Spirit");
		spirit.transform.position = new Vector3(0, -6, 0);
		Add<Rigidbody2D>(spirit).gravityScale = 0f;
		Add<Collider2D>(spirit);
		var bomb = Obj("Bomb", null, "Bomb");
		bomb.transform.position = new Vector3(0, 6, 0);
		Add<BombController>(bomb);
		Add<Collider2D>(bomb);
		// TurnBlock carries the Bomb tag and a BombController like Bomb, and differs in its
		// bombType and gimmickType values.
		var block = Obj("TurnBlock", null, "Bomb");
		block.transform.position = new Vector3(0, -6, 0);
		var turn = Add<BombController>(block);
		turn.bombType = 8; turn.gimmickType = 1;
		Add<Collider2D>(block);
		Add<BlastController>(Obj("Blast"));
		var home = Obj("Home");
		home.transform.position = new Vector3(-6, 0, 0);
		Obj("btn_Go", home, null, false);
		// btnEventObj is the inactive HomeEvent leaf; this rootless path makes its own top-level
		// UI Root, as the button paths below do.
		Add<BuildHomeController>(home).btnEventObj = Obj("UI Root/HomeEvent", null, null, false);
		Add<Collider2D>(home);
		var back = Obj("Background");
		Add<SpriteRenderer>(back).size = new Vector2(20, 10);
		Add<DontShowScreenReset>(back).player = player;
		var simple = Obj("BackgroundSimple");
		Add<SpriteRenderer>(simple).size = new Vector2(20, 10);
		Add<DontShowScreenResetSimple>(simple);
		// Eight animation objects, Anim_0 to Anim_7, each with type equal to its index.
		for (int i = 0; i < 8; i++) Add<obj2dAnimation>(Obj("Anim_" + i)).type = i;
		Add<LoadPointController>(Obj("LoadPoint"));
		var pc = player.GetComponent<PlayerController>();
		// Each touch button reports presses and releases to the player's PlayerController; the
		// host's press and release commands drive these UIEventTriggers by name.
		foreach (var b in new[] { "Btn_Left", "Btn_Right", "Btn_Attack" })
		{
			var trigger = Add<UIEventTrigger>(Obj("UI Root/" + b));
			trigger.onPress.Add(new EventDelegate(pc, "OnPress", true));
			trigger.onRelease.Add(new EventDelegate(pc, "OnRelease"));
		}
	}
}
