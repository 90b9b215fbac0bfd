/*
 * Runs the battle screen overlay: Awake wires the skill, speed, sound and result buttons, a
 * once-a-second play timer runs, and the class places and updates HP gauges and pooled damage
 * labels over units, plays turn and skill tweens, and builds the win or lose panel with rewards
 * and experience. Battle code outside the file reaches the public methods through the lazily found
 * singleton. It polls GetSkillReady1 to 3, which hand over a pressed skill once and blank its id
 * in the shared EntryManager list until ReBattlePlay restores it. Fades and Invoke reach callbacks
 * such as FadeInAniEnd or battleEnd_FaidIn_2050 only through their names as strings. Certain pairs
 * of stage ID and scenario step choose special endings that drop the usual result buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class UI_Battle : MonoBehaviour
{
    private GameObject button_GoLobby;
    private GameObject button_Sound;
    private GameObject button_SpeedUp;          //배속
    private GameObject btn_SpeedUp_UsingEff;    //2배속 버튼
    private GameObject btn_Vic_Next;
    private GameObject btn_Vic_ReBattle;
    private GameObject btn_Vic_Loby;
    private GameObject btn_Lose_Next;
    private GameObject btn_Lose_ReBattle;
    private GameObject btn_Lose_Loby;
    private GameObject gameResultPlate;  //스테이지 승패 패널
    private GameObject blockingPanel;    //UI터치 차단 패널
    private ATTACK_SIDE firstAttackSide; //선공 팀
    /// <summary>
    /// Seconds counted by PlayTimer since BattleTimerStart and shown on timeLabel as mm:ss.
    /// </summary>
    private int playTime;
    private UILabel timeLabel;
    private	UILabel nickLabel;
    private UILabel curStageLabel;
    private UILabel curTurnLabel;
    private Transform turnLabel_our;
    private Transform turnLabel_enemy;
    //스킬 사용중
    private bool skillReady1;
    private bool skillReady2;
    private bool skillReady3;
    //스킬 사용시 임시 아이디
    private SkillID tempSkillID1;
    private SkillID tempSkillID2;
    private SkillID tempSkillID3;
    private bool firstLineAlive;
    private int msgStep;                //1050 시나리오
    /// <summary>
    /// Level and exp are captured in Awake before the battle; GameResult subtracts them from the
    /// account values it reads at the end.
    /// </summary>
    private int tempLv;
    private int tempExp;
    /// <summary>
    /// Number of BlockingPanelTimer ticks since the blocking panel went up; it is zeroed whenever
    /// the block is set or cleared.
    /// </summary>
    private int blockingPanelTimeOut;
    /// <summary>
    /// Holds the speed in force when the give-up popup pauses play, so BattleGiveUp_N can restore 1
    /// or 1.5 instead of assuming normal speed.
    /// </summary>
    private float curTimeScale;         //현재 시간 배율
    /// <summary>
    /// Gauges are indexed by unit slot and filled by SetHpGauge; an index must stay below
    /// GameDefine.MaxBattleMember.
    /// </summary>
    GameObject[] hpGaugeArray = new GameObject[GameDefine.MaxBattleMember];
    GameObject[] hpGaugeArray_enemy = new GameObject[GameDefine.MaxBattleMember];
    /// <summary>
    /// Buttons SkillPos0 to SkillPos4, indexed the same way as the EntryManager battle skill list.
    /// </summary>
    GameObject[] skillPos = new GameObject[5];
    /// <summary>
    /// Damage labels collected from the StateLabelPool children; SetStateLabel reuses whichever one
    /// is inactive.
    /// </summary>
    List<Transform> stateLabelArry = new List<Transform>();
    List<string> scenarioMsg = new List<string>();//1050 시나리오

    /// <summary>
    /// Resolved lazily: the first access searches the scene for a UI_Battle, and only when none
    /// exists does it create a new GameObject carrying one.
    /// </summary>
    private static UI_Battle Instance = null;
    public static UI_Battle instance
    {
        get
        {
            if (null == Instance)
            {
                Instance = FindObjectOfType(typeof(UI_Battle)) as UI_Battle;

                if (null == Instance)
                {
                    Instance = new GameObject("UI_Battle").AddComponent<UI_Battle>();
                }
            }
            return Instance;
        }
    }
    void Awake()
    {
        // Starts a one-second fade-out of the fade panel as the battle screen opens.
        FadePanelCtrl.instance.InitFadeOut(this, 1f);
        // The fixed buttons are wired first; the skill buttons are wired later by SetBattleSkill,
        // after the labels exist.
        SetUI_Button();
        // Every child of StateLabelPool becomes a reusable damage label, kept in hierarchy order.
        GameObject stateLabelPool = transform.Find("StateLabelPool").gameObject;

        foreach (Transform stateLabel in stateLabelPool.transform)
        {
            stateLabelArry.Add(stateLabel);
        }

        playTime = 0;
        timeLabel = transform.Find("Timer/Label").GetComponent<UILabel>();
        nickLabel = transform.Find("Upbar_Nick/Label").GetComponent<UILabel>();
        curStageLabel = transform.Find("CurStageLabel").GetComponent<UILabel>();
        curTurnLabel = transform.Find("CurTurnLabel").GetComponent<UILabel>();

        // These three setters need the label fields found just above; passing 0 makes the turn
        // label read turn 1.
        SetNickLabel();
        SetCurStageLabel();
        SetCurTurnLabel(0);

        gameResultPlate = transform.Find("ResultPlate").gameObject;
        // The result panel stays hidden until GameResult opens it.
        gameResultPlate.SetActive(false);
        blockingPanel = transform.Find("BlockingPanel").gameObject;
        turnLabel_our = transform.Find("TurnLabel_our");
        turnLabel_enemy = transform.Find("TurnLabel_enemy");

        skillReady1 = false;
        skillReady2 = false;
        skillReady3 = false;

        // GameResult compares these values with the account data after the battle to show the
        // gained exp and the level-up image.
        tempLv = InstanceDataManager.userAccountData.lv;
        tempExp = InstanceDataManager.userAccountData.exp;

        SetBattleSkill();

        SoundManager.instance.PlayBgmSound("bgm2");

        // Only stage 1050 at scenario step 10 loads the eight scenario lines. Elsewhere
        // scenarioMsg stays empty, and the 1050 message-box path indexes these entries, so it
        // depends on this branch having run.
        if (Singleton<EntryManager>.instance.GetStageID() == 1050 && InstanceDataManager.userAccountData.scenarioStep == 10)
        {
            msgStep = 0;
            scenarioMsg.Add(StaticDataManager.GetTxtLocalizeInfo("SCENARIO_10_0").txt);
            scenarioMsg.Add(StaticDataManager.GetTxtLocalizeInfo("SCENARIO_10_1").txt);
            scenarioMsg.Add(StaticDataManager.GetTxtLocalizeInfo("SCENARIO_10_2").txt);
            scenarioMsg.Add(StaticDataManager.GetTxtLocalizeInfo("SCENARIO_10_3").txt);
            scenarioMsg.Add(StaticDataManager.GetTxtLocalizeInfo("SCENARIO_10_4").txt);
            scenarioMsg.Add(StaticDataManager.GetTxtLocalizeInfo("SCENARIO_10_5").txt);
            scenarioMsg.Add(StaticDataManager.GetTxtLocalizeInfo("SCENARIO_10_6").txt);
            scenarioMsg.Add(StaticDataManager.GetTxtLocalizeInfo("SCENARIO_10_7").txt);
            
        }

        Camera.main.animation.Play("BattleStart");

        // With sound off, this stops the music started two lines above, so the BGM call runs
        // whatever the setting.
        if (InstanceDataManager.soundOn == 0)
        {
            SoundManager.instance.StopBgmSound();
        }
    }

    /// <summary>
    /// Play time counts only after this call; the first tick comes one second later and GameResult
    /// stops it. InvokeRepeating follows Time.timeScale, so at 1.5 speed the clock runs faster than
    /// real time, and it freezes while play is paused at 0.
    /// </summary>
    public void BattleTimerStart()
    {
        InvokeRepeating("PlayTimer", 1f, 1f);
    }

    /// <summary>
    /// Binds the five skill buttons to their handlers, then styles one button per entry in the
    /// battle skill list. Passive entries (p_a_type 0) lose their collider and get a 0.75 grey
    /// tint; the others show UsingEff. Each button takes its entry's icon, and buttons past the
    /// list count are hidden. A list longer than five would index past skillPos.
    /// </summary>
    private void SetBattleSkill()
    {
        skillPos[0] = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "SkillPos0", true).gameObject;
        UIEventListener.Get(skillPos[0]).onClick = OnButton_Skill_0;
        UIEventListener.Get(skillPos[0]).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        skillPos[1] = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "SkillPos1", true).gameObject;
        UIEventListener.Get(skillPos[1]).onClick = OnButton_Skill_1;
        UIEventListener.Get(skillPos[1]).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        skillPos[2] = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "SkillPos2", true).gameObject;
        UIEventListener.Get(skillPos[2]).onClick = OnButton_Skill_2;
        UIEventListener.Get(skillPos[2]).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        skillPos[3] = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "SkillPos3", true).gameObject;
        UIEventListener.Get(skillPos[3]).onClick = OnButton_Skill_3;
        UIEventListener.Get(skillPos[3]).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        skillPos[4] = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "SkillPos4", true).gameObject;
        UIEventListener.Get(skillPos[4]).onClick = OnButton_Skill_4;
        UIEventListener.Get(skillPos[4]).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        List<SkillDB.SkillInfo> skillList = Singleton<EntryManager>.instance.GetBattleSkillInfoList();
        for (int i = 0; i < skillList.Count; i++)
        {
            if (skillList[i].p_a_type == 0)
            {
                skillPos[i].collider.enabled = false;
                skillPos[i].GetComponent<UISprite>().color = new Color(0.75f, 0.75f, 0.75f, 0.75f);
            }
            else //수동 스킬인 경우 버튼에 이펙트 해준다.
            {
                skillPos[i].transform.Find("UsingEff").gameObject.SetActive(true);
            }

            skillPos[i].GetComponent<UISprite>().spriteName = skillList[i].iconName;
        }

        // Example: with three skills, SkillPos3 and SkillPos4 end up inactive.
        for (int i = skillList.Count; i < skillPos.Length; i++)
        {
            skillPos[i].SetActive(false);
        }
    }

    private void OnButton_Skill_0(GameObject btnObj)
    {
        SkillBtnOn(0, btnObj);
    }

    private void OnButton_Skill_1(GameObject btnObj)
    {
        SkillBtnOn(1, btnObj);
    }

    private void OnButton_Skill_2(GameObject btnObj)
    {
        SkillBtnOn(2, btnObj);
    }

    private void OnButton_Skill_3(GameObject btnObj)
    {
        SkillBtnOn(3, btnObj);
    }

    private void OnButton_Skill_4(GameObject btnObj)
    {
        SkillBtnOn(4, btnObj);
    }

    /// <summary>
    /// Arms a manual skill. Passive entries are ignored; otherwise the ready label shows, the
    /// pressed button is disabled, greyed and loses its effect, and the other active buttons are
    /// switched off so only one skill waits at a time.
    /// </summary>
    private void SkillBtnOn(int btnIndex, GameObject btnObj)
    {
        // Passive buttons already have no collider from SetBattleSkill; this check also covers a
        // direct call.
        if (Singleton<EntryManager>.instance.GetBattleSkillInfoList()[btnIndex].p_a_type == 0)
        {
            return;
        }
        ActiveSkillReadyLabel(btnIndex);

        btnObj.collider.enabled = false;
        btnObj.GetComponent<UISprite>().GrayScale(true);
        btnObj.transform.Find("UsingEff").gameObject.SetActive(false);

        // Slots 0, 1 and 2 map to skillReady1, 2 and 3, and the matching GetSkillReady method
        // hands each flag out once.
        if (btnIndex == 0)
        {
            skillReady1 = true;
        }
        else if (btnIndex == 1)
        {
            skillReady2 = true;
        }
        else if (btnIndex == 2)
        {
            skillReady3 = true;
        }

        // Passing the pressed index leaves this button alone, since it was already disabled above.
        SetOtherSkillBtnEnable(false, btnIndex);
    }

    public void SetCurTurnLabel(int _turn)
    {
        // The caller counts turns from 0; _turn 2 shows "3 " followed by the localized TURN text.
        curTurnLabel.text = (_turn + 1) + " " + StaticDataManager.GetTxtLocalizeInfo("TURN").txt;
    }

    private void SetCurStageLabel()
    {
        // Only the last three digits of the stage ID are shown: stage 2050 gives 50, so the label
        // reads the campaign name, ". ", the SECTER text and 50.
        int stageViewID = Singleton<EntryManager>.instance.GetStageID() % 1000;
        curStageLabel.text = Singleton<EntryManager>.instance.GetCampaignName() + ". " + StaticDataManager.GetTxtLocalizeInfo("SECTER").txt + stageViewID;
    }

    public void SetNickLabel()
    {
        nickLabel.text = "Lv." + InstanceDataManager.userAccountData.lv + " " + InstanceDataManager.userAccountData.nick;
    }

    /// <summary>
    /// Ticks once a second while the input block is on. On the tenth tick the block is lifted and a
    /// popup opens, in Korean or English according to the language PlayerPrefs value, offering a
    /// restart through OnButton_Network_Err. As an InvokeRepeating callback, it counts in scaled
    /// time.
    /// </summary>
    private void BlockingPanelTimer()
    {
		blockingPanelTimeOut ++;
		if( blockingPanelTimeOut >= 10 ) //10초 블록
		{
			// Lifting the block also cancels this repeating call and zeros the counter, so the
			// popup opens once per block.
			SetUiInputBlock(false);
						
			string strInfo = string.Empty;
			
			if(PlayerPrefs.GetInt("language") == (int)GAME_LANGUAGE_TYPE.Kor) {
				strInfo = "서버와 연결이 끊어졌습니다.\n게임을 다시 시작합니다.";
			}
			else {
				strInfo = "Connection with the server has been lost.\nRestart the game.";
			}
			
			PopupBoxCtrl.instance.OpenPopup(transform, strInfo, OnButton_Network_Err );
		}
	}
	
	/// <summary>
	/// Disconnects the socket, stores the data used for reconnecting, then reloads the Init scene.
	/// AppRestartData runs after Disconnect and before the scene change.
	/// </summary>
	private void OnButton_Network_Err( GameObject btnObj )
	{
		SockCtl.instance.Disconnect();
      		//재접속을 위한 데이터 저장
		SockCtl.instance.AppRestartData();
		Application.LoadLevel("Init");
	}

    /// <summary>
    /// Shows or hides the full-screen blocking panel. Turning it on zeros the counter and starts
    /// BlockingPanelTimer, so the block is lifted after ten ticks. Turning it off zeros the counter
    /// and cancels that timer.
    /// </summary>
    public void SetUiInputBlock(bool isBlock)
    {
        if (isBlock) {
		    blockingPanelTimeOut = 0;
        	InvokeRepeating("BlockingPanelTimer", 1, 1); //블록 해제 타이머
		}
		else {
		    blockingPanelTimeOut = 0;
			CancelInvoke("BlockingPanelTimer");
		}
		
        blockingPanel.SetActive(isBlock);
    }

    /// <summary>
    /// Adds one second and writes mm:ss. At playTime 75, min is 1 and sec is 15, so the label reads
    /// 01:15. D2 already pads to two digits, so the {0,2} width changes nothing below 100 minutes.
    /// </summary>
    private void PlayTimer()
    {
        playTime = playTime + 1;
        int min = playTime / 60;
        int sec = playTime % 60;
        timeLabel.text = string.Format("{0,2}", min.ToString("D2")) + ":" + string.Format("{0,2}", sec.ToString("D2"));
    }

    /// <summary>
    /// Fills the victory rewards. All five slots start hidden, each amount is scaled by difficulty
    /// and truncated to int, and only non-zero amounts are shown, laid out according to how many
    /// there are.
    /// </summary>
    private void SetRewardView()
    {
        GameObject[] goBtn = new GameObject[5];
        goBtn[0] = gameResultPlate.transform.Find("Victory/Reward_Gold").gameObject;
        goBtn[1] = gameResultPlate.transform.Find("Victory/Reward_Medal").gameObject;
        goBtn[2] = gameResultPlate.transform.Find("Victory/Reward_Core").gameObject;
        goBtn[3] = gameResultPlate.transform.Find("Victory/Reward_Fuel").gameObject;
        goBtn[4] = gameResultPlate.transform.Find("Victory/Reward_Item").gameObject;

        for (int i = 0; i < goBtn.Length; i++)
        {
            goBtn[i].SetActive(false);
        }
        // Normal and any other level keep 1. Example: gold 7 on HARD gives 8.4, cast to 8; gold
        // 100 on HELL gives 150.
        float rewardRate = 1; //난이도에 의한 보상 배율

        if(Singleton<EntryManager>.instance.GetStageLevelID() == STAGE_LEVEL._HARD)
        {
            rewardRate = 1.2f;
        }
        else if(Singleton<EntryManager>.instance.GetStageLevelID() == STAGE_LEVEL._HELL)
        {
            rewardRate = 1.5f;
        }


        int[] rewardArry = new int[5];
        rewardArry[0] = (int)(Singleton<EntryManager>.instance.GetCurStageReward_goldInfo().reward * rewardRate);
        rewardArry[1] = (int)(Singleton<EntryManager>.instance.GetCurStageReward_medalInfo().reward * rewardRate);
        rewardArry[2] = (int)(Singleton<EntryManager>.instance.GetCurStageReward_coreInfo().reward * rewardRate);
        rewardArry[3] = (int)(Singleton<EntryManager>.instance.GetCurStageReward_fuelInfo().reward * rewardRate);
        // The item slot shows the quantity times the rate, as the server mails it.
        rewardArry[4] = (int)(Singleton<EntryManager>.instance.GetCurStageReward_itemInfo().quantity * rewardRate);

        // Counts the non-zero rewards to choose a layout. A zero amount, including one truncated
        // to zero, keeps its slot hidden.
        int rewardNum = 0;
        for(int i = 0; i < goBtn.Length; i++)
        {
            if(rewardArry[i] != 0)
            {
                rewardNum++;
            }
        }

        // With three or fewer rewards, the title and the level label move to fit a single row;
        // with four or five, only the level label moves up.
        if(rewardNum < 4)
        {
            gameResultPlate.transform.Find("Victory/rewardTitle").localPosition = new Vector3(0, 55, 0);
            gameResultPlate.transform.Find("Victory/LevelLabel").localPosition = new Vector3(-293, 130, 0);
        }
        else
        {
            gameResultPlate.transform.Find("Victory/LevelLabel").localPosition = new Vector3(-293, 155, 0);
        }

        // rewardCnt is the position among the shown rewards, in the fixed order gold, medal, core,
        // fuel, item. With only gold and fuel, gold goes left at -314 and fuel right at 211.
        int rewardCnt = 0;
        for (int i = 0; i < goBtn.Length; i++)
        {
            if (rewardArry[i] != 0)
            {
                switch (rewardNum)
                {
                    case 1:
                        goBtn[i].SetActive(true);
                        goBtn[i].transform.Find("Info").GetComponent<UILabel>().text = "" + rewardArry[i];
                        goBtn[i].transform.localPosition = new Vector3(-54, -30, 0);
                        break;

                    case 2:
                        goBtn[i].SetActive(true);
                        goBtn[i].transform.Find("Info").GetComponent<UILabel>().text = "" + rewardArry[i];
                        if (rewardCnt == 0)
                        {
                            goBtn[i].transform.localPosition = new Vector3(-314, -30, 0);
                        }
                        else if(rewardCnt == 1)
                        {
                            goBtn[i].transform.localPosition = new Vector3(211, -30, 0);
                        }
                        break;

                    case 3:
                        goBtn[i].SetActive(true);
                        goBtn[i].transform.Find("Info").GetComponent<UILabel>().text = "" + rewardArry[i];
                        if (rewardCnt == 0)
                        {
                            goBtn[i].transform.localPosition = new Vector3(-444, -30, 0);
                        }
                        else if (rewardCnt == 1)
                        {
                            goBtn[i].transform.localPosition = new Vector3(-75, -30, 0);
                        }
                        else if (rewardCnt == 2)
                        {
                            goBtn[i].transform.localPosition = new Vector3(300, -30, 0);
                        }
                        break;

                    // Four rewards form a two-by-two grid, and the top row fills first.
                    case 4:
                        goBtn[i].SetActive(true);
                        goBtn[i].transform.Find("Info").GetComponent<UILabel>().text = "" + rewardArry[i];
                        if (rewardCnt == 0)
                        {
                            goBtn[i].transform.localPosition = new Vector3(-314, 33, 0);
                        }
                        else if (rewardCnt == 1)
                        {
                            goBtn[i].transform.localPosition = new Vector3(211, 33, 0);
                        }
                        else if (rewardCnt == 2)
                        {
                            goBtn[i].transform.localPosition = new Vector3(-314, -70, 0);
                        }
                        else if (rewardCnt == 3)
                        {
                            goBtn[i].transform.localPosition = new Vector3(211, -70, 0);
                        }
                        break;

                    // With all five shown, each slot keeps the position it has in the prefab.
                    case 5:
                        goBtn[i].SetActive(true);
                        goBtn[i].transform.Find("Info").GetComponent<UILabel>().text = "" + rewardArry[i];
                        //아이템은 여려개하는 경우가 없기에 배치 없음
                        break;
                }
                rewardCnt++;
            }
        }
    }

    /// <summary>
    /// Activates Star1 up to Star starCnt in turn; a count of 0 activates none.
    /// </summary>
    void PlayClearStarAni(int starCnt)
    {
        for (int i = 1; i <= starCnt; i++)
        {
            gameResultPlate.transform.Find("Victory/Star" + i).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Stops the timer, hides the turn labels and opens the result panel. A win also shows rewards,
    /// stars and the level gauge. On a win, specific pairs of stage and scenario step strip the
    /// panel down to the lobby button through OnlyGoLobby; scenario steps 1 and 4 do the same on
    /// either result.
    /// </summary>
    public void GameResult(bool isWin, int clearStar)
    {
        Camera.main.animation.Play("ZoomResult");
        StopTimer();

        //턴표시
		turnLabel_our.gameObject.SetActive(false);
		turnLabel_enemy.gameObject.SetActive(false);

        gameResultPlate.SetActive(true);
        gameResultPlate.transform.Find("Bg").gameObject.SetActive(true);

        if (isWin)
        {
            gameResultPlate.transform.Find("Victory").gameObject.SetActive(true);
            gameResultPlate.transform.Find("Lose").gameObject.SetActive(false);

            SetRewardView();
            PlayClearStarAni(clearStar);
            string levelString = "Lv." + InstanceDataManager.userAccountData.lv;

            // Gauge math: account exp 1250 with baseExp 1000 and nextExp 500 shows 250/500 and a
            // half-filled slider. The +gain figure is measured against the exp captured in Awake.
            int baseExp = StaticDataManager.GetNeedExpInfo(InstanceDataManager.userAccountData.lv).baseExp;
            int nextExp = StaticDataManager.GetNeedExpInfo(InstanceDataManager.userAccountData.lv).nextExp;
            int currExp = InstanceDataManager.userAccountData.exp - baseExp;
            
            gameResultPlate.transform.Find("Victory/LevelLabel").GetComponent<UILabel>().text = levelString;
            gameResultPlate.transform.Find("Victory/LevelLabel/LvGauge/Label").GetComponent<UILabel>().text = currExp + "/" + nextExp;
            gameResultPlate.transform.Find ("Victory/LevelLabel/addExpLabel").GetComponent<UILabel>().text = "+" + (InstanceDataManager.userAccountData.exp - tempExp);
            gameResultPlate.transform.Find("Victory/LevelLabel/LvGauge").GetComponent<UISlider>().value = (float)currExp / (float)nextExp;

            // A level that differs from the one captured in Awake plays the level-up image tween.
            if (tempLv != InstanceDataManager.userAccountData.lv)
            {
                gameResultPlate.transform.Find("Victory/LevelUp_Img").GetComponent<TweenPosition>().PlayForward();
            }

            //시나리오의 문제로 경험치 정산하고는 다시 기지로 가야 할 때는 바로 기지로 간다. 클리어보상없음
            if (Singleton<EntryManager>.instance.GetStageID() == 1050 && InstanceDataManager.userAccountData.scenarioStep == 10)
            {
                OnlyGoLobby();
                return;
            }
            // OnBtn_Vic_Loby tests the same stage and step pairs to choose its scenario endings,
            // so the two lists need to change together.
            if (Singleton<EntryManager>.instance.GetStageID() == 2050 && InstanceDataManager.userAccountData.scenarioStep == 17)
            {
                OnlyGoLobby();
                return;
            }
            if (Singleton<EntryManager>.instance.GetStageID() == 3050 && InstanceDataManager.userAccountData.scenarioStep == 22)
            {
                OnlyGoLobby();
                return;
            }
            if (Singleton<EntryManager>.instance.GetStageID() == 4050 && InstanceDataManager.userAccountData.scenarioStep == 27)
            {
                OnlyGoLobby();
                return;
            }
            if (Singleton<EntryManager>.instance.GetStageID() == 5050 && InstanceDataManager.userAccountData.scenarioStep == 34)
            {
                OnlyGoLobby();
                return;
            }
        }
        else
        {
            gameResultPlate.transform.Find("Victory").gameObject.SetActive(false);
            gameResultPlate.transform.Find("Lose").gameObject.SetActive(true);
        }
        // Reached on a loss, or on a win that matched none of the pairs above.
        if (InstanceDataManager.userAccountData.scenarioStep == 1 || InstanceDataManager.userAccountData.scenarioStep == 4)
        {
            OnlyGoLobby();
            return;
        }

    }

    /// <summary>
    /// Hides Next and Retry on both panels and moves each lobby button to x 0, keeping its y, so
    /// the lobby button is the only way out.
    /// </summary>
    private void OnlyGoLobby()
    {
        btn_Vic_Next.gameObject.SetActive(false);
        btn_Vic_ReBattle.gameObject.SetActive(false);
        btn_Lose_Next.gameObject.SetActive(false);
        btn_Lose_ReBattle.gameObject.SetActive(false);

        Vector3 localPos1 = btn_Vic_Loby.transform.localPosition;
        btn_Vic_Loby.transform.localPosition = new Vector3(0, localPos1.y, 0);

        Vector3 localPos2 = btn_Lose_Loby.transform.localPosition;
        btn_Lose_Loby.transform.localPosition = new Vector3(0, localPos2.y, 0);
    }

    private void StopTimer()
    {
        CancelInvoke("PlayTimer");
    }

    /// <summary>
    /// Wires every non-skill button to its click handler and the shared press effect. The sound
    /// button starts grey when sound is off, and the speed button starts disabled until
    /// SetEnabelSpeedBtn(true) is called.
    /// </summary>
    private void SetUI_Button()
    {
        button_GoLobby = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_GoLobby", true).gameObject;
        UIEventListener.Get(button_GoLobby).onClick = OnButton_GoLobby;
        UIEventListener.Get(button_GoLobby).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        btn_Vic_Next = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Btn_Vic_Next", true).gameObject;
        UIEventListener.Get(btn_Vic_Next).onClick = OnBtn_Vic_Next;
        UIEventListener.Get(btn_Vic_Next).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        btn_Vic_ReBattle = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Btn_Vic_ReBattle", true).gameObject;
        UIEventListener.Get(btn_Vic_ReBattle).onClick = OnBtn_Vic_ReBattle;
        UIEventListener.Get(btn_Vic_ReBattle).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        btn_Vic_Loby = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Btn_Vic_Loby", true).gameObject;
        UIEventListener.Get(btn_Vic_Loby).onClick = OnBtn_Vic_Loby;
        UIEventListener.Get(btn_Vic_Loby).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        btn_Lose_Next = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Btn_Lose_Next", true).gameObject;
        UIEventListener.Get(btn_Lose_Next).onClick = OnBtn_Lose_Next;
        UIEventListener.Get(btn_Lose_Next).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        btn_Lose_ReBattle = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Btn_Lose_ReBattle", true).gameObject;
        UIEventListener.Get(btn_Lose_ReBattle).onClick = OnBtn_Lose_ReBattle;
        UIEventListener.Get(btn_Lose_ReBattle).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        btn_Lose_Loby = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Btn_Lose_Loby", true).gameObject;
        UIEventListener.Get(btn_Lose_Loby).onClick = OnBtn_Lose_Loby;
        UIEventListener.Get(btn_Lose_Loby).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        button_Sound = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Sound", true).gameObject;
        UIEventListener.Get(button_Sound).onClick = OnButton_Sound;
        UIEventListener.Get(button_Sound).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
        if (InstanceDataManager.soundOn == 0)
        {
            button_Sound.GetComponent<UISprite>().GrayScale(true);
        }

        button_SpeedUp = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_SpeedUp", true).gameObject;
        UIEventListener.Get(button_SpeedUp).onClick = OnButton_SpeedUp;
        UIEventListener.Get(button_SpeedUp).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        // This UsingEff child marks 1.5 speed; SetTimeScale turns it on and off.
        btn_SpeedUp_UsingEff = button_SpeedUp.transform.Find("UsingEff").gameObject;

		SetEnabelSpeedBtn( false );

    }

    /// <summary>
    /// 배틀화면 2배속 버튼 활성화
    /// </summary>
    /// <param name="_val">활성화 여부</param>
    
    public void SetEnabelSpeedBtn(bool _val )
    {
		// The collider gates clicks, and the grey sprite mirrors that state.
		button_SpeedUp.collider.enabled = _val;
		if(_val)
        {
			button_SpeedUp.GetComponent<UISprite>().GrayScale(false);
		}
        else
        {
			button_SpeedUp.GetComponent<UISprite>().GrayScale(true);
		}
    }


    ///<summary>
    ///배율 적용
    ///</summary>
    ///<param name="valSpeed">배틀 스피드</param>
    public void SetTimeScale(float valSpeed )
    {
        // Only 1 and 1.5 are accepted, both compared exactly; any other value changes neither the
        // time scale nor the effect.
        if(valSpeed == 1)
        {
			Time.timeScale = valSpeed;
			btn_SpeedUp_UsingEff.SetActive(false);
        }
        else if(valSpeed == 1.5f)
        {
            Time.timeScale = valSpeed;
			btn_SpeedUp_UsingEff.SetActive(true);
        }
    }

	/// <summary>
	/// Toggles between 1 and 1.5 and stores the choice per nickname under nick + "_speed2x": 2 for
	/// 1.5 and 1 for normal. While the give-up popup holds timeScale at 0, neither branch matches
	/// and the click does nothing.
	/// </summary>
	void OnButton_SpeedUp(GameObject btnObj)
    {
        if (Time.timeScale == 1f)
        {
			instance.SetTimeScale(1.5f);

            PlayerPrefs.SetInt(InstanceDataManager.userAccountData.nick + "_speed2x", 2);
		}
        else if(Time.timeScale == 1.5f)
        {
			instance.SetTimeScale(1f);

            PlayerPrefs.SetInt(InstanceDataManager.userAccountData.nick + "_speed2x", 1);
		}
    }
    private void OnButton_Sound(GameObject btnObj)
    {
        SoundManager.instance.SetSoundOnOff(btnObj);
    }

    private void OnBtn_Vic_Next(GameObject btnObj)
    {
        OnBtnNextStage();
    }

    private void OnBtn_Lose_Next(GameObject btnObj)
    {
        OnBtnNextStage();
    }

    /// <summary>
    /// Next from either panel reopens the campaign list and changes to the SelectMap scene.
    /// </summary>
    private void OnBtnNextStage()
    {
        SoundManager.instance.PlayEffSound("eff1");
        Singleton<EntryManager>.instance.SetCampaignListView(true);
        CrossCtl.instance.GoOtherScene("SelectMap");
    }

    private void OnBtn_Vic_ReBattle(GameObject btnObj)
    {
        ReBattlePlay();
    }

    private void OnBtn_Lose_ReBattle(GameObject btnObj)
    {
        ReBattlePlay();
    }

    /// <summary>
    /// Puts back the skill ids that GetSkillReady1 to 3 replaced with _NONE during this battle, so
    /// a retry starts with the same skills. It then blocks input and asks the server to start the
    /// same stage. Only the first three list entries can be restored.
    /// </summary>
    private void ReBattlePlay()
    {
        //재도전에서도 넣어 주어야 할 곳
        //로비에서 스킬을 없앤 것을 넣어줌
        for (int i = 0; i < Singleton<EntryManager>.instance.GetBattleSkillInfoList().Count; i++)
        {
            if (i == 0 && tempSkillID1 != SkillID._NONE)
            {
                Singleton<EntryManager>.instance.GetBattleSkillInfoList()[0].id = tempSkillID1;
            }
            else if (i == 1 && tempSkillID2 != SkillID._NONE)
            {
                Singleton<EntryManager>.instance.GetBattleSkillInfoList()[1].id = tempSkillID2;
            }
            else if (i == 2 && tempSkillID3 != SkillID._NONE)
            {
                Singleton<EntryManager>.instance.GetBattleSkillInfoList()[2].id = tempSkillID3;
            }
        }

        SoundManager.instance.PlayEffSound("eff1");
        // The block stops repeated presses while the reply is pending; after ten ticks it gives
        // way to the restart popup.
        SetUiInputBlock(true);//다시 못누르게 블럭
        CrossCtl.instance.SendToBattleStartReq_cc(Singleton<EntryManager>.instance.GetStageID());
        return;

    }

    /// <summary>
    /// Lobby after a win. Stage 1050 at step 10 hides the result panel, sends
    /// LIMIT_BREAK_REWARD_REQ and blocks input. Stages 2050, 3050, 4050 and 5050 at their steps
    /// fade into the matching cut-scene callback. Everything else goes to GoLobby.
    /// </summary>
    private void OnBtn_Vic_Loby(GameObject btnObj)
    {
        SoundManager.instance.PlayEffSound("eff1");

        if (Singleton<EntryManager>.instance.GetStageID() == 1050 && InstanceDataManager.userAccountData.scenarioStep == 10)
        {
            gameResultPlate.SetActive(false);

            JSONClass json = new JSONClass();
            json.Add("cmd", "LIMIT_BREAK_REWARD_REQ");
            CrossCtl.instance.sendMessageToServer(json.ToString());

            instance.SetUiInputBlock(true);
            return;
        }
        if (Singleton<EntryManager>.instance.GetStageID() == 2050 && InstanceDataManager.userAccountData.scenarioStep == 17)
        {
            // FadePanelCtrl receives the callback as a string, so this name must match a method
            // below exactly.
            FadePanelCtrl.instance.InitFadeIn(this, "battleEnd_FaidIn_2050", 1f);
            return;
        }
        if (Singleton<EntryManager>.instance.GetStageID() == 3050 && InstanceDataManager.userAccountData.scenarioStep == 22)
        {

            FadePanelCtrl.instance.InitFadeIn(this, "battleEnd_FaidIn_3050", 1f);
            return;
        }
        if (Singleton<EntryManager>.instance.GetStageID() == 4050 && InstanceDataManager.userAccountData.scenarioStep == 27)
        {

            FadePanelCtrl.instance.InitFadeIn(this, "battleEnd_FaidIn_4050", 1f);

            return;
        }
        if (Singleton<EntryManager>.instance.GetStageID() == 5050 && InstanceDataManager.userAccountData.scenarioStep == 34)
        {
            FadePanelCtrl.instance.InitFadeIn(this, "battleEnd_FaidIn_5050", 1f);
            return;
        }


        GoLobby();
    }
    /// <summary>
    /// Fade-in callback for 5050: it ends the fade registered under this same name, then loads the
    /// 5050 end cut-scene. The three methods below follow the same pattern for their stages.
    /// </summary>
    private void battleEnd_FaidIn_5050()
    {
        FadePanelCtrl.instance.FadeInEnd(this, "battleEnd_FaidIn_5050");
        CrossCtl.instance.GoOtherScene("Scenario_CutScene_5050_End");
    }
    private void battleEnd_FaidIn_4050()
    {
        FadePanelCtrl.instance.FadeInEnd(this, "battleEnd_FaidIn_4050");
        CrossCtl.instance.GoOtherScene("Scenario_CutScene_4050_End");
    }
    private void battleEnd_FaidIn_3050()
    {
        FadePanelCtrl.instance.FadeInEnd(this, "battleEnd_FaidIn_3050");
        CrossCtl.instance.GoOtherScene("Scenario_CutScene_3050_End");
    }
    private void battleEnd_FaidIn_2050()
    {
        FadePanelCtrl.instance.FadeInEnd(this, "battleEnd_FaidIn_2050");
        CrossCtl.instance.GoOtherScene("Scenario_CutScene_2050_End");
    }
    /// <summary>
    /// Lobby after a loss has no scenario branches.
    /// </summary>
    private void OnBtn_Lose_Loby(GameObject btnObj)
    {
        SoundManager.instance.PlayEffSound("eff1");
        GoLobby();
    }

    /// <summary>
    /// Give-up button. It is ignored at scenario steps 1 and 4; otherwise it pauses play by setting
    /// timeScale to 0, remembering the prior speed, and asks for confirmation.
    /// </summary>
    private void OnButton_GoLobby(GameObject btnObj)
    {
        if (InstanceDataManager.userAccountData.scenarioStep == 1 || InstanceDataManager.userAccountData.scenarioStep == 4)
        {
            return;
        }

        curTimeScale = Time.timeScale;
        Time.timeScale = 0;
        PopupBoxCtrl.instance.OpenPopupTwoButton(BattleGiveUp_Y, transform, StaticDataManager.GetTxtLocalizeInfo("BATTLE_GIVE_UP").txt, BattleGiveUp_N, true);
    }

    /// <summary>
    /// Cancel restores the speed saved when the popup opened.
    /// </summary>
    private void BattleGiveUp_N(GameObject btnObj)
    {
        Time.timeScale = curTimeScale;
        PopupBoxCtrl.instance.ClosePopup();
    }

    /// <summary>
    /// 전장 포기 적군 보상을 바께 만듬
    /// </summary>
    /// <param name="btnObj"></param>
    private void BattleGiveUp_Y(GameObject btnObj)
    {

        // Confirming sends STAGE_REWARD_REQ, restores timeScale to 1 because the popup left it at
        // 0, and goes straight to Deploy without a fade.
        PopupBoxCtrl.instance.ClosePopup();
        JSONClass json = new JSONClass();
        json.Add("cmd", "STAGE_REWARD_REQ");
        CrossCtl.instance.sendMessageToServer(json.ToString());
        SoundManager.instance.PlayEffSound("eff1");
        Time.timeScale = 1;
        CrossCtl.instance.GoOtherScene("Deploy");
    }

    /// <summary>
    /// Slides in the first-attack label for the side that opens and chains FirstAttackAniEnd to the
    /// end of the tween. The side is stored for BattleStartAniEnd.
    /// </summary>
    public void FirstAttackAni(ATTACK_SIDE _firstAttackSide, bool _firstLineAttackEnable)
    {
        firstLineAlive = true;
        firstAttackSide = _firstAttackSide;

        TweenPosition tween;
        if (firstAttackSide == ATTACK_SIDE._OUR)
        {
            tween = transform.Find("BattleFirstLabel_our").GetComponent<TweenPosition>();
        }
        else
        {
            tween = transform.Find("BattleFirstLabel_enemy").GetComponent<TweenPosition>();
        }
        tween.AddOnFinished(new EventDelegate(this, "FirstAttackAniEnd"));
        tween.PlayForward();
    }

    /// <summary>
    /// Plays the battle-start label and, when firstLineAlive is set, brings in the opening side's
    /// turn label 1.5 seconds of scaled time later.
    /// </summary>
    private void FirstAttackAniEnd()
    {
        TweenPosition tween = transform.Find("BattleStartLabel").GetComponent<TweenPosition>();
        tween.PlayForward();

        if (firstLineAlive)
        {
            Invoke("BattleStartAniEnd", 1.5f);
        }
    }

    /// <summary>
    /// Hides the ordering label that ActiveSkillReadyLabel shows when a skill button is pressed.
    /// </summary>
    public void ActiveSkillReadyLabelOff()
    {
        transform.Find("SkillReadyLabel").gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the localized skill name followed by the ORDERING text and an ellipsis, and resets the
    /// tween to its start so each press replays it.
    /// </summary>
    private void ActiveSkillReadyLabel(int btnindex)
    {
        Transform skillReadyLabel = transform.Find("SkillReadyLabel");
        skillReadyLabel.gameObject.SetActive(true);

        string skillName = StaticDataManager.GetTxtLocalizeInfo(Singleton<EntryManager>.instance.GetBattleSkillInfoList()[btnindex].name).txt;
        skillReadyLabel.GetComponent<UILabel>().text = skillName + " " + StaticDataManager.GetTxtLocalizeInfo("ORDERING").txt + "...";

        TweenPosition tween = skillReadyLabel.GetComponent<TweenPosition>();
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    /// <summary>
    /// Names the skill that fires and replays its tween. btnindex indexes the battle skill list in
    /// the same way as the buttons.
    /// </summary>
    public void ActiveSkillStartLabel(int btnindex)
    {
        Transform skillStartLabel = transform.Find("SkillStartLabel");
        skillStartLabel.GetComponent<UILabel>().text = StaticDataManager.GetTxtLocalizeInfo(Singleton<EntryManager>.instance.GetBattleSkillInfoList()[btnindex].name).txt;

        TweenPosition tween = skillStartLabel.GetComponent<TweenPosition>();
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    /// <summary>
    /// Brings in the turn label of the side stored by FirstAttackAni.
    /// </summary>
    private void BattleStartAniEnd()
    {
        TweenPosition tween;
        if (firstAttackSide == ATTACK_SIDE._OUR)
        {
            tween = turnLabel_our.GetComponent<TweenPosition>();
        }
        else
        {
            tween = turnLabel_enemy.GetComponent<TweenPosition>();
        }
        tween.PlayForward();
    }

    /// <summary>
    /// TurnEndAni plays a side's turn label tween backward and TurnStartAni plays it forward, so
    /// the two pair up for each side.
    /// </summary>
    public void TurnEndAni(ATTACK_SIDE attackSide)
    {
        TweenPosition tween;
        if (attackSide == ATTACK_SIDE._OUR)
        {
            tween = turnLabel_our.GetComponent<TweenPosition>();
        }
        else
        {
            tween = turnLabel_enemy.GetComponent<TweenPosition>();
        }
        tween.PlayReverse();
    }

    public void TurnStartAni(ATTACK_SIDE attackSide)
    {
        TweenPosition tween;
        if (attackSide == ATTACK_SIDE._OUR)
        {
            tween = turnLabel_our.GetComponent<TweenPosition>();
        }
        else
        {
            tween = turnLabel_enemy.GetComponent<TweenPosition>();
        }
        tween.PlayForward();
    }

    /// <summary>
    /// Creates one gauge from the HpGauge prefab in Resources and parents it to this panel with
    /// scale reset to 1 and a full value. It stores the gauge by slot index on its side's array;
    /// enemy gauges use the hp_gage_2 foreground sprite.
    /// </summary>
    public void SetHpGauge(int index, ATTACK_SIDE _side, int star, int lv, TANK_TYPE _type)
    {
        GameObject hpGauge = Instantiate(Resources.Load(GameDefine.UIPrefabPath + "HpGauge")) as GameObject;
        hpGauge.transform.parent = transform;
        hpGauge.transform.localScale = new Vector3(1, 1, 1);
        hpGauge.GetComponent<UISlider>().value = 1;

        if (_side == ATTACK_SIDE._OUR)
        {
            hpGaugeArray[index] = hpGauge;
        }
        else
        {
            hpGauge.transform.Find("Background/Foreground").GetComponent<UISprite>().spriteName = "hp_gage_2";
            hpGaugeArray_enemy[index] = hpGauge;
        }

        hpGauge.GetComponent<HpGauge>().SetStarAndLv(star, lv, _type);
    }

    /// <summary>
    /// Moves a gauge above a unit. Camera.main projects the unit's world point to the screen, the
    /// UI camera maps it back into its own space, and the result is raised 0.14 units with z set to
    /// 0.
    /// </summary>
    public void SetHpGaugePosition(Vector3 targetPos, int index, ATTACK_SIDE _side)
    {
        Vector3 screenPos = GetScreenPosition(targetPos);
        if (_side == ATTACK_SIDE._OUR)
        {
            hpGaugeArray[index].transform.position = new Vector3(screenPos.x, screenPos.y + 0.14f, 0);
        }
        else
        {
            hpGaugeArray_enemy[index].transform.position = new Vector3(screenPos.x, screenPos.y + 0.14f, 0);
        }
    }

    /// <summary>
    /// _OUR updates the enemy gauge and any other side updates ours, the same mapping SetStateLabel
    /// uses. Enemy gauges show whenever rate is above 0. Our gauges show only strictly between 0
    /// and 1, so an unhurt unit (rate 1) and a dead one (rate 0) have none. Example: rate 0.4 shows
    /// either kind at 40%.
    /// </summary>
    public void SetHpGaugeData(float rate, int index, ATTACK_SIDE _side)
    {
        if (_side == ATTACK_SIDE._OUR)
        {
            hpGaugeArray_enemy[index].GetComponent<UISlider>().value = rate;
            if (rate > 0)
            {
                hpGaugeArray_enemy[index].SetActive(true);
            }
            else
            {
                hpGaugeArray_enemy[index].SetActive(false);
            }
        }
        else
        {
            hpGaugeArray[index].GetComponent<UISlider>().value = rate;

            if (rate >= 1)
            {
                hpGaugeArray[index].SetActive(false);
            }
            else if (rate > 0)
            {
                hpGaugeArray[index].SetActive(true);
            }
            else
            {
                hpGaugeArray[index].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Maps a point seen by Camera.main to the matching point in the UI camera's world space, used
    /// to place NGUI widgets over 3D units.
    /// </summary>
    private Vector3 GetScreenPosition(Vector3 targetPos)
    {
        Vector3 mapScreenPos = Camera.main.WorldToScreenPoint(targetPos);//객체의 월드 좌표
        return UICamera.mainCamera.ScreenToWorldPoint(mapScreenPos);//객체의 월드 좌표를 스크린 좌표로 변경
    }

    /// <summary>
    /// Starts the first inactive label in the pool at the gauge's local position, using the same
    /// side mapping as SetHpGaugeData. When every pooled label is active, no label is shown for
    /// this hit.
    /// </summary>
    public void SetStateLabel(int tankPos, int damage, ATTACK_SIDE _side, Vector4 _col)
    {
        for (var i = 0; i < stateLabelArry.Count; i++)
        {
            if (stateLabelArry[i].gameObject.activeSelf == false)
            {
                Vector3 gpPos = new Vector3(0, 0, 0);
                if (_side == ATTACK_SIDE._OUR)
                {
                    gpPos = hpGaugeArray_enemy[tankPos].transform.localPosition;
                }
                else
                {
                    gpPos = hpGaugeArray[tankPos].transform.localPosition;
                }


                stateLabelArry[i].GetComponent<StateLabel>().LabelAniStart(gpPos, damage, _col);
                break;
            }
        }
    }

    /// <summary>
    /// Turns a server error string into localized popup text. The four known messages map to
    /// NOT_ENOUGH texts, and any other message sets no text. The popup has no callback.
    /// </summary>
    public void BattleStartRplError(string msg)
    {
        string strInfo = string.Empty;

        if (msg == "not has tank")
        {
            strInfo = StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_7").txt;
        }
        else if (msg == "level notenough")
        {
            strInfo = StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_8").txt;
        }
        else if (msg == "fuel notenough")
        {
            strInfo = StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_5").txt;
        }
        else if (msg == "skill gold notenough")
        {
            strInfo = StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_6").txt;
        }
       

        PopupBoxCtrl.instance.OpenPopup(transform, strInfo, null);
    }

    /// <summary>
    /// Lets outside code open a one-button popup parented to this panel.
    /// </summary>
    public void OpenPopupBridge(string strInfo)
    {
        PopupBoxCtrl.instance.OpenPopup(transform, strInfo, null);
    }

    /// <summary>
    /// Fade-in callback started by ScenarioPlay. It ends the fade, fades back out, switches the
    /// camera to CutScene_05 and opens the first scenario line five scaled seconds later.
    /// </summary>
    void battleEnd_FaidIn_1050()
    {
        FadePanelCtrl.instance.FadeInEnd(this, "battleEnd_FaidIn_1050");
        FadePanelCtrl.instance.InitFadeOut(this, 1f);
        Camera.main.animation.Stop();
        Camera.main.animation.Play("CutScene_05");

        Invoke("Scene1050_end_cam1", 5f);
    }

    /// <summary>
    /// Parents the message box to this panel and shows scenarioMsg[msgStep] with talk unit 0. Awake
    /// zeroes msgStep only for stage 1050 at step 10, the same case that fills scenarioMsg.
    /// </summary>
    private void Scene1050_end_cam1()
    {
        ScenarioMsgBoxCtrl.instance.SetTransformParent(transform);
        ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(0);
        ScenarioMsgBoxCtrl.instance.SetMsgBoxInfo(Scenario_next, scenarioMsg[msgStep], 0.5f);

        ScenarioMsgBoxCtrl.instance.MsgBoxStartAni(0f);
    }

    public void ScenarioPlay()
    {
        FadePanelCtrl.instance.InitFadeIn(this, "battleEnd_FaidIn_1050", 1f);
    }

    /// <summary>
    /// Advances the message box one line per click, and the click stops as soon as FullMsgRightNow
    /// returns true. Past the last line, stage 1050 plays CutScene_05-1 and calls GoLobby after 5
    /// seconds, and the box closes. With eight lines, the click on line index 7 makes msgStep 8 and
    /// ends the sequence.
    /// </summary>
    public void Scenario_next(GameObject btnObj)
    {
        SoundManager.instance.PlayEffSound("eff1");
        if (ScenarioMsgBoxCtrl.instance.FullMsgRightNow())
        {
            return;
        }

        msgStep++;
        if (msgStep >= scenarioMsg.Count)
        {
            switch (Singleton<EntryManager>.instance.GetStageID())
            {
                case 1050:
                    Camera.main.animation.Play("CutScene_05-1");
                    Invoke("GoLobby", 5f);
                    break;
                default:
                    break;
            }
            ScenarioMsgBoxCtrl.instance.MsgBoxEndAni(0f);
            return;
        }
        switch (Singleton<EntryManager>.instance.GetStageID())
        {
            case 1050:
                SetMsgTankImg_1050(msgStep);
                break;
            default:
                break;
        }

        ScenarioMsgBoxCtrl.instance.SetMsgBoxInfo(Scenario_next, scenarioMsg[msgStep], 0.2f);
    }

    private void SetMsgTankImg_1050(int msgNum)
    {
        switch (msgNum)
        {
            case 1:
                ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(2);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets timeScale back to 1 and starts a fade-in; FadeInAniEnd, called back by name, ends that
    /// fade and loads Deploy. Scenario_next reaches this method through Invoke by name.
    /// </summary>
    private void GoLobby()
    {
        Time.timeScale = 1;
        
        FadePanelCtrl.instance.InitFadeIn(this, "FadeInAniEnd", 1f);
    }
    void FadeInAniEnd()
    {
        FadePanelCtrl.instance.FadeInEnd(this, "FadeInAniEnd");
        CrossCtl.instance.GoOtherScene("Deploy");
    }

    /// <summary>
    /// Returns true once per press of skill button 0. The flag clears, the slot's id is kept in
    /// tempSkillID1, and _NONE replaces it in the shared list, which stops SetOtherSkillBtnEnable
    /// from re-enabling that button. Later calls return false until the button is pressed again.
    /// ReBattlePlay writes the kept id back.
    /// </summary>
    public bool GetSkillReady1()
    {
        bool returnVal = skillReady1;
        if (skillReady1 == true)
        {
            skillReady1 = false;
            tempSkillID1 = Singleton<EntryManager>.instance.GetBattleSkillInfoList()[0].id;
            Singleton<EntryManager>.instance.GetBattleSkillInfoList()[0].id = SkillID._NONE;
        }
        return returnVal;
    }

    /// <summary>
    /// Works like GetSkillReady1, for button 1 and tempSkillID2.
    /// </summary>
    public bool GetSkillReady2()
    {
        bool returnVal = skillReady2;
        if (skillReady2 == true)
        {
            skillReady2 = false;
            tempSkillID2 = Singleton<EntryManager>.instance.GetBattleSkillInfoList()[1].id;
            Singleton<EntryManager>.instance.GetBattleSkillInfoList()[1].id = SkillID._NONE;
        }
        return returnVal;
    }

    /// <summary>
    /// Works like GetSkillReady1, for button 2 and tempSkillID3.
    /// </summary>
    public bool GetSkillReady3()
    {
        bool returnVal = skillReady3;
        if (skillReady3 == true)
        {
            skillReady3 = false;
            tempSkillID3 = Singleton<EntryManager>.instance.GetBattleSkillInfoList()[2].id;
            Singleton<EntryManager>.instance.GetBattleSkillInfoList()[2].id = SkillID._NONE;
        }
        return returnVal;
    }

    /// <summary>
    /// 스킬 발동은 한번에 한개 나머지 버튼은 비활성화
    /// </summary>
    public void SetOtherSkillBtnEnable(bool isOn, int btnIndex = -1)
    {
        // Switches the collider and UsingEff of each active skill button. It skips slots whose id
        // is _NONE, passive slots and btnIndex. The default of -1 skips no index, so
        // SetOtherSkillBtnEnable(true) re-enables every usable button, while slots already fired
        // stay off because their id is _NONE.
        for (int i = 0; i < Singleton<EntryManager>.instance.GetBattleSkillInfoList().Count; i++)
        {
            if (Singleton<EntryManager>.instance.GetBattleSkillInfoList()[i].id == SkillID._NONE)
            { continue; }
            else if (Singleton<EntryManager>.instance.GetBattleSkillInfoList()[i].p_a_type == 0)
            { continue; }
            else if (btnIndex == i)
            {
                continue;
            }

            skillPos[i].collider.enabled = isOn;

            if (isOn == true)
            {
                skillPos[i].transform.Find("UsingEff").gameObject.SetActive(true);
            }
            else
            {
                skillPos[i].transform.Find("UsingEff").gameObject.SetActive(false);
            }
        }
    }

}
