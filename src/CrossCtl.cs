using UnityEngine;
using SimpleJSON;

/// <summary>
/// The bridge to the game server, kept across scenes: each scene's controller registers through
/// getInstance, and every reply reaches its handleNetworkEvent in the main thread. It also logs in,
/// changes scenes, runs the fuel timer, sends the requests the scripts leave to it, handles the
/// replies no scene handles, and calls the ad service.
/// </summary>
public class CrossCtl : Immortal<CrossCtl> {

	private MonoBehaviour receiver;
	private bool receiverIsInit;
	private string notice = "";
	private bool bootFailed;
	private bool fuelTimerOn;

	/// <summary>
	/// Registers the controller on owner (the script with handleNetworkEvent) as the receiver of
	/// the replies. The Init scene's controller starts the connection and the login.
	/// </summary>
	public static CrossCtl getInstance(GameObject owner){
		CrossCtl cc = instance;
		foreach( MonoBehaviour mb in owner.GetComponents<MonoBehaviour>() ){
			if( mb.GetType().GetMethod("handleNetworkEvent") != null ){
				cc.receiver = mb;
			}
		}
		cc.receiverIsInit = cc.receiver is InitCtl;
		if( cc.receiverIsInit ){
			cc.Boot();
		}
		return cc;
	}

	/// <summary>
	/// Connects and asks for the notice; its reply goes on to the login.
	/// </summary>
	void Boot(){
		JSONClass req = new JSONClass();
		req.Add("cmd", "NOTICE_REQ");
		bootFailed = !SockCtl.instance.Send(req.ToString());
	}

	void Update(){
		if( bootFailed ){
			bootFailed = false;
			Deliver(NetworkEvent.Disconnected, "No connection to the server");
		}
		HandleReplies();
	}

	void HandleReplies(){
		string msg;
		while( (msg = SockCtl.instance.Receive()) != null ){
			if( !HandleOwnReply(JSONNode.Parse(msg), msg) ){
				Deliver(NetworkEvent.Msg, msg);
			}
		}
	}

	void Deliver(NetworkEvent eType, string msg){
		if( receiver == null ){
			return;
		}
		receiver.GetType().GetMethod("handleNetworkEvent").Invoke(receiver, new object[]{ eType, msg });
	}

