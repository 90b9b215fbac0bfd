/*
 * Runs the lobby screen. Awake restores the per-player sound settings, caches panels and labels,
 * and wires every button. Start fades the screen in and then either opens the daily roll book or
 * advances the tutorial. Most buttons either open a child panel or ask CrossCtl to change scenes,
 * but BATTLE is first checked against EntryManager's tank count, level cap and fuel need. Server
 * requests (ranking list, level-up reward) raise a blocking panel whose one-second timer shows a
 * restart popup if it is still up after ten ticks.
 */
using UnityEngine;
using System.Timers;
using SimpleJSON;

public class UI_Lobby : MonoBehaviour {

	/// <summary>
	/// Button objects found by name in SetUI_Button; each gets a click handler plus the shared
	/// press effect.
	/// </summary>
	GameObject	button_Ads; 
	GameObject	button_Forum; 
	GameObject	button_BATTLE;
	GameObject	button_GARAGE;
	GameObject	button_Shop; 
	GameObject	button_Tank_Lottery; 
	GameObject	button_Tank_Guide; 
	GameObject	button_Option; 
	GameObject	button_RollBook; 
	GameObject	button_PostBox; 
	GameObject	button_Ranking; 
	GameObject	button_Rank_Close; 
	GameObject	button_All_Release; 

	/// <summary>
	/// Full-screen panel shown while waiting on the server; its visibility and timeout are driven
	/// together through SetBlockingPanelEnable.
	/// </summary>
	GameObject	blockingPanel;

	GameObject	settingPanel;
	GameObject	rollBookPanel;
	GameObject	postBoxPanel;
	GameObject	rankingPanel;
	GameObject	postNewMark;

	/// <summary>
	/// Slot prefab loaded once in Awake and cloned once per ranking entry in SetRankList.
	/// </summary>
	GameObject	resRankListSlot;

	UILabel		labelLimitFuel;
	UILabel		labelLimitLevel;
	UILabel		labelTotalPower;

	UIGrid		rankingGrid;

	/// <summary>
	/// Count of one-second BlockingPanelTimer ticks since the panel was last shown or hidden; the
	/// popup appears when it reaches 10.
	/// </summary>
	int			blockingPanelTimeOut;

	void Awake()
	{
		// Sound settings are stored per nickname, so each account on a device keeps its own
		// values; both default to 1 when nothing is saved yet.
		InstanceDataManager.soundOn = PlayerPrefs.GetInt(InstanceDataManager.userAccountData.nick + "_soundOn", 1);
		SoundManager.instance.SetVolume(PlayerPrefs.GetFloat(InstanceDataManager.userAccountData.nick + "_soundVolume", 1));

		resRankListSlot = Resources.Load<GameObject>(GameDefine.UIPrefabPath + "RankListSlot");

		rankingGrid = transform.Find("UI_Ranking/PopupBox/ScrollView/Grid").GetComponent<UIGrid>();

		// Buttons are wired here, before the panel lookups below; a missing child object would
		// throw and stop the rest of Awake.
		SetUI_Button();

		settingPanel = transform.Find("UI_Setting").gameObject;
		blockingPanel = transform.Find("BlockingPanel").gameObject;
		rollBookPanel = transform.Find("UI_RollBook").gameObject;
		postBoxPanel = transform.Find("UI_PostBox").gameObject;
		rankingPanel = transform.Find("UI_Ranking").gameObject;
		// The badge sits under the post box button and is refreshed by SetPostNewMark.
		postNewMark = transform.Find("Button_PostBox/NewMark").gameObject;

		SoundManager.instance.PlayBgmSound("bgm1");

		labelLimitFuel = transform.Find("Upbar_Limit/Fuel").GetComponent<UILabel>();
		labelLimitLevel = transform.Find("Upbar_Limit/Level").GetComponent<UILabel>();
		labelTotalPower = transform.Find("Upbar_Limit/Power").GetComponent<UILabel>();

		// The BGM is started above and then stopped at once if sound is saved as off.
		if(InstanceDataManager.soundOn == 0)
		{
			SoundManager.instance.StopBgmSound();
		}
	}

