/*
 * Manages one shared popup box with either an OK button or a Yes/No pair. The instance property
 * finds the box in the scene or instantiates the prefab, keeps it across scene loads and starts it
 * hidden. Each open call reparents the box under the caller's transform, sets the message, replays
 * the scale tween and rewires the click handlers. OpenCargoExtendPopup stores the price and
 * currency of the next cargo extension in fields, and OnCargoExtenYes checks the player's balance
 * against those fields, so it must follow that call.
 */
using UnityEngine;

public class PopupBoxCtrl : MonoBehaviour {
  private static PopupBoxCtrl _instance;
  public static PopupBoxCtrl instance {
    get {
      if( _instance == null ) {
        _instance = FindObjectOfType(typeof(PopupBoxCtrl)) as PopupBoxCtrl;

        if( _instance == null ) {
          GameObject container = Instantiate(Resources.Load("prefab/UI/PopupBoxCtrl", typeof(GameObject))) as GameObject;
          container.name = "PopupBoxCtrl";
          DontDestroyOnLoad(container);

          _instance = container.GetComponent<PopupBoxCtrl>();
          _instance.gameObject.SetActive(false);
        }
      }

      return _instance;
    }
  }

  private GameObject button_OK;
  private GameObject button_Yes;
  private GameObject button_No;

  private UILabel msgInfoLabel;

  private TweenScale backBoardAni;
  private float backBoardAniDuration;

  private SHOP_PRICE_TYPE needMoneyType;
  private int needMoney;

  void Awake() {
    this.button_OK = UIHelper.GetComponentInChildren<BoxCollider>(this.gameObject, "Button_OK").gameObject;
    UIEventListener.Get(this.button_OK).onClick = OnButton_OK;
    UIEventListener.Get(this.button_OK).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

    this.button_Yes = UIHelper.GetComponentInChildren<BoxCollider>(this.gameObject, "Button_Yes").gameObject;
    // Yes gets no click handler here; OpenPopupTwoButton assigns one each time it opens.
    UIEventListener.Get(this.button_Yes).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
    this.button_No = UIHelper.GetComponentInChildren<BoxCollider>(this.gameObject, "Button_No").gameObject;
    UIEventListener.Get(this.button_No).onClick = OnButton_OK;
    UIEventListener.Get(this.button_No).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

    this.msgInfoLabel = this.transform.Find("PopupBox/MsgLabel").GetComponent<UILabel>();

    this.backBoardAni = this.transform.Find("PopupBox").GetComponent<TweenScale>();
    // Each popup opens with the prefab's duration; noAni sets 0 for that popup only.
    this.backBoardAniDuration = this.backBoardAni.duration;
  }

  /// <summary>
  /// Default handler for OK and No, which just hides the shared box.
  /// </summary>
  void OnButton_OK(GameObject btnObj) {
    _instance.gameObject.SetActive(false);
  }

  // 현재의 팝업 재사용 시 ClosePopup 대신 OpenPopup으로 다른 내용 출력.
  public void ClosePopup() {
    _instance.gameObject.SetActive(false);
  }

  public void OpenPopup(Transform _parent, string msgInfo, UIEventListener.VoidDelegate btnOkClick = null) {
    this.button_OK.SetActive(true);
    this.button_Yes.SetActive(false);
    this.button_No.SetActive(false);

    _instance.gameObject.SetActive(true);
    _instance.transform.parent = _parent;
    _instance.transform.localScale = new Vector3(1f, 1f, 1f );
    // The box sits at local (1, 1, 1) under whatever parent was passed in.
    _instance.transform.localPosition = new Vector3(1f, 1f, 1f );

    this.msgInfoLabel.text = msgInfo;

    this.backBoardAni.duration = this.backBoardAniDuration;
    this.backBoardAni.ResetToBeginning();
    this.backBoardAni.PlayForward();

    // Click handlers persist between openings, so a null argument resets OK to the plain close
    // handler.
    if( btnOkClick == null ) {
      UIEventListener.Get(this.button_OK).onClick = OnButton_OK;
    }
    else {
      UIEventListener.Get(this.button_OK).onClick = btnOkClick;
    }
  }

