/*
 * Shows a 28-day attendance board. Awake fills each date slot from static reward data and hides
 * the check mark on days past the user's attendance count. NewDayCheckAni stamps the current day
 * with a delayed scale tween. Through timed Invoke calls it then reveals the check and opens a
 * reward popup. Closing clears the new-day flag once and asks the lobby to check its tutorial.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_RollBook : MonoBehaviour {

    private GameObject btn_Close;

    List<GameObject> dateSlotList = new List<GameObject>();
    TweenScale backBoardAni;

    private void Awake() {
        btn_Close = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Close", true).gameObject;
        UIEventListener.Get(btn_Close).onClick = OnButton_Close;
        UIEventListener.Get(btn_Close).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        backBoardAni = transform.Find("PopupBox").GetComponent<TweenScale>();

        SetDateSlotList();
    }//Awake().

    /// <summary>
    /// 겅바르기 시스템 출석을 체크하는 곳.
    /// </summary>
    private void SetDateSlotList() {
        // Runs for days 1 through 28. Each day i needs a child named "date" plus i under PopupBox,
        // and a matching reward entry.
        for (int i = 1; i < 29; i++) {
            RollBookDB.RollBookInfo rollBook = StaticDataManager.GetRollBookInfo(i);

            GameObject dateSlot = transform.Find("PopupBox/date" + i).gameObject;
            dateSlot.transform.Find("icon").GetComponent<UISprite>().spriteName = rollBook.iconName;
            // These six days show the gold text after the quantity, for example "<quantity> <GOLD
            // text>" on day 5. All other days use the count text.
            if (i == 1 || i == 5 || i== 8 || i == 12 || i == 19 || i == 26) {
                dateSlot.transform.Find("QuantityLabel").GetComponent<UILabel>().text = String.Empty + rollBook.quantity + " " + StaticDataManager.GetTxtLocalizeInfo("GOLD").txt;
            } else {
                dateSlot.transform.Find("QuantityLabel").GetComponent<UILabel>().text = String.Empty + rollBook.quantity + " " + StaticDataManager.GetTxtLocalizeInfo("COUNT").txt;
            }

            // Days up to and including rollBook keep their check. With rollBook 3, for example,
            // days 4 to 28 are unchecked.
            if (i > InstanceDataManager.userAccountData.rollBook) {
                dateSlot.transform.Find("check").gameObject.SetActive(false);
            }
            dateSlotList.Add(dateSlot);
        }
    }//SetDateSlotList().

    private void OnButton_Close(GameObject btnObj) {
        gameObject.SetActive(false);

        // The flag is reset before the tutorial check, so that check runs only on the first close
        // after a new day.
        if (InstanceDataManager.userAccountData.newDay == 1) {
            InstanceDataManager.userAccountData.newDay = 0;

            GameObject.Find("UI_Lobby").GetComponent<UI_Lobby>().CheckTutorial();
        }
    }//OnButton_Close().

    public void NewDayCheckAni() {
        // Uses rollBook as the day number, so it must already hold the day being stamped.
        GameObject check = transform.Find("PopupBox/date" + InstanceDataManager.userAccountData.rollBook + "/check").gameObject;
        // The check stays hidden until the tween's 1.3 second delay ends, when NewDayStampAniStart
        // shows it.
        check.SetActive(false);
        check.AddComponent<TweenScale>();
        TweenScale checkAni = check.GetComponent<TweenScale>();
        checkAni.style = UITweener.Style.Once;
        checkAni.delay = 1.3f;
        checkAni.duration = 0.4f;
        // Shrinks the check from five times its size down to normal size over 0.4 seconds.
        checkAni.from = new Vector3(5f, 5f, 1f);
        checkAni.to = new Vector3(1f, 1f, 1f);
        checkAni.PlayForward();
        Invoke("NewDayStampAniStart", 1.3f);
        // The popup follows at 1.8 seconds, which is 0.1 seconds after the stamp tween finishes at
        // 1.3 + 0.4 = 1.7. Invoke calls methods by name, so renaming these targets stops them from
        // running.
        Invoke("StampAniEnd", 1.8f);
    }//NewDayCheckAni().

    private void NewDayStampAniStart() {
        GameObject check = transform.Find("PopupBox/date" + InstanceDataManager.userAccountData.rollBook + "/check").gameObject;
        check.SetActive(true);
    }//NewDayStampAniStart().

    private void StampAniEnd() {
        var alarmBoxTxt = string.Empty;
        var rollBook = StaticDataManager.GetRollBookInfo(InstanceDataManager.userAccountData.rollBook);
        var itemInfo = StaticDataManager.GetItemInfo(rollBook.itemId);
        var rewardFormat = StaticDataManager.GetTxtLocalizeInfo("ROLLBOOK_REWARD").txt;
        // Items 10 to 14 pass the count text followed by the localized postbox text in brackets as
        // the quantity argument. Every other item passes the bare quantity.
        switch(rollBook.itemId) {
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
                var quantityText = rollBook.quantity + StaticDataManager.GetTxtLocalizeInfo("COUNT").txt;
                alarmBoxTxt = string.Format( rewardFormat, itemInfo.name, quantityText + "(" + StaticDataManager.GetTxtLocalizeInfo("POSTBOX").txt + ")" );
                break;
            default:
                alarmBoxTxt = string.Format( rewardFormat, itemInfo.name, rollBook.quantity );
                break;
        }
        PopupBoxCtrl.instance.OpenPopup(transform, alarmBoxTxt, null);
    }//StampAniEnd().

    public void PanelOpenAni() {
        backBoardAni.ResetToBeginning();
        backBoardAni.PlayForward();
    }//PanelOpenAni().

}//Class_end.
