/*
 * Controls the map selection screen: it reacts to server replies for ad rewards, battle start and
 * the stage clear list, and it loads the background map for the current campaign. A successful
 * battle-start reply stores the new fuel and gold, then hands this object and the method name
 * BattleStart to the fade panel. BattleStart moves scenario step 1 on to step 2. At set scenario
 * steps, if the chosen stage matches, it loads a cutscene scene in place of Battle. The background
 * map name is cached so that asking again for the same map does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class SelectMapCtl : MonoBehaviour 
{
	CrossCtl cc;
	private GameObject battleBG;
	private string curMapName;


	private static SelectMapCtl Instance = null;
	public static SelectMapCtl instance 
	{ 
		get 
		{ 
			if(null == Instance)
			{ 
				Instance =(SelectMapCtl)GameObject.FindObjectOfType(typeof(SelectMapCtl));
				
				if(null == Instance)
				{
					// No scene object was found, so a bare GameObject is built; AddComponent runs
					// Awake, and that sets cc.
					Instance = new GameObject("SelectMapCtl").AddComponent<SelectMapCtl> ();
				}
			}
			return Instance; 
		}
	}
	
	void Awake() 
	{
		curMapName = string.Empty;
		battleBG = null;

		
		cc = CrossCtl.getInstance(this.gameObject);
	}
	
	/// <summary>
	/// Private and never called directly here, so it is reached only through the "BattleStart" name
	/// passed to the fade panel.
	/// </summary>
	private void BattleStart()
	{
		// Passes the same object and method name that InitFadeIn received in the battle-start
		// reply.
		FadePanelCtrl.instance.FadeInEnd (this, "BattleStart");

		if (InstanceDataManager.userAccountData.scenarioStep == 1) {
			//~시나리오 캠페인에 첫 진입

		} else if (InstanceDataManager.userAccountData.scenarioStep == 2 && EntryManager.instance.GetStageID () == 1002) {
			//각각 끝날때 체크하고 바로 넘어가지 않도록 여기에도 넣는다.
		}
		
		// Each listed step sends the player to its cutscene only when the stage ID matches that
		// one step. For example, step 3 with stage 1003 loads Scenario_CutScene_1003, while step 3
		// with stage 1004, or any step not listed such as 4 or 17, falls through to Battle.
		switch (InstanceDataManager.userAccountData.scenarioStep) {
		// Step 1 resets the tutorial step, moves the account to step 2 and reports this to the
		// server. It then breaks rather than returns, so Battle still loads.
		case 1:
			InstanceDataManager.tutorial_Step = 0;
			InstanceDataManager.userAccountData.scenarioStep = 2;
			CrossCtl.instance.SendScenarioSetpReq();
				break;

		case 2:
			if (EntryManager.instance.GetStageID () == 1002) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_1002");
				// Returning here skips the Battle load at the end of the method, so only the
				// cutscene scene is requested.
				return;
			} else {
				break;
			}

		case 3:
			if (EntryManager.instance.GetStageID () == 1003) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_1003");
				return;
			} else {
				break;
			}
			
		case 6:
			if (EntryManager.instance.GetStageID () == 1005) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_1005");
				return;
			} else {
				break;
			}

		case 7:
			if (EntryManager.instance.GetStageID () == 1012) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_1012");
				return;
			} else {
				break;
			}

		case 8:
			if (EntryManager.instance.GetStageID () == 1025) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_1025");
				return;
			} else {
				break;
			}

		case 9:
			if (EntryManager.instance.GetStageID () == 1040) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_1040");
				return;
			} else {
				break;
			}

		case 13:
			if (EntryManager.instance.GetStageID () == 2001) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_2001");
				return;
			} else {
				break;
			}
			
		case 14:
			if (EntryManager.instance.GetStageID () == 2015) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_2015");
				return;
			} else {
				break;
			}
			
		case 15:
			if (EntryManager.instance.GetStageID () == 2030) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_2030");
				return;
			} else {
				break;
			}

		case 16:
			if (EntryManager.instance.GetStageID () == 2045) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_2045");
				return;
			} else {
				break;
			}

		case 18:
			if (EntryManager.instance.GetStageID () == 3001) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_3001");
				return;
			} else {
				break;
			}

		case 19:
			if (EntryManager.instance.GetStageID () == 3020) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_3020");
				return;
			} else {
				break;
			}

		case 20:
			if (EntryManager.instance.GetStageID () == 3035) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_3035");
				return;
			} else {
				break;
			}

		case 21:
			if (EntryManager.instance.GetStageID () == 3045) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_3045");
				return;
			} else {
				break;
			}

		case 23:
			if (EntryManager.instance.GetStageID () == 4001) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_4001");
				return;
			} else {
				break;
			}
			
		case 24:
			if (EntryManager.instance.GetStageID () == 4015) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_4015");
				return;
			} else {
				break;
			}
			
		case 25:
			if (EntryManager.instance.GetStageID () == 4030) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_4030");
				return;
			} else {
				break;
			}

		case 26:
			if (EntryManager.instance.GetStageID () == 4045) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_4045");
				return;
			} else {
				break;
			}

		case 28:
			if (EntryManager.instance.GetStageID () == 5001) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_5001");
				return;
			} else {
				break;
			}

		case 29:
			if (EntryManager.instance.GetStageID () == 5003) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_5003");
				return;
			} else {
				break;
			}

		case 30:
			if (EntryManager.instance.GetStageID () == 5015) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_5015");
				return;
			} else {
				break;
			}

		case 31:
			if (EntryManager.instance.GetStageID () == 5030) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_5030");
				return;
			} else {
				break;
			}

		case 32:
			if (EntryManager.instance.GetStageID () == 5040) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_5040");
				return;
			} else {
				break;
			}

		case 33:
			if (EntryManager.instance.GetStageID () == 5045) {
				CrossCtl.instance.GoOtherScene ("Scenario_CutScene_5045");
				return;
			} else {
				break;
			}

		default:
			break;
		}

		// Reached by every path that breaks out of the switch, which means no cutscene was chosen.
		CrossCtl.instance.GoOtherScene("Battle");
	}
	
	/// <summary>
	/// Handles only Msg events and dispatches on the reply's "cmd" field; a command matching no
	/// case is ignored.
	/// </summary>
	public void handleNetworkEvent( NetworkEvent eType, string msg)
	{
		if (eType == NetworkEvent.Msg) {
			
			JSONNode vNode = JSONNode.Parse (msg);
			
			switch ((string)vNode["cmd"]) {

			case "ADS_RPL":
			{
				//광고 reward는 우선 골드로
				string code		= (string)vNode["code"];
				// The reward amount from "msg" is used only to fill in the alert text.
				string gold		= (string)vNode["msg"];
				
				GameObject vUiCamaraObj = null;
				if(code == "OK"){
					// Core is updated only on success, and the on-screen label is refreshed only
					// if a UI_UserDataLabel object is in the scene.
					InstanceDataManager.userAccountData.core = vNode["core"].AsInt;
					
					vUiCamaraObj = GameObject.Find("UI_UserDataLabel");
					
					if(vUiCamaraObj != null)
						vUiCamaraObj.GetComponent<UI_UserDataLabel>().SetLabel_Core();
				}
				
				// A code that is neither "OK" nor "NO" leaves the text empty, but the popup below
				// still opens.
				string alertMsg = string.Empty;
				if(code == "OK"){
					alertMsg = string.Format(StaticDataManager.GetTxtLocalizeInfo("ADS_RESULT_OK").txt, gold);
				}else if(code == "NO"){
					alertMsg = string.Format(StaticDataManager.GetTxtLocalizeInfo("ADS_RESULT_NO").txt, gold);
				}
				
				// The popup is parented to the UI_SelectMap object, so that object must exist in
				// the scene.
				vUiCamaraObj = GameObject.Find("UI_SelectMap");
				
				PopupBoxCtrl.instance.OpenPopup(vUiCamaraObj.transform, alertMsg, null);
				
			}break;
			
			case "BATTLE_START_RPL":
				
				string battle_result 	= (string)vNode["msg"];
				// A "Y" in this field starts the fuel timer after a successful start.
				string serverCheckYN 	= (string)vNode["code"];
				
				
				if(battle_result == "OK")
				{
					InstanceDataManager.userAccountData.fuel	= vNode["fuel"].AsInt;
					InstanceDataManager.userAccountData.gold 	= vNode["gold"].AsInt;
					
					FadePanelCtrl.instance.InitFadeIn(this, "BattleStart", 1.0f);

					if(serverCheckYN == "Y"){
						cc.StartFuelTimer();
					}else{
					}
				}
				else
				{
					// On failure the blocking panel is lifted and the reply's "info" text goes to
					// the screen's error handler.
					GameObject.Find("UI_SelectMap").GetComponent<UI_SelectMap>().SetActiveBlockingPanel(false);
					GameObject.Find("UI_SelectMap").GetComponent<UI_SelectMap>().BattleStartRplError((string)vNode["info"]);
					
				}
				
				break;

			case "STAGE_CLEAR_LIST_RPL":
			{
				// The blocking panel is lifted before the "N" check, so it clears even when no
				// list follows.
				GameObject.Find("UI_SelectMap").GetComponent<UI_SelectMap>().SetActiveBlockingPanel(false);

				string clearInfo = (string)vNode["info"];
				// "N" means there is no clear list; returning here skips reading the hard and hell
				// fields and opening the stage list.
				if(clearInfo == "N")return;
				string clearInfoHard = (string)vNode["info_hard"];
				string clearInfoHell = (string)vNode["info_hell"];

				GameObject.Find("UI_SelectMap").GetComponent<UI_SelectMap>().GoStageListPanel(clearInfo,clearInfoHard,clearInfoHell);
			}
				
				break;
				
			}
		}
	}
	
	public void SetBackgroundMap()
	{
		// The campaign ID is zero-padded to two digits, so campaign 3 gives "03" and the prefab
		// name BattleMap03_01.
		string strMapKey = string.Format ("{0:D2}", (int)EntryManager.instance.GetCampaignID());

		CheckPrefab ("BattleMap" + strMapKey + "_01");
	}
	
	private void CheckPrefab(string mapName)
	{
		// Asking again for the current map keeps the existing background instead of destroying it
		// and loading it a second time.
		if(curMapName == mapName) return;
		
		if(battleBG != null){
			DestroyImmediate(battleBG);
			battleBG = null;
		}
		
		// The requested name is stored even when the fallback map is shown, so asking again for a
		// missing map does not reload the fallback.
		curMapName = mapName;
		GameObject mapPrefab = Resources.Load(GameDefine.BattleBgPrefabPath + mapName) as GameObject;
		
		//해당 배경 맵이 없을 경우 01번 맵으로 보여줍니다
		if(mapPrefab == null){
			// A missing prefab falls back to BattleMap01_01.
			battleBG = Instantiate( Resources.Load(GameDefine.BattleBgPrefabPath + "BattleMap01_01" )) as GameObject;
		}else{
			battleBG = Instantiate( mapPrefab ) as GameObject;
		}
		
		// Every background is placed at the same fixed world position.
		battleBG.transform.position = new Vector3(105f, 1.6f, 0f);
		
	}
	
}
