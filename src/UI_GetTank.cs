/*
 * Tank lottery screen: it shows gold, medal and core lottery prices and the player's order-sheet
 * counts, and sends lottery requests to the server. Each lottery button reads its price from
 * static data and calls LotteryCheck. LotteryCheck checks cargo space, lets order sheets (items 1,
 * 2, 3) cover draws, checks funds, deducts sheets locally, sends the request, blocks input and
 * starts the draw animation. isLotteryPlaying stays set until an OK button clears it. The screen
 * also advances scenario-1 tutorial steps and can request a cargo extension.
 */
using UnityEngine;
using SimpleJSON;

public class UI_GetTank : MonoBehaviour{
	/// <summary>
	/// Set by LotteryCheck once a request is sent, and cleared only by the two OK handlers. While
	/// it is set, LotteryCheck and OnButton_Back return early.
	/// </summary>
	private bool isLotteryPlaying;
	private GameObject button_Back;
	private GameObject button_Lottery_Gold_1;
	private GameObject button_Lottery_Gold_10;
	private GameObject button_Lottery_Medal_1;
	private GameObject button_Lottery_Medal_10;
	
	private GameObject button_Lottery_Core_1;
	private GameObject button_Lottery_Core_10;
	
	
	private GameObject plate_TankLotteryList;
	
	private GameObject button_state_ok;
	private GameObject button_state_ok_10;
	
	private GameObject blockingPanel;
	
	private UILabel label_OrderSheet_gold;
	private UILabel label_OrderSheet_medal;
	private UILabel label_OrderSheet_core;
	
	/// <summary>
	/// Seconds counted by BlockingPanelTimer since the block panel was shown. SetUiInputBlock
	/// resets it.
	/// </summary>
	private int blockingPanelTimeOut;
	
	void Awake(){
		isLotteryPlaying = false;
		plate_TankLotteryList = transform.Find("GetTankList").gameObject;
		
		// The price labels show the single-draw price from each currency's lottery entry.
		transform.Find("GetTankList/Grade_Gold/Price/Info").GetComponent<UILabel>().text = "" + StaticDataManager.GetLotterysInfo("gold_1").price;
		transform.Find("GetTankList/Grade_Medal/Price/Info").GetComponent<UILabel>().text = "" + StaticDataManager.GetLotterysInfo("medal_1").price;
		transform.Find("GetTankList/Grade_Core/Price/Info").GetComponent<UILabel>().text = "" + StaticDataManager.GetLotterysInfo("core_1").price;
		
		label_OrderSheet_gold = transform.Find("GetTankList/Grade_Gold/Quantity/Info").GetComponent<UILabel>();
		label_OrderSheet_medal = transform.Find("GetTankList/Grade_Medal/Quantity/Info").GetComponent<UILabel>();
		label_OrderSheet_core = transform.Find("GetTankList/Grade_Core/Quantity/Info").GetComponent<UILabel>();
		
		blockingPanel = transform.Find( "BlockingPanel" ).gameObject;

		
		SetUI_Button();
		// Runs after the nodes above are found, because SetOrderSheetLabel writes to the three
		// quantity labels.
		SetOrderSheetLabel();
	}
	private void SetOrderSheetLabel(){
		// Item ids 1, 2 and 3 are the gold, medal and core order sheets, the same mapping
		// LotteryCheck uses. A missing record shows 0.
		HasItemList.HasItemInfo goldOrderSheet = InstanceDataManager.GetHasItemInfo( 1 );
		if( goldOrderSheet == null){
		 	label_OrderSheet_gold.text = "" + 0;
		}else{
			label_OrderSheet_gold.text = "" + goldOrderSheet.quantity;
		}
		
		HasItemList.HasItemInfo medalOrderSheet = InstanceDataManager.GetHasItemInfo( 2 );
		if( medalOrderSheet == null ){
			label_OrderSheet_medal.text = "" + 0;
		}else{
			label_OrderSheet_medal.text = "" + medalOrderSheet.quantity;
		}
		
		HasItemList.HasItemInfo coreOrderSheet = InstanceDataManager.GetHasItemInfo( 3 );
		if( coreOrderSheet == null ){
			label_OrderSheet_core.text = "" + 0;
		}else{
			label_OrderSheet_core.text = "" + coreOrderSheet.quantity;
		}
	}

