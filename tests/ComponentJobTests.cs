// One test a job of the components on their own (shared/jobs.md 18 to 25), in the scenes the host builds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ComponentJobTests
{
	/// <summary>
	/// Reads an instance field by name through reflection, private or public, and casts it to T.
	/// The lookup uses the runtime type, so a private field declared on a base class is not found,
	/// and the null FieldInfo then throws.
	/// </summary>
	static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	/// <summary>
	/// Writes a field found the same way. The value must fit the field's type, or SetValue throws.
	/// </summary>
	static void SetField(object o, string name, object v) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, v);

	[Fact]
	public void Job18_DataManagerSavesAndLoadsAnySerializableValue()
	{
		// Play without a page is a new install. Dispose puts the console back and deletes the
		// temporary data folder.
		using (var p = new Play())
		{
			// Non-default values on the model, so a load that silently built a fresh object would
			// fail the asserts below.
			var model = new LSystemsModel { numberSegmentsAdd = 7 };
			model.leafGrowthBarometer.Add(0.5f);
			Assert.True(DataManager.Save("model", model));
			// Flushes PlayerPrefs before loading, so the round trip does not rest on values held
			// only in memory.
			PlayerPrefs.Save();
			var back = DataManager.Load<LSystemsModel>("model");
			Assert.Equal(7, back.numberSegmentsAdd);
			Assert.Equal(new List<float> { 0.5f }, back.leafGrowthBarometer);
			// A missing key gives default(T), which is null for a class.
			Assert.Null(DataManager.Load<LSystemsModel>("missing"));
			// For a value type the missing key gives 0, so Load never returns null for it.
			Assert.Equal(0, DataManager.Load<int>("missing"));
			// a type that writes itself through ISerializable comes back whole
			var levels = new Dictionary<string, int> { { "tap", 3 }, { "auto", 7 } };
			Assert.True(DataManager.Save("levels", levels));
			// Assert.Equal compares the two dictionaries by their entries, so this checks content,
			// not identity.
			Assert.Equal(levels, DataManager.Load<Dictionary<string, int>>("levels"));
			// another type's data under the key is not built, and Load gives default
			Assert.True(DataManager.Save("model", new Probe()));
			Assert.Null(DataManager.Load<LSystemsModel>("model"));
			Assert.True(DataManager.Save("levels", new Dictionary<string, Probe> { { "tap", new Probe() } }));
			Assert.Null(DataManager.Load<Dictionary<string, int>>("levels"));
			// The static flag stays false only if neither load above ran Probe's deserialization
			// callback. This shows the mismatched data is refused before any object is built, not
			// merely cast away afterwards.
			Assert.False(Probe.built);
		}
	}

	/// <summary>
	/// Serializable so Save accepts it. Its only behaviour is to record, in a static flag, that a
	/// formatter built an instance.
	/// </summary>
	[Serializable]
	class Probe
	{
		public static bool built;
		/// <summary>
		/// Runs after an instance is deserialized. This test never resets the flag.
		/// </summary>
		[System.Runtime.Serialization.OnDeserialized] void Built(System.Runtime.Serialization.StreamingContext context) { built = true; }
	}

	[Fact]
	public void Job19_PlayerPrefsUtilityKeepsListsAndDictionaries()
	{
		using (var p = new Play())
		{
			// The order 3, 1, 2 is unsorted on purpose, so the load must keep insertion order.
			PlayerPrefsUtility.SaveList("list", new List<int> { 3, 1, 2 });
			PlayerPrefsUtility.SaveDict("dict", new Dictionary<string, int> { { "a", 1 } });
			Assert.Equal(new List<int> { 3, 1, 2 }, PlayerPrefsUtility.LoadList<int>("list"));
			Assert.Equal(1, PlayerPrefsUtility.LoadDict<string, int>("dict")["a"]);
			// A missing key gives an empty list, not null; Assert.Empty would throw on null.
			Assert.Empty(PlayerPrefsUtility.LoadList<int>("none"));
			Assert.Empty(PlayerPrefsUtility.LoadDict<string, int>("none"));
		}
	}

	[Fact]
	public void Job20_BonsaiGrowthLogicGrowsBranchesInFibonacciStepsOnceASecond()
	{
		// Page 12 with times saved as now starts a returning player in MainBonsai.
		using (var p = new Play(12).Start())
		{
			// Counts every live object whose name starts with branch_, wherever it sits in the
			// hierarchy.
			Func<int> branches = () => EngineLoop.AllObjects().Count(g => g.name.StartsWith("branch_"));
			Assert.Equal(1, branches());
			// Waiting just past four seconds lets a step due at the four-second mark run before
			// counting.
			p.Run("wait 4.1");
			// steps 1, 1, 2, 3, 5 add 1, 0, 1, 1, 2
			Assert.Equal(5, branches());
			// New branches are children of the BonsaiGrowthLogic object's transform.
			Assert.Equal(GameObject.Find("BonsaiGrowthLogic").transform, EngineLoop.AllObjects().First(g => g.name.StartsWith("branch_")).transform.parent);
		}
	}

	[Fact]
	public void Job21_AnimalsTurnMoveReverseOrSwitchTheirAnimation()
	{
		// Not started yet, so the owned-item prefs below are in place when the scene loads.
		using (var p = new Play(12))
		{
			// Owning items 3_0 and 3_5 puts the two animal clones found below into the scene.
			PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "3_0", 1);
			PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "3_5", 1);
			p.Start();
			var walker = GameObject.Find("Item_Obj_Animal_0(Clone)").GetComponent<AnimalAnimControl>();
			var shaker = GameObject.Find("Item_Obj_Animal_5(Clone)").GetComponent<AnimalAnimControl>();
			Vector3 start = walker.transform.position;
			p.Run("wait 1");
			// One second in, the walker has moved from its start.
			Assert.NotEqual(start, walker.transform.position);
			Assert.Equal(1f, walker.rotateSpeed);
			p.Run("wait 1.1");
			// After another 1.1 seconds rotateSpeed has flipped from 1 to -1, so the walker turned
			// back.
			Assert.Equal(-1f, walker.rotateSpeed);
			// The shaker's private flag is on while its shake runs.
			Assert.True(Field<bool>(shaker, "iterativeFlg"));
			p.Run("wait 2");
			// Two seconds later the Animator's isShaking is off and the flag is cleared with it.
			Assert.False(shaker.GetComponent<Animator>().GetBool("isShaking"));
			Assert.False(Field<bool>(shaker, "iterativeFlg"));
		}
	}

	[Fact]
	public void Job22_TapOnA3DObjectShowsPlus1000There()
	{
		using (var p = new Play(12).Start())
		{
			// The pickup heart exists only after this wait.
			p.Run("wait 12.1");
			var heart = GameObject.Find("PickUpHeart(Clone)");
			// the view has turned a quarter: the heart straight ahead of it
			GameObject.Find("Camera3dPivot").transform.rotation = Quaternion.Euler(0, 90, 0);
			heart.transform.position = new Vector3(-10, 0, 0);
			// Keeps the exact heart position, so the label's position can be compared without
			// tolerance.
			Vector3 at = heart.transform.position;
			// The tap's ray goes through the turned camera, so it hits the heart only if picking
			// follows the pivot's rotation.
			p.Run("tap 360 640");
			var text = GameObject.Find("PlusText(Clone)").GetComponent<TextMesh>();
			// The label has a space between the sign and the number.
			Assert.Equal("+ 1000", text.text);
			Assert.Equal(at, text.transform.position);
			p.Run("tap 360 100");
			// A tap that hits nothing adds no second label; Assert.Single fails on zero or on two
			// or more matches.
			Assert.Single(EngineLoop.AllObjects(), g => g.name == "PlusText(Clone)");
		}
	}

	[Fact]
	public void Job23a_BillBoardHogeTestAndNKPrefabManInMainBonsai()
	{
		using (var p = new Play(12).Start())
		{
			p.Run("wait 12.1");
			var heart = GameObject.Find("PickUpHeart(Clone)");
			// The billboard turns the heart to face the camera; the 170 to 190 range leaves room
			// for float drift around a half turn.
			Assert.InRange(heart.transform.eulerAngles.y, 170f, 190f);
			// Split gives one piece more than the number of commas, so "a,b" counts 1. The output
			// must hold exactly 100 commas.
			Assert.Equal(100, Field<string>(GameObject.Find("HogeTest").GetComponent<HogeTest>(), "output").Split(',').Length - 1);
			var man = GameObject.Find("NKPrefabMan").GetComponent<NKPrefabMan>();
			// An unknown prefab name gives null rather than an exception.
			Assert.Null(man.loadPrefab("x"));
			Assert.Contains("aaaa", p.Printed);
		}
	}

	[Fact]
	public void Job23b_ScrollingBackgroundsFollowCameraAndObj2dAnimations()
	{
		using (var p = new Play().Start("Action"))
		{
			var back = GameObject.Find("Background").transform;
			var simple = GameObject.Find("BackgroundSimple").transform;
			var cam = GameObject.Find("Main Camera").transform;
			// Anim_0 to Anim_7 in order, so each array index matches the name's suffix.
			var anims = Enumerable.Range(0, 8).Select(i => GameObject.Find("Anim_" + i).transform).ToArray();
			// Holding the axis right for 0.3 seconds and then releasing it moves the player right
			// and stops it.
			p.Run("axis 1 0", "wait 0.3", "axis 0 0");
			var player = GameObject.Find("Player").transform;
			Assert.True(player.position.x > 0.1f);
			// The camera tracks the player's x to three decimals and keeps its z at -10.
			Assert.Equal(player.position.x, cam.position.x, 3);
			Assert.Equal(-10f, cam.position.z, 3);
			Assert.True(back.localPosition.x != 0f);
			Assert.True(simple.position.x < -2f);
			// Each Anim pair runs a different animation: 0 and 4 move on y in opposite directions,
			// 1 and 5 on x, 2 rotates, 3 stays at the origin, 6 scales y but leaves z at 1, and 7
			// keeps a positive x scale.
			Assert.True(anims[0].position.y > 0f && anims[4].position.y < 0f);
			Assert.True(anims[1].position.x > 0f && anims[5].position.x < 0f);
			Assert.NotEqual(0f, anims[2].eulerAngles.z);
			Assert.Equal(Vector3.zero, anims[3].position);
			Assert.True(anims[6].localScale.y > 0f && anims[6].localScale.z == 1f);
			Assert.True(anims[7].localScale.x > 0f);
		}
	}

	[Fact]
	public void Job23c_ProxySceneReopensTheSavedSceneAndKeepsTheNumberOnPause()
	{
		using (var p = new Play())
		{
			// Scene number 2 is saved before the Proxy scene starts and reads it.
			PlayerPrefs.SetInt("SceneNo", 2);
			p.Start("Proxy");
			Assert.Contains("[Application] LoadLevel Action", p.Printed);
			// The load of Action finishes within this wait. After it, both Action's player and the
			// ProxyScene object exist.
			p.Run("wait 0.1");
			Assert.NotNull(GameObject.Find("Player"));
			Assert.NotNull(GameObject.Find("ProxyScene"));
			// Clearing the number and then leaving shows that leaving writes 2 back.
			PlayerPrefs.SetInt("SceneNo", 0);
			Host.Leave();
			Assert.Equal(2, PlayerPrefs.GetInt("SceneNo"));
		}
	}

	[Fact]
	public void Job24a_PlayerMovesByKeysAndTouchesPressesAndDiesOnAnEnemy()
	{
		using (var p = new Play().Start("Action"))
		{
			var player = GameObject.Find("Player");
			var pc = player.GetComponent<PlayerController>();
			p.Run("press Btn_Right", "wait 0.5", "release Btn_Right");
			float right = player.transform.position.x;
			// Half a second on the right button moves the player past 0.9 and turns it to face
			// right.
			Assert.True(right > 0.9f && pc.facingRight);
			p.Run("press Btn_Left", "wait 0.2", "release Btn_Left");
			Assert.True(player.transform.position.x < right && !pc.facingRight);
			// A touch moves the TouchTarget to y 5 and gives the player an upward velocity.
			p.Run("tap 360 1280");
			Assert.Equal(5f, GameObject.FindGameObjectWithTag("TouchTarget").transform.position.y, 3);
			Assert.True(player.GetComponent<Rigidbody2D>().velocity.y > 0f);
			// Weapon type 4 on the arm makes the animation event below fire a bullet.
			SetField(player.GetComponentInChildren<HandArmController>(), "type", 4);
			player.SendMessage("AttackAnimationEvent");
			var bullet = GameObject.Find("Bullet(Clone)");
			// facing left after Btn_Left, so the shot goes left
			Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x < 0f);
			Assert.Contains("[Audio] play se_ricochets1", p.Printed);
			// The player is put on the enemy with zero velocity, so it stays in contact for the
			// next frame.
			player.transform.position = GameObject.Find("Enemy").transform.position;
			player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			// Run returns only what this wait printed, so the damage sound must come from the
			// contact.
			string printed = p.Run("wait 0.1");
			Assert.Contains("[Audio] play se_spirit_damage", printed);
			Assert.Null(GameObject.Find("Player"));
		}
	}

	[Fact]
	public void Job24b_HandAttacksByWeaponTypeAndEndsThroughCompStop()
	{
		using (var p = new Play().Start("Action"))
		{
			var hand = GameObject.Find("Hand").GetComponent<HandController>();
			// Type 1 is the sword.
			hand.type = 1;
			p.Run("press Btn_Attack", "wait 0.3");
			// The private isRun flag is set while the attack button is held.
			Assert.True(Field<bool>(hand, "isRun"));
			p.Run("wait 0.3");
			Assert.NotNull(GameObject.Find("Sword(Clone)"));
			p.Run("release Btn_Attack");
			// Releasing the button clears attackTrigger at once.
			Assert.False(hand.attackTrigger);
			p.Run("wait 0.6");
			// By now the attack has ended: no iTween component is left on the hand.
			Assert.False(Field<bool>(hand, "isRun"));
			Assert.Empty(hand.GetComponents<iTween>());
			// The arm is back at its rest angle. The quaternions are compared as text, so the
			// check uses ToString's rounding and not exact float equality.
			Assert.Equal(Quaternion.Euler(0, 0, -35.61798f).ToString(), hand.transform.Find("HandArm").rotation.ToString());
			p.Run("wait 1");
			Assert.Null(GameObject.Find("Sword(Clone)"));
			// the punch (type 0) lands its own hit
			hand.type = 0;
			// Holding the button 1.3 seconds with type 0 spawns a punch and no sword.
			p.Run("press Btn_Attack", "wait 1.3");
			Assert.NotNull(GameObject.Find("Punch(Clone)"));
			Assert.Null(GameObject.Find("Sword(Clone)"));
		}
	}

	[Fact]
	public void Job24c_PartnerFollowsAndCollectsCoinsIntoMoney()
	{
		using (var p = new Play().Start("Action"))
		{
			var partner = GameObject.Find("Partner").transform;
			var gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
			string printed = p.Run("wait 2.2");
			// After 2.2 seconds the partner rests between x -2 and -1.8, with y at 0.
			Assert.InRange(partner.position.x, -2f, -1.8f);
			Assert.Equal(0f, partner.position.y);
			// Collecting Coin_1 adds the value of coin type 0, plays the cash sound, removes the
			// coin and shows a +1 label.
			Assert.Equal(Constant.COIN_TYPE_VALUE[0], gm.money);
			Assert.Contains("[Audio] play se_cash", printed);
			Assert.Null(GameObject.Find("Coin_1"));
			Assert.Equal("+1", GameObject.Find("ef_plus1_tailef_msg(Clone)").GetComponent<TextMesh>().text);
			// The partner is put on Coin_2, so the next frame collects it and money becomes the
			// sum of the first two coin type values.
			partner.position = GameObject.Find("Coin_2").transform.position;
			p.Run("wait 0.1");
			Assert.Equal(Constant.COIN_TYPE_VALUE[0] + Constant.COIN_TYPE_VALUE[1], gm.money);
		}
	}

	[Fact]
	public void Job24d_BombsBlastDamageColliderAndHome()
	{
		using (var p = new Play().Start("Action"))
		{
			// Both sounds have played during Start itself.
			Assert.Contains("[Audio] play se_bomb", p.Printed);
			Assert.Contains("[Audio] play se_shoot", p.Printed);
			var spirit = GameObject.Find("Spirit");
			Assert.Equal(20f, spirit.GetComponent<Rigidbody2D>().velocity.y, 3);
			// At 1.6 seconds the blast is already gone and the bomb still exists; three seconds
			// later the bomb is gone too.
			p.Run("wait 1.6");
			Assert.Null(GameObject.Find("Blast"));
			Assert.NotNull(GameObject.Find("Bomb"));
			p.Run("wait 3");
			Assert.Null(GameObject.Find("Bomb"));
			var player = GameObject.Find("Player");
			player.transform.position = GameObject.Find("Home").transform.position;
			p.Run("wait 0.1");
			// Host.Find is used for HomeEvent because it may be inactive, and GameObject.Find only
			// returns active objects.
			Assert.True(GameObject.Find("Home").transform.Find("btn_Go").gameObject.activeSelf);
			Assert.True(Host.Find("HomeEvent").activeSelf);
			// Moving the player away from Home hides the event again.
			player.transform.position = Vector3.zero;
			p.Run("wait 0.1");
			Assert.False(Host.Find("HomeEvent").activeSelf);
		}
	}

	[Fact]
	public void Job25_GameSceneSingletonKeepsTheStatusAndRequestsAds()
	{
		using (var p = new Play(12).Start())
		{
			// Two reads of Instance give the same object.
			Assert.Same(GameSceneSingleton.Instance, GameSceneSingleton.Instance);
			GameSceneSingleton.Instance.setGameStatus(3);
			Assert.Equal(3, GameSceneSingleton.Instance.gameStatus);
			// The mediation check reports loaded after Start.
			Assert.True(GameSceneSingleton.Instance.madiationIsLoaded());
			Assert.Equal(p.Gm, GameSceneSingleton.Instance.gameSceneControlls);
			Assert.Contains("[Ads] banner loaded", p.Printed);
			GameSceneSingleton.Instance.BannerShow();
			// A show after InterstitialDestroy still counts, so two shown lines are expected
			// across the whole output.
			GameSceneSingleton.Instance.InterstitialShow();
			GameSceneSingleton.Instance.InterstitialDestroy();
			GameSceneSingleton.Instance.InterstitialShow();
			Assert.Contains("[Ads] banner shown", p.Printed);
			Assert.Equal(2, p.Printed.Split('\n').Count(l => l.StartsWith("[Ads] interstitial shown")));
			// the video reloaded after a view pays one reward a view
			p.Set("returnRewardHeartPoint", (BigInteger)5);
			// Snapshot of heartPoint before the video reward is paid.
			var before = p.Get<BigInteger>("heartPoint");
			GameSceneSingleton.Instance.RequestRewardBasedVideo();
			GameSceneSingleton.Instance.pushAds();
			// Compared as strings, so the check does not depend on the equality of this BigInteger
			// type.
			Assert.Equal((before + 5).ToString(), p.Get<BigInteger>("heartPoint").ToString());
		}
	}
}
