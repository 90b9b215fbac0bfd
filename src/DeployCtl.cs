/*
 * Runs the lobby deployment board: a row of scene tiles named LobbyTankPosition0,
 * LobbyTankPosition1 and so on, each able to hold one spawned tank. Which owned tank sits on which
 * tile is saved in PlayerPrefs under the player's nick plus "_lobbyPosID_" and the index, with
 * 99999 meaning empty. The same state is mirrored in stageArray and the EntryManager battle
 * members. Clicks reach PickOnTouch through the NGUI camera hook set in Awake; there a tile is
 * raised as the current selection and a tank is placed, moved or lifted. Server replies for the
 * lobby arrive at handleNetworkEvent, which updates account data and the lobby UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class DeployCtl : MonoBehaviour
{
	/// <summary>
	/// Lazily resolved singleton: the first access finds a DeployCtl already in the scene, and only
	/// if none exists creates a new GameObject carrying one.
	/// </summary>
	private static DeployCtl Instance = null;
	public static DeployCtl instance
	{
		get
		{
			if( null == Instance ){
				Instance = GameObject.FindObjectOfType (typeof(DeployCtl)) as DeployCtl;
				if( null == Instance ){
					
					Instance = new GameObject("DeployCtl").AddComponent<DeployCtl>();
				}
			}			
			return Instance;
		}
	}
	/// <summary>
	/// The tile currently raised as selected, or null. CurrentStation_Down must only run while it
	/// is set, because it parses the index from this object's name.
	/// </summary>
	private GameObject currentStation ;
	
	private CrossCtl cc;
	
	private UI_Lobby ui_lobby;
	
	private UILabel lable_status;
	
	private LevelDB levelDB = new LevelDB();
	
	/// <summary>
	/// One spawned tank per lobby position, indexed like the LobbyTankPosition tiles. A null entry
	/// is an empty position, which is what IsDeploymentSpaceEnough looks for.
	/// </summary>
	private GameObject[] stageArray = new GameObject[GameDefine.MaxBattleMember];


	void Awake ()
	{
		// Cleared first so that SetTankList can respawn the board from PlayerPrefs without stale
		// entries.
		InstanceDataManager.lobbyPosInfoDic.Clear();		
		
		cc = CrossCtl.getInstance (gameObject);
		cc.StartFuelTimer();

		Singleton<EntryManager>.instance.InitBattleMember();
		
		// Assigning rather than adding replaces whatever click handler UICamera had before.
		UICamera.onClick	= onClickHandler;

		SetTankList();
	}

		
	void Start () {

		TankListPlate.instance.ResetTankListSlot(0);
		
		// ui_lobby is only looked up here, so PickOnTouch and the reply handlers that call into it
		// rely on Start having run.
		ui_lobby = GameObject.Find("UI_Lobby").GetComponent<UI_Lobby>();
		ui_lobby.SetLimitLabel();
		
		LoadHasPostList();
	}


	private void LoadHasPostList(){
		
		JSONClass _params = new JSONClass();
		_params.Add ("cmd", "LOAD_HAS_POST_REQ");	
		
		// 서버에 톡신 한다. 
		CrossCtl.instance.sendMessageToServer(_params.ToString());	
		
	}


	/// <summary>
	/// Rebuilds the board from PlayerPrefs. For each position, a missing key reads as 99999 and is
	/// written back so the key exists. An id for a tank the player no longer owns is reset to
	/// 99999, and any other id is spawned on its tile into stageArray.
	/// </summary>
	private void SetTankList()
	{
		for(int i=0; i<GameDefine.MaxBattleMember; i++)
		{
			int hasId = PlayerPrefs.GetInt(InstanceDataManager.userAccountData.nick + "_lobbyPosID_" + i, 99999);

			if( hasId == 99999){
				PlayerPrefs.SetInt(InstanceDataManager.userAccountData.nick + "_lobbyPosID_" + i, 99999);
			}else
			{
				if(InstanceDataManager.GetHasTankInfo(hasId) != null)
				{
					GameObject obj = GameObject.Find ("LobbyTankPosition" + i);
										
					Immortal<UI_Eff>.instance.SpawnTankAtAnchor(ref stageArray[i], obj, "lobby", hasId, i, false);

				}else
				{					
					PlayerPrefs.SetInt(InstanceDataManager.userAccountData.nick + "_lobbyPosID_" + i, 99999);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Selects a position from outside the board. Any tile already raised is lowered first, and -1
	/// only clears the selection. Otherwise a tank on that position is lifted by 0.3 and its tile
	/// is set to height 0.3.
	/// </summary>
	public void CurrentStation_Up(int index)
	{
		//출격준비 창을 갈때 뭔가 움직임이 있다면 초기화 해준다.
		if(currentStation != null){
			CurrentStation_Down();			
		}
		
		//인덱스가 -1이라면 그냥 return
		if(index == -1)return;
		
		//해당 위치에 배치된 병사가 있다면 올려줌
		if(stageArray[index] != null){
			TankListPlate.instance.ReleaseBtnSetActive(index, true);
			
			stageArray[index].transform.position = new Vector3(stageArray[index].transform.position.x, stageArray[index].transform.position.y+0.3f, stageArray[index].transform.position.z);
		}	
		//해당 타일 강조
		currentStation = GameObject.Find ("LobbyTankPosition" + index);
		
		currentStation.transform.position = new Vector3(currentStation.transform.position.x, 0.3f, currentStation.transform.position.z);
	}
	
	
	public void CurrentStation_Down()
	{
		// Tile names carry their index, so "LobbyTankPosition2" becomes 2; a tile named any other
		// way would make int.Parse throw.
		int stationPos = int.Parse(currentStation.name.Replace("LobbyTankPosition", string.Empty));
		TankListPlate.instance.ReleaseBtnSetActive(stationPos, false);

		currentStation.transform.position = new Vector3(currentStation.transform.position.x, 0f, currentStation.transform.position.z);
		// A tank raised on the tile comes down with it, to the 0.4 above the tile it was placed at.
		if(stageArray[stationPos] != null){
			stageArray[stationPos].transform.position = new Vector3(stageArray[stationPos].transform.position.x, currentStation.transform.position.y + 0.4f, stageArray[stationPos].transform.position.z);
		}
		currentStation = null;
	}
	
	
	
	////////////////////////////////////////////////////////////////////이하는 배치 관련 
	
	private void PickOnTouch()
	{
		Ray ray 	= Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if ( Physics.Raycast( ray, out hit, Mathf.Infinity) )
		{	

			GameObject obj = hit.collider.gameObject;
			int thisPos = 0;
			// A tank found in stageArray is swapped for its own tile, so clicking a tank acts like
			// clicking the tile beneath it. A tank-tagged object not in the array fails the stage
			// check below, and the click does nothing.
			if(hit.collider.gameObject.tag=="tank"){
				for(int i=0; i<stageArray.Length;i++)
				{
					if(hit.collider.gameObject == stageArray[i]) {
						
						thisPos = i;
						
						obj = GameObject.Find("LobbyTankPosition" + thisPos);
						break;
					}
				}
			}			
			
			if( obj.tag == "stage" ){
                SoundManager.instance.PlayEffSound("eff2");
                // thisPos is read again from the tile name here, so its earlier value never
                // matters.
                thisPos = int.Parse(obj.name.Replace("LobbyTankPosition", string.Empty));
				
				// Clicking the tile that is already raised just lowers it, toggling the selection
				// off.
				if(currentStation == obj){
					//전꺼 끄기
					CurrentStation_Down();
				}else{
					// prevPos keeps the index of the tile selected before this click, or -1. It
					// decides below whether a tank is moved between tiles or placed from the list.
					int prevPos = -1;
					
					if(currentStation != null){
						prevPos = int.Parse(currentStation.name.Replace("LobbyTankPosition", string.Empty));
						CurrentStation_Down();
					}
					
					if(stageArray[thisPos] == null){

						TankListPlate.instance.PrevSelectedSlotColorChange ();
						
						//배치된 곳에서 옮겨왔다면
						if( prevPos != -1){
							//라벨 및 정보 갱신
							if(stageArray[prevPos] != null){
								// The saved id must be read before ReleaseDeployTank resets this
								// key to 99999. Example: tile 1 is selected holding tank 501 and
								// tile 3 is clicked; 501 is read, position 1 is released, and 501
								// is spawned on tile 3.
								int selectedHasTankID = PlayerPrefs.GetInt(InstanceDataManager.userAccountData.nick + "_lobbyPosID_" + prevPos);
								
								ReleaseDeployTank(prevPos);
								
								GameObject plateObj = GameObject.Find ("LobbyTankPosition" + thisPos);
								Immortal<UI_Eff>.instance.SpawnTankAtAnchor(ref stageArray[thisPos], plateObj, "lobby", selectedHasTankID, thisPos, false);

								TankListPlate.instance.ReleaseBtnSetActive(thisPos, true);

								TankListPlate.instance.SetSlotSelectFromDeploy(Singleton<EntryManager>.instance.GetBattleMember()[thisPos]);
								TankListPlate.instance.SelectedSlot_ColorChange ();
							}
						}else{
							//리스트에서 새로 가져왔다면
							//리스트에서 선택된 TILE_ID를 가져오자. 
							int selectedTankID = TankListPlate.instance.GetSelectedSlot_TankID();
							// -1 means nothing is selected in the tank list, so the click only
							// selects the empty tile.
							if(selectedTankID != -1)
							{
								//배치완료
								GameObject plateObj = GameObject.Find ("LobbyTankPosition" + thisPos);
								Immortal<UI_Eff>.instance.SpawnTankAtAnchor(ref stageArray[thisPos], plateObj, "lobby", selectedTankID, thisPos, false);

								TankListPlate.instance.ReleaseBtnSetActive(thisPos, true);

								TankListPlate.instance.SetSlotSelectFromDeploy(Singleton<EntryManager>.instance.GetBattleMember()[thisPos]);
								TankListPlate.instance.SelectedSlot_ColorChange ();

								//튜토리얼 진행중 막판에 한판 뛸때
								if(InstanceDataManager.userAccountData.scenarioStep == 1 && InstanceDataManager.tutorial_Step == 5)
								{
									ui_lobby.OnTutorial1_Step6();
								}
								
							}
						}
					}else{
						
						// Clicking an occupied tile lifts its tank by 0.3 and shows its release
						// button instead of placing anything.
						stageArray[thisPos].transform.position = new Vector3(stageArray[thisPos].transform.position.x, stageArray[thisPos].transform.position.y+0.3f, stageArray[thisPos].transform.position.z);
						
						TankListPlate.instance.ReleaseBtnSetActive(thisPos, true);

						TankListPlate.instance.SetSlotSelectFromDeploy(Singleton<EntryManager>.instance.GetBattleMember()[thisPos]);
					}
					
					// Clears the list selection on every branch here, so a list pick is used for
					// at most one placement.
					TankListPlate.instance.SetSelectedSlot_TankID_release();
					
					//지금꺼 켜기
					currentStation = obj;
					currentStation.transform.position = new Vector3(currentStation.transform.position.x, 0.3f, currentStation.transform.position.z);

				}				
				// Runs for every tile click, including the toggle-off case.
				ui_lobby.SetLimitLabel();
			}
				
		}
	}

	
	void onClickHandler (GameObject go)
	{
		// Clicks over NGUI widgets are ignored, so a button tap never also picks a tile behind it.
		if (UICamera.isOverUI)
		{
			return;
		}
		
		PickOnTouch();
	}
	
	
	//해당 위치의 배치된 오브젝트 해제
	public void ReleaseDeployTank(int _pos){
		
		// Does nothing for an empty position. The saved id is read before the key is reset so the
		// matching lobbyPosInfoDic entry can be removed. The battle member at this position is
		// then set to -1.
		if(stageArray[_pos] != null){
			
			int hasId = PlayerPrefs.GetInt(InstanceDataManager.userAccountData.nick + "_lobbyPosID_" + _pos);
			
			
			// 해당 위치에 연관된 tankPosInfo 삭제
			InstanceDataManager.lobbyPosInfoDic.Remove(hasId);
			
			Destroy(stageArray[_pos]);
			stageArray[_pos] = null;
			
			PlayerPrefs.SetInt(InstanceDataManager.userAccountData.nick+"_lobbyPosID_"+_pos, 99999);			
			
			Singleton<EntryManager>.instance.SetBattleMemberID(-1,_pos);
		}		
		
	}
	
	
	
	private void setStatusMessage(string msg)
	{
		if( null != lable_status ){
			lable_status.text = msg;
		}
	}


	public void handleNetworkEvent(NetworkEvent eType, string msg)
	{				
		setStatusMessage("in "+gameObject.name+", network event eType = "+eType+", msg = "+msg);
		
		
		// Only message events are parsed. The JSON cmd field picks the case, and any command not
		// listed falls through with nothing done.
		if( eType == NetworkEvent.Msg ){
			JSONNode jsonMsg = JSONNode.Parse( msg );
			switch( jsonMsg["cmd"] ){
				case "ADS_RPL":
					string code = (string)jsonMsg["code"];
					string message = (string)jsonMsg["msg"];
					
					GameObject go;
					
					// On OK the new core count is stored and shown if the label object exists. The
					// code and message go to UI_Lobby.ad_result in either case.
					if(code == "OK")
					{
						InstanceDataManager.userAccountData.core = jsonMsg["core"].AsInt;
						go = GameObject.Find ("UI_UserDataLabel");
						if(go != null)
						{
							go.GetComponent<UI_UserDataLabel>().SetLabel_Core();
						}
					}
					
					go = GameObject.Find ("UI_Lobby");
					go.GetComponent<UI_Lobby>().ad_result((string)jsonMsg["code"], (string)jsonMsg["msg"]);
					
					break;
					
				case "BUILD_UP_REWARD_RPL":
					
					string checkFlag = (string)jsonMsg["code"];
					
					// A YES reply moves the stored scenario and tutorial steps, sets gold and adds
					// the two reward tanks; any other code shows a localized error. The blocking
					// panel is released either way.
					if(checkFlag == "YES")
					{
						InstanceDataManager.userAccountData.scenarioStep = 5;
						InstanceDataManager.tutorial_Step = 4;
						InstanceDataManager.userAccountData.gold = jsonMsg["gold"].AsInt;
						
						UI_UserDataLabel.instance.SetLabel_Gold();
						
						InstanceDataManager.RewardTankAdd(jsonMsg["tankInfo1"].ToString());
						InstanceDataManager.RewardTankAdd(jsonMsg["tankInfo2"].ToString());
					}else{
						UI_UserDataLabel.instance.OpenPopupBridge(StaticDataManager.GetTxtLocalizeInfo("TUTORIAL_ERR_2").txt);
					}

					GameObject.Find ("UI_Lobby").GetComponent<UI_Lobby>().SetBlockingPanelEnable(false);
					
					break;
					
				case "STAGE_REWARD_RPL":
				case "SHOW_ME_THE_MONEY_RPL":
					
					// Both replies carry the same four currency values and share one update.
					UserDataLabel_update(jsonMsg["gold"].AsInt, jsonMsg["medal"].AsInt, jsonMsg["core"].AsInt, jsonMsg["fuel"].AsInt);
					
				break;
				
				
				case "POST_ITEM_GET_RPL":					

					UserDataLabel_update(jsonMsg["gold"].AsInt, jsonMsg["medal"].AsInt, jsonMsg["core"].AsInt, jsonMsg["fuel"].AsInt);
					
					string desc = string.Empty;
					int itemID = jsonMsg["itemId_origin"].AsInt;
					int itemID_res = jsonMsg["itemID"].AsInt;
					int quantity = jsonMsg["quantity"].AsInt;					
					
					// Origin ids 10 through 14 use the format naming both the origin item and the
					// item it became; all others name only the received item. Both formats take
					// the quantity last.
					if(itemID >= 10 && itemID <= 14){
					
						ItemDB.ItemInfo origin = StaticDataManager.GetItemInfo(itemID);
						ItemDB.ItemInfo res = StaticDataManager.GetItemInfo(itemID_res);
						
						string format = StaticDataManager.GetTxtLocalizeInfo("SECRETBOX_REWARD").txt;
						desc = string.Format(format, origin.name, res.name, quantity);						
						
					}else{
						
						string format = StaticDataManager.GetTxtLocalizeInfo("GET_POST_ITEM").txt;
						
						desc = string.Format(format, StaticDataManager.GetItemInfo(itemID_res).name, quantity);
					}
					
					// 인벤 저장해주고
					InstanceDataManager.ItemListSave(itemID_res, quantity);
						
					// 팝업
					PopupBoxCtrl.instance.OpenPopup(ui_lobby.transform, desc, null);
					
					// 블럭 해제
					GameObject.Find ("UI_Lobby").GetComponent<UI_Lobby>().SetBlockingPanelEnable(false);
					
					break;
					
				case "TANK_RES_LOCK_RPL":
					
					string lockMsg = (string)jsonMsg["code"];
					
					GameObject.Find ("UI_Lobby").GetComponent<UI_Lobby>().SetBlockingPanelEnable(false);
					
					// The blocking panel is already released; any code other than "Y" shows an
					// ERROR popup.
					if(lockMsg != "Y"){
						PopupBoxCtrl.instance.OpenPopup(ui_lobby.transform, "ERROR", null);
					}

					break;

				case "RANK_LIST_RPL":
					
					GameObject.Find ("UI_Lobby").GetComponent<UI_Lobby>().SetBlockingPanelEnable(false);
				
					string myRank = (string)jsonMsg["myRank"];
				
					string rankList = (string)jsonMsg["rankList"];
				
					// rankList arrives as a JSON string inside the message, so it is parsed a
					// second time.
					JSONNode rankListParam = JSONNode.Parse(rankList);
				
					SetRankListData(myRank, rankList, rankListParam);
				
					break;
			}
			
		}
	}


	
	
	// userData 쏴주는 애들
	private void UserDataLabel_update(int _gold, int _medal, int core, int _fuel)
	{
		// All four values are stored before any label refresh, so each label reads the new account
		// data.
		InstanceDataManager.userAccountData.gold = _gold;
		InstanceDataManager.userAccountData.medal = _medal;
		InstanceDataManager.userAccountData.core = core;
		InstanceDataManager.userAccountData.fuel = _fuel;
		
		UI_UserDataLabel.instance.SetLabel_Gold();
		UI_UserDataLabel.instance.SetLabel_Medal();
		UI_UserDataLabel.instance.SetLabel_Core();
		UI_UserDataLabel.instance.SetLabel_Fuel();
	}
	
	
	private void SetRankListData(string myRank, string rankList, JSONNode rankListParam)
	{
		int temp_rank = 1;
		
		// rankListParam is a flat array alternating nick and exp, so it is read two entries at a
		// time and rank follows list order. For example, ["a", 120, "b", 90] gives a rank 1 and b
		// rank 2, each with a level computed from exp by LevelDB. Entries are appended to
		// InstanceDataManager.rankingList.
		for(int i=0; i<rankListParam.Count; i += 2)
		{
			string temp_nick = (string)rankListParam[i];
			int temp_exp = rankListParam[i+1].AsInt;
			
			InstanceDataManager.HasRankInfo newInfo = new InstanceDataManager.HasRankInfo();
			
			newInfo.rank = temp_rank;
			newInfo.nick = temp_nick;
			newInfo.lv = levelDB.GetLevelByExp(temp_exp); 		
			newInfo.exp = temp_exp;
			
			
			InstanceDataManager.rankingList.Add(newInfo);
			
			temp_rank = temp_rank + 1;
		}
		
		GameObject.Find ("UI_Lobby").GetComponent<UI_Lobby>().SetMyRankInfo(myRank);
		GameObject.Find ("UI_Lobby").GetComponent<UI_Lobby>().SetRankList();
	}

	
	public bool IsDeploymentSpaceEnough(){
		
		// Returns true as soon as any position is empty, and false only when every entry of
		// stageArray holds a tank.
		for(int i=0; i<stageArray.Length; i++){		
			if(stageArray[i] == null){
				return true;
			}
		}
		
		return false;
	}
}