	void Start(){
		// In scenario step 1 at tutorial step 1, adds the Tutorial1_Step2 overlay under this
		// screen and moves to step 2. OnButton_Lottery_Gold_1 later hides that overlay.
		if( InstanceDataManager.userAccountData.scenarioStep == 1 && InstanceDataManager.tutorial_Step == 1 ){
			GameObject tutorialObj = (GameObject)Instantiate( Resources.Load( GameDefine.TutorialPrefabPath + "Tutorial1_Step2") );
			tutorialObj.transform.parent = transform;
			tutorialObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			tutorialObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			
			InstanceDataManager.tutorial_Step = 2;
		}
	}
	
	
	/// <summary>
	/// Every button gets a click handler plus UI_Eff's press-scale effect.
	/// </summary>
	private void SetUI_Button(){
		button_Back = UIHelper.GetComponentInChildren<BoxCollider>( gameObject, "Button_Back", true ).gameObject;		
		UIEventListener.Get( button_Back ).onClick = OnButton_Back;
		UIEventListener.Get( button_Back ).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
		
		button_Lottery_Gold_1 = UIHelper.GetComponentInChildren<BoxCollider>( gameObject, "Button_Gold1", true ).gameObject;		
		UIEventListener.Get( button_Lottery_Gold_1 ).onClick = OnButton_Lottery_Gold_1;
		UIEventListener.Get( button_Lottery_Gold_1 ).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
		button_Lottery_Gold_10 = UIHelper.GetComponentInChildren<BoxCollider>( gameObject, "Button_Gold10", true ).gameObject;		
		UIEventListener.Get( button_Lottery_Gold_10 ).onClick = OnButton_Lottery_Gold_10;
		UIEventListener.Get( button_Lottery_Gold_10 ).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
		
		button_Lottery_Medal_1 = UIHelper.GetComponentInChildren<BoxCollider>( gameObject, "Button_Medal1", true ).gameObject;		
		UIEventListener.Get( button_Lottery_Medal_1 ).onClick = OnButton_Lottery_Medal_1;
		UIEventListener.Get( button_Lottery_Medal_1 ).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
		button_Lottery_Medal_10 = UIHelper.GetComponentInChildren<BoxCollider>( gameObject, "Button_Medal10", true ).gameObject;		
		UIEventListener.Get( button_Lottery_Medal_10 ).onClick = OnButton_Lottery_Medal_10;
		UIEventListener.Get( button_Lottery_Medal_10 ).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
		
		button_Lottery_Core_1 = UIHelper.GetComponentInChildren<BoxCollider>( gameObject, "Button_Core1", true ).gameObject;		
		UIEventListener.Get( button_Lottery_Core_1 ).onClick = OnButton_Lottery_Core_1;
		UIEventListener.Get( button_Lottery_Core_1 ).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
		button_Lottery_Core_10 = UIHelper.GetComponentInChildren<BoxCollider>( gameObject, "Button_Core10", true ).gameObject;		
		UIEventListener.Get( button_Lottery_Core_10 ).onClick = OnButton_Lottery_Core_10;
		UIEventListener.Get( button_Lottery_Core_10 ).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
		
		button_state_ok = UIHelper.GetComponentInChildren<BoxCollider>( gameObject, "Button_OK", true ).gameObject;		
		UIEventListener.Get( button_state_ok ).onClick = OnButton_state_ok;
		UIEventListener.Get( button_state_ok ).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
		
		button_state_ok_10 = UIHelper.GetComponentInChildren<BoxCollider>( gameObject, "Button_OK_10", true ).gameObject;		
		UIEventListener.Get( button_state_ok_10 ).onClick = OnButton_state_ok_10;
		UIEventListener.Get( button_state_ok_10 ).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
	}

