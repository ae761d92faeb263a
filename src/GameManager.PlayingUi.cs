/*
 * Runs the per-frame playing loop of the partial GameManager and the UI and point helpers it
 * calls. playingUpdate adds Time.deltaTime to several separate timers: a 10-second growth and
 * balloon tick, a 12-second heart spawn, the auto-point span, a 1-second clock and mission
 * refresh, and a 0.1-second auto tap. When a timer passes its threshold it fires its routine and
 * resets to zero. It also moves the three skills through states 0 (cooling), 1 (ready) and 2
 * (running), fills the shared charge gauge, and in gameMode 1 hides or shows the meters around
 * camera auto-rotation. The other methods refresh NGUI labels, sprites and buttons from shared
 * fields, compute BigInteger yields, evaluate and pay out the five daily missions held in
 * SaveData, and classify whether an item can be bought.
 */
using UnityEngine;
using System;
using System.Numerics;


public partial class GameManager : MonoBehaviour {

	private void playingUpdate(){
		// This timestamp is used only in the debug label below; the play-duration clock further
		// down uses the field starttime instead.
		long startTime = getSaveTimeStamp(Constant.PREF_NAME_PLAY_START_TIME);
		// デバック用
		if (DebugMenusObj && DebugMenusObj.active)
		{
			int growthNumberSegmentAdd = PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, 0);
			long tmpSaveTime = getSaveTimeStamp(Constant.PREF_NAME_GROWTH_POINT_TIME);
      // now is refreshed only in the 1-second block, so this difference can lag real time by up to
      // a second.
      long progressTimeLongDiff = (now - tmpSaveTime);
			// Integer division truncates, so any difference below 100000 shows as 0.
			int returnGrowthTimePoint = (int)(progressTimeLongDiff / 100000);
			// Int64.Parse throws if the saved daily play time is not a valid integer string, so
			// this whole debug block depends on that field being well formed.
			long dailyPlayTimeLong = Int64.Parse(SaveData.Instance.jsonUtility_DAILY_PLAY_TIME);
			// FPS
			frameCount++;
			// Real time since the last FPS window began; realtimeSinceStartup ignores
			// Time.timeScale, so slowing game time does not skew the reading.
			float time = Time.realtimeSinceStartup - prevTime;
			if (time >= 0.5f)
			{
				frameCount = 0;
				prevTime = Time.realtimeSinceStartup;
			}

			DebugMenusObj.transform.Find("Label_SandBoxMes").gameObject.GetComponent<UILabel>().text =
			"systemTime " + System.DateTime.Now.ToString() + "(" + now.ToString() + ")"
			+ "\nプレイ時間 " + playDurationTime.ToString() + "\nプレイ時間daily " + dailyPlayTimeLong.ToString()
			+ "\n初回起動時間 " + startTime.ToString() + "\n前回保存成長時間 " + tmpSaveTime.ToString() + "\n それとの現在時間の差分:" + progressTimeLongDiff.ToString() + "(returnGrowthTimePoint: " + returnGrowthTimePoint.ToString() + ")"
			+ "\nsleepDiffTime:" + PlayerPrefs.GetInt(Constant.PREF_NAME_PROGRESS_TIME, 0).ToString()
			+ "\n現在の成長数:" + growthNumberSegmentAdd.ToString()
			+ "\ntutorialSelectPageNum:" + tutorialSelectPageNum.ToString()
      + "\ngameMode:" + gameMode.ToString() + " gameStatus:" + gameStatus.ToString() + "\nFPS: " + (frameCount / time).ToString()
			+ "\nsingleton-gameStatus:" + GameSceneSingleton.Instance.gameStatus.ToString()
			+ "\ngameStatus:" + gameStatus.ToString()
			+ "\n popupMode:" + popupMode.ToString()
			;
		}

		// Drives the slow 10-second tick that spawns balloons, saves and grows the bonsai.
		leftTime += Time.deltaTime;
		if(leftTime >= 10)
		{
			// free : time / 10sec
			if(gameMode == 0)
			{
				// el = eventLevel
				int el = 1;
				// rand stays 0 unless the eventLevel branch below sets it.
				int rand = 0;
				if (el == 1)
				{
					// The int overload of Random.Range excludes its upper bound, so this yields 1
					// to 20 inclusive.
					rand = UnityEngine.Random.Range(1, 20 + 1);
				}
				// No balloons are added until the tutorial page counter reaches 11.
				if (tutorialSelectPageNum >= 11 )
				{
					// ここでUI側の変化の回収も一緒に行う
					BallonAdd( el, rand, string.Empty );
				}
			}
			// The timer resets to zero instead of subtracting 10, so any overshoot is dropped; a
			// tick at 10.02 s loses 0.02 s and the period runs slightly long.
			leftTime = 0f;
			// Saving comes before BonsaiGrowthUpdate in the same tick, so the growth step in this
			// tick runs after the save.
			IntervalSave(1);
			BonsaiGrowthUpdate();
		}

		// heart
		heartGenIntervalTime += Time.deltaTime;
		// A heart pickup spawns every 12 seconds of accumulated frame time, in every game mode.
		if (heartGenIntervalTime >= 12f)
		{
			heartGenIntervalTime = 0f;
			PickUpHeartGen();
		}

