/*
 * Handles every NGUI button click for the GameManager and repaints the skill buttons from their
 * timers. OnClickNotify reads the clicked button from UIButton.current and branches on its name,
 * first by selectedMenu ("1_Top" or "2_Play") and then by popupMode, where 0 means no popup is
 * open and 1 or more means one is. While tutorialSelectPageNum is below 12, a gate lets only the
 * tutorial's target button or the skip button through. Clicks read and update shared fields such
 * as selectTab, lastItemType and lastItemNum, renzokuLvUpCnt, gameMode, debugTypeCnt and
 * InterstitialShowEventCnt. UiSkllMenuUpdate only draws when tab 1 is selected, which is the same
 * tab the click handler uses to show the skill menu.
 */
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// In the play menu with no popup, a tutorial gate runs first, then one chain for tab, growth,
	/// skill and board buttons, then a separate chain for debug buttons. With a popup open, the
	/// popup chain runs and then a mission reward check. The popup_review check at the end runs in
	/// every state.
	/// </summary>
	private void OnClickNotify()
	{
		// UIButton.current is set only while NGUI delivers a button click, so any other caller
		// returns here before the sound or any state change.
		if (!UIButton.current)
		{
			return;
		}
		// This value and the click sound are set on every accepted click, before any branch can
		// return.
		onClickingTime = 0.2f;
		Sound.PlaySe("se_btn_common", -1, 0.7f);
		// Of the menus other than "2_Play", only "1_Top" does anything, and only for Btn_Start.
		// Any other menu name still reaches the popup_review check at the end.
		if (!(selectedMenu == "2_Play"))
		{
			if (selectedMenu == "1_Top")
			{
				if (UIButton.current.name.Equals("Btn_Start"))
				{
					// Switches from the event camera to the main 3D camera and sets the game
					// status to Play before reloading the MainBonsai scene.
					camEvent3D.GetComponent<Camera>().enabled = false;
					cam3D.GetComponent<Camera>().enabled = true;
					GameSceneSingleton.Instance.setGameStatus((int)Constant.GAME_STATUS.Play);
					Application.LoadLevel("MainBonsai");
				}
			}
		}
		else if (popupMode == 0)
		{
			// Tutorial gate: any button other than tutorialLimitBtnName or Btn_TutorialSkip
			// returns here. A growth button that matches the limit name passes only when its item
			// row number is 0, so a row whose name splits to "0" passes and one that splits to "3"
			// returns.
			if (tutorialSelectPageNum < 12)
			{
				if (UIButton.current.name.Equals(tutorialLimitBtnName))
				{
					if (UIButton.current.name.IndexOf("Btn_Growth_") != -1)
					{
						// The item row is the button's grandparent. The second '_' part of its
						// name must parse as an int, or int.Parse throws.
						GameObject itemObj = UIButton.current.gameObject.transform.parent.parent.gameObject;
						string[] itemNameParts = itemObj.transform.name.Split('_');
						int itemNum = int.Parse(itemNameParts[1]);
						if (itemNum != 0)
						{
							return;
						}
					}
				}
				else
				{
					if (!UIButton.current.name.Equals("Btn_TutorialSkip"))
					{
						return;
					}
					// Setting the page to 20 lifts it above the gate's limit of 12, so later
					// clicks are no longer filtered. This click then continues into the dispatch
					// below.
					tutorialSelectPageNum = 20;
					TutorialEventCheck();
				}
			}
			// Tab buttons are named "BtnItemTab_N", and N becomes selectTab. The tutorial moves on
			// only when the matching tab is clicked: page 4 needs tab 2, page 6 needs tab 4, page
			// 8 needs tab 3 and page 10 needs tab 1.
			if (UIButton.current.name.IndexOf("BtnItemTab_") != -1)
			{
				string[] tabNameParts = UIButton.current.gameObject.transform.name.Split('_');
				selectTab = int.Parse(tabNameParts[1]);
				if (tutorialSelectPageNum == 4 && selectTab == 2)
				{
					TutorialEventCheck();
				}
				else if (tutorialSelectPageNum == 6 && selectTab == 4)
				{
					TutorialEventCheck();
				}
				else if (tutorialSelectPageNum == 8 && selectTab == 3)
				{
					TutorialEventCheck();
				}
				else if (tutorialSelectPageNum == 10 && selectTab == 1)
				{
					TutorialEventCheck();
				}
				// Shows the selected tab's scroll view and hides the other three, with
				// ScrollViewTypeObjs indexed by i-1. A null entry is skipped entirely, so that
				// tab's colour is not changed either.
				for (int i = 1; i <= 4; i++)
				{
					if (i == selectTab)
					{
						if (ScrollViewTypeObjs[i - 1])
						{
							ScrollViewTypeObjs[i - 1].SetActive(true);
							GameObject parentBoardObj = MenusObj.transform.Find("ParentBoardObj").gameObject;
							{
								// ResetToBeginning before PlayForward restarts the tween from its
								// start even if it is still running. Group 1 tweens on the board
								// and group 2 tweens on the tab background replay on each tab
								// switch.
								foreach (UITweener tweener in parentBoardObj.GetComponents<UITweener>())
								{
									if (tweener.tweenGroup == 1)
									{
										tweener.ResetToBeginning();
										tweener.PlayForward();
									}
								}
							}
							GameObject tabBackgroundObj = tabsObj.transform.Find("BtnItemTab_" + i.ToString() + "/Background").gameObject;
							{
								foreach (UITweener tweener in tabBackgroundObj.GetComponents<UITweener>())
								{
									if (tweener.tweenGroup == 2)
									{
										tweener.ResetToBeginning();
										tweener.PlayForward();
									}
								}
							}
							// The cost buttons are refreshed before the list for index selectTab-1
							// is rebuilt.
							itemCost10Cost100BtnUpdate();
							UiItemScrollViewUpdate(selectTab - 1, false, false, 0, 0);
							// During the tutorial the list is shifted by subtracting 427.9375 from
							// clipOffset.y and scrolling is disabled. Once the tutorial is over,
							// the position is reset and scrolling is enabled again.
							if (tutorialSelectPageNum < 12)
							{
								Vector2 clipOffset = ScrollViewTypeObjs[i - 1].GetComponent<UIPanel>().clipOffset;
								ScrollViewTypeObjs[i - 1].GetComponent<UIPanel>().clipOffset = new Vector2(clipOffset.x, clipOffset.y - 427.9375f);
								ScrollViewTypeObjs[i - 1].GetComponent<UIScrollView>().enabled = false;
							}
							else
							{
								ScrollViewTypeObjs[i - 1].GetComponent<UIScrollView>().ResetPosition();
								ScrollViewTypeObjs[i - 1].GetComponent<UIScrollView>().enabled = true;
							}
							// The selected tab gets the brighter green background, and the tabs
							// switched off below get the darker one.
							tabsObj.transform.Find("BtnItemTab_" + i + "/Background").gameObject.GetComponent<UISprite>().color = new Color(0.23f, 0.53f, 0.3f, 1f);
						}
					}
					else if (ScrollViewTypeObjs[i - 1])
					{
						ScrollViewTypeObjs[i - 1].SetActive(false);
						tabsObj.transform.Find("BtnItemTab_" + i + "/Background").gameObject.GetComponent<UISprite>().color = new Color(0.125f, 0.265f, 0.15f, 1f);
					}
				}
				// The skill menu is shown only on tab 1, the same condition UiSkllMenuUpdate
				// checks before drawing.
				if (selectTab == 1)
				{
					skillsMenuObj.SetActive(true);
				}
				else
				{
					skillsMenuObj.SetActive(false);
				}
			}
			else if (UIButton.current.name.IndexOf("Btn_Growth_") != -1)
			{
				{
					// Replays the button's group 10 tweens from the start as press feedback.
					foreach (UITweener tweener in UIButton.current.GetComponents<UITweener>())
					{
						if (tweener.tweenGroup == 10)
						{
							tweener.ResetToBeginning();
							tweener.PlayForward();
						}
					}
				}
				GameObject itemObj = UIButton.current.gameObject.transform.parent.parent.gameObject;
				string[] itemNameParts = itemObj.transform.name.Split('_');
				// The item type comes from the current tab, not from the button or row name.
				int itemType = selectTab;
				int itemNum = int.Parse(itemNameParts[1]);
				// Jump10, Jump100 and a plain growth press pass 1, 2 and 0 as the fifth argument.
				// Each calls UiItemUpdate twice, first with false and then with true.
				if (UIButton.current.name.IndexOf("Btn_Growth_Jump10_") != -1)
				{
					UiItemUpdate(itemObj, itemType, itemNum, 2, 1, false);
					UiItemUpdate(itemObj, itemType, itemNum, 2, 1, true);
				}
				else if (UIButton.current.name.IndexOf("Btn_Growth_Jump100_") != -1)
				{
					UiItemUpdate(itemObj, itemType, itemNum, 2, 2, false);
					UiItemUpdate(itemObj, itemType, itemNum, 2, 2, true);
				}
				else
				{
					// A plain press increments the streak here, before the same-item check below
					// runs.
					renzokuLvUpCnt++;
					UiItemUpdate(itemObj, itemType, itemNum, 2, 0, false);
					UiItemUpdate(itemObj, itemType, itemNum, 2, 0, true);
				}
				// Clicking a different item or tab resets the streak and refreshes the cost
				// buttons, while the same item adds one more. Trace for plain presses: the first
				// press on a new item goes 1 and then resets to 0. A second press on that item
				// goes to 1 and then to 2.
				if (lastItemNum != itemNum || lastItemType != itemType)
				{
					renzokuLvUpCnt = 0;
					itemCost10Cost100BtnUpdate();
				}
				else
				{
					renzokuLvUpCnt++;
				}
				// These are stored so the next growth click can be compared against this one.
				lastItemType = itemType;
				lastItemNum = itemNum;
			}
			else if (UIButton.current.name.IndexOf("Btn_Skill_") != -1)
			{
				// The charge button opens its time-stopping confirmation only when
				// skillChargeStatus is 1, and any other status ignores the click. Other skill
				// buttons pass their GameObject to UiSkillUpdate, and on page 11 they also advance
				// the tutorial.
				if (UIButton.current.name == "Btn_Skill_Charge")
				{
					if (skillChargeStatus == 1)
					{
						Popups(true, PopupMenu.SkillChargeCheckMenu, PopupArgType.TimeScaleStop, LocalizationManager.Get("MSG_SKILL_CHARGE"), PopupCommonTypeArg.Default);
					}
				}
				else
				{
					UiSkillUpdate(UIButton.current.gameObject);
					if (tutorialSelectPageNum == 11)
					{
						TutorialEventCheck();
					}
				}
			}
			else if (UIButton.current.name.IndexOf("BtnMenuAccordion") != -1)
			{
				// gameMode is 0 while the accordion is shown and 1 while it is hidden. The
				// TotalDataBoard branch reads it to collapse the accordion.
				if (UIButton.current.name.Equals("BtnMenuAccordionShow"))
				{
					AccordionMenuSwitch(true);
					gameMode = 0;
				}
				else if (UIButton.current.name.Equals("BtnMenuAccordionHide"))
				{
					AccordionMenuSwitch(false);
					gameMode = 1;
				}
			}
			else if (UIButton.current.name.Equals("Btn_GoogleVRCardBoard"))
			{
				// Does nothing when googleVRObj is not set.
				if (googleVRObj)
				{
					StartCoroutine(changeCardBoard(true));
				}
			}
			else if (UIButton.current.name.Equals("Btn_SnsShare"))
			{
				StartCoroutine(Share());
			}
			else if (UIButton.current.name.Equals("Btn_MissionBoard"))
			{
				// Clears the badge, closes any open popup, then opens the mission board without
				// stopping time.
				if (missionAlertFlg)
				{
					popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive(false);
				}
				missionAlertFlg = false;
				Popups(false, PopupMenu.Default, PopupArgType.TimeScaleStop, string.Empty, PopupCommonTypeArg.Default);
				Popups(true, PopupMenu.MissionBoardMenu, PopupArgType.TimeScaleNoneStop, string.Empty, PopupCommonTypeArg.Default);
			}
			else if (UIButton.current.name.Equals("Btn_TotalDataBoard"))
			{
				// Closes any popup and collapses a shown accordion, opens the board, and only then
				// fills in its contents.
				Popups(false, PopupMenu.Default, PopupArgType.TimeScaleStop, string.Empty, PopupCommonTypeArg.Default);
				if (gameMode == 0)
				{
					AccordionMenuSwitch(false);
					gameMode = 1;
				}
				Popups(true, PopupMenu.TotalDataBoardMenu, PopupArgType.TimeScaleNoneStop, string.Empty, PopupCommonTypeArg.Default);
				UiTotalDataBoardUpdate();
			}
			// This chain is a separate if, so these debug names are tested on every no-popup play
			// click after the chain above.
			if (UIButton.current.name.Equals("Btn_DebugMenusShow"))
			{
				if (DebugMenusObj.active)
				{
					DebugMenusObj.SetActive(false);
				}
				else
				{
					DebugMenusObj.SetActive(true);
				}
			}
			else if (UIButton.current.name.Equals("Btn_DebugGrowthNext"))
			{
				// Only the saved pref is raised to numberSegmentsAdd plus 1. The LSystemsGen field
				// itself is not changed here.
				int value = lSystemGenObj.GetComponent<LSystemsGen>().numberSegmentsAdd + 1;
				PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, value);
				PlayerPrefs.Save();
			}
			else if (UIButton.current.name.Equals("Btn_DebugGrowthReset"))
			{
				// Wipes all PlayerPrefs and the save data, then reloads the scene so the game
				// starts from empty state.
				PlayerPrefs.DeleteAll();
				SaveData.Instance.Delete();
				UnityEngine.Application.LoadLevel("MainBonsai");
			}
			else if (UIButton.current.name.Equals("Btn_DebugHighQuality"))
			{
				// The skybox is replaced with a copy whose two colours are set. debugTypeCnt 0
				// sets a black ambient sky, 1 sets a white one, and 2 toggles Bloom on cam3D. The
				// counter wraps to 0 after 5, so a full cycle takes six presses and presses 3 to 5
				// change only the skybox.
				Material material = new Material(RenderSettings.skybox);
				material.SetColor("_Color1", Color.black);
				material.SetColor("_Color2", Color.blue);
				RenderSettings.skybox = material;
				if (debugTypeCnt == 0)
				{
					RenderSettings.ambientSkyColor = Color.black;
				}
				else if (debugTypeCnt == 1)
				{
					RenderSettings.ambientSkyColor = Color.white;
				}
				else if (debugTypeCnt == 2)
				{
					if (cam3D.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().enabled)
					{
						cam3D.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().enabled = false;
					}
					else
					{
						cam3D.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().enabled = true;
					}
				}
				debugTypeCnt++;
				if (debugTypeCnt > 5)
				{
					debugTypeCnt = 0;
				}
			}
			else if (UIButton.current.name.Equals("Btn_DebugHeartAdd"))
			{
				// Doubling leaves a heartPoint of 0 at 0. Both currencies are stored as strings
				// and then redrawn.
				heartPoint *= 2;
				PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, heartPoint.ToString());
				diaPoint += 100;
				PlayerPrefs.SetString(Constant.PREF_NAME_DIA_POINT, diaPoint.ToString());
				PlayerPrefs.Save();
				UiHeartPointUpdate();
				UiDiaPointUpdate();
			}
			else if (UIButton.current.name.Equals("Btn_DebugTimeScale"))
			{
				DebugTimeScale();
			}
			else if (UIButton.current.name.Equals("Btn_DebugLevelHigh2"))
			{
				// Sets level 2000 for tab 1 item 0 and for items 0 to 4 of tabs 2 to 4, then sets
				// hearts to 100 and reloads.
				for (int i = 1; i <= 4; i++)
				{
					if (i == 1)
					{
						for (int j = 0; j < 1; j++)
						{
							ItemsDataSet(i, j, 2000);
						}
					}
					else if (i == 2)
					{
						for (int k = 0; k < 5; k++)
						{
							ItemsDataSet(i, k, 2000);
						}
					}
					else if (i == 3)
					{
						for (int l = 0; l < 5; l++)
						{
							ItemsDataSet(i, l, 2000);
						}
					}
					else if (i == 4)
					{
						for (int m = 0; m < 5; m++)
						{
							ItemsDataSet(i, m, 2000);
						}
					}
				}
				heartPoint = 100;
				PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, heartPoint.ToString());
				PlayerPrefs.Save();
				UnityEngine.Application.LoadLevel("MainBonsai");
			}
			else if (UIButton.current.name.Equals("Btn_DebugLevelHigh"))
			{
				// Same as the branch above but at level 200, with the item counts of tabs 2 to 4
				// taken from their level arrays' lengths.
				for (int i = 1; i <= 4; i++)
				{
					if (i == 1)
					{
						for (int l = 0; l < 1; l++)
						{
							ItemsDataSet(i, l, 200);
						}
					}
					else if (i == 2)
					{
						for (int n = 0; n < autoItemLv.Length; n++)
						{
							ItemsDataSet(i, n, 200);
						}
					}
					else if (i == 3)
					{
						for (int l = 0; l < pickupItemLv.Length; l++)
						{
							ItemsDataSet(i, l, 200);
						}
					}
					else if (i == 4)
					{
						for (int n = 0; n < collectionItemLv.Length; n++)
						{
							ItemsDataSet(i, n, 200);
						}
					}
				}
				heartPoint = 100;
				PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, heartPoint.ToString());
				PlayerPrefs.Save();
				UnityEngine.Application.LoadLevel("MainBonsai");
			}
			else if (UIButton.current.name.Equals("Btn_Stop"))
			{
				Popups(true, PopupMenu.SettingMenu, PopupArgType.TimeScaleStop, string.Empty, PopupCommonTypeArg.Default);
			}
		}
		else if (popupMode >= 1)
		{
			if (UIButton.current.name.IndexOf("Btn_PopupMenuType_") != -1)
			{
				// Both Type_1 and Type_2 buttons close the popup. The Right buttons then start the
				// video reward with 0 or 1.
				if (UIButton.current.name == "Btn_PopupMenuType_1_Left")
				{
					Popups(false, PopupMenu.Default, PopupArgType.TimeScaleStop, string.Empty, PopupCommonTypeArg.Default);
				}
				else if (UIButton.current.name == "Btn_PopupMenuType_1_Right")
				{
					Popups(false, PopupMenu.Default, PopupArgType.TimeScaleStop, string.Empty, PopupCommonTypeArg.Default);
					videoRewardStart(0);
				}
				else if (UIButton.current.name == "Btn_PopupMenuType_2_Left")
				{
					Popups(false, PopupMenu.Default, PopupArgType.TimeScaleStop, string.Empty, PopupCommonTypeArg.Default);
				}
				else if (UIButton.current.name == "Btn_PopupMenuType_2_Right")
				{
					Popups(false, PopupMenu.Default, PopupArgType.TimeScaleStop, string.Empty, PopupCommonTypeArg.Default);
					videoRewardStart(1);
				}
				else if (UIButton.current.name.Equals("Btn_PopupMenuType_3_BgmSwitch"))
				{
					// A missing BgmMute key reads as 0, meaning music is on. The label swaps
					// between two icon glyphs, and the music is stopped or restarted to match.
					if (PlayerPrefs.GetInt("BgmMute") == 0)
					{
						UIButton.current.transform.Find("Label").gameObject.GetComponent<UILabel>().text = "\uf204";
						PlayerPrefs.SetInt("BgmMute", 1);
						PlayerPrefs.Save();
						Sound.StopBgm();
					}
					else
					{
						PlayerPrefs.SetInt("BgmMute", 0);
						PlayerPrefs.Save();
						UIButton.current.transform.Find("Label").gameObject.GetComponent<UILabel>().text = "\uf205";
						Sound.PlayBgm("bgm_main", true);
					}
				}
				else if (UIButton.current.name.Equals("Btn_PopupMenuType_3_SeSwitch"))
				{
					// Same toggle pattern as the BGM switch, but no sound call is made here.
					if (PlayerPrefs.GetInt("SeMute") == 0)
					{
						PlayerPrefs.SetInt("SeMute", 1);
						PlayerPrefs.Save();
						UIButton.current.transform.Find("Label").gameObject.GetComponent<UILabel>().text = "\uf204";
					}
					else
					{
						PlayerPrefs.SetInt("SeMute", 0);
						PlayerPrefs.Save();
						UIButton.current.transform.Find("Label").gameObject.GetComponent<UILabel>().text = "\uf205";
					}
				}
				else if (UIButton.current.name.Equals("Btn_PopupMenuType_3_EcoSwitch"))
				{
					// EcoQuality 1 shows the glyph the mute switches use for the unmuted state.
					// EcoMode runs in both branches, after the new value is saved.
					if (PlayerPrefs.GetInt("EcoQuality") == 0)
					{
						PlayerPrefs.SetInt("EcoQuality", 1);
						PlayerPrefs.Save();
						UIButton.current.transform.Find("Label").gameObject.GetComponent<UILabel>().text = "\uf205";
						EcoMode();
					}
					else
					{
						PlayerPrefs.SetInt("EcoQuality", 0);
						PlayerPrefs.Save();
						UIButton.current.transform.Find("Label").gameObject.GetComponent<UILabel>().text = "\uf204";
						EcoMode();
					}
				}
				else if (UIButton.current.name == "Btn_PopupMenuType_3_Privacy")
				{
					Application.OpenURL(Constant.PRIVACYPOLICY_URL);
				}
				else if (UIButton.current.name == "Btn_PopupMenuType_3_Notification")
				{
					UniLocalNotification.OpenAppSetting();
					// Time scale is set back to 1 after opening the app settings, while the
					// settings popup stays open.
					Time.timeScale = 1f;
				}
				else if (UIButton.current.name == "Btn_PopupMenuType_3_CloudSave")
				{
					CloudSave(0);
				}
				else if (UIButton.current.name == "Btn_PopupMenuType_3_CloudRestore")
				{
					// Restore first asks for confirmation through the yes/no popup tagged
					// CloudRestore. The Type_7 buttons below act on that tag.
					Popups(true, PopupMenu.CommonYesNoMenu, PopupArgType.TimeScaleNoneStop, LocalizationManager.Get("POPUP_CLOUD_LOAD_CONFIRM_MSG"), PopupCommonTypeArg.CloudRestore);
				}
				else if (UIButton.current.name == "Btn_PopupMenuType_3_UserTag")
				{
					UserTagPush();
				}
				else if (UIButton.current.name == "Btn_PopupMenuType_7_Left")
				{
					// For CloudRestore, No returns to the settings menu. For AndroidQuit, it just
					// closes the popup.
					if (commonPopupArg == (int)PopupCommonTypeArg.CloudRestore)
					{
						Popups(true, PopupMenu.SettingMenu, PopupArgType.TimeScaleStop, string.Empty, PopupCommonTypeArg.Default);
					}
					else if (commonPopupArg == (int)PopupCommonTypeArg.AndroidQuit)
					{
						Popups(false, PopupMenu.Default, PopupArgType.TimeScaleStop, string.Empty, PopupCommonTypeArg.Default);
					}
				}
				else if (UIButton.current.name == "Btn_PopupMenuType_7_Right")
				{
					// Yes runs the restore or quits the app, depending on the tag.
					if (commonPopupArg == (int)PopupCommonTypeArg.CloudRestore)
					{
						CloudRestore();
					}
					else if (commonPopupArg == (int)PopupCommonTypeArg.AndroidQuit)
					{
						Application.Quit();
					}
				}
			}
			else if (UIButton.current.name.Equals("Btn_PopupMenu_Close"))
			{
				// Only closing the data board counts toward an interstitial. Closes 1 to 3 raise
				// the counter, and the 4th makes it 4, which is above 3, so it resets to 0 and the
				// ad is shown.
				if (popupMode == (int)PopupMenu.TotalDataBoardMenu)
				{
					InterstitialShowEventCnt++;
					if (InterstitialShowEventCnt > 3)
					{
						InterstitialShowEventCnt = 0;
						GameSceneSingleton.Instance.InterstitialShow();
					}
				}
				Popups(false, PopupMenu.Default, PopupArgType.TimeScaleStop, string.Empty, PopupCommonTypeArg.Default);
			}
			else if (UIButton.current.name.Equals("Btn_Start"))
			{
				NguiMenuSwitch("2_Play");
			}
			else if (UIButton.current.name.Equals("Btn_Home"))
			{
				Time.timeScale = 1f;
				UnityEngine.Application.LoadLevel("Title");
			}
			else if (UIButton.current.name.Equals("Btn_MesNext"))
			{
				// Pages below 3 step to the next page and reopen the tutorial popup. Pages 3 and
				// up close it and resume time. Pages 3 to 6 also add one to a close counter, with
				// page 3 using the base key and pages 4 to 6 using suffixed keys.
				if (tutorialSelectPageNum >= 3)
				{
					TutorialPopup(false, 0);
					Time.timeScale = 1f;
					if (tutorialSelectPageNum == 3)
					{
						int pageCloseCnt = PlayerPrefs.GetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG);
						PlayerPrefs.SetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG, ++pageCloseCnt);
						PlayerPrefs.Save();
					}
					else if (tutorialSelectPageNum == 4)
					{
						int pageCloseCnt = PlayerPrefs.GetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_4");
						PlayerPrefs.SetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_4", ++pageCloseCnt);
						PlayerPrefs.Save();
					}
					else if (tutorialSelectPageNum == 5)
					{
						int pageCloseCnt = PlayerPrefs.GetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_5");
						PlayerPrefs.SetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_5", ++pageCloseCnt);
						PlayerPrefs.Save();
					}
					else if (tutorialSelectPageNum == 6)
					{
						int pageCloseCnt = PlayerPrefs.GetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_6");
						PlayerPrefs.SetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_6", ++pageCloseCnt);
						PlayerPrefs.Save();
					}
				}
				else
				{
					tutorialSelectPageNum++;
					TutorialPopup(true, 0);
				}
			}
			else if (UIButton.current.name.Equals("Btn_Skip"))
			{
				// Skip closes the popup and writes 1 to the same base key that page 3 counts up.
				TutorialPopup(false, 0);
				Time.timeScale = 1f;
				PlayerPrefs.SetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG, 1);
				PlayerPrefs.Save();
			}
			// This is a separate if, tested after the popup chain. The mission row is the button's
			// grandparent, and the third '_' part of its name must parse as an int.
			if (UIButton.current.name.Equals("Btn_Mission_RewardGet"))
			{
				{
					foreach (UITweener tweener in UIButton.current.GetComponents<UITweener>())
					{
						if (tweener.tweenGroup == 10)
						{
							tweener.ResetToBeginning();
							tweener.PlayForward();
						}
					}
				}
				GameObject missionObj = UIButton.current.gameObject.transform.parent.parent.gameObject;
				string[] missionNameParts = missionObj.transform.name.Split('_');
				int missionNum = int.Parse(missionNameParts[2]);
				UiMissionUpdate(missionObj, 0, missionNum, true);
			}
		}
		if (UIButton.current.name.Equals("popup_review"))
		{
			ReviewPopup(false, 0);
		}
	}

	/// <summary>
	/// Returns unless tab 1 is selected and skillsMenuObj exists. A skill with status 0 is cooling
	/// down, shown as a green meter filled to cooldown over limit (3 over 10 gives 0.3) on a gray
	/// background. A skill with status 2 is in fever, shown as a yellow meter that drains as 1
	/// minus fever over limit (2 over 8 gives 0.75). Any other status gets a white background and a
	/// full meter, and the meter colour is left as it was.
	/// </summary>
	private void UiSkllMenuUpdate()
	{
		if (selectTab != 1 || !skillsMenuObj)
		{
			return;
		}
		for (int i = 0; i < 3; i++)
		{
			if (skillStatus[i] == 0)
			{
				float fillAmount = skillCoolDownTime[i] / skillCoolDownTimeLimit[i];
				skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_" + i + "/Sprite_Meter").gameObject.GetComponent<UISprite>().color = Color.green;
				skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_" + i + "/Sprite_Meter").gameObject.GetComponent<UISprite>().fillAmount = fillAmount;
				skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_" + i + "/Background").gameObject.GetComponent<UISprite>().color = Color.gray;
			}
			else if (skillStatus[i] == 2)
			{
				float feverFillAmount = 1f - skillFeverTime[i] / skillFeverTimeLimit[i];
				skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_" + i + "/Sprite_Meter").gameObject.GetComponent<UISprite>().color = Color.yellow;
				skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_" + i + "/Sprite_Meter").gameObject.GetComponent<UISprite>().fillAmount = feverFillAmount;
				skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_" + i + "/Background").gameObject.GetComponent<UISprite>().color = Color.yellow;
			}
			else
			{
				skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_" + i + "/Background").gameObject.GetComponent<UISprite>().color = Color.white;
				skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_" + i + "/Sprite_Meter").gameObject.GetComponent<UISprite>().fillAmount = 1f;
			}
		}
		// The charge button uses the same idea: status 0 fills the meter by cooldown over limit
		// with a black icon, status 1 shows a yellow icon and a full meter, and any other status
		// is left unchanged.
		if (skillChargeStatus == 0)
		{
			float chargeFillAmount = skillChargeCoolDownTime / skillChargeCoolDownTimeLimit;
			skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_Charge/Sprite_Meter").gameObject.GetComponent<UISprite>().fillAmount = chargeFillAmount;
			skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_Charge/Label_IconFont").gameObject.GetComponent<UILabel>().color = Color.black;
		}
		else if (skillChargeStatus == 1)
		{
			skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_Charge/Label_IconFont").gameObject.GetComponent<UILabel>().color = Color.yellow;
			skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_Charge/Sprite_Meter").gameObject.GetComponent<UISprite>().fillAmount = 1f;
		}
	}
}