	/// <summary>
	/// Shows the step 3 overlay and sets tutorial step 3, which makes OnButton_state_ok go straight
	/// to Deploy.
	/// </summary>
	public void OnTutorial1_Setp3(){
		GameObject tutorialObj = (GameObject)Instantiate( Resources.Load( GameDefine.TutorialPrefabPath + "Tutorial1_Step3" ) );
		tutorialObj.transform.parent = transform;
		tutorialObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		tutorialObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		InstanceDataManager.tutorial_Step = 3;
	}
	
	
	private void OnButton_state_ok( GameObject btnObj ){
		
		// At tutorial step 3 the OK button leaves for Deploy without clearing isLotteryPlaying or
		// removing the shown tank.
		if( InstanceDataManager.userAccountData.scenarioStep == 1 && InstanceDataManager.tutorial_Step == 3 ){
			CrossCtl.instance.GoOtherScene( "Deploy" );
			return;
		}
		
		SoundManager.instance.PlayEffSound("eff1");
		isLotteryPlaying = false;
		// Clears the shown tank and readies the plate for the next draw, passing false for the
		// single-draw path. It then re-enables the fuel/rank-up button that LotteryCheck disabled.
		GetTankCtl.instance.RemoveTankObj();		
		GetTankCtl.instance.NextLotteryRedy( plate_TankLotteryList, false );
		UI_UserDataLabel.instance.SetEnableFuelRankUpBtn( true );
	}

	public void SetEnable_Button_ok_10(bool isVal ){
		button_state_ok_10.SetActive(isVal);
	}
	
	/// <summary>
	/// Same as the single OK path, but it passes true to NextLotteryRedy and has no tutorial
	/// branch.
	/// </summary>
	private void OnButton_state_ok_10( GameObject btnObj ){
		SoundManager.instance.PlayEffSound("eff1");
		isLotteryPlaying = false;
		GetTankCtl.instance.RemoveTankObj();		
		GetTankCtl.instance.NextLotteryRedy( plate_TankLotteryList, true );
		UI_UserDataLabel.instance.SetEnableFuelRankUpBtn( true );
	}
	
	/// <summary>
	/// Each lottery button passes the matching currency balance and the price for its count. The
	/// 10-draw price is a separate table entry, not ten times the single price.
	/// </summary>
	private void OnButton_Lottery_Core_1( GameObject btnObj ){
		SoundManager.instance.PlayEffSound("eff1");
		
		int needMoney = StaticDataManager.GetLotterysInfo( "core_1" ).price;
		LotteryCheck( InstanceDataManager.userAccountData.core, needMoney, "TANK_LOTTERY_REQ", TankLotteryType._TYPE_CORE, 1 );

	}
	
	private void OnButton_Lottery_Core_10( GameObject btnObj ){
		SoundManager.instance.PlayEffSound("eff1");
		
		int needMoney = StaticDataManager.GetLotterysInfo( "core_10" ).price;
		LotteryCheck( InstanceDataManager.userAccountData.core, needMoney, "TANK_LOTTERY_REQ", TankLotteryType._TYPE_CORE, 10 );

	}
	
	private void OnButton_Lottery_Medal_1( GameObject btnObj ){
		SoundManager.instance.PlayEffSound("eff1");
		
		int needMoney = StaticDataManager.GetLotterysInfo( "medal_1" ).price;
		LotteryCheck( InstanceDataManager.userAccountData.medal, needMoney, "TANK_LOTTERY_REQ", TankLotteryType._TYPE_MEDAL, 1 );

	}
	
	private void OnButton_Lottery_Medal_10( GameObject btnObj ){
		SoundManager.instance.PlayEffSound("eff1");
		
		int needMoney = StaticDataManager.GetLotterysInfo( "medal_10" ).price;
		LotteryCheck( InstanceDataManager.userAccountData.medal, needMoney, "TANK_LOTTERY_REQ", TankLotteryType._TYPE_MEDAL, 10 );

	}	
	
	private void OnButton_Lottery_Gold_1( GameObject btnObj ){
		
		if( InstanceDataManager.userAccountData.scenarioStep == 1 && InstanceDataManager.tutorial_Step == 2 ){
			// Hides the overlay that Start spawned at this tutorial step. The lookup uses the
			// "(Clone)" suffix Unity adds to instantiated objects.
			transform.Find("Tutorial1_Step2(Clone)").gameObject.SetActive(false);
		}
		
		SoundManager.instance.PlayEffSound("eff1");
		
		int needMoney = StaticDataManager.GetLotterysInfo( "gold_1" ).price;	
		LotteryCheck( InstanceDataManager.userAccountData.gold, needMoney, "TANK_LOTTERY_REQ", TankLotteryType._TYPE_GOLD, 1 );
	}
	