		// playDurationTime is the difference of GetUnixTime values, in seconds; the event fires
		// after 30 seconds while rewardObjGenCnt stays below 1.
		if(rewardObjGenCnt < 1 && playDurationTime > 30)
		{
			// Fires on every frame that meets the condition, so it keeps firing until
			// rewardObjGenCnt reaches 1 or more.
			rewardEvent();
		}

		autoPointTime += Time.deltaTime;
		// auto point get
		if(autoPointTime >= autoPointSpan)
		{
			// autoPointSpan sets the auto-income period; zeroing here makes each payout wait a
			// full span again.
			autoPointTime = 0f;
			autoPoint();

			if(gameMode == 0)
			{
				// Pruning marks are generated on the auto-point cadence, but only in gameMode 0.
				SenteiMarkGen();
			}
		}

		time1secDuration += Time.deltaTime;
		// 1sec event
		if(time1secDuration >= 1f)
		{
			time1secDuration = 0f;
			// now is the shared wall-clock Unix time that other code and the debug label read; it
			// updates once per second, not every frame.
			now = TimeUtil.GetUnixTime(System.DateTime.Now);
			playDurationTime = now - starttime;

			// daily mission use
			if(popupMode == Constant.POPUP_MENU_TYPE_6_MISSION_BOARD)
			{
				// The mission board re-renders each second only while it is the open popup, which
				// keeps its countdown and meters current.
				UiMissionBoardUpdate();
			}
			// item (AUTO_PLUS, OBJ_TAP_PLUS) get
			if(gameMode == 0)
			{
				// Refreshes the item list for the currently selected tab once per second, passing
				// selectTab minus one.
				UiItemScrollViewUpdate(selectTab - 1, false, false);
				if(popupMode == Constant.POPUP_MENU_TYPE_NONE)
				{
					// The badge check runs only when no popup is open.
					MissionStatusCheck();
				}
			}
		}

		// skill status
		if(skillStatus[0] == 2)
		{
			// While skill 0 is running, a simulated screen tap fires every 0.1 s, about ten taps
			// per second.
			skillAutoScreenTapTime += Time.deltaTime;
			if(skillAutoScreenTapTime >= 0.1f)
			{
				skillAutoScreenTapTime = 0f;
				screenTouchPoint(true);
			}
		}

		// Unlock gating: a locked skill keeps its cooldown pinned at 0, shows its lock label, and
		// break ends the loop. If skill 1 is locked, the loop stops at i = 1, so skill 2 is not
		// visited that frame.
		for (int i = 0 ; i < 3 ; i++)
		{
			if (tapItemLv[0] < Constant.SKILL_LEAF_GROWTH_RELEASE_LV && i == 2)
			{
				skillCoolDownTime[i] = 0;
				skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_" + i.ToString() +"/Label_UnLock").gameObject.SetActive(true);
				break;
			}
			if (tapItemLv[0] < Constant.SKILL_DOUBLE_RELEASE_LV && i == 1)
			{
				skillCoolDownTime[i] = 0;
				skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_" + i.ToString() +"/Label_UnLock").gameObject.SetActive(true);
				break;
			}
			if(i == 1 || i == 2)
			{
				skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_" + i.ToString() +"/Label_UnLock").gameObject.SetActive(false);
			}

			// The cooldown reaching its limit sets the skill to ready (1) on the next pass; until
			// then the cooldown grows by deltaTime.
			if (skillStatus[i] == 0)
			{
				if (skillCoolDownTime[i] >= skillCoolDownTimeLimit[i])
				{
					skillStatus[i] = 1;
				}
				else
				{
					skillCoolDownTime[i] += Time.deltaTime;
				}
			}
			// A running skill counts fever time up to its limit. At the limit it returns to
			// cooling and calls skillSpawnEvent again, the same call UiSkillUpdate makes when the
			// skill starts.
			if (skillStatus[i] == 2)
			{
				if (skillFeverTime[i] >= skillFeverTimeLimit[i])
				{
					skillFeverTime[i] = 0;
					skillStatus[i] = 0;
					// スキル停止
					skillSpawnEvent();
				}
				else
				{
					skillFeverTime[i] += Time.deltaTime;
					// Refreshes the skill balloons every frame while any skill is running, so the
					// remaining-seconds text stays current.
					UiSkillStatusUpdate();
				}
			}
		}

		// The shared charge gauge clamps at its limit and moves to status 1 only if an unlocked
		// skill is cooling (state 0). With every unlocked skill ready or running, it waits at the
		// limit.
		if (skillChargeStatus == 0)
		{
			if (skillChargeCoolDownTime >= skillChargeCoolDownTimeLimit)
			{
				skillChargeCoolDownTime = skillChargeCoolDownTimeLimit;
				bool statusCheck = false;
				if(tapItemLv[0] >= Constant.SKILL_LEAF_GROWTH_RELEASE_LV && skillStatus[2] == 0)
				{
					statusCheck = true;
				}
				if(tapItemLv[0] >= Constant.SKILL_DOUBLE_RELEASE_LV && skillStatus[1] == 0)
				{
					statusCheck = true;
				}
				if(skillStatus[0] == 0)
				{
					statusCheck = true;
				}
				if(statusCheck)
				{
					skillChargeStatus = 1;
				}
			}
			else
			{
				skillChargeCoolDownTime += Time.deltaTime;
			}
		}
		// The skill menu is redrawn on every frame, after all skill and charge state changes for
		// that frame.
		UiSkllMenuUpdate();