	/// <summary>
	/// Sums the item counts of post lists 0 to 3 and shows the total on the badge, hiding it when
	/// zero; for example 2, 0, 1 and 0 show "3".
	/// </summary>
	public void SetPostNewMark()
	{
		int _postCount = InstanceDataManager.GetHasPostListDic(0).Count + InstanceDataManager.GetHasPostListDic(1).Count + InstanceDataManager.GetHasPostListDic(2).Count + InstanceDataManager.GetHasPostListDic(3).Count;

		if(_postCount <= 0)
			postNewMark.SetActive(false);
		else
		{
			postNewMark.SetActive(true);
			postNewMark.transform.Find("Label").GetComponent<UILabel>().text = "" + _postCount;
		}
	}

	/// <summary>
	/// Chooses a tutorial prefab from the pair (scenarioStep, tutorial_Step) and records the next
	/// step. Each prefab is parented under this object, then its local position and scale are
	/// reset, because setting transform.parent keeps the world transform. Pairs not listed here do
	/// nothing.
	/// </summary>
	public void CheckTutorial()
	{
		if( InstanceDataManager.userAccountData.scenarioStep == 1 )
		{
			if(InstanceDataManager.tutorial_Step == 0)
			{
				GameObject preAsset = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial1_Step1")) as GameObject;
				preAsset.transform.parent = transform;
				preAsset.transform.localPosition = new Vector3(0,0,0);
				preAsset.transform.localScale = new Vector3(1,1,1);
				InstanceDataManager.tutorial_Step = 1;
			}
			else if(InstanceDataManager.tutorial_Step == 3)
			{
				// Dragging the tank list is turned off while this step's overlay is showing.
				TankListPlate.instance.ScrollviewDragOff();
				GameObject preAsset = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial1_Step4")) as GameObject;
				preAsset.transform.parent = transform;
				preAsset.transform.localPosition = new Vector3(0,0,0);
				preAsset.transform.localScale = new Vector3(1,1,1);
				InstanceDataManager.tutorial_Step = 4;
			}
		}
		else if(InstanceDataManager.userAccountData.scenarioStep == 4)
		{
			if(InstanceDataManager.tutorial_Step == 0)
			{
				GameObject preAsset = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial2_Step4")) as GameObject;
				preAsset.transform.parent = transform;
				preAsset.transform.localPosition = new Vector3(0,0,0);
				preAsset.transform.localScale = new Vector3(1,1,1);
				// Unlike the other branches, tutorial_Step is left unchanged here; the screen is
				// blocked until the level-up reward request is answered or the ten-second timeout
				// fires.
				SetBlockingPanelEnable(true);

				// 레벨업 보상받기.
				JSONClass reqMsg = new JSONClass();
				reqMsg.Add("cmd", "BUILD_UP_REWARD_REQ");
				CrossCtl.instance.sendMessageToServer(reqMsg.ToString());
			}
		}
		else if(InstanceDataManager.userAccountData.scenarioStep == 5)
		{
			if(InstanceDataManager.tutorial_Step == 0)
			{
				GameObject preAsset = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial2_Step4")) as GameObject;
				preAsset.transform.parent = transform;
				preAsset.transform.localPosition = new Vector3(0,0,0);
				preAsset.transform.localScale = new Vector3(1,1,1);
				InstanceDataManager.tutorial_Step = 4;
			}
			else if(InstanceDataManager.tutorial_Step == 8)
			{
				GameObject preAsset = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial2_Step9")) as GameObject;
				preAsset.transform.parent = transform;
				preAsset.transform.localPosition = new Vector3(0,0,0);
				preAsset.transform.localScale = new Vector3(1,1,1);
				InstanceDataManager.tutorial_Step = 0;

				// Advances the scenario locally and reports it to the server before the closing
				// countdown starts.
				InstanceDataManager.userAccountData.scenarioStep = 6;
				CrossCtl.instance.SendScenarioSetpReq();
				if( PlayerPrefs.GetInt("language") == (int)GAME_LANGUAGE_TYPE.Eng )
				{
					// Instantiated copies are named with "(Clone)", so this path finds the prefab
					// created just above. The English layout moves the seconds label.
					transform.Find("Tutorial2_Step9(Clone)/messageBox/TimeLabelSec").localPosition = new Vector3(100,-118,0);
				}
				// Calls Tutorial_End once per second, starting after one second, until its
				// countdown reaches zero.
				InvokeRepeating("Tutorial_End", 1,1);
			}
		}
		else if(InstanceDataManager.userAccountData.scenarioStep == 11)
		{
			if(InstanceDataManager.tutorial_Step == 0)
			{
				GameObject preAsset = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial3_Step1")) as GameObject;
				preAsset.transform.parent = transform;
				preAsset.transform.localPosition = new Vector3(0,0,0);
				preAsset.transform.localScale = new Vector3(1,1,1);
				InstanceDataManager.tutorial_Step = 1;
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
		FadePanelCtrl.instance.InitFadeOut(this, 1f);

		// On a new day the roll book opens with its check animation, and the tutorial check is
		// skipped for this start.
		if(InstanceDataManager.userAccountData.newDay == 1)
		{
			OnButton_RollBook(null);
			rollBookPanel.GetComponent<UI_RollBook>().NewDayCheckAni();
		}
		else
		{
			CheckTutorial();
		}
	}

	/// <summary>
	/// The deploy power is read from EntryManager using the current level and star requirements of
	/// the battle members.
	/// </summary>
	int GetDeployTankPower()
	{
		int needLevel = EntryManager.instance.GetBattleMemberNeedLevel();
		int needStar = EntryManager.instance.GetBattleMemberNeedStar();

		return EntryManager.instance.GetBattlePower(needLevel, needStar);
	}

	/// <summary>
	/// Fills the fuel, level and power labels. The level cap is the player level times 9, so at
	/// level 3 the cap is 27 and a requirement of 30 turns the level label red.
	/// </summary>
	public void SetLimitLabel()
	{
		labelLimitFuel.GetComponent<TxtLocalizing>().SetStringFormat( EntryManager.instance.GetBattleMemberNeedFuel().ToString(), "");
		labelLimitLevel.GetComponent<TxtLocalizing>().SetStringFormat( EntryManager.instance.GetBattleMemberNeedLevel().ToString(), (InstanceDataManager.userAccountData.lv*9).ToString() );
		labelTotalPower.GetComponent<TxtLocalizing>().SetStringFormat( GetDeployTankPower().ToString(), "");

		if( (EntryManager.instance.GetBattleMemberNeedLevel()) > (InstanceDataManager.userAccountData.lv*9) )
			labelLimitLevel.color = new Color(1,0,0,1);
		else
			labelLimitLevel.color = new Color(1,1,1,1);

		SetFuelLabelColor();
	}

	/// <summary>
	/// Shows the result of an ad request. "OK" and "NO" each format a localized text with msg; any
	/// other code opens the popup with an empty string.
	/// </summary>
	public void ad_result(string code, string msg)
	{
		string infoMsg = string.Empty;

		if( code == "OK" )
		{
			infoMsg = string.Format(StaticDataManager.GetTxtLocalizeInfo("ADS_RESULT_OK").txt, msg);
		}
		else if( code == "NO" )
		{
			infoMsg = string.Format(StaticDataManager.GetTxtLocalizeInfo("ADS_RESULT_NO").txt, msg);
		}

		PopupBoxCtrl.instance.OpenPopup(transform, infoMsg);
	}

	/// <summary>
	/// Red when the player's fuel is below the fuel the battle members need, white otherwise;
	/// BATTLE uses the same comparison.
	/// </summary>
	public void SetFuelLabelColor()
	{
		if( InstanceDataManager.userAccountData.fuel < EntryManager.instance.GetBattleMemberNeedFuel() )
			labelLimitFuel.color = new Color(1,0,0,1);
		else
			labelLimitFuel.color = new Color(1,1,1,1);
	}
	
	/// <summary>
	/// Countdown tick for the closing tutorial popup. It parses the label as an int, lowers it by
	/// one and writes it back, so a label of "5" reaches 0 after five ticks; then the repeat is
	/// cancelled and the popup is hidden. int.Parse throws if the label is not a number.
	/// </summary>
	void Tutorial_End()
	{
		string strLabel = transform.Find("Tutorial2_Step9(Clone)/messageBox/TimeLabelSec").GetComponent<UILabel>().text;
		int nTime = int.Parse(strLabel) - 1;
		transform.Find("Tutorial2_Step9(Clone)/messageBox/TimeLabelSec").GetComponent<UILabel>().text = "" + nTime;
		// The English label position is set again on every tick.
		if( PlayerPrefs.GetInt("language") == (int)GAME_LANGUAGE_TYPE.Eng )
		{
			transform.Find("Tutorial2_Step9(Clone)/messageBox/TimeLabelSec").localPosition = new Vector3(100,-118,0);
		}
		if(nTime == 0)
		{
			CancelInvoke("Tutorial_End");
			transform.Find("Tutorial2_Step9(Clone)").gameObject.SetActive(false);
		}
	}

	void OnButton_Forum(GameObject btnObj)
    {
		// The forum page opened depends on the saved language setting.
		if( PlayerPrefs.GetInt("language") == (int)GAME_LANGUAGE_TYPE.Eng )
		{
			Application.OpenURL( "http://community.example/" );
		}
		else
		{
			Application.OpenURL( "http://board.example/" );
		}
    }

    void OnButton_Ads(GameObject btnObj)
    {
    	CrossCtl.instance.OnButton_Ads("lobby");
    }

	void SetUI_Button()
	{
		// The third argument is passed as true in every lookup here; the click delegates only
		// forward to the matching OnButton_ method.
		button_Ads = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Ads", true).gameObject;
		UIEventListener.Get(button_Ads).onClick = delegate(GameObject go) 
		{
			OnButton_Ads(go);
		};
		UIEventListener.Get(button_Ads).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_Forum = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Forum", true).gameObject;
		UIEventListener.Get(button_Forum).onClick = delegate(GameObject go) 
		{
			OnButton_Forum(go);
		};
		UIEventListener.Get(button_Forum).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_BATTLE = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_BATTLE", true).gameObject;
		UIEventListener.Get(button_BATTLE).onClick = delegate(GameObject go) 
		{
			OnButton_BATTLE(go);
		};
		UIEventListener.Get(button_BATTLE).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_GARAGE = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_GARAGE", true).gameObject;
		UIEventListener.Get(button_GARAGE).onClick = delegate(GameObject go) 
		{
			OnButton_GARAGE(go);
		};
		UIEventListener.Get(button_GARAGE).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_Shop = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Shop", true).gameObject;
		UIEventListener.Get(button_Shop).onClick = delegate(GameObject go) 
		{
			OnButton_Shop(go);
		};
		UIEventListener.Get(button_Shop).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_Tank_Lottery = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Tank_Lottery", true).gameObject;
		UIEventListener.Get(button_Tank_Lottery).onClick = delegate(GameObject go) 
		{
			OnButton_Tank_Lottery(go);
		};
		UIEventListener.Get(button_Tank_Lottery).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_Tank_Guide = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Tank_Guide", true).gameObject;
		UIEventListener.Get(button_Tank_Guide).onClick = delegate(GameObject go) 
		{
			OnButton_Tank_Guide(go);
		};
		UIEventListener.Get(button_Tank_Guide).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_All_Release = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_All_Release", true).gameObject;
		UIEventListener.Get(button_All_Release).onClick = delegate(GameObject go) 
		{
			OnButton_All_Release(go);
		};
		UIEventListener.Get(button_All_Release).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_Option = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Option", true).gameObject;
		UIEventListener.Get(button_Option).onClick = delegate(GameObject go) 
		{
			OnButton_Option(go);
		};
		UIEventListener.Get(button_Option).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_RollBook = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_RollBook", true).gameObject;
		UIEventListener.Get(button_RollBook).onClick = delegate(GameObject go) 
		{
			OnButton_RollBook(go);
		};
		UIEventListener.Get(button_RollBook).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_PostBox = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_PostBox", true).gameObject;
		UIEventListener.Get(button_PostBox).onClick = delegate(GameObject go) 
		{
			OnButton_PostBox(go);
		};
		UIEventListener.Get(button_PostBox).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_Ranking = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Ranking", true).gameObject;
		UIEventListener.Get(button_Ranking).onClick = delegate(GameObject go) 
		{
			OnButton_Ranking(go);
		};
		UIEventListener.Get(button_Ranking).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_Rank_Close = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Rank_Close", true).gameObject;
		UIEventListener.Get(button_Rank_Close).onClick = delegate(GameObject go) 
		{
			OnButton_Rank_Close(go);
		};
		UIEventListener.Get(button_Rank_Close).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
	}

	/// <summary>
	/// Passes straight to TankListPlate, which owns the deployed tank list.
	/// </summary>
	void OnButton_All_Release(GameObject btnObj)
	{
		TankListPlate.instance.AllTankRelease();
	}

	void OnButton_Rank_Close(GameObject btnObj)
	{
		rankingPanel.SetActive(false);
	}

	/// <summary>
	/// The panel opens first, so any cached ranking slots show at once; RankListReq sends a request
	/// only when the cached list is empty.
	/// </summary>
	void OnButton_Ranking(GameObject btnObj)
	{
		rankingPanel.SetActive(true);

		RankListReq();
	}

	void OnButton_PostBox(GameObject btnObj)
	{
		UnityEngine.Debug.Log("HUK!");
		postBoxPanel.SetActive(true);
	}

	/// <summary>
	/// Also called from Start with a null button when a new day begins.
	/// </summary>
	void OnButton_RollBook(GameObject btnObj)
	{
		rollBookPanel.SetActive(true);

		rollBookPanel.GetComponent<UI_RollBook>().PanelOpenAni();
	}

	void OnButton_Option(GameObject btnObj)
	{
		settingPanel.SetActive(true);
        settingPanel.GetComponent<UI_Setting>().PanelOpenAni();
	}

	void OnButton_Tank_Guide(GameObject btnObj)
	{
		SoundManager.instance.PlayEffSound("eff1");

		CrossCtl.instance.GoOtherScene("Guide");
	}

	void OnButton_Shop(GameObject btnObj)
	{
		SoundManager.instance.PlayEffSound("eff1");

		CrossCtl.instance.GoOtherScene("Shop");
	}

	/// <summary>
	/// Checks are made in order, and only the first failing one shows a popup. With no tanks
	/// deployed, the player sees NOT_ENOUGH_10 even if fuel is also short.
	/// </summary>
	void OnButton_BATTLE(GameObject btnObj)
	{
		if(EntryManager.instance.CheckDeployTankCount() == 0)
		{
			PopupBoxCtrl.instance.OpenPopup(transform,StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_10").txt);
			return;
		}

		// Same level-cap rule as SetLimitLabel: required level against player level times 9.
		if(EntryManager.instance.GetBattleMemberNeedLevel() > (InstanceDataManager.userAccountData.lv * 9) )
		{
			PopupBoxCtrl.instance.OpenPopup(transform,StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_8").txt);
			return;
		}

		if(InstanceDataManager.userAccountData.fuel < EntryManager.instance.GetBattleMemberNeedFuel())
		{
			PopupBoxCtrl.instance.OpenPopup(transform,StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_5").txt);
			return;
		}

		SoundManager.instance.PlayEffSound("eff1");

		CrossCtl.instance.GoOtherScene("SelectMap");
	}

	void OnButton_GARAGE(GameObject btnObj)
	{
		SoundManager.instance.PlayEffSound("eff1");

		CrossCtl.instance.GoOtherScene("Garage");
	}

	void OnButton_Tank_Lottery(GameObject btnObj)
	{
		SoundManager.instance.PlayEffSound("eff1");

		CrossCtl.instance.GoOtherScene("Gettank");
	}

	/// <summary>
	/// Hides the step 5 overlay, which lives under TankListPlate rather than this object, then
	/// shows step 6 under the lobby.
	/// </summary>
	public void OnTutorial1_Step6()
	{
		TankListPlate.instance.transform.Find("Tutorial1_Step5(Clone)").gameObject.SetActive(false);
		
		GameObject preAsset = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial1_Step6")) as GameObject;
		preAsset.transform.parent = transform;
		preAsset.transform.localPosition = new Vector3(0,0,0);
		preAsset.transform.localScale = new Vector3(1,1,1);
		InstanceDataManager.tutorial_Step = 6;
	}

	/// <summary>
	/// Runs once per second while the blocking panel is up. On the tenth tick it hides the panel
	/// and shows a connection-lost popup whose button restarts the game.
	/// </summary>
	void BlockingPanelTimer()
	{
		blockingPanelTimeOut++;
		if(blockingPanelTimeOut >= 10)
		{
			SetBlockingPanelEnable(false);

			string strMSG = string.Empty;
			// The message is chosen by the saved language; any setting other than Korean gets the
			// English text.
			if( PlayerPrefs.GetInt("language") == (int)GAME_LANGUAGE_TYPE.Kor)
				strMSG = "서버와 연결이 끊어졌습니다.\n게임을 다시 시작합니다.";
			else
				strMSG = "Connection with the server has been lost.\nRestart the game.";

			PopupBoxCtrl.instance.OpenPopup(transform, strMSG, OnButton_Network_Err);
		}
	}

	/// <summary>
	/// Closes the socket, resets app data through SockCtl, and reloads the "Init" scene.
	/// </summary>
	void OnButton_Network_Err(GameObject btnObj)
	{
		SockCtl.instance.Disconnect();
		SockCtl.instance.AppRestartData();
		Application.LoadLevel("Init");
	}

	/// <summary>
	/// Both branches reset the tick counter, so each time the panel is shown it gets a fresh
	/// ten-tick window. Cancelling before showing is not needed, because the false branch is the
	/// only place that stops the repeat.
	/// </summary>
	public void SetBlockingPanelEnable(bool _val)
	{
		if(_val)
		{
			blockingPanelTimeOut = 0;
			InvokeRepeating("BlockingPanelTimer", 1,1);
		}
		else
		{
			blockingPanelTimeOut = 0;
			CancelInvoke("BlockingPanelTimer");
		}

		blockingPanel.SetActive(_val);
	}

	/// <summary>
	/// The ranking list is fetched only while the cached list is empty; after that, reopening the
	/// panel reuses it.
	/// </summary>
	void RankListReq()
	{
		if(InstanceDataManager.rankingList.Count > 0)
			return;

		SetBlockingPanelEnable(true);

		JSONClass reqMsg = new JSONClass();
		reqMsg.Add("cmd", "RANK_LIST_REQ");
		CrossCtl.instance.sendMessageToServer(reqMsg.ToString());
	}

	/// <summary>
	/// The server rank string is taken as zero-based, so "0" is shown as 1. The other labels come
	/// from the local account data, not from the ranking list.
	/// </summary>
	public void SetMyRankInfo(string rank)
	{
		int _rank = int.Parse(rank) + 1;

		transform.Find("UI_Ranking/PopupBox/InfoMe/RankLabel").GetComponent<UILabel>().text = _rank.ToString();
		transform.Find("UI_Ranking/PopupBox/InfoMe/NickLabel").GetComponent<UILabel>().text = InstanceDataManager.userAccountData.nick;
		transform.Find("UI_Ranking/PopupBox/InfoMe/LvLabel").GetComponent<UILabel>().text = InstanceDataManager.userAccountData.lv.ToString();
		transform.Find("UI_Ranking/PopupBox/InfoMe/ExpLabel").GetComponent<UILabel>().text = InstanceDataManager.userAccountData.exp.ToString();
	}

	/// <summary>
	/// Adds one slot per cached ranking entry to the grid, then repositions it once at the end.
	/// Existing slots are not removed first.
	/// </summary>
	public void SetRankList()
	{
		for(int i=0;i<InstanceDataManager.rankingList.Count;i++)
		{
			GameObject objRankListSlot = Instantiate(resRankListSlot) as GameObject;
			objRankListSlot.GetComponent<RankListSlot>().SetRankData(InstanceDataManager.rankingList[i]);
			// Names are zero-padded to three digits, so rank 7 becomes "007" and name order
			// follows rank order up to 999.
			objRankListSlot.name = string.Format ("{0:D3}", InstanceDataManager.rankingList[i].rank);
			rankingGrid.AddChild(objRankListSlot.transform);
			// The scale is reset after AddChild so the grid's parent scale does not leak into the
			// slot.
			objRankListSlot.transform.localScale = new Vector3(1,1,1);
		}
		
		rankingGrid.Reposition();
	}
	
}
