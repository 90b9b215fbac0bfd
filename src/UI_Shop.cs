/*
 * Builds the shop screen: Awake loads the slot prefab, wires the back button and five tab buttons,
 * fills one grid per tab from the static goods table, and shows the coin tab first. Switching tabs
 * goes through TabBtnClick, which grays every tab again, shows only the chosen scroll view and
 * points the shared background drag at it. SetUiInputBlock covers the screen with a blocking panel
 * and starts a one-second timer. If the block is not lifted within ten ticks, a lost-connection
 * popup offers a restart from the Init scene. A static instance property returns the shop in the
 * scene or creates one.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class UI_Shop : MonoBehaviour
{
	/// <summary>
	/// Lazy lookup: returns the cached shop, else the first one found in the scene, else a new
	/// GameObject named UI_Shop with the component added.
	/// </summary>
	public static UI_Shop instance
	{
		get 
		{	
			if( null == Instance) 
			{
				Instance = GameObject.FindObjectOfType(typeof(UI_Shop)) as UI_Shop;
				if( null == Instance ) 
				{
					GameObject container = new GameObject("UI_Shop");
					Instance = container.AddComponent<UI_Shop>();
				}
			}
			return Instance;
		}
	}
	private static UI_Shop Instance = null;
	
	/// <summary>
	/// Tab choices used by this screen; SetGoodsList sends goods tagged with each SHOP_TAB_TYPE
	/// value to the grid of the same name.
	/// </summary>
	private enum TAB_TYPE
	{
		_COIN,
		_FUEL,
		_CORE,
		_MEDAL,
		_BOOSTER
	}
	
	GameObject button_Back;
	GameObject button_Coin;
	GameObject button_Fuel;
	GameObject button_Core;
	GameObject button_Medal;
	GameObject button_Booster;
	
	UIGrid grid_coin;
	UIGrid grid_fuel;
	UIGrid grid_core;
	UIGrid grid_medal;
	UIGrid grid_booster;
	
	UIDragScrollView scrollviewBgDrag;
	UIScrollView scrollView_Medal;
	UIScrollView scrollView_Coin;
	UIScrollView scrollView_Fuel;
	UIScrollView scrollView_Core;
	UIScrollView scrollView_Booster;
	
	GameObject resShopItemSlot;
	
	GameObject blockingPanel;
	
	UILabel labelBoosterCount;
	
	/// <summary>
	/// The tab on show; ResetSelectScrollView and TabBtnClick both read it, so it must be set
	/// before either runs.
	/// </summary>
	TAB_TYPE curSelectedTab;
	
	/// <summary>
	/// Order matters here: the buttons must exist before TabBtnGrayScale, and the scroll views and
	/// booster label must be found before ResetSelectScrollView. All tabs are grayed first, then
	/// the coin tab, which matches curSelectedTab, is un-grayed.
	/// </summary>
	void Awake()
	{
		curSelectedTab = TAB_TYPE._COIN;
		
		resShopItemSlot = Resources.Load<GameObject>(GameDefine.UIPrefabPath + "ShopItemSlot");
		blockingPanel = transform.Find("BlockingPanel").gameObject;
		
		SetUI_Button();
		
		SetScrollView();
		
		TabBtnGrayScale();
		ResetSelectScrollView();
		
		button_Coin.GetComponent<UISprite>().GrayScale(false);
	}
	
	/// <summary>
	/// Seconds counted by BlockingPanelTimer since the block began; it is reset on both block and
	/// unblock.
	/// </summary>
	int blockingPanelTimeOut = 0;
	
	/// <summary>
	/// Called once a second while input is blocked. On the tenth tick, about ten seconds after
	/// blocking, it lifts the block, which also stops this timer, and opens a popup whose text
	/// follows the saved language: Korean for Kor, English for anything else.
	/// </summary>
	void BlockingPanelTimer()
	{
		blockingPanelTimeOut++;
		if(blockingPanelTimeOut >= 10)
		{
			SetUiInputBlock(false);
			
			string msg = string.Empty;
			if(PlayerPrefs.GetInt("language") == (int)GAME_LANGUAGE_TYPE.Kor)
			{
				msg = "서버와 연결이 끊어졌습니다.\n게임을 다시 시작합니다.";
			}
			else
			{
				msg = "Connection with the server has been lost.\nRestart the game.";
			}
			PopupBoxCtrl.instance.OpenPopup(transform, msg, OnButton_Network_Err);
		}
	}
	
	/// <summary>
	/// Restart path after a timeout: disconnect, reset app data through SockCtl, then reload the
	/// Init scene.
	/// </summary>
	void OnButton_Network_Err(GameObject btnObj)
	{
		SockCtl.instance.Disconnect();
		SockCtl.instance.AppRestartData();
		
		Application.LoadLevel("Init");
	}
	
	/// <summary>
	/// Blocking shows the panel and starts BlockingPanelTimer after one second, repeating every
	/// second. Unblocking hides the panel and cancels the timer, so the caller must unblock before
	/// the tenth tick to avoid the error popup.
	/// </summary>
	public void SetUiInputBlock(bool _isBlock)
	{
		if(_isBlock)
		{
			blockingPanelTimeOut = 0;
			InvokeRepeating("BlockingPanelTimer", 1f, 1f);
		}
		else
		{
			blockingPanelTimeOut = 0;
			CancelInvoke("BlockingPanelTimer");
		}
		
		blockingPanel.SetActive(_isBlock);
	}
	
	/// <summary>
	/// Hides every scroll view and the booster label, then shows only the current tab's view and
	/// hands it to the background drag, so a drag on the plate scrolls the visible list. The
	/// booster count is shown and refreshed only on the booster tab.
	/// </summary>
	void ResetSelectScrollView()
	{
		scrollView_Coin.gameObject.SetActive(false);
		scrollView_Fuel.gameObject.SetActive(false);
		scrollView_Core.gameObject.SetActive(false);
		scrollView_Medal.gameObject.SetActive(false);
		scrollView_Booster.gameObject.SetActive(false);
		labelBoosterCount.gameObject.SetActive(false);
		
		if(curSelectedTab == TAB_TYPE._COIN)
		{
			scrollView_Coin.gameObject.SetActive(true);
			scrollviewBgDrag.scrollView = scrollView_Coin.GetComponent<UIScrollView>();
		}
		else if(curSelectedTab == TAB_TYPE._FUEL)
		{
			scrollView_Fuel.gameObject.SetActive(true);
			scrollviewBgDrag.scrollView = scrollView_Fuel.GetComponent<UIScrollView>();
		}
		else if(curSelectedTab == TAB_TYPE._CORE)
		{
			scrollView_Core.gameObject.SetActive(true);
			scrollviewBgDrag.scrollView = scrollView_Core.GetComponent<UIScrollView>();
		}
		else if(curSelectedTab == TAB_TYPE._MEDAL)
		{
			scrollView_Medal.gameObject.SetActive(true);
			scrollviewBgDrag.scrollView = scrollView_Medal.GetComponent<UIScrollView>();
		}
		else if(curSelectedTab == TAB_TYPE._BOOSTER)
		{
			scrollView_Booster.gameObject.SetActive(true);
			scrollviewBgDrag.scrollView = scrollView_Booster.GetComponent<UIScrollView>();
			labelBoosterCount.gameObject.SetActive(true);
			UpdateBoosterCountLabel();
		}
	}
	
	/// <summary>
	/// Fills the localized SHOP_BOOSTER_HAS_COUNT format with the owned quantities of items 19, 20,
	/// 21 and 22, in that order, as placeholders {0} to {3}.
	/// </summary>
	public void UpdateBoosterCountLabel()
	{
		labelBoosterCount.text = string.Format(
			StaticDataManager.GetTxtLocalizeInfo("SHOP_BOOSTER_HAS_COUNT").txt,
			GetHasItemQuantity(19),
			GetHasItemQuantity(20),
			GetHasItemQuantity(21),
			GetHasItemQuantity(22)
		);
	}
	
	/// <summary>
	/// Quantity held for an item id, or 0 when the player has no record of that item.
	/// </summary>
	int GetHasItemQuantity(int itemId)
	{
		var hasItem = InstanceDataManager.GetHasItemInfo(itemId);
		return hasItem != null ? hasItem.quantity : 0;
	}
	
	/// <summary>
	/// The grids are looked up before SetGoodsList runs, because it fills them.
	/// </summary>
	void SetScrollView()
	{
		scrollviewBgDrag = transform.Find("ShopListPlate").GetComponent<UIDragScrollView>();
		
		scrollView_Medal = transform.Find("ShopListPlate/ScrollView_Medal").GetComponent<UIScrollView>();
		scrollView_Coin = transform.Find("ShopListPlate/ScrollView_Coin").GetComponent<UIScrollView>();
		scrollView_Fuel = transform.Find("ShopListPlate/ScrollView_Fuel").GetComponent<UIScrollView>();
		scrollView_Core = transform.Find("ShopListPlate/ScrollView_Core").GetComponent<UIScrollView>();
		scrollView_Booster = transform.Find("ShopListPlate/ScrollView_Booster").GetComponent<UIScrollView>();
		
		grid_medal = transform.Find("ShopListPlate/ScrollView_Medal/Grid").GetComponent<UIGrid>();
		grid_coin = transform.Find("ShopListPlate/ScrollView_Coin/Grid").GetComponent<UIGrid>();
		grid_fuel = transform.Find("ShopListPlate/ScrollView_Fuel/Grid").GetComponent<UIGrid>();
		grid_core = transform.Find("ShopListPlate/ScrollView_Core/Grid").GetComponent<UIGrid>();
		grid_booster = transform.Find("ShopListPlate/ScrollView_Booster/Grid").GetComponent<UIGrid>();
		
		SetGoodsList();
		
		labelBoosterCount = transform.Find("ShopListPlate/LabelBoosterCount").GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Each goods entry gets one slot in the grid of its shop tab, and entries with any other tab
	/// value get none. Slots are added in the dictionary's enumeration order.
	/// </summary>
	void SetGoodsList()
	{
		foreach(KeyValuePair<int, ShopDB.GoodsInfo> itemInfo in StaticDataManager.GetGoodsInfoDict())
		{
			if(itemInfo.Value.shopTab == SHOP_TAB_TYPE._COIN)
			{
				SetGoodsItemSlot(itemInfo.Value, grid_coin);
			}
			else if(itemInfo.Value.shopTab == SHOP_TAB_TYPE._FUEL)
			{
				SetGoodsItemSlot(itemInfo.Value, grid_fuel);
			}
			else if(itemInfo.Value.shopTab == SHOP_TAB_TYPE._CORE)
			{
				SetGoodsItemSlot(itemInfo.Value, grid_core);
			}
			else if(itemInfo.Value.shopTab == SHOP_TAB_TYPE._MEDAL)
			{
				SetGoodsItemSlot(itemInfo.Value, grid_medal);
			}
			else if(itemInfo.Value.shopTab == SHOP_TAB_TYPE._BOOSTER)
			{
				SetGoodsItemSlot(itemInfo.Value, grid_booster);
			}
		}
	}
	
	/// <summary>
	/// Clones the prefab loaded in Awake, parents the clone under the grid, resets its local scale
	/// to one and hands it the goods data to display.
	/// </summary>
	void SetGoodsItemSlot(ShopDB.GoodsInfo goodsInfo, UIGrid targetGrid)
	{
		GameObject itemSlot = Instantiate(resShopItemSlot) as GameObject;
		targetGrid.AddChild(itemSlot.transform);
		itemSlot.transform.localScale = new Vector3(1, 1, 1);
		
		itemSlot.GetComponent<ShopItemSlot>().InitShopItemSlot(goodsInfo);
	}
	
	void SetUI_Button()
	{
		button_Back = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Back", true).gameObject;
		UIEventListener.Get(button_Back).onClick = OnButton_Back;
		UIEventListener.Get(button_Back).onPress = UI_Eff.instance.OnBtnPressEff;
		
		button_Coin = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Tab_Coin", true).gameObject;
		UIEventListener.Get(button_Coin).onClick = OnButton_Coin;
		UIEventListener.Get(button_Coin).onPress = UI_Eff.instance.OnBtnPressEff;
		
		button_Fuel = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Tab_Fuel", true).gameObject;
		UIEventListener.Get(button_Fuel).onClick = OnButton_Fuel;
		UIEventListener.Get(button_Fuel).onPress = UI_Eff.instance.OnBtnPressEff;
		
		button_Core = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Tab_Core", true).gameObject;
		UIEventListener.Get(button_Core).onClick = OnButton_Core;
		UIEventListener.Get(button_Core).onPress = UI_Eff.instance.OnBtnPressEff;
		
		button_Medal = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Tab_Medal", true).gameObject;
		UIEventListener.Get(button_Medal).onClick = OnButton_Medal;
		UIEventListener.Get(button_Medal).onPress = UI_Eff.instance.OnBtnPressEff;
		
		button_Booster = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Tab_Booster", true).gameObject;
		UIEventListener.Get(button_Booster).onClick = OnButton_Booster;
		UIEventListener.Get(button_Booster).onPress = UI_Eff.instance.OnBtnPressEff;
	}
	
	/// <summary>
	/// Grays all five tabs; callers then un-gray the selected one.
	/// </summary>
	void TabBtnGrayScale()
	{
		button_Coin.GetComponent<UISprite>().GrayScale(true);
		button_Fuel.GetComponent<UISprite>().GrayScale(true);
		button_Core.GetComponent<UISprite>().GrayScale(true);
		button_Medal.GetComponent<UISprite>().GrayScale(true);
		button_Booster.GetComponent<UISprite>().GrayScale(true);
	}
	
	void OnButton_Medal(GameObject btnObj)
	{
		TabBtnClick(TAB_TYPE._MEDAL, btnObj);
	}
	
	void OnButton_Coin(GameObject btnObj)
	{
		TabBtnClick(TAB_TYPE._COIN, btnObj);
	}
	
	void OnButton_Fuel(GameObject btnObj)
	{
		TabBtnClick(TAB_TYPE._FUEL, btnObj);
	}
	
	void OnButton_Core(GameObject btnObj)
	{
		TabBtnClick(TAB_TYPE._CORE, btnObj);
	}
	
	void OnButton_Booster(GameObject btnObj)
	{
		TabBtnClick(TAB_TYPE._BOOSTER, btnObj);
	}
	
	/// <summary>
	/// Clicking the tab already shown returns early, with no sound and no redraw. From coin to
	/// booster, for example: curSelectedTab becomes _BOOSTER, all tabs turn gray, the booster view
	/// and count label appear, the booster button is un-grayed and eff1 plays.
	/// </summary>
	void TabBtnClick(TAB_TYPE _selectedTab, GameObject btnObj)
	{
		if(curSelectedTab == _selectedTab) return;
		
		curSelectedTab = _selectedTab;
		
		TabBtnGrayScale();
		ResetSelectScrollView();
		
		btnObj.GetComponent<UISprite>().GrayScale(false);
		
		SoundManager.instance.PlayEffSound("eff1");
	}
	
	/// <summary>
	/// Plays the click sound and loads the Deploy scene.
	/// </summary>
	void OnButton_Back(GameObject btnObj)
	{
		SoundManager.instance.PlayEffSound("eff1");
		CrossCtl.instance.GoOtherScene("Deploy");
	}
}