		// 観察モード中のみ
		if(gameMode == 1)
		{
			// In observation mode, any press or release resets the idle timer and restores the
			// meters and buttons. After more than 3 s without input, the camera auto-rotates and
			// they are hidden. Both branches reapply their state on every frame they match.
			cameraAutoRotateTime += Time.deltaTime;

			if(Input.GetMouseButtonUp(0) || Input.GetMouseButtonDown(0))
			{
				cameraAutoRotateTime = 0f;
				camera3dObservationObj.GetComponent<ObservationCamera>().isAutoRotate = false;
				// メーター表示のため
				heartPointParentObj.GetComponent<UILabel>().alpha = 1f;
				popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_Stop").gameObject.SetActive(true);
				popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_MissionBoard").gameObject.SetActive(true);
				popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_TotalDataBoard").gameObject.SetActive(true);
				BtnMenuAccordion.SetActive(true);
			}
			else if(cameraAutoRotateTime > 3f)
			{
				camera3dObservationObj.GetComponent<ObservationCamera>().isAutoRotate = true;
				// メーター非表示のため
				heartPointParentObj.GetComponent<UILabel>().alpha = 0f;
				popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_Stop").gameObject.SetActive(false);
				popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_MissionBoard").gameObject.SetActive(false);
				popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_TotalDataBoard").gameObject.SetActive(false);
				BtnMenuAccordion.SetActive(false);
			}

			// Unity maps the Android back button to KeyCode.Escape, so this leaves the Cardboard
			// view, but only while googleVRObj is set.
			if( Input.GetKey(KeyCode.Escape) && googleVRObj){
				StartCoroutine(changeCardBoard(false));
			} 
		}
	}

	/// <summary>
	/// type selects the effect prefab: 0 and any unlisted value use the default, and 2 and 3 share
	/// one prefab. The effect spawns at trans.position, and a second light particle spawns with it:
	/// LineLight for type 2, Komorebi for the rest.
	/// </summary>
	private void GenerateEffect(Transform trans, int type = 0)
	{
		string effectName = "Vendor/ChargeYellow_GOOD";
		if (type == 0)
		{
			effectName = "Vendor/ChargeYellow_GOOD";
		}
		else if (type == 1)
		{
			effectName = "Common/CusTomGen_034_new";
		}
		else if (type == 2)
		{
			effectName = "Common/Particle_Mowato";
		}
		else if (type == 3)
		{
			effectName = "Common/Particle_Mowato";
		}

		GameObject prefab = (GameObject)Resources.Load("Prefabs/Effects/" + effectName);
		GameObject effect = Instantiate(prefab, trans.position, Quaternion.Euler(0f, 0f, 0f));
		// Destroy with a delay removes the clone after 3 seconds, so callers need not clean it up.
		Destroy(effect, 3f);
		if(type != 2)
		{
			LookAtEvent(effect);
			// ambientSkyColor is a global render setting, so it stays gray after the effect is
			// destroyed until other code changes it.
			RenderSettings.ambientSkyColor = Color.gray;
		}

		if(type != 2)
		{
			GameObject prefab1 = (GameObject)Resources.Load("Prefabs/Effects/Common/Generate_ParticleSystem_Komorebi");
			GameObject effect1 = Instantiate(prefab1, trans.position, prefab1.transform.rotation);
			Destroy(effect1, 3f);
		}
		else
		{
			GameObject prefab1 = (GameObject)Resources.Load("Prefabs/Effects/Common/Generate_ParticleSystem_LineLight");
			GameObject effect1 = Instantiate(prefab1, trans.position, prefab1.transform.rotation);
			Destroy(effect1, 3f);
		}
	}

	/// <summary>
	/// For each skill, the balloon label shows a localized status while the skill is running (state
	/// 2) and is cleared otherwise. Balloon objects are numbered from 1, so skill index i maps to
	/// Balloon_SkillStatus_(i+1).
	/// </summary>
	private void UiSkillStatusUpdate()
	{

	    if(skillStatusObj)
	    {
	        for (int i = 0; i < 3; i++)
	        {
	            if (skillStatus[i] == 2)
	            {
					string s = String.Empty;
					if( i == 0)
					{
						// Shows whole seconds of the running skill remaining, truncated toward zero.
						int nowSec = (int)(skillFeverTimeLimit[i] - skillFeverTime[i]);
						// Example: with a limit of 10 and 3.6 s elapsed, 6.4 truncates to 6, so
						// the label shows 6.
						s = String.Format(LocalizationManager.Get("STATUS_MES_EXEC_SKILL_1"), "10", nowSec.ToString() );
					}
					else if( i == 1)
					{
						s = String.Format(LocalizationManager.Get("STATUS_MES_EXEC_SKILL_2"), skillFeverTimeLimit[i].ToString(), LocalizationManager.Get("UI_HEART_POINT_NAME"), "10" );
					}
					else if( i == 2)
					{
						s = String.Format(LocalizationManager.Get("STATUS_MES_EXEC_SKILL_3"));
					}
					skillStatusObj.transform.Find("Balloon_SkillStatus_" + (i+1).ToString() +"/Label").gameObject.GetComponent<UILabel>().text = s;
	            }
	            else
	            {
					skillStatusObj.transform.Find("Balloon_SkillStatus_" + (i+1).ToString() + "/Label").gameObject.GetComponent<UILabel>().text = String.Empty;
	            }
	        }
	    }

	}

	private void UiHeartPointUpdate()
	{
		if (heartPointLabel)
		{
			// heartPoint is formatted through its string form, so IntUnitization receives the full
			// digit string whatever the size.
			heartPointLabel.text = IntUnitization(heartPoint.ToString());
		}
	}

	private void UiPlusHeartPointUpdate(string addPoint)
	{
		if (heartPointParentObj)
		{
			GameObject heardPointPlusObj = heartPointParentObj.transform.Find("HeartPointPlusObj").gameObject;

			string plus = "+";
			// The added amount is shown with a leading plus and the same unit formatting as the
			// main counter.
			heardPointPlusObj.transform.Find("Label_HeartPointPlus").gameObject.GetComponent<UILabel>().text = plus + IntUnitization(addPoint);

			var tweens = heardPointPlusObj.GetComponents<UITweener>();
			foreach (UITweener tween in tweens)
			{
				// Only tweens in group 1 are rewound and replayed, so each gain restarts the
				// plus-label animation from its beginning while other tweens on the object are
				// left alone.
				if (tween.tweenGroup == 1)
				{
					tween.ResetToBeginning();
					tween.PlayForward();
				}
			}

		}
	}

	private void UiDiaPointUpdate()
	{
		if (diaPointLabel)
		{
			// Redrawn after every diamond change, such as a mission payout.
			diaPointLabel.text = IntUnitization(diaPoint.ToString());
		}
	}

	private void UiSkillUpdate(GameObject ItemSkillObj)
	{
		// The skill index comes from the third underscore-separated part of the object name. For
		// example, Btn_Skill_2 splits into Btn, Skill, 2 and gives index 2. A name with fewer
		// parts throws IndexOutOfRangeException, and a non-numeric part throws FormatException.
		string hierarchyName = ItemSkillObj.transform.name;
		string[] parseLabel = hierarchyName.Split('_');
		int arrayLocation = Int32.Parse(parseLabel[2]);
		// Only a ready skill (state 1) can start. Starting zeroes its cooldown and sets it
		// running, so the frame loop then counts fever time instead.
		if(skillStatus[arrayLocation] == 1)
		{
			skillCoolDownTime[arrayLocation] = 0;
			skillStatus[arrayLocation] = 2;
			// ここにスキル発動時のイベント。
			if (arrayLocation == 0)
			{
				skillSpawnEvent();
			}
			else if (arrayLocation == 1)
			{
				skillSpawnEvent();
			}
			else if (arrayLocation == 2)
			{
				skillSpawnEvent();
				// Skill index 2 also gets the leaf power-up on top of the shared spawn event.
				Skill3LeafPowerUp();
			}
		}
	}

	// タップ数を取得して計算する
	BigInteger MyMathCoefficient(int costTapItemLvCoefficient, int exponentiation, int type = 0)
	{
		// Starts from zero, so an unhandled type value returns 0.
		BigInteger heartPoint = new BigInteger("0", 10);

		if(type == 0)
		{
			// The level is turned into a doubling count; the factor below is 2 raised to that
			// count, and 1 when the count is 0.
			long tmpMultiple = Mathf.CeilToInt(exponentiation / Constant.MATH_DOUBLE_SPAN_LV);
			if(tmpMultiple >= 1)
			{
				tmpMultiple = (long)Math.Pow(2, tmpMultiple);
				// Math.Pow returns a double, and casting a huge one to long gives an out-of-range
				// value, so both the huge and the negative results are capped near long.MaxValue.
				if( tmpMultiple >= 9223372036854770000 || tmpMultiple < 0)
				{
					tmpMultiple = 9223372036854770000;
				}
			}
			else
			{
				tmpMultiple = 1;
			}
			// Divides the coefficient by three, floored at 1: 8 becomes 2, and 2 becomes 0 and is
			// then raised to 1.
			costTapItemLvCoefficient = Mathf.CeilToInt(costTapItemLvCoefficient / 3);
			if(costTapItemLvCoefficient < 1)
			{
				costTapItemLvCoefficient = 1;
			}
			heartPoint = costTapItemLvCoefficient;
			 // tapItemLv * 係数で１クリックあたりの獲得値とする
			heartPoint *= exponentiation;
			// Base yield is coefficient × level × doubling factor; the type 0 branch multiplies
			// further below.
			heartPoint *= tmpMultiple;
	        // 0 ~ 1000
            int speedMultiple = 1;
	        // Above level 1000 the level is quadrupled, but only for the speed term, because the
	        // base product already used the original value; animalCnt + 1 also joins as a
	        // multiplier.
	        if(exponentiation > 1000)
	        {
	        	exponentiation *= 4;
	        	// 0 ~ 1000 ~ 5000 ~ 20000 ~ 255000
	         	speedMultiple = animalCnt + 1;
	        }
	        // Example: level 400 gives 120 + 5 = 125. Level 2000 becomes 8000, giving 120 + 100 =
	        // 220, and that is then multiplied by animalCnt + 1.
	        int outputSpeedMulti = 120 + (exponentiation / 80);
        	heartPoint *= outputSpeedMulti;
	        heartPoint *= speedMultiple;
		}
		else if(type == 1)
		{
			// タップ時は係数を倍から指数へ変更した
       		long tmpMultiple = Mathf.CeilToInt(exponentiation / Constant.MATH_DOUBLE_SPAN_LV);
			if(tmpMultiple >= 1)
			{
				tmpMultiple = (long)Math.Pow(2, tmpMultiple);
				if( tmpMultiple >= 9223372036854770000 || tmpMultiple < 0)
				{
					tmpMultiple = 9223372036854770000;
				}
			}
			else
			{
				tmpMultiple = 1;
			}
			costTapItemLvCoefficient = Mathf.CeilToInt(costTapItemLvCoefficient / 3);
			if(costTapItemLvCoefficient < 1)
			{
				costTapItemLvCoefficient = 1;
			}
			heartPoint = costTapItemLvCoefficient;
			 // tapItemLv * 係数で１クリックあたりの獲得値とする
			heartPoint *= exponentiation;
			// The tap yield (type 1) stops here, without the speed and animal multipliers that
			// type 0 adds.
			heartPoint *= tmpMultiple;
		}

		// A result whose decimal string is longer than 81 characters is replaced by a fixed
		// all-nines cap, which keeps display and comparisons bounded.
		if (heartPoint.ToString().Length > 81)
		{
			heartPoint = new BigInteger("99999999999999999999999999999999999999999999999999999999999999999999999999999999", 10);
		}

		return heartPoint;
	}

	// 毎秒ごとに呼ばれる
	private void UiMissionBoardUpdate()
	{
		// missionMenu
		if(popupMenu && popupMenu.transform.Find("Popup_Switch/MenuType_6"))
		{
			// Only the daily tab is refreshed, and only while the menu and its scroll view are
			// active.
			GameObject missionMenu = popupMenu.transform.Find("Popup_Switch/MenuType_6").gameObject;

			if(missionMenu.active)
			{
				string limitTimeMes = String.Format(LocalizationManager.Get("POPUP_DAILY_MISSION_LIMIT_MSG"), DailyLimitTime(0));
				missionMenu.transform.Find("Label_LimitMessage").gameObject.GetComponent<UILabel>().text = limitTimeMes;

				// ScrollView_Mission_Daily
				GameObject missionObj_Daily = missionMenu.transform.Find("ScrollView_Mission_Daily").gameObject;
				if(missionObj_Daily.active)
				{
					GameObject uiGrid = missionObj_Daily.transform.Find("UIGrid").gameObject;
					for(int indexNum = 0; indexNum < 5; indexNum++)
					{
						GameObject ItemObj = uiGrid.transform.Find("Mission_Daily_" + (indexNum+1).ToString()).gameObject;

						// clickFlg is false, so this refresh can mark a mission as reached but
						// never pays a reward.
						UiMissionUpdate(ItemObj, 0, indexNum + 1, false);
					}

				}
			}
		}
	}

	private void UiTotalDataBoardUpdate()
	{
		// TotalDataBoardMenu
		if(popupMenu && popupMenu.transform.Find("Popup_Switch/MenuType_8"))
		{
			GameObject totalDataBoardObj = popupMenu.transform.Find("Popup_Switch/MenuType_8").gameObject;

			if(totalDataBoardObj.active)
			{
				// The rank label key is built from GetBonsaiRank, so each rank value needs a
				// matching localization entry.
				totalDataBoardObj.transform.Find("Label_BonsaiRank").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("BONSAI_GROWTH_RANK_NAME_" + GetBonsaiRank().ToString());

				GameObject totalAriveData = totalDataBoardObj.transform.Find("TotalData").gameObject;
				if(totalAriveData.active)
				{
					GameObject uiGrid = totalAriveData.transform.Find("UIGrid").gameObject;

					GameObject bonsaiData = uiGrid.transform.Find("BonsaiData/RecordObj").gameObject;
					bonsaiData.transform.Find("Label_Level").gameObject.GetComponent<UILabel>().text = "Level " + tapItemLv[0].ToString();
					// Each record row shows totals for one item category; the level label is
					// filled only for the bonsai and animal rows.
					bonsaiData.transform.Find("Label_Info").gameObject.GetComponent<UILabel>().text = TotalDataGet(Constant.ItemType.SCREEN_TAP_PLUS);

					GameObject envData = uiGrid.transform.Find("EnvironmentData/RecordObj").gameObject;
					envData.transform.Find("Label_Level").gameObject.GetComponent<UILabel>().text = "";
					envData.transform.Find("Label_Info").gameObject.GetComponent<UILabel>().text = TotalDataGet(Constant.ItemType.AUTO_PLUS);

					GameObject decoData = uiGrid.transform.Find("DecoData/RecordObj").gameObject;
					decoData.transform.Find("Label_Level").gameObject.GetComponent<UILabel>().text = "";
					decoData.transform.Find("Label_Info").gameObject.GetComponent<UILabel>().text = TotalDataGet(Constant.ItemType.COLLECTION_ITEM_OBJ);

					GameObject animalData = uiGrid.transform.Find("AnimalData/RecordObj").gameObject;
					animalData.transform.Find("Label_Info").gameObject.GetComponent<UILabel>().text = TotalDataGet(Constant.ItemType.OBJ_TAP_PLUS);
					// 生命エネルギー係数の表示
					animalData.transform.Find("Label_Level").gameObject.GetComponent<UILabel>().text = String.Format(LocalizationManager.Get("UI_MES_LIFE_FORCE_COEFFICIENT"), animalCnt.ToString());
				}
			}
		}
	}

	private void MissionStatusCheck()
	{
		// Once the flag is set this scan stops running, so the badge stays lit until other code
		// clears missionAlertFlg.
		if(!missionAlertFlg)
		{
			// ボードメニューに赤く表示するため
			// mission全般のチェック
			for(int missionPath = 1; missionPath <= 5 ; missionPath++)
			{
				int missionFlag = 0;
				// 取得済みは飛ばす
				if(SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[missionPath - 1] == 2)
				{
					continue;
				}
				switch(missionPath)
				{
					// ミッションログイン
					case 1:
						int loginIncentive = SaveData.Instance.jsonUtility_DAILY_LOGIN_BONUS;
						if(loginIncentive == 1)
						{
							missionFlag = 1;
						}
						break;
					// ミッションタップ数
					case 2:
						int tapCnt = SaveData.Instance.jsonUtility_DAILY_TAP_COUNT;
						if(tapCnt >= 2000)
						{
							missionFlag = 1;
						}
						break;
					// ミッションスキル使用回数
					case 3:
						int skillCnt = SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT;
						if(skillCnt >= 5)
						{
							missionFlag = 1;
						}
						break;
					// ミッションプレイ時間
					case 4:
						long playTimeDiary = Int64.Parse(SaveData.Instance.jsonUtility_DAILY_PLAY_TIME);
						if(playTimeDiary >= 1800)
						{
							missionFlag = 1;
						}
						break;
					case 5:
						// 取得済みの数をカウント
						int getMissionItemCnt = 0;
						// Counts missions 1 to 4 whose status is above 0 (reached or claimed), so
						// mission 5 needs all four. These thresholds must match the ones in
						// UiMissionUpdate.
						for(int i = 0; i <= 3; i++)
						{
							// 未取得以外
							if(SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[i] > 0)
							{
								getMissionItemCnt++;
							}
						}
						if(getMissionItemCnt >= 4)
						{
							missionFlag = 1;
						}

						break;
				}

				if(missionFlag == 1)
				{
					// The first met, unclaimed mission is enough; breaking skips the rest of the
					// scan.
					missionAlertFlg = true;
					break;
				}
			}

			if(missionAlertFlg)
			{
				popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive(true);
			}
		}

	}

	/// <summary>
	/// Computes each daily mission's status (0 open, 1 reached, 2 claimed), its reward and its
	/// meter fraction, then renders the row. Example: 1500 taps against 2000 gives a meter of 0.75
	/// with status 0.
	/// </summary>
	private void UiMissionUpdate(GameObject ItemObj, int itemType = 0, int itemNum = 0, bool clickFlg = false)
	{
		int status = 0;
		int rewardItemType = 0;
		int rewardScore = 0;
		float meterValue = 0;

		switch(itemNum)
		{
			case 1 :
				rewardItemType = 0;
				rewardScore = 20;
				int mission1num = SaveData.Instance.jsonUtility_DAILY_LOGIN_BONUS;
				if(mission1num == 1)
				{
					status = 1;
				}
				meterValue = (float)mission1num / 1f;
				break;
			case 2 :
				rewardItemType = 0;
				rewardScore = 20;
				int missionNum = SaveData.Instance.jsonUtility_DAILY_TAP_COUNT;
				if(missionNum >= 2000)
				{
					status = 1;
				}
				meterValue = (float)missionNum / 2000f;
				break;
			case 3 :
				rewardItemType = 1;
				rewardScore = 10;
				int missionDailyNum = SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT;
				if(missionDailyNum >= 5)
				{
					status = 1;
				}
				meterValue = (float)missionDailyNum / 5f;
				break;
			case 4 :
				rewardItemType = 0;
				rewardScore = 20;
				long missionDailyNumTime = Int64.Parse(SaveData.Instance.jsonUtility_DAILY_PLAY_TIME);
				if(missionDailyNumTime >= 1800)
				{
					status = 1;
				}
				meterValue = (float)missionDailyNumTime / 1800f;
				break;
			// 上記ミッション達成検知
			case 5 :
				rewardItemType = 0;
				rewardScore = 80;
				int getMissionItemCnt = 0;
				for(int i = 0; i <= 3; i++)
				{	
					if(SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[i] > 0)
					{
						getMissionItemCnt++;
					}
				}
				if(getMissionItemCnt >= 4)
				{
					status = 1;
				}
				meterValue = (float)getMissionItemCnt / 4f;
				break;
		}

		// 前回取得済みのステータスだったら2
		if(SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[itemNum-1] == 2)
		{
			status = 2;
		}

		if(status == 1 && clickFlg)
		{
			status = 2;
			if(rewardItemType == 0)
			{
				Sound.PlaySe("se_dia_get_point", -1, 0.7f);
				diaPoint += rewardScore;
				UiDiaPointUpdate();
			}
			else if(rewardItemType == 1)
			{
				Sound.PlaySe("se_dia_get_point", -1, 0.7f);

				// The level reward adds 10 to the tap level and recomputes plusTapPoint from it
				// with the tap formula (type 1), plus one.
				tapItemLv[0] += 10;
                ItemsDataSet(1, 0, tapItemLv[0]);
				BigInteger tmpPlusTapPoint = MyMathCoefficient((int)tapItemLvCoefficient, tapItemLv[0], 1);
				plusTapPoint = tmpPlusTapPoint + 1;
			}
			// 取得済みへ
			SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[itemNum - 1] = 2;
			PlayerPrefsToSaveData();
		}
		else if(status == 1)
		{
			// Reaching a mission without a click only records status 1, and this save repeats on
			// every refresh while the mission stays reached.
			SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[itemNum - 1] = 1;
			PlayerPrefsToSaveData();
		}

		// GrowthMeter
		if(meterValue > 1)
		{
			// Overshoot is clamped; 3000 taps gives 1.5, which becomes 1, a full meter.
			meterValue = 1;
		}
		ItemObj.transform.Find("LockMenu/Sprite_SpanMeter").gameObject.GetComponent<UISprite>().fillAmount = meterValue;

		// Growth itemName
		ItemObj.transform.Find("LockMenu/Label_Growth_1_ItemName").gameObject.GetComponent<UILabel>().text =  LocalizationManager.Get("MISSION_DAILY_NAME_" + itemNum.ToString() );

		// Growth info
		ItemObj.transform.Find("LockMenu/Label_Growth_Info").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("MISSION_DAILY_CONTENT_" + itemNum.ToString() ) ;

		// Button
		if(rewardItemType == 0)
		{
			ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet/Label_IconFont").gameObject.GetComponent<UILabel>().text = "\uF219";
			ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet/Label_RewardGetPoint").gameObject.GetComponent<UILabel>().text = "+" + rewardScore.ToString();
		}
		else if(rewardItemType == 1)
		{
			ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet/Label_IconFont").gameObject.GetComponent<UILabel>().text = "";
			ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet/Label_RewardGetPoint").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("ITEM_NAME_1_1") + "\nLv +" + rewardScore.ToString();
		}
		// The reward button is enabled only in the reached state; claimed rows swap in the claimed
		// message, and open rows stay disabled.
		if(status == 1)
		{
			// mission dailys button
			ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet").gameObject.GetComponent<UIButton>().isEnabled = true;
		}
		else if(status == 2)
		{
			ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet/Label_IconFont").gameObject.GetComponent<UILabel>().text = "";
			ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet/Label_RewardGetPoint").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("UI_MISSION_GET_REWARD_BTN_MSG");
			ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet").gameObject.GetComponent<UIButton>().isEnabled = false;
		}
		else
		{
			// mission button
			ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet").gameObject.GetComponent<UIButton>().isEnabled = false;
		}

	}

	/// <summary>
	/// Returns 1 when the cost and any prerequisite are both met, 2 when the cost is met but a
	/// prerequisite is not, and 4 when the cost is not met or the item type has no case. Types 1 to
	/// 3 pay in heartPoint and type 4 pays in diaPoint. Example: type 2, item 4 with enough hearts
	/// and autoItemLv[3] at 35 returns 2.
	/// </summary>
	private int ItemBuyCondition(int itemType, int itemNum, int targetItemLv, string costStr)
	{
		BigInteger cost = new BigInteger(costStr, 10); // 取扱い数値が大きい
		bool buyStatus = false;
		bool limitStatus = false;
		bool allCondition = false;
		int conditionResult = 0;

		if(heartPoint >= cost)
		{
			switch (itemType)
			{
				// アイテム
				case 1:
					// Type 1 items have no prerequisites, so affording them is enough.
					buyStatus = true;
					limitStatus = true;
					allCondition = true;
					break;
				case 2:
					// limitStatus marks that the cost check passed; buyStatus then depends on the
					// item's own prerequisite.
					limitStatus = true;
            		// 個別-機能追加-新規実装ごとに制約
					switch (itemNum)
					{
						// item0 - 系統安定開発
						case 0:
							if(tapItemLv[0] >= 10)
							{
								buyStatus = true;
							}
							break;
						case 3:
							if(collectionItemLv[2] > 0)
							{
								buyStatus = true;
							}
							break;
						case 4:
							if(autoItemLv[3] >= 40)
							{
								buyStatus = true;
							}
							break;
						case 6:
							if(collectionItemLv[5] > 0)
							{
								buyStatus = true;
							}
							break;
						case 7:
							if(collectionItemLv[5] > 0)
							{
								buyStatus = true;
							}
							break;
						case 8:
							if(autoItemLv[0] >= 100)
							{
								buyStatus = true;
							}
							break;
						case 9:
							if(collectionItemLv[7] > 0)
							{
								buyStatus = true;
							}
							break;
						case 10:
							if(autoItemLv[4] >= 40)
							{
								buyStatus = true;
							}
							break;
						case 11:
							if(autoItemLv[10] >= 50)
							{
								buyStatus = true;
							}
							break;
						case 14:
							if(autoItemLv[12] >= 200)
							{
								buyStatus = true;
							}
							break;
						default:
						// 制約なしは一律購入可能
							buyStatus = true;
							break;
					}
					if(buyStatus)
					{
						allCondition = true;
					}
					break;
				case 3:
					limitStatus = true;
					switch (itemNum)
					{
						case 1:
							if(collectionItemLv[0] > 0)
							{
								buyStatus = true;
							}
							break;
						case 2:
							if(collectionItemLv[1] > 0)
							{
								buyStatus = true;
							}
							break;
						case 3:
							if(autoItemLv[3] >= 30)
							{
								buyStatus = true;
							}
							break;
						case 4:
							if(collectionItemLv[3] > 0)
							{
								buyStatus = true;
							}
							break;
						case 5:
							if(collectionItemLv[6] > 0)
							{
								buyStatus = true;
							}
							break;
						case 6:
							if(autoItemLv[5] >= 50)
							{
								buyStatus = true;
							}
							break;
						case 7:
							if(collectionItemLv[5] > 0)
							{
								buyStatus = true;
							}
							break;
						case 8:
							if(autoItemLv[10] > 0)
							{
								buyStatus = true;
							}
							break;
						case 9:
							if(collectionItemLv[5] > 0)
							{
								buyStatus = true;
							}
							break;
						case 10:
							if(collectionItemLv[7] > 0)
							{
								buyStatus = true;
							}
							break;
						case 11:
							if(autoItemLv[10] >= 100)
							{
								buyStatus = true;
							}
							break;
						default:
						// 制約なしは一律購入可能
							buyStatus = true;
							break;
					}
					if(buyStatus)
					{
						allCondition = true;
					}
					break;
			}
		}

		// 特別な加鉱石
		if(diaPoint >= cost && itemType == 4)
		{
			// Type 4 is checked against diamonds, not hearts, using the same cost string.
			limitStatus = true;
			switch (itemNum)
			{
			
				case 3:
					if(autoItemLv[1] >= 20 && autoItemLv[3] >= 40)
					{
						buyStatus = true;
					}
					break;
				case 6:
					if(autoItemLv[3] >= 40)
					{
						buyStatus = true;
					}
					break;
				case 4:
					if(autoItemLv[2] >= 19)
					{
						buyStatus = true;
					}
					break;
				case 8:
					if(collectionItemLv[7] > 0)
					{
						buyStatus = true;
					}
					break;
				case 9:
					if(collectionItemLv[8] > 0)
					{
						buyStatus = true;
					}
					break;
				case 10:
					if(autoItemLv[11] >= 100)
					{
						buyStatus = true;
					}
					break;
				case 11:
					if(collectionItemLv[10] > 0)
					{
						buyStatus = true;
					}
					break;
				default:
				// 制約なしは一律購入可能
					buyStatus = true;
					break;
			}
			if(buyStatus)
			{
				allCondition = true;
			}
		}

		// The order matters: a missing prerequisite is reported before the all-clear check.
		if(!buyStatus && limitStatus)
		{
			conditionResult = 2;
		}
		else if(!limitStatus && buyStatus)
		{
			conditionResult = 3;
		}
		else if(!buyStatus && !limitStatus)
		{
			conditionResult = 4;
		}
		else if(allCondition)
		{
			conditionResult = 1;
		}

		return conditionResult;
	}

	// プレファブにリソース画像をセットする。
	private void UiItemThumbChange(GameObject prefab, int ResourceItemType, int ResourceItemNum)
	{
		var thumbSprite = prefab.transform.Find("Sprite_ItemIcon").GetComponent<UISprite>();

		string thumbKeyStr = "thumb_item_" + ResourceItemType.ToString() + "_" + ResourceItemNum.ToString();
		// Skips the assignment when the icon already shows that sprite; for example, type 2, item
		// 5 maps to thumb_item_2_5.
		if(thumbSprite.spriteName != thumbKeyStr)
		{
			prefab.transform.Find("Sprite_ItemIcon").GetComponent<UISprite>().spriteName = "thumb_item_" + ResourceItemType.ToString() + "_" + ResourceItemNum.ToString();
		}
	}

}