	private void OnButton_Lottery_Gold_10( GameObject btnObj ){
		SoundManager.instance.PlayEffSound("eff1");
		
		int needMoney = StaticDataManager.GetLotterysInfo( "gold_10" ).price;	
		LotteryCheck( InstanceDataManager.userAccountData.gold, needMoney, "TANK_LOTTERY_REQ", TankLotteryType._TYPE_GOLD, 10 );
	}
	
	private void OnCargoExtenYes( GameObject btnObj ){
		
		// At the maximum cargo level the request is refused with a popup, and no confirmation
		// follows.
		if(InstanceDataManager.userAccountData.cargoLv >= GameDefine.MaxCargoExtendLevel){
			PopupBoxCtrl.instance.OpenPopup( transform, StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_12").txt, null );
			return;
		}
		
		// PopupBoxCtrl.OnCargoExtenYes decides whether to continue. If it returns false, nothing
		// is sent.
		if( !PopupBoxCtrl.instance.OnCargoExtenYes( transform ) )
			return;
				
		JSONClass aJsonMsg = new JSONClass();
		aJsonMsg.Add("cmd",	"CARGO_EXTEND_REQ" );			
		CrossCtl.instance.sendMessageToServer( aJsonMsg.ToString() );
		// Input stays blocked until SetUiInputBlock(false) is called or the 15-tick timeout fires.
		SetUiInputBlock( true );
		
	}
	
	void BlockingPanelTimer(){
		blockingPanelTimeOut++;
		// The first tick comes 1s after blocking, so about 15s without an unblock shows the
		// connection-lost popup.
		if( blockingPanelTimeOut >= 15 ){
			SetUiInputBlock(false);
						
			string msg = string.Empty;
			if( PlayerPrefs.GetInt("language") == (int)GAME_LANGUAGE_TYPE.Kor){
				msg = "서버와 연결이 끊어졌습니다.\n게임을 다시 시작합니다.";
			}else{
				msg = "Connection with the server has been lost.\nRestart the game.";
			}
			PopupBoxCtrl.instance.OpenPopup( transform, msg, OnButton_Network_Err );
		}
	}
	
	/// <summary>
	/// Disconnects, has SockCtl reset its restart data, then reloads the Init scene.
	/// </summary>
	private void OnButton_Network_Err( GameObject btnObj ){
		SockCtl.instance.Disconnect();		
		SockCtl.instance.AppRestartData();
		Application.LoadLevel( "Init" );
	}
	
	public void SetUiInputBlock( bool isBlock ){
		if( isBlock ){
			blockingPanelTimeOut = 0;
			InvokeRepeating("BlockingPanelTimer", 1f, 1f );			
		}else{
			blockingPanelTimeOut = 0;
			CancelInvoke("BlockingPanelTimer");
		}
		blockingPanel.SetActive( isBlock );
	}
	
	private void LotteryCheck( int hasMoney, int needMoney, string lotteryName, TankLotteryType _type, int cnt ){		
		
		if( isLotteryPlaying )
			return;
		
		// Free cargo slots are capacity minus owned tanks. For example, capacity 30 with 25 owned
		// leaves 5, so a 10-draw opens the extend popup formatted with 30 and 35 (owned plus cnt).
		int remainderCargo = InstanceDataManager.userAccountData.cargoCount - InstanceDataManager.GetHasTankDict().Count;
		
		if( remainderCargo < cnt ){
			int maxCargo = InstanceDataManager.userAccountData.cargoCount;
			int tryCargo = InstanceDataManager.GetHasTankDict().Count + cnt;
			
			
			string cargoExtenTxt = string.Format( StaticDataManager.GetTxtLocalizeInfo("CARGO_EXTEND_1").txt , maxCargo , tryCargo );
			string cargoExtenTxt_2 = StaticDataManager.GetTxtLocalizeInfo("CARGO_EXTEND_2").txt;
			
			PopupBoxCtrl.instance.OpenCargoExtendPopup( OnCargoExtenYes, transform , cargoExtenTxt + cargoExtenTxt_2 );
			return;
		}
		
		// Order sheets of the lottery's currency pay per draw. For example, price 1000 for 10
		// draws with 3 sheets costs (1000/10)*(10-3) = 700. With 10 or more sheets the cost is 0.
		// The integer division drops any remainder of price/cnt.
		int hasCostItemCnt = 0;
		HasItemList.HasItemInfo hasItemInfo = null;
		if( _type == TankLotteryType._TYPE_GOLD){
			hasItemInfo = InstanceDataManager.GetHasItemInfo( 1 );
		}
		else if ( _type == TankLotteryType._TYPE_MEDAL){
			hasItemInfo = InstanceDataManager.GetHasItemInfo( 2 );
		}
		else if ( _type == TankLotteryType._TYPE_CORE){
			hasItemInfo = InstanceDataManager.GetHasItemInfo( 3 );
		}

		if( hasItemInfo != null){
			hasCostItemCnt = hasItemInfo.quantity;
		}
		
		if( hasCostItemCnt >= cnt ){
			needMoney = 0;
		}else{
			needMoney = ( needMoney / cnt ) * ( cnt - hasCostItemCnt );			
		}

		// hasMoney is the balance passed in by the button handler. If funds are short, a popup is
		// shown and nothing is deducted.
		if( hasMoney < needMoney ){
			PopupBoxCtrl.instance.OpenPopup( transform, StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_9").txt , null );
			return;
		}
		
		// Sheets are deducted in the local record before the request is sent: cnt sheets if there
		// are enough, otherwise all that remain.
		if( hasItemInfo != null){
			if( hasCostItemCnt >= cnt ){
				hasItemInfo.quantity -= cnt;
			}else{
				hasItemInfo.quantity = 0;
			}
		}
		// Refreshes the quantity labels so they show the reduced sheet counts.
		SetOrderSheetLabel();
		
		SoundManager.instance.PlayEffSound("eff3");
		
		// The request body has cmd (TANK_LOTTERY_REQ from every caller), cnt as a string, and type
		// GOLD, MEDAL or CORE.
		JSONClass aJsonMsg = new JSONClass();
		aJsonMsg.Add("cmd",	lotteryName );
		aJsonMsg.Add("cnt",	"" + cnt );
		if( _type == TankLotteryType._TYPE_GOLD){
			aJsonMsg.Add("type",	"GOLD" );
		}
		else if ( _type == TankLotteryType._TYPE_MEDAL){
			aJsonMsg.Add("type",	"MEDAL" );	
		}
		else if ( _type == TankLotteryType._TYPE_CORE){
			aJsonMsg.Add("type",	"CORE" );	
		}
		CrossCtl.instance.sendMessageToServer( aJsonMsg.ToString() );
		// Input is blocked and isLotteryPlaying is set before the animation starts, so no second
		// draw or back press can begin while the request is pending.
		SetUiInputBlock( true );

		isLotteryPlaying = true;
		PlayLotteryStartEff();
		
		UI_UserDataLabel.instance.SetEnableFuelRankUpBtn( false );
	}
	
	private void PlayLotteryStartEff(){
		// Zeroing the tween delay makes the list plate start moving at once. GetTankCtl then
		// starts its plate-down sequence.
		plate_TankLotteryList.GetComponent<TweenPosition>().delay = 0;
		plate_TankLotteryList.GetComponent<TweenPosition>().PlayForward();
		GetTankCtl.instance.SetTankPlateDownStart();
	}
	private void OnButton_Back( GameObject btnObj ){
		// Back is ignored while a draw is in progress or when GetTankCtl reports the scene cannot
		// be left.
		if(!GetTankCtl.instance.EnableSceneMove() || isLotteryPlaying)
			return;
		
		SoundManager.instance.PlayEffSound("eff1");
		CrossCtl.instance.GoOtherScene( "Deploy" );
	}
	
	/// <summary>
	/// Shows a plain message popup on this screen with no button callback.
	/// </summary>
	public void CallPopupMsgBox( string msg ){
				
		PopupBoxCtrl.instance.OpenPopup( transform, msg, null );
	}
	
}
