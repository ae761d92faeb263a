/*
 * Builds and refreshes the item upgrade rows and spawns on-screen balloons. UiItemUpdate does most
 * of the work. For one item it finds the target level and price, checks affordability through
 * ItemBuyCondition and shows the locked or unlocked panel. It then recolours the level-up buttons
 * and, in purchase mode, deducts points, stores the new level and fires the level-up event before
 * filling in the labels. Along the way it wires buttons through UiItemButtonEventAdd and reads and
 * writes shared state: the four item level arrays, the point totals, renzokuLvUpCnt and animalCnt.
 * TotalDataGet builds a category's summary line from the same level arrays, while BallonAdd and
 * StatusBallonAdd instantiate balloon prefabs under their parent objects.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// UIアイテムボタンイベントの作成
    /// </summary>
    /// <param name="prefab"></param>
    private void UiItemButtonEventAdd (GameObject prefab) {
        // The prefab must contain Btn_Growth_LvUp, because its UIButton is read without a null
        // check. Every button in the row is routed to the same OnClick method on this component,
        // which NGUI's EventDelegate looks up by its string name.
        UIButton button = prefab.transform.Find("Btn_Growth_LvUp").GetComponent<UIButton>();
        EventDelegate onClick = new EventDelegate();

        onClick.Set(this, "OnClick");

        // Clearing first keeps repeated calls on the same row from stacking duplicate OnClick
        // handlers, since UiItemUpdate can wire a row again when it is refreshed.
        button.onClick.Clear();
        button.onClick.Add(onClick);

        // Transform's implicit bool is false when Find returns null, so rows without the 10- or
        // 100-jump buttons skip these blocks; when present, the jump buttons get the same handler
        // as the single button.
        if(prefab.transform.Find("Btn_Growth_Jump10_LvUp")){ //特定ボタンのみのイベント
            UIButton button1 = prefab.transform.Find("Btn_Growth_Jump10_LvUp").GetComponent<UIButton>();
            EventDelegate onClick1 = new EventDelegate();

            onClick1.Set(this, "OnClick");

            button1.onClick.Clear();
            button1.onClick.Add(onClick1);
        }
        
        if(prefab.transform.Find("Btn_Growth_Jump100_LvUp")){ //特定ボタンのみのイベント
            UIButton button2 = prefab.transform.Find("Btn_Growth_Jump100_LvUp").GetComponent<UIButton>();
            EventDelegate onClick2 = new EventDelegate();

            onClick2.Set(this, "OnClick");

            button2.onClick.Clear();
            button2.onClick.Add(onClick2);
        }
    }

    /// <summary>
    /// アイテム別のデータを出力
    /// </summary>
    /// <param name="itemType"></param>
    /// <returns></returns>
    string TotalDataGet (Constant.ItemType itemType = Constant.ItemType.NONE) {
        // Returns an empty string for NONE and for any category not handled below.
        string result = string.Empty;
        BigInteger tmpTapPoint = new BigInteger("1"); //タテルスクリーン合計
        BigInteger tmpAutoPoint = new BigInteger("0"); //自動合計
        
        if(itemType == Constant.ItemType.SCREEN_TAP_PLUS){
            // The loop runs once and tests only slot 0, so the tap total is 1 plus the coefficient
            // value at the first tap item's level, or just 1 when that level is 0.
            for(int i = 0; i < 1; i++){
                if(tapItemLv[i] > 0){
                    BigInteger d = MyMathCoefficient((int)tapItemLvCoefficient, tapItemLv[0],1);
                    tmpTapPoint = tmpTapPoint + d;
                }
            }
            result = LocalizationManager.Get("UI_MES_TOTAL") + "  " + IntUnitization(tmpTapPoint.ToString()) + " / Tap";
        } else if(itemType == Constant.ItemType.AUTO_PLUS){
            // The auto total is also summed into tmpTapPoint, starting at 1, so with every auto
            // level at 0 the line reports 1 per second.
            for(int i = 0; i < autoItemLv.Length; i++){
                if(autoItemLv[i] > 0){
                    BigInteger d = MyMathCoefficient(autoItemLvCoefficient[i], autoItemLv[i], 1);
                    tmpTapPoint = tmpTapPoint + d;
                }
            }
            result = LocalizationManager.Get("UI_MES_TOTAL") + "  " + IntUnitization(tmpTapPoint.ToString()) + " / " + LocalizationManager.Get("UI_MES_SECOND");
        } else if(itemType == Constant.ItemType.COLLECTION_ITEM_OBJ){
            // Collection items contribute no points; the line reports how many have a level above
            // 0. For example, levels {0,1,3} give a count of 2, which is inserted into the
            // localised UI_MES_DECO_COUNT format.
            int lvUpCount = 0;
            
            for(int i = 0; i < collectionItemLv.Length; i++){
                if(collectionItemLv[i] > 0){
                    lvUpCount++;
                }
            }
            
            string mesBuy = string.Format(LocalizationManager.Get("UI_MES_DECO_COUNT"), lvUpCount.ToString());
            result = LocalizationManager.Get("UI_MES_TOTAL") + "  " + mesBuy;
        } else if(itemType == Constant.ItemType.OBJ_TAP_PLUS){
            // Resets and recounts the shared animalCnt as a side effect, so building this summary
            // also refreshes that count from pickupItemLv.
            animalCnt = 0;
            
            for(int i = 0; i < pickupItemLv.Length; i++){
                if(pickupItemLv[i] > 0){
                    BigInteger d = MyMathCoefficient(pickupItemLvCoefficient[i], pickupItemLv[i], 1);
                    tmpTapPoint = tmpTapPoint + d;
                    animalCnt++;
                }
            }
            result = LocalizationManager.Get("UI_MES_TOTAL") + "  " + IntUnitization(tmpTapPoint.ToString()) + " / " + LocalizationManager.Get("UI_HEART_POINT_NAME");
        }
        return result;
    }

    /// <summary>
    /// レベルUI利用時のアイテムレベルのUIを更新
    /// </summary>
    /// <param name="ItemObj">アイテムのゲームオブジェクトを指定</param>
    /// <param name="itemType">アイテムの区分を指定</param>
    /// <param name="itemNum">アイテムの配列要素を指定</param>
    /// <param name="addModeType">動作モードを指定 0=ロビーオープン時 1=レベルアップ完了時 2=レベルアップ時(コストの差し引きも行う)</param>
    /// <param name="type">0=アイテムボタン1個 1=アイテムボタン10個 2=アイテムボタン100個</param>
    /// <param name="costUpdateFlg">trueを指定すると消費ポイントの更新のみを行う、LvUpには影響しない</param>
    void UiItemUpdate (GameObject ItemObj, int itemType = 0, int itemNum = 0, int addModeType = 0, int type = 0, bool costUpdateFlg = false) {
        // A missing ItemObj ends the call before any state or UI change.
        if(!ItemObj){ //見つからない場合は処理しない
            return;
        }

        // addModeObj becomes whichever of UnLockMenu or LockMenu is made active; every later
        // button and label write targets it.
        GameObject addModeObj; //条件演算子の受け皿
        int LVtmp;
        int LVtmpAll;
        BigInteger reqTmp = new BigInteger("0");
        BigInteger reqCostTmp = new BigInteger("0");
        BigInteger reqTmp01 = new BigInteger("0");
        BigInteger reqTmp02 = new BigInteger("0");
        // addVal is how many levels one press advances: 1, 10 or 100 by type. Any other type value
        // keeps 1.
        int addVal = 1;

        //10個or100個ボタンの場合は事前に10or100を掛け算しておく
        if(type == 0){ //1個変化時
            addVal = 1;
        } else if(type == 1){ // 10個変化時
            addVal = 10;
        } else if(type == 2){ // 100個変化時
            addVal = 100;
        }

        if(itemType == 1){ //画面タッチアイテム
            // LVtmp is the tentative level after the press. reqTmp is the price checked for
            // purchase and reqCostTmp the price shown on the single button; both are computed at
            // that tentative level. For example, stored level 5 with type 1 prices level 15.
            LVtmp = tapItemLv[itemNum] + addVal;
            LVtmpAll = tapItemLv.Length;
            reqTmp = MyMathCoefficient((int)costTapItemLvCoefficient, LVtmp, 0);
            reqCostTmp = MyMathCoefficient((int)costTapItemLvCoefficient, LVtmp, 0);

            // When repeated level-ups are counted above 1, the jump prices are sums of
            // single-level costs for the next 10 and the next 100 levels above the stored level.
            // reqTmp takes whichever sum matches type, and both sums are kept for the jump-button
            // checks further down.
            if(renzokuLvUpCnt > 1){ //10回連続または100回連続の場合
                for(int i = 1; i <= 10; i++){
                    reqTmp01 = reqTmp01 + MyMathCoefficient((int)costTapItemLvCoefficient, tapItemLv[itemNum] + i, 0);
                }
                for(int i = 1; i <= 100; i++){
                    reqTmp02 = reqTmp02 + MyMathCoefficient((int)costTapItemLvCoefficient, tapItemLv[itemNum] + i, 0);
                }
                if(type == 1){
                    reqTmp = reqTmp01;
                } else if(type == 2){
                    reqTmp = reqTmp02;
                }
            }
        } else if(itemType == 2){ //自動アイテム

            // Same pricing as the tap branch, except the cost coefficient is per item, indexed by
            // itemNum.
            LVtmp = autoItemLv[itemNum] + addVal;
            LVtmpAll = autoItemLv.Length;
            reqTmp = MyMathCoefficient(costAutoItemLvCoefficient[itemNum], LVtmp, 0);
            reqCostTmp = MyMathCoefficient(costAutoItemLvCoefficient[itemNum], LVtmp, 0);
            if(renzokuLvUpCnt > 1){ //10回連続または100回連続の場合
                for(int i = 1; i <= 10; i++){
                    reqTmp01 = reqTmp01 + MyMathCoefficient(costAutoItemLvCoefficient[itemNum], autoItemLv[itemNum] + i, 0);
                }
                for(int i = 1; i <= 100; i++){
                    reqTmp02 = reqTmp02 + MyMathCoefficient(costAutoItemLvCoefficient[itemNum], autoItemLv[itemNum] + i, 0);
                }
                if(type == 1){
                    reqTmp = reqTmp01;
                } else if(type == 2){
                    reqTmp = reqTmp02;
                }
            }            
        } else if(itemType == 3){ //ピックアップアイテム
            // Pickup items price the same way as auto items, using their own per-item cost
            // coefficients.
            LVtmp = pickupItemLv[itemNum] + addVal;
            LVtmpAll = pickupItemLv.Length;
            reqTmp = MyMathCoefficient(costPickupItemLvCoefficient[itemNum], LVtmp, 0); 
            reqCostTmp = MyMathCoefficient(costPickupItemLvCoefficient[itemNum], LVtmp, 0); 
           
            if(renzokuLvUpCnt > 1){ //10回連続または100回連続の場合
                for(int i = 1; i <= 10; i++){
                    reqTmp01 = reqTmp01 + MyMathCoefficient(costPickupItemLvCoefficient[itemNum], pickupItemLv[itemNum] + i, 0);
                }
                for(int i = 1; i <= 100; i++){
                    reqTmp02 = reqTmp02 + MyMathCoefficient(costPickupItemLvCoefficient[itemNum], pickupItemLv[itemNum] + i, 0);
                }
                if(type == 1){
                    reqTmp = reqTmp01;
                } else if(type == 2){
                    reqTmp = reqTmp02;
                }
            }
        } else if(itemType == 4){ //コレクションアイテム
            // Collection items have a flat price from costCollectionItemLvCoefficient with no
            // level scaling and no jump sums, so reqTmp01 and reqTmp02 stay 0.
            LVtmp = collectionItemLv[itemNum] + addVal;
            LVtmpAll = collectionItemLv.Length;
            reqTmp = costCollectionItemLvCoefficient[itemNum]; 
            reqCostTmp = costCollectionItemLvCoefficient[itemNum];
        } else {
            // Unknown item types get level 0 and price 0; reqCostTmp keeps its initial 0.
            LVtmp = 0;
            LVtmpAll = 0;
            reqTmp = 0;
        }

        bool buyFlg = false;
        // A result of 1 marks the purchase as allowed. Codes 2 and 4 drive the alerts in the
        // purchase block below; any other value just leaves the item unbuyable.
        int buyNGtype = ItemBuyCondition(itemType, itemNum, LVtmp, reqTmp.ToString());

        if(buyNGtype == 1){
            buyFlg = true;
        }

        //レベルが1以上対象のもの、かつ、アプデート実行時には即レベルを入れる
        if(buyFlg == false || addModeType <= 1){
            // Only a successful purchase in mode 2 keeps the raised level; otherwise LVtmp falls
            // back to the stored level. For example, stored 5 with addVal 10 gives 15 in mode 2
            // when buyable, and 5 in every other case.
            LVtmp = LVtmp - addVal;
        }

        // A level of 0 shows the locked panel, so an item not yet bought is drawn with LockMenu
        // and its condition text.
        if(LVtmp > 0){
            ItemObj.transform.Find("UnLockMenu").gameObject.SetActive(true);
            ItemObj.transform.Find("LockMenu").gameObject.SetActive(false);
            addModeObj = ItemObj.transform.Find("UnLockMenu").gameObject;
        } else {
            ItemObj.transform.Find("UnLockMenu").gameObject.SetActive(false);
            ItemObj.transform.Find("LockMenu").gameObject.SetActive(true);
            addModeObj = ItemObj.transform.Find("LockMenu").gameObject;
        }

        // Thumbnail replacement (index itemNum + 1) and button wiring run only in mode 1 or when
        // the row is at level 1. The button state is then applied to every button present in the
        // panel at once.
        if(addModeType == 1 || LVtmp == 1){ //開花時の場合だけ
            UiItemThumbChange(addModeObj, itemType, itemNum + 1);//必要な場合はサムネイルの差し替えを行う
            UiItemButtonEventAdd(addModeObj); //ボタンイベントの登録

            if(buyFlg){ //ボタンの点滅
                // Buyable buttons go to tween group 10 with the highlight colour, unbuyable ones
                // to group 11 with gray; which tweens those groups drive is configured on the
                // prefab.
                addModeObj.transform.Find("Btn_Growth_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                addModeObj.transform.Find("Btn_Growth_LvUp/Background").GetComponent<UISprite>().color = new Color (0.1215f, 0.8392f, 0.5411f, 1);
                if(addModeObj.transform.Find("Btn_Growth_Jump10_LvUp")){ //10連続の場合
                    addModeObj.transform.Find("Btn_Growth_Jump10_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                    addModeObj.transform.Find("Btn_Growth_Jump10_LvUp/Background").GetComponent<UISprite>().color = new Color (0.1215f, 0.8392f, 0.5411f, 1);
                }
                if(addModeObj.transform.Find("Btn_Growth_Jump100_LvUp")){ //100連続の場合
                    addModeObj.transform.Find("Btn_Growth_Jump100_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                    addModeObj.transform.Find("Btn_Growth_Jump100_LvUp/Background").GetComponent<UISprite>().color = new Color (0.1215f, 0.8392f, 0.5411f, 1);
                }                
            } else {
                addModeObj.transform.Find("Btn_Growth_LvUp").GetComponent<TweenScale>().tweenGroup = 11;
                addModeObj.transform.Find("Btn_Growth_LvUp/Background").GetComponent<UISprite>().color = Color.gray;
                if(addModeObj.transform.Find("Btn_Growth_Jump10_LvUp")){
                    addModeObj.transform.Find("Btn_Growth_Jump10_LvUp").GetComponent<TweenScale>().tweenGroup = 11;
                    addModeObj.transform.Find("Btn_Growth_Jump10_LvUp/Background").GetComponent<UISprite>().color = Color.gray;
                }
                if(addModeObj.transform.Find("Btn_Growth_Jump100_LvUp")){
                    addModeObj.transform.Find("Btn_Growth_Jump100_LvUp").GetComponent<TweenScale>().tweenGroup = 11;
                    addModeObj.transform.Find("Btn_Growth_Jump100_LvUp/Background").GetComponent<UISprite>().color = Color.gray;
                }
                // In mode 0 an unbuyable row stops here, so its labels and cost text keep whatever
                // they showed before this call.
                if(addModeType == 0){ //ロビーオープン時の場合は動作完了
                    return;
                }
            }
        }
        // In refresh and purchase modes, a buyable row highlights only the button matching type. A
        // 100-jump also re-highlights the 10-jump button and the single button's background. When
        // not buyable, only the single button is grayed, and mode 0 ends the call.
        if(addModeType != 1){ //開花時以外(レベルアップ or ロビー)
            if(buyFlg){
                if(type == 2){
                    if(addModeObj.transform.Find("Btn_Growth_Jump100_LvUp")){
                        addModeObj.transform.Find("Btn_Growth_Jump100_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                        addModeObj.transform.Find("Btn_Growth_Jump100_LvUp/Background").GetComponent<UISprite>().color = new Color (0.1215f, 0.8392f, 0.5411f, 1);
                    }
                    if(addModeObj.transform.Find("Btn_Growth_Jump10_LvUp")){
                        addModeObj.transform.Find("Btn_Growth_Jump10_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                        addModeObj.transform.Find("Btn_Growth_Jump10_LvUp/Background").GetComponent<UISprite>().color = new Color (0.1215f, 0.8392f, 0.5411f, 1);
                    }
                    addModeObj.transform.Find("Btn_Growth_LvUp/Background").GetComponent<UISprite>().color = new Color (0.1215f, 0.8392f, 0.5411f, 1);
                } else if(type == 1){
                    if(addModeObj.transform.Find("Btn_Growth_Jump10_LvUp")){
                        addModeObj.transform.Find("Btn_Growth_Jump10_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                        addModeObj.transform.Find("Btn_Growth_Jump10_LvUp/Background").GetComponent<UISprite>().color = new Color (0.1215f, 0.8392f, 0.5411f, 1);
                    }
                } else if(type == 0){
                    addModeObj.transform.Find("Btn_Growth_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                    addModeObj.transform.Find("Btn_Growth_LvUp/Background").GetComponent<UISprite>().color = new Color (0.1215f, 0.8392f, 0.5411f, 1);
                }
            } else {
                addModeObj.transform.Find("Btn_Growth_LvUp").GetComponent<TweenScale>().tweenGroup = 11;
                addModeObj.transform.Find("Btn_Growth_LvUp/Background").GetComponent<UISprite>().color = Color.gray;
                if(addModeType == 0){ //ロビーオープン時の場合は動作完了
                    return;
                }
            }
        }

        
        // achieveNow starts at 1, so a category with no levelled items still yields 1.
        // achieveResult is the item's current output and achieveResultMax its output one level
        // higher; their difference becomes the "+N" gain label. These read the stored level
        // arrays, which mode 2 writes only further below.
        BigInteger achieveNow = new BigInteger("1"); //達成ポイント(蓄積値)
        BigInteger achieveResult = new BigInteger("0"); //達成ポイント(加算後 次のコストを算出するため)
        BigInteger achieveResultMax = new BigInteger("0");

        //タテルスクリーンの処理
        if(itemType == 1){
            //アイテムレベルの共通処理
            for(int i = 0; i < 1; i++){
                // As in TotalDataGet, only slot 0 is tested. Both the current and next-level tap
                // values carry the base 1, so for a level above 0 the shown gain is
                // coefficient(level + 1) minus coefficient(level). The current value is also
                // stored in plusTapPoint.
                if(tapItemLv[i] > 0){
                    BigInteger d = MyMathCoefficient((int)tapItemLvCoefficient, tapItemLv[itemNum],1);
                    achieveNow = achieveNow + d;
                }
            }
            achieveResult = achieveNow;
            BigInteger ap = MyMathCoefficient((int)tapItemLvCoefficient, tapItemLv[itemNum] + 1, 1);
            achieveResultMax = ap + (BigInteger)1;
            plusTapPoint = achieveResult;
        //自動の処理
        } else if(itemType == 2){
            //アイテムレベルの共通処理
            for(int i = 0; i < LVtmpAll; i++){
                // The total over all auto items plus 1 goes to plusAutoPoint, while the labels use
                // only this item's own value and its next-level value.
                if(autoItemLv[i] > 0){
                    BigInteger d = MyMathCoefficient(autoItemLvCoefficient[i], autoItemLv[i],1);
                    achieveNow = achieveNow + d;
                }
            }
            BigInteger d0 = MyMathCoefficient(autoItemLvCoefficient[itemNum], autoItemLv[itemNum], 1);
            achieveResult = d0;
            BigInteger ap = MyMathCoefficient(autoItemLvCoefficient[itemNum], autoItemLv[itemNum] + 1, 1);
            achieveResultMax = ap;
            plusAutoPoint = achieveNow;

        //ピックアップの処理
        } else if(itemType == 3){
            //アイテムレベルの共通処理
            animalCnt = 0;
            // animalCnt is recounted here the same way as in TotalDataGet, and pickItemPlusPoint
            // receives the total over all pickup items plus 1.
            for(int i = 0; i < LVtmpAll; i++){
                if(pickupItemLv[i] > 0){
                    BigInteger d = MyMathCoefficient(pickupItemLvCoefficient[i], pickupItemLv[i],1);
                    achieveNow = achieveNow + d;
                    animalCnt++;
                }
            }
            BigInteger d0 = MyMathCoefficient(pickupItemLvCoefficient[itemNum], pickupItemLv[itemNum], 1);
            achieveResult = d0;
            // The pickup "next" value uses the stored level + 1, like the other types.
            BigInteger ap = MyMathCoefficient(pickupItemLvCoefficient[itemNum], pickupItemLv[itemNum] + 1, 1);
            achieveResultMax =ap;
            pickItemPlusPoint = achieveNow;

        //コレクションアイテムの処理
        } else if(itemType == 4){
            // Collection items have no output, so their gain label shows +0.
            achieveResult = 0;
            achieveResultMax = 0;
        }

        // Mode 2 is the only mode that spends points and writes levels. A buyable call with
        // costUpdateFlg set falls into the else branch, but with buyNGtype 1 and costUpdateFlg
        // true it neither alerts nor returns, so it only refreshes the display.
        if(addModeType == 2){
            if(buyFlg && !costUpdateFlg){
                if(itemType == 1 || itemType == 2 || itemType == 3){
                    if(buyFlg){ //購入OKの場合のみ
                        // Tap, auto and pickup items are paid with heartPoint and collection items
                        // with diaPoint. Each is reduced by reqTmp, which is the jump sum when one
                        // applies, and the matching counter display is refreshed.
                        heartPoint = heartPoint - reqTmp;
                        UiHeartPointUpdate();
                    }
                } else if(itemType == 4){
                    if(buyFlg){ //購入OKの場合のみ
                        diaPoint = diaPoint - reqTmp;
                        UiDiaPointUpdate();
                    }
                }

                if(itemType == 1){
                    // The new level is written to the in-memory array, then passed with its type
                    // and index to ItemsDataSet.
                    tapItemLv[itemNum] = LVtmp;
                    ItemsDataSet(itemType, itemNum, tapItemLv[itemNum]);
                } else if(itemType == 2){
                    autoItemLv[itemNum] = LVtmp;
                    ItemsDataSet(itemType, itemNum, autoItemLv[itemNum]);
                } else if(itemType == 3){
                    pickupItemLv[itemNum] = LVtmp;
                    ItemsDataSet(itemType, itemNum, pickupItemLv[itemNum]);
                } else if(itemType == 4){
                    collectionItemLv[itemNum] = LVtmp;
                    ItemsDataSet(itemType, itemNum, collectionItemLv[itemNum]);
                }
            } else {//レベルアップできなかった場合はアラートを吐き、実行完了
                string mes = string.Empty;

                // Code 2 shows the item's localised unlock condition with an alert sound. Code 4
                // shows a shortage message naming the currency only when LVtmp is below 1, meaning
                // the item was never bought; a shortage on an owned item shows no popup.
                if(buyNGtype == 2){
                     mes = mes + LocalizationManager.Get("ITEM_CONDITION_NAME_" + itemType + "_" + (itemNum + 1));
                    Sound.PlaySe ("se_dialog_get_point", -1, 0.7f); //アラート効果音
                    Popups (true, PopupMenu.ConditionAlertMenu, PopupArgType.TimeScaleNoneStop, mes, PopupCommonTypeArg.Default); //アラートポップアップを出力                    
                } else if(buyNGtype == 4){
                    if(LVtmp < 1){ //初回レベルアップ時に開花資金不足
                        if(itemType == 4){
                            mes = mes + string.Format(LocalizationManager.Get("MES_ITEM_BUY_COST_NG") + "\n", "「" + LocalizationManager.Get("ITEM_NAME_" + itemType + "_" + (itemNum + 1)) + "」", LocalizationManager.Get("UI_DIA_POINT_NAME"));
                        } else {
                            mes = mes + string.Format(LocalizationManager.Get("MES_ITEM_BUY_COST_NG") + "\n", "「" + LocalizationManager.Get("ITEM_NAME_" + itemType + "_" + (itemNum + 1)) + "」", LocalizationManager.Get("UI_HEART_POINT_NAME"));
                        }
                        
                        Popups (true, PopupMenu.ConditionAlertMenu, PopupArgType.TimeScaleNoneStop, mes, PopupCommonTypeArg.Default); //アラートポップアップを出力
                    }
                }

                if(costUpdateFlg == false){
                    // Resetting the repeat count on a failed purchase also hides the jump buttons
                    // on the next purchase-mode refresh, since they are shown only while the count
                    // is above 1.
                    renzokuLvUpCnt = 0; //回数リセット 10回100回CHEAT対応
                    return; //取得失敗なので処理完了
                }
            }
        }
        
        // Reaching here in mode 2 without costUpdateFlg means the purchase succeeded. Modes 1 and
        // 2 call LevelUpObjEvent with different arguments; mode 0 calls nothing.
        if(costUpdateFlg == false){
            if(addModeType == 1){
                LevelUpObjEvent(itemType, itemNum, true, 1);
            } else if(addModeType == 2){
                LevelUpObjEvent(itemType, itemNum, false, 0);
            }
        }

        // The item name is always rewritten. The level text is left untouched for cost-only
        // updates and blanked for collection items; for example, a tap item bought from 5 to 15
        // shows "Level 15".
        addModeObj.transform.Find("Label_Growth_1_ItemName").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("ITEM_NAME_" + itemType + "_" + (itemNum + 1));
        if(costUpdateFlg == false){
            if(itemType == 4){
                addModeObj.transform.Find("Label_Growth_1_Lv").gameObject.GetComponent<UILabel>().text = string.Empty;
            } else {
                addModeObj.transform.Find("Label_Growth_1_Lv").gameObject.GetComponent<UILabel>().text = "Level " + LVtmp;
            }
        }
        if(LVtmp > 0){
            if(itemType == 1){ //タテルスクリーン系
                // Tap rows also show a rank name built from GetBonsaiRank; each row's info line
                // shows achieveResult with its unit.
                addModeObj.transform.Find("Label_Growth_Rank").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("BONSAI_GROWTH_RANK_NAME_" + GetBonsaiRank());
                addModeObj.transform.Find("Label_Growth_Info").gameObject.GetComponent<UILabel>().text = IntUnitization(achieveResult.ToString()) + " / Tap";
            } else if(itemType == 2){ //自動系
                addModeObj.transform.Find("Label_Growth_Info").gameObject.GetComponent<UILabel>().text = IntUnitization(achieveResult.ToString()) + " / " + LocalizationManager.Get("UI_MES_SECOND");
            } else if(itemType == 3){ //ピックアップ系
                addModeObj.transform.Find("Label_Growth_Info").gameObject.GetComponent<UILabel>().text = IntUnitization(achieveResult.ToString()) + " / " + LocalizationManager.Get("UI_HEART_POINT_NAME");
            } else {
                addModeObj.transform.Find("Label_Growth_Info").gameObject.GetComponent<UILabel>().text = string.Empty;
            }            

            if(addModeType == 2){
                // In purchase mode the jump buttons are re-evaluated against the 10- and 100-level
                // sums. Each is shown with its price only while repeated level-ups are counted
                // above 1 and ItemBuyCondition accepts that sum; otherwise it is hidden.
                int resultcheck1 = ItemBuyCondition(itemType, itemNum, LVtmp, reqTmp01.ToString());
                int resultcheck2 = ItemBuyCondition(itemType, itemNum, LVtmp, reqTmp02.ToString());
                
                if(renzokuLvUpCnt > 1){
                    if(resultcheck1 == 1){
                        if(addModeObj.transform.Find("Btn_Growth_Jump10_LvUp")){
                            addModeObj.transform.Find("Btn_Growth_Jump10_LvUp").gameObject.SetActive(true);
                            addModeObj.transform.Find("Btn_Growth_Jump10_LvUp/Background").GetComponent<UISprite>().color = new Color (0.1215f, 0.8392f, 0.5411f, 1);
                            addModeObj.transform.Find("Btn_Growth_Jump10_LvUp/Label_BtnGrowthCost").gameObject.GetComponent<UILabel>().text = IntUnitization(reqTmp01.ToString());
                        }
                    } else {
                        if(addModeObj.transform.Find("Btn_Growth_Jump10_LvUp")){
                            addModeObj.transform.Find("Btn_Growth_Jump10_LvUp").gameObject.SetActive(false);
                        }
                    }
                    
                    if(resultcheck2 == 1){
                        if(addModeObj.transform.Find("Btn_Growth_Jump100_LvUp")){
                            addModeObj.transform.Find("Btn_Growth_Jump100_LvUp").gameObject.SetActive(true);
                            addModeObj.transform.Find("Btn_Growth_Jump100_LvUp/Background").GetComponent<UISprite>().color = new Color (0.1215f, 0.8392f, 0.5411f, 1);
                            addModeObj.transform.Find("Btn_Growth_Jump100_LvUp/Label_BtnGrowthCost").gameObject.GetComponent<UILabel>().text = IntUnitization(reqTmp02.ToString());
                        }
                    } else {
                        if(addModeObj.transform.Find("Btn_Growth_Jump100_LvUp")){
                            addModeObj.transform.Find("Btn_Growth_Jump100_LvUp").gameObject.SetActive(false);
                        }
                    }
                } else {
                    if(addModeObj.transform.Find("Btn_Growth_Jump10_LvUp")){
                        addModeObj.transform.Find("Btn_Growth_Jump10_LvUp").gameObject.SetActive(false);
                    }
                    
                    if(addModeObj.transform.Find("Btn_Growth_Jump100_LvUp")){
                        addModeObj.transform.Find("Btn_Growth_Jump100_LvUp").gameObject.SetActive(false);
                    }
                }
            }

            if(itemType == 1 || itemType == 2 || itemType == 3){// 達成ゲージ演算ロジック
                if(costUpdateFlg == false){ //達成演算値
                    // The span meter shows progress within the current span: the integer remainder
                    // of the level by the span, divided by the span as a float. A level exactly on
                    // a multiple of the span reads 0.
                    float getAchieveRate = LVtmp % Constant.MATH_DOUBLE_SPAN_LV / Constant.MATH_DOUBLE_SPAN_LV_FLOAT;
                    addModeObj.transform.Find("Sprite_SpanMeter").gameObject.GetComponent<UISprite>().fillAmount = getAchieveRate;

                    //レベルアップ演算時にSPANLVUPを発動して戻す
                    bool spanEffectFlg = false;
                    // After a purchase the span effect plays when a 100-jump was bought, when a
                    // 10-jump lands at most 9 levels past a multiple of the span, or when a single
                    // step lands exactly on a nonzero multiple.
                    if(addModeType == 2 && buyFlg){
                        if(addVal == 100){
                            spanEffectFlg = true;
                        } else if(addVal == 10 && LVtmp % Constant.MATH_DOUBLE_SPAN_LV <= 9){
                            spanEffectFlg = true;
                        } else if (LVtmp >= Constant.MATH_DOUBLE_SPAN_LV && LVtmp % Constant.MATH_DOUBLE_SPAN_LV == 0){
                            spanEffectFlg = true;
                        }
                    }

                    if(spanEffectFlg){
                        GameObject effect = addModeObj.transform.Find("SpanLvUpEffect").gameObject;
                        UITweener[] uis = effect.GetComponents<UITweener>();
                        foreach (var ui in uis) {
                            if (ui.tweenGroup == 1) {
                                ui.ResetToBeginning();
                                ui.PlayForward();
                            }
                        }
                    } else {
                        // Without the effect, the group 1 tweens on SpanLvUpEffect are reset and
                        // then disabled, so the effect stays at its start state instead of
                        // animating.
                        GameObject effect = addModeObj.transform.Find("SpanLvUpEffect").gameObject;
                        UITweener[] uis = effect.GetComponents<UITweener>();
                        foreach (var ui in uis) {
                            if (ui.tweenGroup == 1) {
                                ui.ResetToBeginning();
                                ui.PlayForward();
                                ui.enabled = false;
                            }
                        }
                    }
                }
            }
        } else {
            // A locked row shows its unlock condition text in place of an output value.
            addModeObj.transform.Find("Label_Growth_Info").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("ITEM_CONDITION_NAME_" + itemType + "_" + (itemNum + 1));
        }

        // The cost label always shows reqCostTmp, priced at the tentative level before any
        // fallback, even when reqTmp holds a jump sum. The gain label shows achieveResultMax minus
        // achieveResult.
        addModeObj.transform.Find("Btn_Growth_LvUp/Label_BtnGrowthCost").gameObject.GetComponent<UILabel>().text = IntUnitization(reqCostTmp.ToString());
        addModeObj.transform.Find("Btn_Growth_LvUp/Label_BtnGrowthPlusPoint").gameObject.GetComponent<UILabel>().text = "+" + IntUnitization((achieveResultMax - achieveResult).ToString());
    }

    /// <summary>
    /// バルーンを作成
    /// </summary>
    /// <param name="type"></param>
    /// <param name="num"></param>
    /// <param name="freeMessage"></param>
    void BallonAdd(int type = 0, int num = 0, string freeMessage = "") {
        // Type 4 uses the large balloon prefab; every other type uses the sliding one.
        string ballonName = "BtnBalloonSlide";//ローカライズはこの箇所では取得不可
        if(type == 4){
            ballonName = "BtnBalloonBig";
        }

        GameObject ballonPre = (GameObject)Resources.Load("Prefabs/UI/Balloons/" + ballonName);

        switch(type){
            case 0:
                break;

            case 1:
                // The label is written on the loaded prefab, so the child created below inherits
                // that text. Types other than 1 and 4 leave the prefab label as it currently is.
                string mes = LocalizationManager.Get("BALLOON_MESSAGE_1_" + num);
                ballonPre.transform.Find("Label").gameObject.GetComponent<UILabel>().text = mes;
                break;
            case 4:
                ballonPre.transform.Find("Label").gameObject.GetComponent<UILabel>().text = freeMessage;
                break;
            default:
                break;
        }

        // The balloon is parented under BalloonParentObj and destroyed after 6 seconds, whatever
        // its type.
        GameObject ballon = NGUITools.AddChild(BalloonParentObj, ballonPre);
        Destroy (ballon, 6.0f);
    }

    /// <summary>
    /// 画面左下のお知らせバルーンの作成 mode=1で同じtypeを部分排除 それ以外は単純追加
    /// </summary>
    /// <param name="type"></param>
    /// <param name="freeMessage"></param>
    /// <param name="mode"></param>
    void StatusBallonAdd(int type = 0, string freeMessage = "", int mode = 0){
        // Nothing happens without a status parent. With mode 1, an earlier balloon of the same
        // type is destroyed before the new one is added; other modes stack balloons regardless of
        // type.
        if(StatusUIParentObj){
            if(mode == 1){
                if(StatusUIParentObj.transform.Find("BtnStatusBalloon_Id_" + type)){
                    GameObject set1 = StatusUIParentObj.transform.Find("BtnStatusBalloon_Id_" + type).gameObject;
                    Destroy(set1);
                }            
            }
            string ballonName = "BtnStatusBalloon";//ローカライズはこの箇所では取得不可

            GameObject ballonPre = (GameObject)Resources.Load("Prefabs/UI/Balloons/" + ballonName);

            string newMes = string.Empty;

            // Types 1 to 3 build a skill standby message from a localised format and the matching
            // skill name; any other type shows freeMessage as given.
            switch(type){
                case 1:
                    newMes = string.Format(LocalizationManager.Get("STATUS_MES_STANDBY_SKILL_1"), LocalizationManager.Get("SKILL_NAME_1"));
                    break;
                case 2:
                    newMes = string.Format(LocalizationManager.Get("STATUS_MES_STANDBY_SKILL_2"), LocalizationManager.Get("SKILL_NAME_2"));
                    break;
                case 3:
                    newMes = string.Format(LocalizationManager.Get("STATUS_MES_STANDBY_SKILL_3"), LocalizationManager.Get("SKILL_NAME_3"));
                    break;
                default:
                    newMes = freeMessage;
                    break;
            }

            GameObject ballon = NGUITools.AddChild(StatusUIParentObj, ballonPre);
            // Named by type alone, so mode 1 finds the earlier balloon of this type.
            ballon.name = "BtnStatusBalloon_Id_" + type;
            ballon.transform.Find("Label").gameObject.GetComponent<UILabel>().text = newMes;
            // Each new balloon is placed 32 units below the previous one using statusBalloonCnt;
            // for example, the third balloon (count 2) sits at y 1050. The counter rises even when
            // mode 1 replaced an old balloon, so a replacement appears lower than the one it
            // removed.
            ballon.transform.localPosition = new Vector2(-280,1114 - statusBalloonCnt * 32f);
            statusBalloonCnt++;
        }
    }
}
