/*
 * Applies the scene-side results of an item level change. LevelUpObjEvent branches on itemType 1
 * to 4 and reads the shared level arrays tapItemLv, autoItemLv, pickupItemLv and collectionItemLv.
 * From them it sets camera zoom limits, opens the lid object, spawns prefabs from Resources,
 * activates island stage objects, and grows or raises tagged scene objects. The method takes no
 * level argument, so those arrays need to hold the new level before the call. The type argument
 * picks presentation: 0 plays tweens plus the sounds and effects gated on it, and 1 writes final
 * transform values directly. ZoomAnimEvent stores a new maximum zoom-out on the ObservationCamera
 * component and starts a zoom-out only when that value actually changes.
 */
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// itemNum indexes the array that matches itemType: tapItemLv for 1, autoItemLv for 2,
    /// pickupItemLv for 3 and collectionItemLv for 4. For types 3 and 4 it also indexes
    /// Constant.GENERATE_ANIMAL_OBJS or Constant.GENERATE_DECO_OBJS, so it must be in range for
    /// those too. An itemType outside 1 to 4 matches no branch and does nothing. With a type other
    /// than 0 or 1, spawn and activation steps still run but the growth steps change nothing.
    /// addModeFlg widens one-time spawns from the exact threshold level to any level at or past it.
    /// </summary>
    private void LevelUpObjEvent(int itemType, int itemNum, bool addModeFlg = false, int type = 0)
    {
        if (itemType == 1)
        {

            // Starts from the camera's current limit, but every branch below replaces it. Only the
            // branch for a tap level of exactly 10 with none of the listed unlocks passes the
            // result on to ZoomAnimEvent.
            float toZoomOutLimit = camera3dObservationObj.GetComponent<ObservationCamera>().cameraMaxZoomOut;
            // The order of these tests decides the limit. Levels 0 to 9 get -80. From level 10 on,
            // the first unlock found wins, checked as autoItemLv[11], then collectionItemLv[7],
            // collectionItemLv[5] and autoItemLv[5]. Example: tap level 12 with only
            // collectionItemLv[5] and autoItemLv[5] above zero gives -54, because
            // collectionItemLv[5] is tested first. A negative level, or level 11 and up with no
            // unlocks, lands on -28.
            if (tapItemLv[itemNum] >= 0 && tapItemLv[itemNum] < 10)
            {
                toZoomOutLimit = -80.0F;
            }
            else if (tapItemLv[itemNum] >= 10 && autoItemLv[11] > 0)
            {
                toZoomOutLimit = -80.0F;
            }
            else if (tapItemLv[itemNum] >= 10 && collectionItemLv[7] > 0)
            {
                toZoomOutLimit = -70.0F;
            }
            else if (tapItemLv[itemNum] >= 10 && collectionItemLv[5] > 0)
            {
                toZoomOutLimit = -54.0F;
            }
            else if (tapItemLv[itemNum] >= 10 && autoItemLv[5] > 0)
            {
                toZoomOutLimit = -42.0F;
            }
            else if (tapItemLv[itemNum] == 10)
            {
                toZoomOutLimit = -36.0F;
                ZoomAnimEvent(toZoomOutLimit, 1);
            }
            else
            {
                toZoomOutLimit = -28.0F;
            }
            // The lid opens when the tap level is exactly 10, or at any level of 10 or more when
            // addModeFlg is set.
            if (tapItemLv[itemNum] == 10 || (addModeFlg && tapItemLv[itemNum] >= 10))
            {
                // Transform.Find looks the name up among mainStageObj's direct children. Once the
                // delayed Destroy below has run, the lookup fails and the block is skipped, so
                // later calls do not retrigger it.
                if (mainStageObj.transform.Find("Sky_Island_Lid"))
                {
                    GameObject lidObj = mainStageObj.transform.Find("Sky_Island_Lid").gameObject;
                    if (lidObj && lidObj.GetComponent<Animator>())
                    {
                        // The trigger starts the opening animation, and the delayed Destroy gives
                        // it five seconds to play before the lid is removed. The Animator check
                        // keeps SetTrigger from running on a lid without one.
                        lidObj.GetComponent<Animator>().SetTrigger("openSeedFlg");
                        Destroy(lidObj, 5.0F);
                    }
                }
            }

            // Tutorial page 3 advances once the leveled tap item is at 10 or more. This check runs
            // on every tap-item level change, even when no lid opens.
            if (tutorialSelectPageNum == 3 && tapItemLv[itemNum] >= 10)
            {
                TutorialEventCheck();
            }

            // The ring effect plays on every tap-item level change, whatever type is. It sits at
            // the prefab's own position with no rotation, is not parented, and is destroyed after
            // one second.
            GameObject effectObj = (GameObject)Resources.Load("Prefabs/Effects/Vendor/RingImpactGreen_GOOD_TapItemLvUp");
            GameObject instantObj = Instantiate(effectObj, effectObj.transform.position, Quaternion.Euler(0.0f, 0.0f, 0.0f)) as GameObject;
            Destroy(instantObj, 1.0F);
        }
        else if (itemType == 2)
        {

            // Tutorial page 5 looks at autoItemLv[0] whichever auto item was leveled, so leveling
            // any auto item can run this check.
            if (tutorialSelectPageNum == 5 && autoItemLv[0] >= 10)
            {
                TutorialEventCheck();
            }

            // Items 4, 5, 10, 12, 13 and 14 each add a one-off scene piece when their level is
            // exactly 1, or at any positive level in add mode. Nothing here looks for an existing
            // copy, so every call that meets the condition creates another instance.
            if (itemNum == 4)
            {
                if (autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0))
                {
                    GameObject waterfallItemObj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateAutoObj/Item_Obj_Auto_WaterFall");
                    GameObject waterfall_instantedObj = Instantiate(waterfallItemObj, waterfallItemObj.transform.position, waterfallItemObj.transform.rotation) as GameObject;
                    // Without mainStageObj the waterfall stays at the scene root with the prefab's
                    // world placement, and neither sound plays.
                    if (mainStageObj)
                    {
                        // Setting transform.parent keeps the world position, so the prefab's
                        // stored local position and scale are copied afterwards to place the
                        // instance relative to mainStageObj.
                        waterfall_instantedObj.transform.parent = mainStageObj.gameObject.transform;
                        waterfall_instantedObj.transform.localPosition = waterfallItemObj.transform.localPosition;
                        waterfall_instantedObj.transform.localScale = waterfallItemObj.transform.localScale;
                        // The pop sound needs type 0, but the waterfall loop sound below plays for
                        // any type.
                        if (type == 0)
                        {
                            Sound.PlaySe("se_pon_1", -1, 0.7f);
                        }
                        Sound.PlaySe("se_waterfall_1", -1, 0.7f);
                    }
                }
            }
            else if (itemNum == 5)
            {
                if (autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0))
                {
                    GameObject skySmallItemObj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateAutoObj/Item_Obj_Auto_skyMinIsland");
                    GameObject sky_instantedObj = Instantiate(skySmallItemObj, skySmallItemObj.transform.position, skySmallItemObj.transform.rotation) as GameObject;
                    if (mainStageObj)
                    {
                        sky_instantedObj.transform.parent = mainStageObj.gameObject.transform;
                        sky_instantedObj.transform.localPosition = skySmallItemObj.transform.localPosition;
                        sky_instantedObj.transform.localScale = skySmallItemObj.transform.localScale;
                        if (type == 0)
                        {
                            Sound.PlaySe("se_pon_1", -1, 0.7f);
                            // Type 0 also moves the camera limit to -40 with easeOutQuad; other
                            // types leave the limit unchanged here.
                            ZoomAnimEvent(-40.0F, 0);
                        }
                    }
                }
            }
            else if (itemNum == 10)
            {
                if (autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0))
                {
                    // Activating the fourth island before the growth loop lets that loop find its
                    // tagged children, since GameObject.FindGameObjectsWithTag returns only active
                    // objects. The loop's objectIds 10 and 11 also test that this island is
                    // active.
                    fourthIslandStageObj.SetActive(true);
                    if (type == 0)
                    {
                        Sound.PlaySe("se_water_zankyou", -1, 0.7f);
                    }
                }
            }
            else if (itemNum == 12)
            {
                if (autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0))
                {
                    GameObject moonItemObj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateAutoObj/Item_Obj_Auto_Moon");
                    // The moon and Saturn instances are not parented. They keep the prefab's world
                    // position and rotation at the scene root, and no sound or zoom goes with
                    // them.
                    GameObject moon_instantedObj = Instantiate(moonItemObj, moonItemObj.transform.position, moonItemObj.transform.rotation) as GameObject;
                }
            }
            else if (itemNum == 13)
            {
                if (autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0))
                {
                    GameObject saturnnItemObj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateAutoObj/Item_Obj_Auto_Saturn");
                    GameObject saturn_instantedObj = Instantiate(saturnnItemObj, saturnnItemObj.transform.position, saturnnItemObj.transform.rotation) as GameObject;
                }
            }
            else if (itemNum == 14)
            {
                if (autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0))
                {
                    GameObject goldMaountenItemObj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateAutoObj/Item_Obj_Auto_GoldMounten");
                    GameObject goldMaountenObj = Instantiate(goldMaountenItemObj, goldMaountenItemObj.transform.position, goldMaountenItemObj.transform.rotation) as GameObject;
                    // Like the waterfall, the gold mountain goes under mainStageObj when that
                    // exists, but it plays no sound for any type.
                    if (mainStageObj)
                    {
                        goldMaountenObj.transform.parent = mainStageObj.gameObject.transform;
                        goldMaountenObj.transform.localPosition = goldMaountenItemObj.transform.localPosition;
                        goldMaountenObj.transform.localScale = goldMaountenItemObj.transform.localScale;
                    }
                }
            }

            // Only objects tagged GrowthAutoObj whose TouchObjParam has objectType 400 and
            // objectId equal to itemNum are changed, so a level change touches just that auto
            // item's objects. The GetComponent test comes first so objects without TouchObjParam
            // are skipped before their fields are read. Instances created earlier in this call are
            // already in the scene when the search runs.
            foreach (GameObject targetObj in GameObject.FindGameObjectsWithTag("GrowthAutoObj"))
            {
                if (targetObj.GetComponent<TouchObjParam>() && targetObj.GetComponent<TouchObjParam>().objectType == 400 && itemNum == targetObj.GetComponent<TouchObjParam>().objectId)
                {
                    if (itemNum == targetObj.GetComponent<TouchObjParam>().objectId)
                    {
                        if (targetObj.GetComponent<TouchObjParam>().objectId == 0)
                        {
                            // objectId 0 scales uniformly from 0.5, adding 0.01 per level up to
                            // level 40. Level 40 gives 0.9, and 0.9 holds above it; level 20 gives
                            // 0.7. Level 0 is not skipped and yields 0.5.
                            float toScale = 0.5f;
                            if (autoItemLv[itemNum] <= 40)
                            {
                                toScale = 0.5f + autoItemLv[itemNum] * 0.01f;
                            }
                            else
                            {
                                toScale = 0.9f;
                            }
                            if (type == 0)
                            {
                                // Type 0 tweens to the target over one second and adds the growth
                                // effect. Type 1 sets the same end scale at once, with no effect.
                                iTween.ScaleTo(targetObj, iTween.Hash("x", toScale, "y", toScale, "z", toScale, "easeType", "easeOutQuad", "time", 1.0f));
                                GenerateEffect(targetObj.transform, 2);
                            }
                            else if (type == 1)
                            {
                                targetObj.transform.localScale = new Vector3(toScale, toScale, toScale);
                            }
                        }
                        else if (targetObj.GetComponent<TouchObjParam>().objectId == 1)
                        {
                            float toScale = 0.5f;

                            // objectId 1 stretches only the y scale, from 0.5 plus 0.025 per level
                            // through level 19. Level 19 gives 0.975, level 20 and up a flat 1.0,
                            // so there is a small step at that boundary. Level 10 gives 0.75.
                            if (autoItemLv[itemNum] <= 19)
                            {
                                toScale = 0.5f + autoItemLv[itemNum] * 0.025f;
                            }
                            else
                            {
                                toScale = 1.0f;
                            }
                            if (type == 0)
                            {
                                iTween.ScaleTo(targetObj, iTween.Hash("y", toScale, "easeType", "easeOutQuad", "time", 1.0f));
                                GenerateEffect(targetObj.transform, 2);
                            }
                            else if (type == 1)
                            {
                                // Only y is written; x and z keep the object's current scale,
                                // matching the tween, which names only y.
                                targetObj.transform.localScale = new Vector3(targetObj.transform.localScale.x, toScale, targetObj.transform.localScale.z);
                            }
                        }
                        else if (targetObj.GetComponent<TouchObjParam>().objectId == 2)
                        {
                            // objectId 2 raises the local y position from -11.37 by 0.1 per level.
                            // Level 19 reaches -9.47, the same value used for every higher level;
                            // level 5 gives -10.87.
                            float toPosY = -11.37f;
                            if (autoItemLv[itemNum] <= 19)
                            {
                                toPosY = -11.37f + autoItemLv[itemNum] * 0.1f;
                            }
                            else
                            {
                                toPosY = -9.47f;
                            }
                            if (type == 0)
                            {
                                // MoveTo with isLocal moves in the parent's space, so the tween
                                // ends where the type 1 localPosition write would put the object.
                                iTween.MoveTo(targetObj, iTween.Hash("y", toPosY, "isLocal", true, "easeType", "easeOutQuad", "time", 0.5f));
                                GenerateEffect(targetObj.transform, 2);
                            }
                            else if (type == 1)
                            {
                                targetObj.transform.localPosition = new Vector3(targetObj.transform.localPosition.x, toPosY, targetObj.transform.localPosition.z);
                            }
                        }
                        else if (targetObj.GetComponent<TouchObjParam>().objectId == 3)
                        {
                            // objectId 3 rises 0.05 per level from -8.08 and reaches its cap of
                            // -6.08 at level 40. Level 10 gives -7.58.
                            float toPosY = -8.08f;
                            if (autoItemLv[itemNum] <= 40)
                            {
                                toPosY = -8.08f + autoItemLv[itemNum] * 0.05f;
                            }
                            else
                            {
                                toPosY = -6.08f;
                            }
                            if (type == 0)
                            {
                                iTween.MoveTo(targetObj, iTween.Hash("y", toPosY, "isLocal", true, "easeType", "easeOutQuad", "time", 0.5f));
                                GenerateEffect(targetObj.transform, 2);
                            }
                            else if (type == 1)
                            {
                                targetObj.transform.localPosition = new Vector3(targetObj.transform.localPosition.x, toPosY, targetObj.transform.localPosition.z);
                            }
                        }
                        else if (targetObj.GetComponent<TouchObjParam>().objectId == 4)
                        {
                            // From here on each id leaves the object untouched at level 0.
                            // objectId 4 widens only x, from 0.1 plus 0.02 per level. It reaches
                            // 0.9 at level 40 and holds there; level 15 gives 0.4.
                            if (autoItemLv[itemNum] > 0)
                            {
                                float toScale = 0.1f;
                                if (autoItemLv[itemNum] <= 40)
                                {
                                    toScale = 0.1f + autoItemLv[itemNum] * 0.02f;
                                }
                                else
                                {
                                    toScale = 0.9f;
                                }
                                if (type == 0)
                                {
                                    iTween.ScaleTo(targetObj, iTween.Hash("x", toScale, "easeType", "easeOutQuad", "time", 1.0f));
                                    GenerateEffect(targetObj.transform, 2);
                                }
                                else if (type == 1)
                                {
                                    targetObj.transform.localScale = new Vector3(toScale, targetObj.transform.localScale.y, targetObj.transform.localScale.z);
                                }
                            }
                        }
                        else if (targetObj.GetComponent<TouchObjParam>().objectId == 5)
                        {
                            if (autoItemLv[itemNum] > 0)
                            {
                                float toScale = 0.1f;
                                // objectId 5 scales uniformly from 0.1 plus 0.056 per level. Level
                                // 50 gives 2.9, which the cap for higher levels repeats as
                                // 2.8999999; level 10 gives 0.66.
                                if (autoItemLv[itemNum] <= 50)
                                {
                                    toScale = 0.1f + autoItemLv[itemNum] * 0.056f;
                                }
                                else
                                {
                                    toScale = 2.8999999f;
                                }
                                if (type == 0)
                                {
                                    iTween.ScaleTo(targetObj, iTween.Hash("x", toScale, "y", toScale, "z", toScale, "easeType", "easeOutQuad", "time", 1.0f));
                                    GenerateEffect(targetObj.transform, 2);
                                }
                                else if (type == 1)
                                {
                                    targetObj.transform.localScale = new Vector3(toScale, toScale, toScale);
                                }
                            }
                        }
                        else if (targetObj.GetComponent<TouchObjParam>().objectId == 6)
                        {
                            if (autoItemLv[itemNum] > 0)
                            {
                                float toScale = 1.0f;
                                // objectId 6 scales y from 0.1 plus 0.009 per level, reaching 1.0
                                // at level 100, the same as the cap above it. Level 50 gives 0.55.
                                // The 1.0 start value is always overwritten.
                                if (autoItemLv[itemNum] <= 100)
                                {
                                    toScale = 0.1f + autoItemLv[itemNum] * 0.009f;
                                }
                                else
                                {
                                    toScale = 1.0f;
                                }
                                if (type == 0)
                                {
                                    iTween.ScaleTo(targetObj, iTween.Hash("y", toScale, "easeType", "easeOutQuad", "time", 1.0f));
                                    GenerateEffect(targetObj.transform, 2);
                                }
                                else if (type == 1)
                                {
                                    targetObj.transform.localScale = new Vector3(targetObj.transform.localScale.x, toScale, targetObj.transform.localScale.z);
                                }
                            }
                        }
                        else if (targetObj.GetComponent<TouchObjParam>().objectId == 7)
                        {
                            if (autoItemLv[itemNum] > 0)
                            {
                                float toScale = 1.0f;
                                // objectId 7 uses exactly the same curve and cap as objectId 6.
                                if (autoItemLv[itemNum] <= 100)
                                {
                                    toScale = 0.1f + autoItemLv[itemNum] * 0.009f;
                                }
                                else
                                {
                                    toScale = 1.0f;
                                }
                                if (type == 0)
                                {
                                    iTween.ScaleTo(targetObj, iTween.Hash("y", toScale, "easeType", "easeOutQuad", "time", 1.0f));
                                    GenerateEffect(targetObj.transform, 2);
                                }
                                else if (type == 1)
                                {
                                    targetObj.transform.localScale = new Vector3(targetObj.transform.localScale.x, toScale, targetObj.transform.localScale.z);
                                }
                            }
                        }
                        else if (targetObj.GetComponent<TouchObjParam>().objectId == 8)
                        {
                            // objectId 8 moves only an object named "Item_Obj_Auto_Base_Yama";
                            // other objects with this id are left alone. Its y rises 0.0278 per
                            // level from 1.487427 and reaches 7.047427 at level 200, the cap used
                            // beyond it. Level 100 gives 4.267427.
                            if (autoItemLv[itemNum] > 0 && targetObj.name == "Item_Obj_Auto_Base_Yama")
                            {
                                float toPosY = 1.487427f;
                                if (autoItemLv[itemNum] <= 200)
                                {
                                    toPosY = 1.487427f + (autoItemLv[itemNum] * 0.0278f);
                                }
                                else
                                {
                                    toPosY = 7.047427f;
                                }
                                if (type == 0)
                                {
                                    iTween.MoveTo(targetObj, iTween.Hash("y", toPosY, "isLocal", true, "easeType", "easeOutQuad", "time", 0.5f));
                                    GenerateEffect(targetObj.transform, 2);
                                }
                                else if (type == 1)
                                {
                                    targetObj.transform.localPosition = new Vector3(targetObj.transform.localPosition.x, toPosY, targetObj.transform.localPosition.z);
                                }
                            }
                        }
                        else if (targetObj.GetComponent<TouchObjParam>().objectId == 9)
                        {
                            if (autoItemLv[itemNum] > 0)
                            {
                                float toScale = 0.1f;
                                if (autoItemLv[itemNum] <= 50)
                                {
                                    // objectId 9 lengthens only z, from 0.1 plus 0.018 per level.
                                    // It reaches 1.0 at level 50; level 25 gives 0.55.
                                    toScale = 0.1f + autoItemLv[itemNum] * 0.018f;
                                }
                                else
                                {
                                    toScale = 1.0f;
                                }
                                if (type == 0)
                                {
                                    iTween.ScaleTo(targetObj, iTween.Hash("z", toScale, "easeType", "easeOutQuad", "time", 1.0f));
                                    GenerateEffect(targetObj.transform, 2);
                                }
                                else if (type == 1)
                                {
                                    targetObj.transform.localScale = new Vector3(targetObj.transform.localScale.x, targetObj.transform.localScale.y, toScale);
                                }
                            }
                        }
                        else if (targetObj.GetComponent<TouchObjParam>().objectId == 10)
                        {
                            // objectId 10 changes only while the fourth island is active. It rises
                            // from -60.16 by 0.3588 per level and reaches -24.28 at level 100,
                            // which the cap repeats as -24.279999. Level 50 gives -42.22.
                            if (autoItemLv[itemNum] > 0 && fourthIslandStageObj.active)
                            {
                                float toPosY = -60.16f;
                                if (autoItemLv[itemNum] <= 100)
                                {
                                    toPosY = -60.16f + (autoItemLv[itemNum] * 0.3588f);
                                }
                                else
                                {
                                    toPosY = -24.279999f;
                                }
                                if (type == 0)
                                {
                                    iTween.MoveTo(targetObj, iTween.Hash("y", toPosY, "isLocal", true, "easeType", "easeOutQuad", "time", 0.5f));
                                    GenerateEffect(targetObj.transform, 2);
                                }
                                else if (type == 1)
                                {
                                    targetObj.transform.localPosition = new Vector3(targetObj.transform.localPosition.x, toPosY, targetObj.transform.localPosition.z);
                                }
                            }
                        }
                        else if (targetObj.GetComponent<TouchObjParam>().objectId == 11)
                        {
                            // Like id 10, this needs the fourth island active, but for itemNum 11
                            // nothing in this call activates it.
                            if (autoItemLv[itemNum] > 0 && fourthIslandStageObj.active)
                            {
                                float toScale = 0.5f;
                                if (autoItemLv[itemNum] <= 100)
                                {
                                    // objectId 11 scales uniformly from 0.5 plus 0.015 per level,
                                    // reaching 2.0 at level 100. Level 40 gives 1.1.
                                    toScale = 0.5f + autoItemLv[itemNum] * 0.015f;
                                }
                                else
                                {
                                    toScale = 2.0f;
                                }
                                if (type == 0)
                                {
                                    iTween.ScaleTo(targetObj, iTween.Hash("x", toScale, "y", toScale, "z", toScale, "easeType", "easeOutQuad", "time", 1.0f));
                                    GenerateEffect(targetObj.transform, 2);
                                }
                                else if (type == 1)
                                {
                                    targetObj.transform.localScale = new Vector3(toScale, toScale, toScale);
                                }
                            }
                        }
                        else if (targetObj.GetComponent<TouchObjParam>().objectId == 12)
                        {
                            if (autoItemLv[itemNum] > 0)
                            {
                                float toScale = 1.3f;
                                if (autoItemLv[itemNum] <= 200)
                                {
                                    // objectId 12 grows uniformly from 1.3 by 0.0235 per level and
                                    // reaches 6.0 at level 200. Level 100 gives 3.65.
                                    toScale = 1.3f + autoItemLv[itemNum] * 0.0235f;
                                }
                                else
                                {
                                    toScale = 6.0f;
                                }
                                if (type == 0)
                                {
                                    iTween.ScaleTo(targetObj, iTween.Hash("x", toScale, "y", toScale, "z", toScale, "easeType", "easeOutQuad", "time", 1.0f));
                                    GenerateEffect(targetObj.transform, 2);
                                }
                                else if (type == 1)
                                {
                                    targetObj.transform.localScale = new Vector3(toScale, toScale, toScale);
                                }
                            }
                        }
                        else if (targetObj.GetComponent<TouchObjParam>().objectId == 13)
                        {
                            if (autoItemLv[itemNum] > 0)
                            {
                                float toScale = 2.0f;
                                if (autoItemLv[itemNum] <= 500)
                                {
                                    // objectId 13 grows 0.016 per level from 2.0 over the longest
                                    // range, reaching 10.0 at level 500. Level 250 gives 6.0.
                                    toScale = 2.0f + autoItemLv[itemNum] * 0.016f;
                                }
                                else
                                {
                                    toScale = 10.0f;
                                }
                                if (type == 0)
                                {
                                    iTween.ScaleTo(targetObj, iTween.Hash("x", toScale, "y", toScale, "z", toScale, "easeType", "easeOutQuad", "time", 1.0f));
                                    GenerateEffect(targetObj.transform, 2);
                                }
                                else if (type == 1)
                                {
                                    targetObj.transform.localScale = new Vector3(toScale, toScale, toScale);
                                }
                            }
                        }
                        else if (targetObj.GetComponent<TouchObjParam>().objectId == 14)
                        {
                            if (autoItemLv[itemNum] > 0)
                            {
                                float toScale = 0.85f;
                                if (autoItemLv[itemNum] <= 5)
                                {
                                    // objectId 14 stretches y by 0.43 per level from 0.85, so it
                                    // reaches its cap of 3.0 after only five levels. Level 2 gives
                                    // 1.71.
                                    toScale = 0.85f + autoItemLv[itemNum] * 0.43f;
                                }
                                else
                                {
                                    toScale = 3.0f;
                                }
                                if (type == 0)
                                {
                                    iTween.ScaleTo(targetObj, iTween.Hash("y", toScale, "easeType", "easeOutQuad", "time", 1.0f));
                                    GenerateEffect(targetObj.transform, 2);
                                }
                                else if (type == 1)
                                {
                                    targetObj.transform.localScale = new Vector3(targetObj.transform.localScale.x, toScale, targetObj.transform.localScale.z);
                                }
                            }
                        }
                    }
                }
            }
        }
        else if (itemType == 3)
        {
            // Tutorial page 9 checks pickupItemLv[0], not the leveled item, so any pickup level
            // change can run the check.
            if (tutorialSelectPageNum == 9 && pickupItemLv[0] >= 1)
            {
                TutorialEventCheck();
            }
            // The animal is spawned when the level is exactly 1, or at any positive level with
            // addModeFlg. Each further qualifying call adds another copy.
            if (pickupItemLv[itemNum] == 1 || (addModeFlg && pickupItemLv[itemNum] > 0))
            {
                // The prefab name comes from Constant.GENERATE_ANIMAL_OBJS at itemNum. The loaded
                // prefab must carry a TouchObjParam, because its objectId is read below to choose
                // the parent.
                GameObject obj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateObj/" + Constant.GENERATE_ANIMAL_OBJS[itemNum]);
                GameObject instantObj = Instantiate(obj, obj.transform.position, obj.transform.rotation) as GameObject;
                // The prefab's objectId picks the parent. Ids 7 and 9 go under the second island,
                // 10 under the third, 11 under the fourth, and other ids except 8 under
                // mainStageObj. Id 8, or a missing target stage object, leaves the instance at the
                // scene root with the prefab's world placement. After parenting, local position,
                // scale and rotation are copied from the prefab, because setting parent keeps
                // world values.
                if (obj.GetComponent<TouchObjParam>().objectId == 7 || obj.GetComponent<TouchObjParam>().objectId == 9)
                {
                    if (secondIslandStageObj)
                    {
                        instantObj.transform.parent = secondIslandStageObj.gameObject.transform;
                        instantObj.transform.localPosition = obj.transform.localPosition;
                        instantObj.transform.localScale = obj.transform.localScale;
                        instantObj.transform.localRotation = obj.transform.localRotation;
                    }
                }
                else if (obj.GetComponent<TouchObjParam>().objectId == 8)
                {

                }
                else if (obj.GetComponent<TouchObjParam>().objectId == 10)
                {
                    if (thirdIslandStageObj)
                    {
                        instantObj.transform.parent = thirdIslandStageObj.gameObject.transform;
                        instantObj.transform.localPosition = obj.transform.localPosition;
                        instantObj.transform.localScale = obj.transform.localScale;
                        instantObj.transform.localRotation = obj.transform.localRotation;
                    }
                }
                else if (obj.GetComponent<TouchObjParam>().objectId == 11)
                {
                    if (fourthIslandStageObj)
                    {
                        instantObj.transform.parent = fourthIslandStageObj.gameObject.transform;
                        instantObj.transform.localPosition = obj.transform.localPosition;
                        instantObj.transform.localScale = obj.transform.localScale;
                        instantObj.transform.localRotation = obj.transform.localRotation;
                    }
                }
                else
                {
                    if (mainStageObj)
                    {
                        instantObj.transform.parent = mainStageObj.gameObject.transform;
                        instantObj.transform.localPosition = obj.transform.localPosition;
                        instantObj.transform.localScale = obj.transform.localScale;
                        instantObj.transform.localRotation = obj.transform.localRotation;
                    }
                }
                // The creation sound and GenerateEffect mode 1 play only for type 0, and only when
                // an instance was created in this call.
                if (type == 0)
                {
                    Sound.PlaySe("se_animal_item_gen", -1, 0.7f);
                    GenerateEffect(instantObj.transform, 1);
                }
            }
            // Separately, every type 0 call plays an effect on matching base objects, whether or
            // not an animal was spawned. These are objects tagged GenerateBaseObj with objectType
            // 200 and objectId equal to itemNum.
            if (type == 0)
            {
                foreach (GameObject targetObj in GameObject.FindGameObjectsWithTag("GenerateBaseObj"))
                {
                    if (targetObj.GetComponent<TouchObjParam>() && targetObj.GetComponent<TouchObjParam>().objectType == 200 && targetObj.GetComponent<TouchObjParam>().objectId == itemNum)
                    {
                        GenerateEffect(targetObj.transform, 2);
                    }
                }
            }
        }
        else if (itemType == 4)
        {

            // Tutorial page 7 checks collectionItemLv[0], whichever collection item changed.
            if (tutorialSelectPageNum == 7 && collectionItemLv[0] >= 1)
            {
                TutorialEventCheck();
            }
            if (collectionItemLv[itemNum] == 1 || (addModeFlg && collectionItemLv[itemNum] > 0))
            {
                // Names containing "mod_resource_" unlock a stage instead of spawning a prefab.
                // "mod_resource_1" activates the second island and zooms to -50, "mod_resource_2"
                // the third island at -70, and "mod_resource_3" the fourth at -80. The zoom runs
                // only for type 0. A name with the marker that matches none of the three does
                // nothing, and this branch plays no sound.
                if (Constant.GENERATE_DECO_OBJS[itemNum].IndexOf("mod_resource_") != -1)
                {
                    if (Constant.GENERATE_DECO_OBJS[itemNum] == "mod_resource_1")
                    {
                        secondIslandStageObj.SetActive(true);
                        if (type == 0)
                        {
                            ZoomAnimEvent(-50.0F, 0);
                        }
                    }
                    else if (Constant.GENERATE_DECO_OBJS[itemNum] == "mod_resource_2")
                    {
                        thirdIslandStageObj.SetActive(true);
                        if (type == 0)
                        {
                            ZoomAnimEvent(-70.0F, 0);
                        }
                    }
                    else if (Constant.GENERATE_DECO_OBJS[itemNum] == "mod_resource_3")
                    {
                        fourthIslandStageObj.SetActive(true);
                        if (type == 0)
                        {
                            ZoomAnimEvent(-80.0F, 0);
                        }
                    }
                }
                else
                {
                    // resNum stays empty unless the name contains "Item_Obj_Res". In that case it
                    // is the third underscore-separated field, so a name shaped like
                    // Item_Obj_Res2_Tree gives "Res2" and routes the object to the third island.
                    // An empty or unmatched resNum falls through to mainStageObj.
                    string resNum = string.Empty;
                    if (Constant.GENERATE_DECO_OBJS[itemNum].IndexOf("Item_Obj_Res") != -1)
                    {
                        resNum = Constant.GENERATE_DECO_OBJS[itemNum].Split('_')[2];
                    }

                    if (resNum == "Res1")
                    {

                        // The prefab is loaded and spawned only if the target island exists;
                        // otherwise nothing is created for this item.
                        if (secondIslandStageObj)
                        {
                            GameObject obj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateDecoObj/" + Constant.GENERATE_DECO_OBJS[itemNum]);
                            GameObject instantObj = Instantiate(obj, obj.transform.position, obj.transform.rotation) as GameObject;
                            instantObj.transform.parent = secondIslandStageObj.gameObject.transform;
                            instantObj.transform.localPosition = obj.transform.localPosition;
                            instantObj.transform.localScale = obj.transform.localScale;
                            instantObj.transform.localRotation = obj.transform.localRotation;
                            // For type 0 the new object pops in. Its placed scale is saved and set
                            // to zero, then iTween scales it back over 0.5 seconds with
                            // easeOutCubic, alongside GenerateEffect mode 0. Type 1 leaves it at
                            // full size.
                            if (type == 0)
                            {
                                Vector3 orgScale = instantObj.transform.localScale;
                                instantObj.transform.localScale = Vector3.zero;
                                iTween.ScaleTo(instantObj, iTween.Hash("x", orgScale.x, "y", orgScale.y, "z", orgScale.z, "easeType", "easeOutCubic", "time", 0.5f));
                                GenerateEffect(instantObj.transform, 0);
                            }
                        }
                    }
                    else if (resNum == "Res2")
                    {

                        // Same placement and pop-in as the Res1 branch, parented under the third
                        // island instead.
                        if (thirdIslandStageObj)
                        {
                            GameObject obj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateDecoObj/" + Constant.GENERATE_DECO_OBJS[itemNum]);
                            GameObject instantObj = Instantiate(obj, obj.transform.position, obj.transform.rotation) as GameObject;
                            instantObj.transform.parent = thirdIslandStageObj.gameObject.transform;
                            instantObj.transform.localPosition = obj.transform.localPosition;
                            instantObj.transform.localScale = obj.transform.localScale;
                            instantObj.transform.localRotation = obj.transform.localRotation;
                            if (type == 0)
                            {
                                Vector3 orgScale = instantObj.transform.localScale;
                                instantObj.transform.localScale = Vector3.zero;
                                iTween.ScaleTo(instantObj, iTween.Hash("x", orgScale.x, "y", orgScale.y, "z", orgScale.z, "easeType", "easeOutCubic", "time", 0.5f));
                                GenerateEffect(instantObj.transform, 0);
                            }
                        }
                    }
                    else if (resNum == "Res3")
                    {

                        // Same pattern again, parented under the fourth island.
                        if (fourthIslandStageObj)
                        {
                            GameObject obj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateDecoObj/" + Constant.GENERATE_DECO_OBJS[itemNum]);
                            GameObject instantObj = Instantiate(obj, obj.transform.position, obj.transform.rotation) as GameObject;
                            instantObj.transform.parent = fourthIslandStageObj.gameObject.transform;
                            instantObj.transform.localPosition = obj.transform.localPosition;
                            instantObj.transform.localScale = obj.transform.localScale;
                            instantObj.transform.localRotation = obj.transform.localRotation;
                            if (type == 0)
                            {
                                Vector3 orgScale = instantObj.transform.localScale;
                                instantObj.transform.localScale = Vector3.zero;
                                iTween.ScaleTo(instantObj, iTween.Hash("x", orgScale.x, "y", orgScale.y, "z", orgScale.z, "easeType", "easeOutCubic", "time", 0.5f));
                                GenerateEffect(instantObj.transform, 0);
                            }
                        }
                    }
                    else
                    {
                        // Names without an island tag, including every name lacking the
                        // "Item_Obj_Res" marker, are placed under mainStageObj.
                        if (mainStageObj)
                        {
                            GameObject obj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateDecoObj/" + Constant.GENERATE_DECO_OBJS[itemNum]);
                            GameObject instantObj = Instantiate(obj, obj.transform.position, obj.transform.rotation) as GameObject;
                            instantObj.transform.parent = mainStageObj.gameObject.transform;
                            instantObj.transform.localPosition = obj.transform.localPosition;
                            instantObj.transform.localScale = obj.transform.localScale;
                            instantObj.transform.localRotation = obj.transform.localRotation;
                            if (type == 0)
                            {
                                Vector3 orgScale = instantObj.transform.localScale;
                                instantObj.transform.localScale = Vector3.zero;
                                iTween.ScaleTo(instantObj, iTween.Hash("x", orgScale.x, "y", orgScale.y, "z", orgScale.z, "easeType", "easeOutCubic", "time", 0.5f));
                                GenerateEffect(instantObj.transform, 0);
                            }
                        }
                    }
                    // The pop sound plays for type 0 even when the target stage object was missing
                    // and nothing was spawned.
                    if (type == 0)
                    {
                        Sound.PlaySe("se_pon_1", -1, 0.7f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes toZoomOutLimit as the camera's maximum zoom-out. If that changes the stored value, it
    /// starts ObservationCamera.ZoomOutEvent with 5.0F and an easing name. type 1 selects
    /// easeInOutExpo and schedules DelayPowerLight; any other type uses easeOutQuad.
    /// </summary>
    private void ZoomAnimEvent(float toZoomOutLimit, int type = 0)
    {
        string easeType = "easeOutQuad";
        if (type == 1)
        {
            easeType = "easeInOutExpo";
            // Invoke calls DelayPowerLight by name on this component after one second. It is
            // scheduled even when the limit turns out unchanged and no zoom starts.
            Invoke("DelayPowerLight", 1.0F);
        }
        else
        {
            easeType = "easeOutQuad";
        }
        // resultZoom always ends equal to toZoomOutLimit, so the comparison below against the
        // stored limit decides everything.
        float resultZoom = camera3dObservationObj.GetComponent<ObservationCamera>().cameraMaxZoomOut;
        resultZoom = toZoomOutLimit;
        // A call with the current limit starts no new zoom, for example a second -80 after the
        // fourth island is unlocked. Repeated level changes therefore do not restart the camera
        // animation.
        if (resultZoom != camera3dObservationObj.GetComponent<ObservationCamera>().cameraMaxZoomOut)
        {
            camera3dObservationObj.GetComponent<ObservationCamera>().cameraMaxZoomOut = resultZoom;
            camera3dObservationObj.GetComponent<ObservationCamera>().ZoomOutEvent(5.0F, easeType);
        }
    }
}
