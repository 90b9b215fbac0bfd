/*
 * Runs the tank lottery reveal. Server replies queue each won tank as a JSON string, and the
 * plate-down tween sets its own flag. Only after the "COMPLETE" reply and the plate tween have
 * both finished does PlayLotteryEff start the effect. Two seconds later a reveal method turns each
 * queued result into a HasTankInfo, adds it to the owned-tank dictionary, spawns a model on the
 * plate and raises the plate again. When the plate tween ends, it opens either the single state
 * window or the ten-slot one. EnableSceneMove allows leaving the scene only when no model is shown
 * and no results are queued.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;


public class GetTankCtl : MonoBehaviour {
  private CrossCtl cc;

  /// <summary>
  /// Lookup uses the scene's existing component if there is one; otherwise it creates a new
  /// GameObject holding a fresh component.
  /// </summary>
  private static GetTankCtl Instance = null;
  public static GetTankCtl instance {
    get {
      if (null == Instance)
      {
        Instance = FindObjectOfType(typeof(GetTankCtl)) as GetTankCtl;
        if (null == Instance)
        {
          Instance = new GameObject("GetTankCtl").AddComponent<GetTankCtl>();
        }
      }
      return Instance;
    }
  }

  private GameObject tankObj;
  private GameObject tankPlate;
  private ParticleSystem getTankEffect;

	/// <summary>
	/// birthID of the last single result; TankStateWindowAni reads it to fill the window.
	/// </summary>
	private int currentTankID;

  /// <summary>
  /// One raw tank JSON per "OK" reply. A count of exactly one selects the single reveal; any other
  /// count selects the ten-slot reveal.
  /// </summary>
  private List<string> lotteryResultList = new List<string>();
  /// <summary>
  /// Set only by the "COMPLETE" reply and cleared by each "OK" reply and by NextLotteryRedy, so a
  /// new reveal waits for a new COMPLETE.
  /// </summary>
  private bool lotteryCompleteFromServer = false;
  private bool tankPlateDowned = false;

  /// <summary>
  /// LotteryEffEnd_10 writes one slot per result, by index. TankStateWindowAni_10 reads all ten
  /// slots.
  /// </summary>
  private int[] currentTankID_10 = new int[10];

  void Awake() {
    this.cc = CrossCtl.getInstance(this.gameObject);

    // The plate is found by name, and the effect must be its child named GotchaTankEffect, or
    // Awake fails.
    this.tankPlate = GameObject.Find("GotchaTankPosition");
    this.getTankEffect = this.tankPlate.transform.Find("GotchaTankEffect").GetComponent<ParticleSystem>();
	
  }


  // 뽑기 기기 상태체크, 전부 체크되면 연출 시행한다.
  void PlayLotteryEff() {
    // 보틀둥이 내려오는 것과 뽑기 정보 수신이 전부 완료되어야 함.
    if( this.lotteryCompleteFromServer == false ) return;
    // Called both by PlateDowned and by the COMPLETE reply; whichever arrives second passes both
    // checks and starts the effect.
    if( this.tankPlateDowned == false ) return;

    // 뽑기기 흔들림 시작.
    this.getTankEffect.Play();

    // 10회 뽑기가 아닌 경우.
    if( this.lotteryResultList.Count == 1 ) {
      // 2초 후에 흔들림 종료.
      Invoke("LotteryEffEnd", 2.0f);
    }

    // 10회 뽑기 인 경우.
    else {
      // Any result count other than one, including zero, takes this path.
      Invoke("LotteryEffEnd_10", 2.0f);
    }
  }


  public void RemoveTankObj() {
    // Does nothing when no model is shown, which also leaves the effect running.
    if( this.tankObj == null ) return;

    // 탱크 오브젝트 파괴.
    GameObject.Destroy(this.tankObj);
    // Clearing the reference is what lets EnableSceneMove return true again.
    this.tankObj = null;

    // 연출용 입자효과 파괴.
    this.getTankEffect.Stop();
  }


  /// <summary>
  /// Hides whichever state window matches the lottery kind and plays the list panel back after a
  /// 0.5 s delay.
  /// </summary>
  public void NextLotteryRedy(GameObject _plate_TankLotteryList, bool isLottery_10) {
    if( isLottery_10 ) TankStateWindowAni_10(false);
    else TankStateWindowAni(false);
    // Cleared so the next reveal waits for the next COMPLETE reply.
    this.lotteryCompleteFromServer = false;

    _plate_TankLotteryList.GetComponent<TweenPosition>().delay = 0.5f;
    _plate_TankLotteryList.GetComponent<TweenPosition>().PlayReverse();
  }


  private void LotteryEffEnd() {
    JSONNode jsonNode = JSONNode.Parse(this.lotteryResultList[0]);
    HasTankList.HasTankInfo lotteryTank = new HasTankList.HasTankInfo();
    lotteryTank.modelID = jsonNode["id"].AsInt;
    lotteryTank.birthID = jsonNode["birthID"].AsInt;
    lotteryTank.star = jsonNode["star"].AsInt;
    // Level, lock and lobby position are fixed starting values; only id, birthID, star and stats
    // come from the reply.
    lotteryTank.lv = 1;
    lotteryTank.resLock = 0;
    lotteryTank.atk = jsonNode["atk"].AsInt;
    lotteryTank.def = jsonNode["def"].AsInt;
    lotteryTank.hp = jsonNode["hp"].AsInt;
    lotteryTank.lobbyPos = -1;
    InstanceDataManager.GetHasTankDict().Add(lotteryTank.birthID, lotteryTank);

    this.currentTankID = lotteryTank.birthID;
    // The consumed result is removed, which empties the list after a single draw.
    this.lotteryResultList.RemoveAt(0);
    this.RemoveTankObj();

    // SpawnTankAtAnchor stores the new model into tankObj through the ref argument.
    Immortal<UI_Eff>.instance.SpawnTankAtAnchor(ref this.tankObj, this.tankPlate, "lottery", lotteryTank.birthID, 0, false);
    TweenPosition plateTween = this.tankPlate.GetComponent<TweenPosition>();
    // The plate tween is shared with SetTankPlateDownStart, so its finish callback is swapped
    // every time. Here the reverse play ends in PlateUped, not PlateDowned.
    plateTween.SetOnFinished(new EventDelegate(this, "PlateUped"));
    plateTween.PlayReverse();
  }


  /// <summary>
  /// Registers every queued tank but spawns only the first one, currentTankID_10[0], on the plate.
  /// </summary>
  private void LotteryEffEnd_10() {
    for( int i = 0; i < this.lotteryResultList.Count; i++ ) {
      JSONNode jsonNode = JSONNode.Parse(this.lotteryResultList[i]);
      HasTankList.HasTankInfo lotteryTank = new HasTankList.HasTankInfo();
      lotteryTank.modelID = jsonNode["id"].AsInt;
      lotteryTank.birthID = jsonNode["birthID"].AsInt;
      lotteryTank.star = jsonNode["star"].AsInt;
      lotteryTank.lv = 1;
      lotteryTank.resLock = 0;
      lotteryTank.atk = jsonNode["atk"].AsInt;
      lotteryTank.def = jsonNode["def"].AsInt;
      lotteryTank.hp = jsonNode["hp"].AsInt;
      lotteryTank.lobbyPos = -1;
      InstanceDataManager.GetHasTankDict().Add(lotteryTank.birthID, lotteryTank);

      this.currentTankID_10[i] = lotteryTank.birthID;
    }
    this.lotteryResultList.Clear();
    this.RemoveTankObj();


    Immortal<UI_Eff>.instance.SpawnTankAtAnchor(ref this.tankObj, this.tankPlate, "lottery", this.currentTankID_10[0], 0, false);
    TweenPosition plateTween = this.tankPlate.GetComponent<TweenPosition>();
    plateTween.SetOnFinished(new EventDelegate(this, "PlateUped_10"));
    plateTween.PlayReverse();
  }


  private void PlateUped() {
    this.TankStateWindowAni(true);
    getTankEffect.Stop();
  }

  private void PlateUped_10() {
    // The OK button stays disabled until Button_ok_10_Active runs, which TankStateWindowAni_10
    // schedules for 11 s later.
    GameObject.Find("UI_Gettank").GetComponent<UI_GetTank>().SetEnable_Button_ok_10(false);
    this.TankStateWindowAni_10(true);
    getTankEffect.Stop();
  }


  private void Button_ok_10_Active() {
    GameObject.Find("UI_Gettank").GetComponent<UI_GetTank>().SetEnable_Button_ok_10(true);
  }

  private void TankStateWindowAni(bool isForward) {
    GameObject stateWindow = GameObject.Find("GetTankState");
    if( isForward ) {
      // The window shows attack, defence and HP from the static tank table for this birthID, not
      // the stats parsed from the reply.
      TankDB.TankInfo tankInfo = StaticDataManager.GetTankInfo(this.currentTankID);
      string str_TankInfo = "";
      str_TankInfo += StaticDataManager.GetTxtLocalizeInfo(tankInfo.name).txt + "\n";
      str_TankInfo += Immortal<UI_Eff>.instance.GetTankTypeName(tankInfo.type) + "\n";
      str_TankInfo += StaticDataManager.GetTxtLocalizeInfo("ATTACK_PWR").txt + " " + tankInfo.atk + "\n";
      str_TankInfo += StaticDataManager.GetTxtLocalizeInfo("DEFENCE_PWR").txt + " " + tankInfo.def + "\n";
      str_TankInfo += StaticDataManager.GetTxtLocalizeInfo("HP_PWR").txt + " " + tankInfo.hp;

      HasTankList.HasTankInfo hasTankInfo = InstanceDataManager.GetHasTankInfo(this.currentTankID);
      stateWindow.transform.Find("TankIcon").GetComponent<TankIcon>().InitTankIcon(hasTankInfo, tankInfo);
      stateWindow.transform.Find("state").GetComponent<UILabel>().text = str_TankInfo;
      stateWindow.transform.Find("Info").GetComponent<UILabel>().text = StaticDataManager.GetTxtLocalizeInfo(tankInfo.description).txt;
      
      SoundManager.instance.PlayEffSound("eff4");
      stateWindow.GetComponent<TweenPosition>().PlayForward();

      // The tutorial popup appears 0.5 s after the window, and only in scenario step 1 and
      // tutorial step 2.
      if( InstanceDataManager.userAccountData.scenarioStep == 1 && InstanceDataManager.tutorial_Step == 2 ) {
        Invoke("Tutorial1_Step2_Play", 0.5f);
      }
    }
    else {
      stateWindow.GetComponent<TweenPosition>().PlayReverse();
    }
  }


  private void ResumeBGM() {
    SoundManager.instance.PlayBgmSound(SoundManager.instance.lastBGM);
  }

  /// <summary>
  /// Forward play silences the BGM for 11 s, the same delay after which the OK button is enabled.
  /// </summary>
  private void TankStateWindowAni_10(bool isForward) {
    if( isForward ) {
      SoundManager.instance.StopBgmSound();
      Invoke("ResumeBGM", 11.0f);
    }

    GameObject stateWindow = GameObject.Find("GetTankState_10");
    if( isForward ) {
      for( int i = 0; i < this.currentTankID_10.Length; i++ ) {
        TankDB.TankInfo tankInfo = StaticDataManager.GetTankInfo(this.currentTankID_10[i]);
        string str_TankInfo = "";
        str_TankInfo += StaticDataManager.GetTxtLocalizeInfo(tankInfo.name).txt + "\n";
        str_TankInfo += Immortal<UI_Eff>.instance.GetTankTypeName(tankInfo.type) + "\n";
        str_TankInfo += StaticDataManager.GetTxtLocalizeInfo("ATTACK_PWR").txt + " " + tankInfo.atk + "\n";
        str_TankInfo += StaticDataManager.GetTxtLocalizeInfo("DEFENCE_PWR").txt + " " + tankInfo.def + "\n";
        str_TankInfo += StaticDataManager.GetTxtLocalizeInfo("HP_PWR").txt + " " + tankInfo.hp;

        HasTankList.HasTankInfo hasTankInfo = InstanceDataManager.GetHasTankInfo(this.currentTankID_10[i]);
        stateWindow.transform.Find("TankIcon"+i).GetComponent<TankIcon>().InitTankIcon(hasTankInfo, tankInfo);
        stateWindow.transform.Find("TankIcon"+i+"/state").GetComponent<UILabel>().text = str_TankInfo;

        // 탱크 아이콘이 튀어나오는 사운드 연출.
        Invoke("TankIconAniSound", (i+1));

        // Each icon starts at zero scale and its scale tween restarts from the beginning, so it
        // pops out again on every showing.
        stateWindow.transform.Find("TankIcon"+i).transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
        stateWindow.transform.Find("TankIcon"+i).GetComponent<TweenScale>().ResetToBeginning();
        stateWindow.transform.Find("TankIcon"+i).GetComponent<TweenScale>().PlayForward();
      }

      SoundManager.instance.StopEffSound();
      SoundManager.instance.PlayEffSound("eff4");
      stateWindow.GetComponent<TweenPosition>().PlayForward();

      Invoke("Button_ok_10_Active", 11.0f);
    }
    else {
      stateWindow.GetComponent<TweenPosition>().PlayReverse();
    }
  }


  private void TankIconAniSound() {
    SoundManager.instance.PlayEffSound("eff5");
  }


  private void Tutorial1_Step2_Play() {
    GameObject uiObj = GameObject.Find("UI_Gettank");
    uiObj.GetComponent<UI_GetTank>().OnTutorial1_Setp3();
  }

  /// <summary>
  /// Clears the plate flag before lowering, so PlayLotteryEff waits for this tween's PlateDowned
  /// callback.
  /// </summary>
  public void SetTankPlateDownStart() {
    this.tankPlateDowned = false;
    TweenPosition plateTween = this.tankPlate.GetComponent<TweenPosition>();
    plateTween.SetOnFinished(new EventDelegate(this, "PlateDowned"));
    plateTween.PlayForward();
  }

  private void PlateDowned() {
    this.tankPlateDowned = true;
    this.PlayLotteryEff();
  }

  /// <summary>
  /// Only Msg events are handled. UI input is unblocked first, for every command.
  /// </summary>
  public void handleNetworkEvent(NetworkEvent eType, string msg) {
    if( eType == NetworkEvent.Msg ) {
      GameObject.Find("UI_Gettank").GetComponent<UI_GetTank>().SetUiInputBlock(false);

      JSONNode jsonNode = JSONNode.Parse(msg);
      string jsonCmd = jsonNode["cmd"];

      switch(jsonCmd) {
        // 탱크 구매 응답
        case "TANK_LOTTERY_RPL": {
          string lotteryCodeMsg = jsonNode["msg"];
          if( lotteryCodeMsg == "OK" ) {
            this.lotteryCompleteFromServer = false;
            this.lotteryResultList.Add(jsonNode["tankInfo"].ToString());
          }
          else if( lotteryCodeMsg == "COMPLETE" ) {
            this.lotteryCompleteFromServer = true;

            InstanceDataManager.userAccountData.gold = jsonNode["gold"].AsInt;
            InstanceDataManager.userAccountData.medal = jsonNode["medal"].AsInt;
            InstanceDataManager.userAccountData.core = jsonNode["core"].AsInt;
            UI_UserDataLabel.instance.SetLabel_Gold();
            UI_UserDataLabel.instance.SetLabel_Medal();
            UI_UserDataLabel.instance.SetLabel_Core();

            this.PlayLotteryEff();
          }
          else {
            GameObject.Find("UI_Gettank").GetComponent<UI_GetTank>().CallPopupMsgBox(lotteryCodeMsg);
            return;
          }
        } break;

        case "CARGO_EXTEND_RPL": {
          // This reply reports its result in "code" and its popup text in "msg".
          string res = jsonNode["code"];
          if( res == "OK" ) {
            InstanceDataManager.userAccountData.gold = jsonNode["gold"].AsInt;
            InstanceDataManager.userAccountData.medal = jsonNode["medal"].AsInt;
            InstanceDataManager.userAccountData.core = jsonNode["core"].AsInt;
            InstanceDataManager.userAccountData.cargoCount = jsonNode["cargoCount"].AsInt;
            InstanceDataManager.userAccountData.cargoLv = jsonNode["cargoLv"].AsInt;

            UI_UserDataLabel.instance.SetLabel_Gold();
            UI_UserDataLabel.instance.SetLabel_Medal();
            UI_UserDataLabel.instance.SetLabel_Core();
          }
          else {
            GameObject.Find("UI_Gettank").GetComponent<UI_GetTank>().CallPopupMsgBox(jsonNode["msg"]);
          }
        } break;

        default: {
          // Unknown commands show the whole raw message.
          GameObject.Find("UI_Gettank").GetComponent<UI_GetTank>().CallPopupMsgBox(msg);
        } break;
      }
    }
  }

  /// <summary>
  /// Both conditions are needed: a model on the plate or a result not yet revealed blocks the scene
  /// change.
  /// </summary>
  public bool EnableSceneMove() {
    if( this.tankObj == null && this.lotteryResultList.Count == 0 ) {
      return true;
    }
    else {
      return false;
    }
  }
}
