using UnityEngine;
using SimpleJSON;

/// <summary>
/// One goods entry of the shop, named "Goods" + goods id, bought with its "BuyBtn". In-game goods are
/// bought from the game server (ShopCtl handles the reply); core-tab goods are cash goods, bought
/// through the billing store.
/// </summary>
public class ShopItemSlot : MonoBehaviour
{
	ShopDB.GoodsInfo goodsInfo;

	public void InitShopItemSlot(ShopDB.GoodsInfo _goodsInfo)
	{
		goodsInfo = _goodsInfo;
		gameObject.name = "Goods" + goodsInfo.id;

		transform.Find("Icon").GetComponent<UISprite>().spriteName = goodsInfo.iconName;
		transform.Find("NameLabel").GetComponent<UILabel>().text = StaticDataManager.GetTxtLocalizeInfo(goodsInfo.name).txt;
		transform.Find("InfoLabel").GetComponent<UILabel>().text = StaticDataManager.GetTxtLocalizeInfo(goodsInfo.decription).txt;
		transform.Find("QuantityLabel").GetComponent<UILabel>().text = "x" + goodsInfo.quantity;
		transform.Find("PriceLabel").GetComponent<UILabel>().text = GetPriceText();

		GameObject button_Buy = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "BuyBtn", true).gameObject;
		UIEventListener.Get(button_Buy).onClick = OnButton_Buy;
		UIEventListener.Get(button_Buy).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
	}

	/// <summary>
	/// "GOLD : 3000" and the like; a cash price has no game currency, so only the number.
	/// </summary>
	string GetPriceText()
	{
		if(goodsInfo.shopTab == SHOP_TAB_TYPE._CORE)
		{
			return string.Empty + goodsInfo.price;
		}

		string currency = "GOLD";
		if(goodsInfo.priceType == SHOP_PRICE_TYPE._MEDAL)
		{
			currency = "MEDAL";
		}
		else if(goodsInfo.priceType == SHOP_PRICE_TYPE._CORE)
		{
			currency = "CORE";
		}
		return StaticDataManager.GetTxtLocalizeInfo(currency).txt + " : " + goodsInfo.price;
	}

	/// <summary>
	/// No confirmation: the shop offers no text for one. The server checks the price.
	/// </summary>
	void OnButton_Buy(GameObject btnObj)
	{
		SoundManager.instance.PlayEffSound("eff1");

		if(goodsInfo.shopTab == SHOP_TAB_TYPE._CORE)
		{
			ShopCtl shopCtl = GameObject.FindObjectOfType(typeof(ShopCtl)) as ShopCtl;
			shopCtl.RequestBuy("core_" + goodsInfo.id);
			return;
		}

		JSONClass json = new JSONClass();
		json.Add("cmd", "SHOP_ITEM_BUY_REQ");
		json.Add("id", string.Empty + goodsInfo.id);
		CrossCtl.instance.sendMessageToServer(json.ToString());

		UI_Shop.instance.SetUiInputBlock(true);
	}
}