	/// <summary>
	/// The replies no scene handles; false hands the reply on to the scene.
	/// </summary>
	bool HandleOwnReply(JSONNode rpl, string msg){
		UserAccountData account = InstanceDataManager.userAccountData;
		switch( (string)rpl["cmd"] ){
		case "NOTICE_RPL":
			notice = rpl["notice"];
			if( PlayerPrefs.GetString("nick") != string.Empty ){
				doAuth(PlayerPrefs.GetString("nick"), PlayerPrefs.GetString("passwd"));
			}else{
				Deliver(NetworkEvent.Msg, "Need login info");
			}
			return true;
		case "LOGIN_RPL":
			if( (string)rpl["code"] != "OK" ){
				if( receiverIsInit ){
					Deliver(NetworkEvent.Msg, "Need login info");
				}else{
					Deliver(NetworkEvent.PassMismatch, msg);
				}
				return true;
			}
			SockCtl.instance.AppRestartData();
			account.SetUserAccountData(rpl["account"]);
			InstanceDataManager.hasTankList.HasTankInfoDic.Clear();
			InstanceDataManager.hasTankList.SetHasTankData(rpl["tankList"]);
			InstanceDataManager.hasItemList.HasItemInfoDic.Clear();
			for( int i = 0; i < rpl["itemList"].Count; i++ ){
				InstanceDataManager.ItemListSave(rpl["itemList"][i]["id"].AsInt, rpl["itemList"][i]["quantity"].AsInt);
			}
			InstanceDataManager.hasPostList.SetHasPostData(rpl["postList"]);
			if( receiverIsInit ){
				Deliver(NetworkEvent.Msg, "Login OK");
			}else{
				Deliver(NetworkEvent.Logined, msg);
			}
			return true;
		case "LOAD_HAS_POST_RPL":
			InstanceDataManager.hasPostList.SetHasPostData(rpl["postList"]);
			GameObject lobby = GameObject.Find("UI_Lobby");
			if( lobby != null ){
				lobby.GetComponent<UI_Lobby>().SetPostNewMark();
			}
			return true;
		case "FUEL_PLUS_RANK_UP_CHECK_RPL":
			SetSceneBlock(false);
			if( (string)rpl["code"] == "OK" ){
				UI_UserDataLabel.instance.OpenPopupFuelPlusRank(string.Format(StaticDataManager.GetTxtLocalizeInfo("FUEL_PLUS_RANK_UP").txt, rpl["price"].AsInt, rpl["fuelMax"].AsInt));
			}else{
				UI_UserDataLabel.instance.OpenPopupBridge(StaticDataManager.GetTxtLocalizeInfo("MAX_VALUE").txt);
			}
			return true;
		case "FUEL_PLUS_RANK_UP_OK_RPL":
			SetSceneBlock(false);
			if( (string)rpl["code"] == "OK" ){
				account.fuel = rpl["fuel"].AsInt;
				account.fuelMax = rpl["fuelMax"].AsInt;
				account.fuelPlusRank = rpl["fuelPlusRank"].AsInt;
				account.core = rpl["core"].AsInt;
				UI_UserDataLabel.instance.SetLabel_Fuel();
				UI_UserDataLabel.instance.SetLabel_Core();
			}else{
				UI_UserDataLabel.instance.OpenPopupBridge(StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_2").txt);
			}
			return true;
		case "DELETE_ACCOUNT_RPL":
			SockCtl.instance.Disconnect();
			SockCtl.instance.UserDataDelete();
			Application.LoadLevel("Init");
			return true;
		case "PUSH_MSG_ON_RPL":
			return true;
		}
		return false;
	}

	/// <summary>
	/// Lifts the input block that the status bar's fuel button raised in this scene.
	/// </summary>
	void SetSceneBlock(bool block){
		switch( Application.loadedLevelName ){
		case "Deploy":		GameObject.Find("UI_Lobby").GetComponent<UI_Lobby>().SetBlockingPanelEnable(block); break;
		case "Garage":		GameObject.Find("UI_Garage").GetComponent<UI_Garage>().SetUiInputBlock(block); break;
		case "Gettank":		GameObject.Find("UI_Gettank").GetComponent<UI_GetTank>().SetUiInputBlock(block); break;
		case "SelectMap":	GameObject.Find("UI_SelectMap").GetComponent<UI_SelectMap>().SetActiveBlockingPanel(block); break;
		case "Shop":		GameObject.Find("UI_Shop").GetComponent<UI_Shop>().SetUiInputBlock(block); break;
		}
	}

	public void sendMessageToServer(string json){
		SockCtl.instance.Send(json);
	}

	/// <summary>
	/// Reads the replies that are in first, so the notice is there when the Init scene starts.
	/// </summary>
	public string GetInitServerMsg(){
		HandleReplies();
		return notice;
	}

	public void GoOtherScene(string sceneName){
		Application.LoadLevel(sceneName);
	}

	public void doAuth(string nick, string passwd){
		SockCtl.instance.nick = nick;
		SockCtl.instance.SetPasswd(passwd);
		JSONClass req = new JSONClass();
		req.Add("cmd", "LOGIN_REQ");
		req.Add("nick", nick);
		req.Add("passwd", passwd);
		sendMessageToServer(req.ToString());
	}

	public void doDeleteAccount(string nick){
		JSONClass req = new JSONClass();
		req.Add("cmd", "DELETE_ACCOUNT_REQ");
		req.Add("nick", nick);
		sendMessageToServer(req.ToString());
	}

	/// <summary>
	/// Every second one second less to the next fuel point; at zero the point is added and the
	/// countdown starts again, until the tank is full.
	/// </summary>
	public void StartFuelTimer(){
		if( !fuelTimerOn ){
			fuelTimerOn = true;
			InvokeRepeating("FuelTimer", 1f, 1f);
		}
	}

	void FuelTimer(){
		UserAccountData account = InstanceDataManager.userAccountData;
		if( account.fuel >= account.fuelMax ){
			account.fuelChargeTimeNeedSec = GameDefine.FuelChargeTimeNeedSec_Max;
			return;
		}
		account.fuelChargeTimeNeedSec--;
		if( account.fuelChargeTimeNeedSec <= 0 ){
			account.fuel++;
			account.fuelChargeTimeNeedSec = GameDefine.FuelChargeTimeNeedSec_Max;
		}
	}

	public void SendScenarioSetpReq(){
		JSONClass req = new JSONClass();
		req.Add("cmd", "SCENARIO_STEP_SAVE_REQ");
		req.Add("step", "" + InstanceDataManager.userAccountData.scenarioStep);
		sendMessageToServer(req.ToString());
	}

	/// <summary>
	/// The server checks the deployed tanks, their level and fuel, and the skills' gold.
	/// </summary>
	public void SendToBattleStartReq_cc(int stageID){
		EntryManager entry = Singleton<EntryManager>.instance;
		string skills = "";
		foreach( SkillDB.SkillInfo skill in entry.GetBattleSkillInfoList() ){
			skills += (int)skill.id + "/";
		}
		JSONClass req = new JSONClass();
		req.Add("cmd", "BATTLE_START_REQ");
		req.Add("stageID", "" + stageID);
		req.Add("stageLv", "" + (int)entry.GetStageLevelID());
		req.Add("members", string.Join("/", entry.GetBattleMember()));
		req.Add("skills", skills.TrimEnd('/'));
		sendMessageToServer(req.ToString());
	}

	/// <summary>
	/// Plays a rewarded video; when it was watched to the end the server grants the reward.
	/// </summary>
	public void OnButton_Ads(string where){
		AdService.ShowRewardedVideo(delegate(bool watched){
			if( watched ){
				JSONClass req = new JSONClass();
				req.Add("cmd", "ADS_REQ");
				req.Add("place", where);
				sendMessageToServer(req.ToString());
			}
		});
	}

	public void banner_open(string adUnitId){
		AdService.ShowBanner(adUnitId);
	}

	public void banner_on_off(bool visible){
		AdService.SetBannerVisible(visible);
	}

	public void banner_close(){
		AdService.CloseBanner();
	}

	public void FuelPlusRankUpCheckReq(){
		JSONClass req = new JSONClass();
		req.Add("cmd", "FUEL_PLUS_RANK_UP_CHECK_REQ");
		sendMessageToServer(req.ToString());
	}

	public void FuelPlusRankUpOkReq(){
		JSONClass req = new JSONClass();
		req.Add("cmd", "FUEL_PLUS_RANK_UP_OK_REQ");
		sendMessageToServer(req.ToString());
	}
}
