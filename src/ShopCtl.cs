/*
 * Links the shop screen to the Soomla store and to the game server. Start subscribes to three
 * store events, starts the store if it is not running yet and shows a banner; OnDestroy stops the
 * background billing service, removes those handlers and closes the banner. RequestBuy allows one
 * purchase at a time through onRequest. A completed market purchase sends IAP_REQ to the server
 * and blocks shop input until handleNetworkEvent receives IAP_RPL, which lifts the block and
 * stores the new core value. The same handler applies SHOP_ITEM_BUY_RPL, which replaces the
 * account's currency totals and saves the bought item.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class ShopCtl : MonoBehaviour 
{
    CrossCtl	cc;
	UILabel		lable_status;
	string		buyID;
	/// <summary>
	/// True from BuyItem until the purchase or cancel event arrives; if BuyItem throws, it is reset
	/// so the next request can go through.
	/// </summary>
	bool		onRequest;

	#region 캐시 검차 코드 추가

	private static Dictionary<string, int> dg = new Dictionary<string, int>();

	#endregion


    void Start() 
	{
		cc = CrossCtl.getInstance(this.gameObject);

		var vObj = GameObject.Find("Label_StatusMessage");

		if(vObj != null)
			lable_status = vObj.GetComponent<UILabel>();
		// Each += here has a matching -= in OnDestroy, so handlers do not pile up on later visits
		// to the shop.
		Soomla.Store.StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
		Soomla.Store.StoreEvents.OnMarketPurchase += OnMarketPurchase;
		Soomla.Store.StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;

		if(!Soomla.Store.SoomlaStore.Initialized)
		Soomla.Store.SoomlaStore.Initialize(new CashStoreAssets());		

		cc.banner_open("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
		cc.banner_on_off (true);
	}

	public void RequestBuy(string productID)
	{
		if (!onRequest) {
			try {
				onRequest	= true;
				buyID 		= productID;
				Soomla.Store.StoreInventory.BuyItem (buyID);
			} catch(System.Exception){
				onRequest	= false;
			}
		}
	}
	
	public void OnSoomlaStoreInitialized()
	{
		// The billing service is started in the background only after the store reports that it is
		// ready.
		Soomla.Store.SoomlaStore.StartIabServiceInBg();
	}

	void OnDestroy()
	{
		Soomla.Store.SoomlaStore.StopIabServiceInBg();

		Soomla.Store.StoreEvents.OnSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
		Soomla.Store.StoreEvents.OnMarketPurchase -= OnMarketPurchase;
		Soomla.Store.StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;

		cc.banner_close();
	}
	

	public void OnMarketPurchase(Soomla.Store.PurchasableVirtualItem pvi, string purchaseToken, Dictionary<string, string> payload, string message)
	{
		onRequest = false;

		#region 성공 처리

		JSONClass sendmsg = new JSONClass();

		//서버에 캐쉬 구입 완료 보낸다.
		sendmsg.Add("cmd", "IAP_REQ");
		// The ID sent is the one saved by the last RequestBuy, not one read from pvi.
		sendmsg.Add("id", buyID);
		// The purchaseToken field carries the message argument, not the purchaseToken parameter.
		sendmsg.Add("purchaseToken", message);
		CrossCtl.instance.sendMessageToServer(sendmsg.ToString());
		
		
		JSONNode vNode = JSONNode.Parse (message);
		string vOrderId = (string)vNode ["orderId"];

		// Input stays blocked until an IAP_RPL or SHOP_ITEM_BUY_RPL reply clears it.
		UI_Shop.instance.SetUiInputBlock(true);
		#endregion
	}
	
	public void OnMarketPurchaseCancelled(Soomla.Store.PurchasableVirtualItem pvi)
	{
		onRequest = false;
	}
	

	public void handleNetworkEvent( NetworkEvent eType, string msg)
	{
		if (eType == NetworkEvent.Msg) 
		{
			JSONNode vNode = JSONNode.Parse (msg);
			
			string code = string.Empty;
			
			switch ((string)vNode["cmd"]) {

			case "SHOP_ITEM_BUY_RPL":
			{
				UI_Shop.instance.SetUiInputBlock(false);
				code		= (string)vNode["code"];
				
				if (code == "OK") {
					// The server's totals overwrite the local values instead of being added to
					// them.
					InstanceDataManager.userAccountData.gold   		= vNode["gold"].AsInt;
					InstanceDataManager.userAccountData.medal  		= vNode["medal"].AsInt;
					InstanceDataManager.userAccountData.core  		= vNode["core"].AsInt;
					InstanceDataManager.userAccountData.fuel		= vNode["fuel"].AsInt;

					UI_UserDataLabel.instance.SetLabel_Gold();
					UI_UserDataLabel.instance.SetLabel_Medal();
					UI_UserDataLabel.instance.SetLabel_Core();
					UI_UserDataLabel.instance.SetLabel_Fuel();

					int vItemID		= vNode["itemID"].AsInt;
					int vQuantity	= vNode["quantity"].AsInt;

					// 유저 데이터 소지 아이템 처리
					InstanceDataManager.ItemListSave (vItemID, vQuantity);

					// Only item IDs 19 to 22 inclusive refresh the booster count, so item 20 does
					// and item 23 does not.
					if(vItemID >= 19 && vItemID <= 22)
					{
						UI_Shop.instance.UpdateBoosterCountLabel();
					}
				}
				else
				{
					// Any code other than "OK" shows the same localized NOT_ENOUGH_2 message.
					PopupBoxCtrl.instance.OpenPopup(UI_Shop.instance.transform, StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_2").txt, null);
				}
			}break;

			case "IAP_RPL":
			{
				UI_Shop.instance.SetUiInputBlock(false);
				code		= (string)vNode["code"];
				
				// Success for an IAP reply is "Y", unlike the "OK" used for shop item purchases.
				if (code == "Y") {
					
					
					InstanceDataManager.userAccountData.core  = vNode["core"].AsInt;
					
					UI_UserDataLabel.instance.SetLabel_Core();
					
				} else {
					PopupBoxCtrl.instance.OpenPopup(UI_Shop.instance.transform, "IAP ERROR", null);
				}
			}break;

			default:
				break;
			}
		}
	}
}
