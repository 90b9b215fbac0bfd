/*
 * Drives the campaign and stage selection screen: a world map of ten campaign buttons, and a stage
 * list panel that is rebuilt for the chosen campaign and difficulty. Picking a campaign records it
 * in EntryManager, updates the labels and sends a stage clear list request, then covers the screen
 * with a blocking panel and a ten second timeout. GoStageListPanel takes the three slash-separated
 * clear strings, fills the per-level lists in InstanceDataManager and builds 50 stage slots.
 * Clicking an open slot stores the stage in EntryManager and opens the battle ready panel. A
 * tutorial prefab chain advances through steps 7, 8 and 9 along this path.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class UI_SelectMap : MonoBehaviour
{
    private GameObject				button_Back; 
    private GameObject              button_Ads;
    private GameObject				button_PVP; 
    private GameObject              button_GoWorldMap;

    /// <summary>
    /// Covers the screen while a stage clear list request is pending; SetActiveBlockingPanel shows
    /// or hides it together with its timeout timer.
    /// </summary>
    private GameObject blockingPanel;
    private GameObject battle_readyPanel;

	private GameObject btn_Normal;
	private GameObject btn_Hard;
	private GameObject btn_Hell;

    private UIGrid grid;
    private GameObject resStageListSlot;

    private Transform worldmapBg;
    private Transform campaignBg;
    private Transform mapInformation;
    /// <summary>
    /// Shown while the world map is visible and hidden on the stage list panel, the reverse of
    /// mapInformation; its label gets the campaign name followed by the campaign description.
    /// </summary>
    private Transform mi;

    private UILabel campaignInfoLabel;       
	private UILabel miLabel;       
    private UILabel campaign_nameLabel;

    /// <summary>
    /// Filled by SetUI_Button in the same order as its name and handler arrays, so index i is
    /// campaign number i+1.
    /// </summary>
    private List<GameObject> btn_CampaignList = new List<GameObject>(); 

    /// <summary>
    /// Seconds counted by BlockingPanelTimer since the blocking panel was last shown; reset to 0
    /// whenever the panel is shown or hidden.
    /// </summary>
    private int blockingPanelTimeOut = 0;


    void Awake() 
    {	
		// Runs first, so the buttons and their click handlers exist before the panels below are
		// looked up and hidden.
		SetUI_Button();                

        blockingPanel = transform.Find("BlockingPanel").gameObject;

        worldmapBg = transform.Find("WorldmapBg");
        campaignBg = transform.Find("CampaignBg");
        mapInformation = transform.Find("Map_infomation");
        mi = transform.Find("mi");
        battle_readyPanel = transform.Find("UI_BattleReady").gameObject;
        // The battle ready panel and the stage list side start hidden, so the screen opens on the
        // world map.
        battle_readyPanel.SetActive(false);
        campaignBg.gameObject.SetActive(false);
        mapInformation.gameObject.SetActive(false);


        campaignInfoLabel = transform.Find("Map_infomation/Label").GetComponent<UILabel>();
        miLabel = transform.Find("mi/Label").GetComponent<UILabel>();
        campaign_nameLabel = transform.Find("CampaignBg/UI_campaign/Campaign_name/Label").GetComponent<UILabel>();

        grid = campaignBg.transform.FindChild("UI_campaign/StageBg/Scroll View/Grid").GetComponent<UIGrid>();
        // Prefab that ResetStageList clones once per stage slot.
        resStageListSlot = Resources.Load(GameDefine.UIPrefabPath + "StageListBtn") as GameObject;

        // google admob open
        CrossCtl.instance.banner_open("YOUR_ADMOB_BANNER_UNIT_ID");
    }

    // Use this for initialization
    void Start () 
    {
        // Tutorial step 6 in scenario step 1 advances here to step 7 by spawning its overlay under
        // this screen. OnArras then expects an object named "Tutorial1_Step7(Clone)", the name
        // Instantiate gives the copy.
        if(InstanceDataManager.userAccountData.scenarioStep == 1 
            && InstanceDataManager.tutorial_Step == 6)
        {
            GameObject tutorial1_step7 = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial1_Step7")) as GameObject;
            tutorial1_step7.transform.parent = transform;
            tutorial1_step7.transform.localPosition = new Vector3(0,0,0);
            tutorial1_step7.transform.localScale = new Vector3(1f, 1f, 1f);

            InstanceDataManager.tutorial_Step = 7;
        }

        // When EntryManager asks for the campaign list view, the screen reopens the last stored
        // campaign by calling its handler with a null button, which also sends a fresh clear list
        // request. The flag is cleared first so the next visit opens on the world map.
        if(Singleton<EntryManager>.instance.GetCampaignListView() == true)
		{
            SoundManager.instance.PlayBgmSound("bgm1");
            Singleton<EntryManager>.instance.InitBattleMember_OnlyEnemy();
            Singleton<EntryManager>.instance.SetCampaignListView(false);

            switch(Singleton<EntryManager>.instance.GetCampaignID())
            {
                case CAMPAIGN_ID._ARRAS:
                    OnArras(null);
                    break;

                case CAMPAIGN_ID._RASPUTITSA:
                    OnRasputitsa(null);
                    break;

                case CAMPAIGN_ID._LENINGRAD:
                    OnLeningrad(null);
                    break;

                case CAMPAIGN_ID._STALINGRAD:
                    OnStalingrad(null);
                    break;

                case CAMPAIGN_ID._ELAGHEILA:
                    OnElAgheila(null);
                    break;

                case CAMPAIGN_ID._ELALAMEIN:
                    OnElAlamein(null);
                    break;

                case CAMPAIGN_ID._KHARKOV:
                    OnKharkov(null);
                    break;

                case CAMPAIGN_ID._KURSK:
                    OnKursk(null);
                    break;

                case CAMPAIGN_ID._HURTGEN:
                    OnHurtgen(null);
                    break;

                case CAMPAIGN_ID._ARDENNES:
                    OnArdennes(null);
                    break;

			}
        }
	}

	/// <summary>
	/// Each control is found as a child with a BoxCollider by name and gets a click handler plus
	/// the shared press effect. InitBtnGameLevel can only run after all three difficulty buttons
	/// are assigned.
	/// </summary>
	private void SetUI_Button()
	{
        button_Back = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Back",true).gameObject;
		UIEventListener.Get(button_Back).onClick = OnButton_Back;
		UIEventListener.Get(button_Back).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        button_Ads = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Ads",true).gameObject;
        UIEventListener.Get(button_Ads).onClick = OnButton_Ads;
        UIEventListener.Get(button_Ads).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        button_PVP = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_PVP",true).gameObject;
		UIEventListener.Get(button_PVP).onClick = OnButton_PVP;
		UIEventListener.Get(button_PVP).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        button_GoWorldMap = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_GoWorldMap",true).gameObject;
        UIEventListener.Get(button_GoWorldMap).onClick = OnButton_GoWorldMap;
        UIEventListener.Get(button_GoWorldMap).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		btn_Normal = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Btn_Normal",true).gameObject;
		UIEventListener.Get(btn_Normal).onClick = OnBtn_Normal;
		UIEventListener.Get(btn_Normal).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
		
		btn_Hard = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Btn_Hard",true).gameObject;
		UIEventListener.Get(btn_Hard).onClick = OnBtn_Hard;
		UIEventListener.Get(btn_Hard).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
		
		btn_Hell = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Btn_Hell",true).gameObject;
		UIEventListener.Get(btn_Hell).onClick = OnBtn_Hell;
		UIEventListener.Get(btn_Hell).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
		
		InitBtnGameLevel();

        
        // 캠페인 선택버튼 리스트 
        string[] btnName = {"Arras", "Rasputitsa", "Leningrad", "Stalingrad", "ElAgheila", "ElAlamein", "Kharkov", "Kursk", "Hurtgen", "Ardennes"};
        // Must stay parallel to btnName: entry i handles the button named btnName[i], and both
        // orders match CAMPAIGN_ID so that i+1 is the campaign number.
        UIEventListener.VoidDelegate[] btnEvent = {OnArras, OnRasputitsa, OnLeningrad, OnStalingrad, OnElAgheila, OnElAlamein, OnKharkov, OnKursk, OnHurtgen, OnArdennes};
        for(int i=0;i<btnName.Length;i++)
        {
            btn_CampaignList.Add(UIHelper.GetComponentInChildren<BoxCollider>(gameObject, btnName[i],true).gameObject);
            UIEventListener.Get(btn_CampaignList[i]).onClick = btnEvent[i];
            UIEventListener.Get(btn_CampaignList[i]).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

            // A campaign gets the open mark when its number is at most the last opened campaign
            // and below GameDefine.MaxOpenCampaign. For example, with lastOpenCampaignID 3, the
            // buttons at i = 0, 1 and 2 are marked, each one only if it is also below that limit.
            if((i+1) <= (int)InstanceDataManager.userAccountData.lastOpenCampaignID && (i+1) < (int)GameDefine.MaxOpenCampaign )
            {
                btn_CampaignList[i].transform.Find("MarkImg").GetComponent<UISprite>().spriteName = "Open_WM";
            }
		}
	}

	/// <summary>
	/// Resets all three difficulty buttons to white, then tints only the current level's button. If
	/// the stored level is none of the three, all stay white.
	/// </summary>
	private void InitBtnGameLevel()
	{
		btn_Normal.GetComponent<UISprite>().color = new Vector4(1f, 1f, 1f ,1f);
		btn_Hard.GetComponent<UISprite>().color = new Vector4(1f, 1f, 1f ,1f);
		btn_Hell.GetComponent<UISprite>().color = new Vector4(1f, 1f, 1f ,1f);
		
		STAGE_LEVEL curLv = Singleton<EntryManager>.instance.GetStageLevelID();
		
		if(curLv == STAGE_LEVEL._NORMAL)
		{
			btn_Normal.GetComponent<UISprite>().color = new Vector4(1f, 0.76f, 0f ,1f);
		}
		else if(curLv == STAGE_LEVEL._HARD)
		{
			btn_Hard.GetComponent<UISprite>().color = new Vector4(0f, 0.51f, 1f ,1f);
		}
		else if(curLv == STAGE_LEVEL._HELL)
		{
			btn_Hell.GetComponent<UISprite>().color = new Vector4(1f, 0f, 0f ,1f);
		}
	}

	/// <summary>
	/// The stored level is changed before ResetStageList runs, because ResetStageList reads it
	/// again to pick the lock rule and the slot state.
	/// </summary>
	private void OnBtn_Normal(GameObject btnObj)
	{
		Singleton<EntryManager>.instance.SetStageLevelID(STAGE_LEVEL._NORMAL);
		InitBtnGameLevel();
		ResetStageList(InstanceDataManager.stageClearList_Normal);
	}

	private void OnBtn_Hard(GameObject btnObj)
	{
		Singleton<EntryManager>.instance.SetStageLevelID(STAGE_LEVEL._HARD);
		InitBtnGameLevel();
		ResetStageList(InstanceDataManager.stageClearList_Hard);
	}

	private void OnBtn_Hell(GameObject btnObj)
	{
		Singleton<EntryManager>.instance.SetStageLevelID(STAGE_LEVEL._HELL);
		InitBtnGameLevel();
		ResetStageList(InstanceDataManager.stageClearList_Hell);
	}

    private void OnArras(GameObject btnObj)
    {        
        // Tutorial step 7 advances to step 8. The stage scroll view is frozen, the step 7 overlay
        // is hidden and the step 8 overlay is spawned in its place.
        if(InstanceDataManager.userAccountData.scenarioStep == 1 
            && InstanceDataManager.tutorial_Step == 7)
        {
            campaignBg.Find("UI_campaign/StageBg/Scroll View").GetComponent<UIScrollView>().enabled = false;
            transform.Find("Tutorial1_Step7(Clone)").gameObject.SetActive(false);

            GameObject tutorial1_step8 = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial1_Step8")) as GameObject;
            tutorial1_step8.transform.parent = transform;
            tutorial1_step8.transform.localPosition = new Vector3(0,0,0);
            tutorial1_step8.transform.localScale = new Vector3(1f, 1f, 1f);

            InstanceDataManager.tutorial_Step = 8;

        }

        string campaignInfo = StaticDataManager.GetTxtLocalizeInfo("ARRAS_INFO").txt;
        // BATTLE_FIELD_CODE is a format string that receives the campaign's number and its
        // localized name. The number passed matches the campaign's position in the button list,
        // here 1; each sibling handler passes its own, from 2 up to 10.
        string campainCodeName = string.Format(StaticDataManager.GetTxtLocalizeInfo("BATTLE_FIELD_CODE").txt, 1, StaticDataManager.GetTxtLocalizeInfo("ARRAS").txt);
        CampaignSelected(CAMPAIGN_ID._ARRAS, campaignInfo, campainCodeName, StaticDataManager.GetTxtLocalizeInfo("ARRAS").txt);
    }
    
    private void OnRasputitsa(GameObject btnObj)
    {        
        string campaignInfo = StaticDataManager.GetTxtLocalizeInfo("RASPUTITSA_INFO").txt;
        string campainCodeName = string.Format(StaticDataManager.GetTxtLocalizeInfo("BATTLE_FIELD_CODE").txt, 2, StaticDataManager.GetTxtLocalizeInfo("RASPUTITSA").txt);
        CampaignSelected(CAMPAIGN_ID._RASPUTITSA, campaignInfo, campainCodeName, StaticDataManager.GetTxtLocalizeInfo("RASPUTITSA").txt);
    }

    private void OnLeningrad(GameObject btnObj)
    {        
        string campaignInfo = StaticDataManager.GetTxtLocalizeInfo("LENINGRAD_INFO").txt;
        string campainCodeName = string.Format(StaticDataManager.GetTxtLocalizeInfo("BATTLE_FIELD_CODE").txt, 3, StaticDataManager.GetTxtLocalizeInfo("LENINGRAD").txt);
        CampaignSelected(CAMPAIGN_ID._LENINGRAD, campaignInfo, campainCodeName, StaticDataManager.GetTxtLocalizeInfo("LENINGRAD").txt);
    }

    private void OnStalingrad(GameObject btnObj)
    {       
        string campaignInfo = StaticDataManager.GetTxtLocalizeInfo("STALINGRAD_INFO").txt;
        string campainCodeName = string.Format(StaticDataManager.GetTxtLocalizeInfo("BATTLE_FIELD_CODE").txt, 4, StaticDataManager.GetTxtLocalizeInfo("STALINGRAD").txt);
        CampaignSelected(CAMPAIGN_ID._STALINGRAD, campaignInfo, campainCodeName, StaticDataManager.GetTxtLocalizeInfo("STALINGRAD").txt);
    }

    private void OnElAgheila(GameObject btnObj)
    {        
        string campaignInfo = StaticDataManager.GetTxtLocalizeInfo("ELAGHEILA_INFO").txt;
        string campainCodeName =  string.Format(StaticDataManager.GetTxtLocalizeInfo("BATTLE_FIELD_CODE").txt, 5, StaticDataManager.GetTxtLocalizeInfo("ELAGHEILA").txt);
        CampaignSelected(CAMPAIGN_ID._ELAGHEILA, campaignInfo, campainCodeName, StaticDataManager.GetTxtLocalizeInfo("ELAGHEILA").txt);
    }

    private void OnElAlamein(GameObject btnObj)
    {        
        string campaignInfo = StaticDataManager.GetTxtLocalizeInfo("ELALAMEIN_INFO").txt;
        string campainCodeName = string.Format(StaticDataManager.GetTxtLocalizeInfo("BATTLE_FIELD_CODE").txt, 6, StaticDataManager.GetTxtLocalizeInfo("ELALAMEIN").txt);
        CampaignSelected(CAMPAIGN_ID._ELALAMEIN, campaignInfo, campainCodeName, StaticDataManager.GetTxtLocalizeInfo("ELALAMEIN").txt);
    }

    private void OnKharkov(GameObject btnObj)
    {        
        string campaignInfo = StaticDataManager.GetTxtLocalizeInfo("KHARKOV_INFO").txt;
        string campainCodeName = string.Format(StaticDataManager.GetTxtLocalizeInfo("BATTLE_FIELD_CODE").txt, 7, StaticDataManager.GetTxtLocalizeInfo("KHARKOV").txt);
        CampaignSelected(CAMPAIGN_ID._KHARKOV, campaignInfo, campainCodeName, StaticDataManager.GetTxtLocalizeInfo("KHARKOV").txt);
    }

    private void OnKursk(GameObject btnObj)
    {        
        string campaignInfo = StaticDataManager.GetTxtLocalizeInfo("KURSK_INFO").txt;
        string campainCodeName = string.Format(StaticDataManager.GetTxtLocalizeInfo("BATTLE_FIELD_CODE").txt, 8, StaticDataManager.GetTxtLocalizeInfo("KURSK").txt);
        CampaignSelected(CAMPAIGN_ID._KURSK, campaignInfo, campainCodeName, StaticDataManager.GetTxtLocalizeInfo("KURSK").txt);
    }

    private void OnHurtgen(GameObject btnObj)
    {        
        string campaignInfo = StaticDataManager.GetTxtLocalizeInfo("HURTGEN_INFO").txt;
        string campainCodeName = string.Format(StaticDataManager.GetTxtLocalizeInfo("BATTLE_FIELD_CODE").txt, 9, StaticDataManager.GetTxtLocalizeInfo("HURTGEN").txt);
        CampaignSelected(CAMPAIGN_ID._HURTGEN, campaignInfo, campainCodeName, StaticDataManager.GetTxtLocalizeInfo("HURTGEN").txt);
    }

    private void OnArdennes(GameObject btnObj)
    {        
        string campaignInfo = StaticDataManager.GetTxtLocalizeInfo("ARDENNES_INFO").txt;
        string campainCodeName = string.Format(StaticDataManager.GetTxtLocalizeInfo("BATTLE_FIELD_CODE").txt, 10, StaticDataManager.GetTxtLocalizeInfo("ARDENNES").txt);
        CampaignSelected(CAMPAIGN_ID._ARDENNES, campaignInfo, campainCodeName, StaticDataManager.GetTxtLocalizeInfo("ARDENNES").txt);
    }

    /// <summary>
    /// Shared by all ten campaign handlers. It updates the texts, stores the campaign and, for
    /// campaigns below GameDefine.MaxOpenCampaign, asks the server for that campaign's clear list.
    /// </summary>
    private void CampaignSelected(CAMPAIGN_ID campaignID, string campaignInfo, string campainCodeName, string campaignName)
    {
        // 다른 캠페인 ID가 들어온 경우 .. (전에 선택한 캠페인과 다른 캠페인을 선택해서 들어온 경우 초기화 - 스테이지 레벨)
        if(Singleton<EntryManager>.instance.GetCampaignID() != campaignID)
        {
            // Init runs only when the campaign changes, so reselecting the same campaign keeps the
            // current difficulty. The buttons are re-tinted to match whatever level Init leaves
            // stored.
            Singleton<EntryManager>.instance.Init();
			InitBtnGameLevel();
		}

        campaignInfoLabel.text = campaignInfo;
        miLabel.text = campaignName + "\n\n" + campaignInfo;
        campaign_nameLabel.text = campainCodeName;

        SoundManager.instance.PlayEffSound("eff1");
        // The campaign ID is stored before SetBackgroundMap is called.
        Singleton<EntryManager>.instance.SetCampaignID(campaignID);
        SelectMapCtl.instance.SetBackgroundMap();

        // Campaigns at or beyond the open limit still update the labels and the background. No
        // request is sent and no blocking panel appears, so the stage list is not opened.
        if(campaignID >= GameDefine.MaxOpenCampaign)
        {
            return;
        }

        // 캠페인 클리어 리스트 요청
        JSONClass _json = new JSONClass();
        _json.Add("cmd",                    "STAGE_CLEAR_LIST_REQ");
        // The campaign number is sent as a decimal string; for example, _LENINGRAD at position 3
        // becomes "3".
        _json.Add("campaignID",             string.Empty + (int)campaignID);

        CrossCtl.instance.sendMessageToServer(_json.ToString());
        // The blocking panel stays up until something hides it or BlockingPanelTimer gives up
        // after ten ticks.
        SetActiveBlockingPanel(true);
    }

	/// <summary>
	/// Rebuilds all 50 stage slots for the stored campaign and level. The passed clear list is
	/// copied into InstanceDataManager.curStageClearList, which the open slots then read.
	/// </summary>
	void ResetStageList(List<int> _clearInfoList)
	{
        foreach (Transform child in grid.transform)
        {
            Destroy(child.gameObject);
        }
        // Destroy only takes effect at the end of the frame. Detaching the children right away
        // keeps the old slots out of the Reposition call below.
        grid.transform.DetachChildren();
        InstanceDataManager.curStageClearList.Clear();

        // 클리어 리스트
        for(int n=0; n < _clearInfoList.Count; n++)
        {
            InstanceDataManager.curStageClearList.Add(_clearInfoList[n]); // 클리어 스테이지 정보
        }

        // 클리어 UI
        int getCampaignID = (int)Singleton<EntryManager>.instance.GetCampaignID();

        // One slot per stage, always 50, whether each one is locked or open.
        for(int i = 0;i < 50;i++)
        {
            // LitSlot..
            GameObject spawnGo = Instantiate(resStageListSlot) as GameObject;
            grid.AddChild(spawnGo.transform);

            // 스테이지 ID
            spawnGo.GetComponent<StageListBtn>().stageID = (getCampaignID*1000) + (i+1);
            spawnGo.GetComponent<StageListBtn>().SetScenarioMark();

            spawnGo.transform.localScale = new Vector3(1f, 1f, 1f);
            // 버튼 생성
            bool isStageLock = false;
            // Normal opens exactly the slots that have an entry in the current list. For example,
            // the list [3,2,0] opens stages 1–3 and locks stages 4–50.
            if(Singleton<EntryManager>.instance.GetStageLevelID() == STAGE_LEVEL._NORMAL)
            {
                if(i >= InstanceDataManager.curStageClearList.Count)
                    isStageLock = true;
            }
            else if(Singleton<EntryManager>.instance.GetStageLevelID() == STAGE_LEVEL._HARD)
            {
                // Hard opens slot i only when Normal has an entry at i with a value of 3 or more.
                // A Normal value of 2 at index 1 locks Hard stage 2 even if Hard stage 3 would
                // qualify.
                if(i >= InstanceDataManager.stageClearList_Normal.Count)
                {   
                    isStageLock = true;
                }
                else
                {
                    // 1스테이지부터 3별 못달성하면 Lock
                    if(InstanceDataManager.stageClearList_Normal[i] < 3)
                        isStageLock = true;
                }   
            }
            else if(Singleton<EntryManager>.instance.GetStageLevelID() == STAGE_LEVEL._HELL)
            {
                // 1스테이지부터 3별 못달성하면 Lock
                if(i >= InstanceDataManager.stageClearList_Hard.Count || InstanceDataManager.stageClearList_Hard[i] < 3)
                    isStageLock = true;
            }

            if(isStageLock == true)
            {
                // A locked slot gets no click handler, so only open slots reach
                // OnBtnStageListSlot.
                spawnGo.GetComponent<StageListBtn>().InitStageListBtn(false, 0, 0, Singleton<EntryManager>.instance.GetStageLevelID());
            }
            else
            {
                // Reads curStageClearList[i] for an open stage. On Hard or Hell the gating list can
                // open stages past the end of this level's list: they get an entry of 0, not
                // cleared, which the battle reads and saves as well.
                while(InstanceDataManager.curStageClearList.Count <= i)
                    InstanceDataManager.curStageClearList.Add(0);
                // Passes the slot's clear value and its 1-based stage number along with the
                // current level.
                spawnGo.GetComponent<StageListBtn>().InitStageListBtn(true, InstanceDataManager.curStageClearList[i], i+1, Singleton<EntryManager>.instance.GetStageLevelID());

                UIEventListener.Get(spawnGo).onClick = OnBtnStageListSlot;
                UIEventListener.Get(spawnGo).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
            }            
        }

        grid.Reposition();

        // All operands are ints, so the division truncates before the multiply. Stage 12 gives
        // (11/5)*250 = 500, so each run of five stage numbers moves the view by 250. With no stage
        // stored, ID 0 gives -1/5 = 0.
        float fScrollViewPos = ((Singleton<EntryManager>.instance.GetStageID()%1000)-1) /5 * 250;
        if(fScrollViewPos < 0)
            fScrollViewPos = 0;
        // Upper clamp; stage 50 would give 9*250 = 2250 and is limited to 1925.
        if(fScrollViewPos > 1925)
            fScrollViewPos = 1925;

        // The panel moves up by the offset while its clip offset moves down by the same amount,
        // which keeps the clipped area in place on screen.
        float fClipOffsetY = fScrollViewPos * (-1);

        campaignBg.transform.FindChild("UI_campaign/StageBg/Scroll View").transform.localPosition = new Vector3(0f, fScrollViewPos, 0f);
        campaignBg.transform.FindChild("UI_campaign/StageBg/Scroll View").GetComponent<UIPanel>().clipOffset= new Vector2(0, fClipOffsetY);
		
	}

    /// <summary>
    /// Ticks once per second while the blocking panel is up. On the tenth tick it hides the panel,
    /// which also stops the ticking, and offers a restart popup.
    /// </summary>
    private void BlockingPanelTimer()
    {
        blockingPanelTimeOut++;
        if(blockingPanelTimeOut >= 10)
        {
            // 오래동안 로딩업을 막는 사건 발생..
            SetActiveBlockingPanel(false);

            // 네트워크 종료 
            string popStr = string.Empty;
            // The popup language follows the "language" PlayerPrefs value; any value other than
            // Korean gets the English text.
            if(PlayerPrefs.GetInt("language") == (int)GAME_LANGUAGE_TYPE.Kor)
            {
                popStr = "서버와 연결이 끊어졌습니다.\n게임을 다시 시작합니다.";
            }
            else
            {
                popStr = "Connection with the server has been lost.\nRestart the game.";
            }
            PopupBoxCtrl.instance.OpenPopup(transform, popStr, OnButton_Network_Err);
        }
    }

    /// <summary>
    /// Closes the socket, resets the restart data and reloads the "Init" scene.
    /// </summary>
    private void OnButton_Network_Err(GameObject btnObj)
    {
        SockCtl.instance.Disconnect();
        SockCtl.instance.AppRestartData();
        Application.LoadLevel("Init");
    }

    /// <summary>
    /// Public entry used to show the blocking panel with a fresh 10 second timeout or hide it.
    /// Showing starts ticks after 1 second, every 1 second. Hiding cancels every pending
    /// BlockingPanelTimer call.
    /// </summary>
    public void SetActiveBlockingPanel(bool isVal)
    {
        if(isVal == true)
        {
            blockingPanelTimeOut = 0;
            InvokeRepeating("BlockingPanelTimer", 1, 1);
        }
        else
        {
            blockingPanelTimeOut = 0;
            CancelInvoke("BlockingPanelTimer");
        }

        blockingPanel.SetActive(isVal);
    }

    private void OnBtnStageListSlot(GameObject go)
    {
        if(InstanceDataManager.userAccountData.scenarioStep == 1 
            && InstanceDataManager.tutorial_Step == 8)
        {
            // Tutorial step 8 advances to step 9; the step 8 overlay is found by the name
            // Instantiate gave its copy.
            transform.Find("Tutorial1_Step8(Clone)").gameObject.SetActive(false);

            GameObject tutorial1_step9 = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial1_Step9")) as GameObject;
            tutorial1_step9.transform.parent = transform;
            tutorial1_step9.transform.localPosition = new Vector3(0,0,0);
            tutorial1_step9.transform.localScale = new Vector3(1f, 1f, 1f);

            InstanceDataManager.tutorial_Step = 9;
        }

        // The stage ID was set on the slot by ResetStageList, for example 3005.
        int clickStageID = go.GetComponent<StageListBtn>().stageID;
		SoundManager.instance.PlayEffSound("eff1");

        Singleton<EntryManager>.instance.SetStageData(clickStageID);

		battle_readyPanel.SetActive(true);
        // The stage data is set before the battle ready panel is initialized.
        battle_readyPanel.GetComponent<UI_BattleReady>().InitBattleReadyPanel();
	}
	
	/// <summary>
	/// Appends to the list for the given level and never clears it, so the caller must clear first.
	/// Pieces that are not integers are skipped, so "3/2/0/" gives [3,2,0] and an empty string adds
	/// nothing.
	/// </summary>
	void SetStageClearList(string clearInfo, STAGE_LEVEL _stageLv)
	{
		string[] splitInfo = clearInfo.Split('/');
		for(int i=0; i<splitInfo.Length; i++)
		{
			int getInt = 0;
			bool isNumeric = int.TryParse(splitInfo[i], out getInt);
			if(isNumeric == true)
			{
                if(_stageLv == STAGE_LEVEL._NORMAL)
                {
                    InstanceDataManager.stageClearList_Normal.Add(int.Parse(splitInfo[i]));
                }
                else if(_stageLv == STAGE_LEVEL._HARD)
                {
                    InstanceDataManager.stageClearList_Hard.Add(int.Parse(splitInfo[i]));
                }
                else if(_stageLv == STAGE_LEVEL._HELL)
                {
                    InstanceDataManager.stageClearList_Hell.Add(int.Parse(splitInfo[i]));
                }
            }
		}
	}

    /// <summary>
    /// Public entry that switches from the world map to the stage list. It takes the Normal, Hard
    /// and Hell clear strings and rebuilds the slots for the stored level.
    /// </summary>
    public void GoStageListPanel(string clearInfo, string clearInfoHard, string clearInfoHell)
    {
        worldmapBg.gameObject.SetActive(false);
        campaignBg.gameObject.SetActive(true);
        mapInformation.gameObject.SetActive(true);
        mi.gameObject.SetActive(false);

        CrossCtl.instance.banner_on_off(true);

        // All three lists are cleared before parsing, because SetStageClearList only appends. The
        // Hard and Hell lock rules read the Normal and Hard lists, so each list must hold the new
        // data before ResetStageList runs.
        InstanceDataManager.stageClearList_Normal.Clear();
        InstanceDataManager.stageClearList_Hard.Clear();
        InstanceDataManager.stageClearList_Hell.Clear();

        SetStageClearList(clearInfo, STAGE_LEVEL._NORMAL);
        SetStageClearList(clearInfoHard, STAGE_LEVEL._HARD);
        SetStageClearList(clearInfoHell, STAGE_LEVEL._HELL);
		
		// If the stored level is none of the three, the lists are filled but the old slots stay as
		// they were.
		if(Singleton<EntryManager>.instance.GetStageLevelID() == STAGE_LEVEL._NORMAL)
		{
        	ResetStageList(InstanceDataManager.stageClearList_Normal);
        }
		else if(Singleton<EntryManager>.instance.GetStageLevelID() == STAGE_LEVEL._HARD)
		{
			ResetStageList(InstanceDataManager.stageClearList_Hard);
		}
		else if(Singleton<EntryManager>.instance.GetStageLevelID() == STAGE_LEVEL._HELL)
		{
			ResetStageList(InstanceDataManager.stageClearList_Hell);
		}
    }

    /// <summary>
    /// Undoes GoStageListPanel's view switch: the world map and mi come back, and the banner is
    /// turned off.
    /// </summary>
    private void OnButton_GoWorldMap(GameObject btnObj)
    {
        SoundManager.instance.PlayEffSound("eff1");
        worldmapBg.gameObject.SetActive(true);
        campaignBg.gameObject.SetActive(false);
        mapInformation.gameObject.SetActive(false);
        mi.gameObject.SetActive(true);

        CrossCtl.instance.banner_on_off(false);
    }

	/// <summary>
	/// Leaves for the "Deploy" scene and closes the banner that Awake opened.
	/// </summary>
	private void OnButton_Back(GameObject btnObj)
	{
		SoundManager.instance.PlayEffSound("eff1");
		CrossCtl.instance.GoOtherScene("Deploy");

        // google admob close
        CrossCtl.instance.banner_close();
    }
    
    private void OnButton_Ads(GameObject btnObj)
    {
        // The ad request is tagged with "map".
        CrossCtl.instance.OnButton_Ads("map");
    }

	private void OnButton_PVP(GameObject btnObj)
	{
		// Shows the localized NOT_YET text with no callback.
		PopupBoxCtrl.instance.OpenPopup(transform, StaticDataManager.GetTxtLocalizeInfo("NOT_YET").txt, null);
	}

    /// <summary>
    /// Public entry that maps battle start error strings to localized popup texts. A message that
    /// matches none of the four strings opens the popup with an empty text.
    /// </summary>
    public void BattleStartRplError(string msg)
    {
        string getStr = string.Empty;
		if(msg == "not has tank")
		{
            getStr = StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_7").txt;
		}
		else if(msg == "level notenough")
		{
            getStr = StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_8").txt;
		}
		else if(msg == "fuel notenough")
		{
            getStr = StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_5").txt;
		}
		else if(msg == "skill gold notenough")
		{
            getStr = StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_6").txt;
		}

        PopupBoxCtrl.instance.OpenPopup(transform, getStr, null);
	}
}