  /// <summary>
  /// The Yes handler is required; a null No handler falls back to closing the box.
  /// </summary>
  public void OpenPopupTwoButton(UIEventListener.VoidDelegate btnYesClick, Transform _parent, string msgInfo, UIEventListener.VoidDelegate btnNoClick = null, bool noAni = false) {
    this.button_OK.SetActive(false);
    this.button_Yes.SetActive(true);
    this.button_No.SetActive(true);

    _instance.gameObject.SetActive(true);
    _instance.transform.parent = _parent;
    _instance.transform.localScale = new Vector3(1f, 1f, 1f );
    _instance.transform.localPosition = new Vector3(1f, 1f, 1f );

    this.msgInfoLabel.text = msgInfo;

    this.backBoardAni.duration = this.backBoardAniDuration;
    this.backBoardAni.ResetToBeginning();
    this.backBoardAni.PlayForward();

    if( noAni ) {
      this.backBoardAni.duration = 0.0f;
    }

    UIEventListener.Get(this.button_Yes).onClick = btnYesClick;
    if( btnNoClick == null ) {
      UIEventListener.Get(this.button_No).onClick = OnButton_OK;
    }
    else {
      UIEventListener.Get(this.button_No).onClick = btnNoClick;
    }
  }


  public void OpenCargoExtendPopup(UIEventListener.VoidDelegate btnYesClick, Transform _parent, string msgInfo) {
    // At or above the maximum level, the price of the last entry (MaxCargoExtendLevel - 1) is
    // used. Otherwise the entry is indexed by the current level, so level 2 reads entry 2.
    if( InstanceDataManager.userAccountData.cargoLv >= GameDefine.MaxCargoExtendLevel ) {
      needMoneyType = StaticDataManager.GetCargoExtendInfo(GameDefine.MaxCargoExtendLevel - 1).price_type;
      needMoney = StaticDataManager.GetCargoExtendInfo(GameDefine.MaxCargoExtendLevel - 1).price;
    }
    else {
      needMoneyType = StaticDataManager.GetCargoExtendInfo(InstanceDataManager.userAccountData.cargoLv).price_type;
      needMoney = StaticDataManager.GetCargoExtendInfo(InstanceDataManager.userAccountData.cargoLv).price;
    }

    string needMoneyName = "";
    // A price type outside these three leaves the currency name empty.
    if( needMoneyType == SHOP_PRICE_TYPE._GOLD ) {
      needMoneyName = StaticDataManager.GetTxtLocalizeInfo("GOLD").txt;
    }
    else if( needMoneyType == SHOP_PRICE_TYPE._MEDAL ) {
      needMoneyName = StaticDataManager.GetTxtLocalizeInfo("MEDAL").txt;
    }
    else if( needMoneyType == SHOP_PRICE_TYPE._CORE ) {
      needMoneyName = StaticDataManager.GetTxtLocalizeInfo("CORE").txt;
    }
    // msgInfo is a format string: {0} receives the currency name and {1} the amount.
    string msg = string.Format(msgInfo, needMoneyName, needMoney);

    this.OpenPopupTwoButton(btnYesClick, _parent, msg, null, false);
  }

  // 카고 구입 오케이를 실제로 누른 경우에 체크용.
  public bool OnCargoExtenYes(Transform _parent) {
    // Closes the Yes/No box first. On a shortfall, it reopens as a one-button NOT_ENOUGH_1 notice,
    // and the result lets the caller decide whether to go on.
    this.ClosePopup();

    bool isEnoughMoney = false;
    if( this.needMoneyType == SHOP_PRICE_TYPE._GOLD ) {
      if( InstanceDataManager.userAccountData.gold >= this.needMoney ) {
        isEnoughMoney = true;
      }
    }
    else if( this.needMoneyType == SHOP_PRICE_TYPE._MEDAL ) {
      if( InstanceDataManager.userAccountData.medal >= this.needMoney ) {
        isEnoughMoney = true;
      }
    }
    else if( this.needMoneyType == SHOP_PRICE_TYPE._CORE ) {
      if( InstanceDataManager.userAccountData.core >= this.needMoney ) {
        isEnoughMoney = true;
      }
    }

    if( isEnoughMoney == false ) {
      this.OpenPopup(_parent, StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_1").txt );
    }

    return isEnoughMoney;
  }
}
