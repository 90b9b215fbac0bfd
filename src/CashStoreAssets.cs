using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The cash products for the billing store: each shop goods of the core tab, sold as "core_" + goods id
/// (the id ShopCtl.RequestBuy is given). A purchase grants the goods' core through IAP_REQ.
/// </summary>
public class CashStoreAssets : Soomla.Store.IStoreAssets {

	public Soomla.Store.PurchasableVirtualItem[] GetPurchasableItems()
	{
		List<Soomla.Store.PurchasableVirtualItem> items = new List<Soomla.Store.PurchasableVirtualItem>();

		foreach (KeyValuePair<int, ShopDB.GoodsInfo> kv in StaticDataManager.GetGoodsInfoDict())
		{
			if (kv.Value.shopTab == SHOP_TAB_TYPE._CORE)
				items.Add(new Soomla.Store.PurchasableVirtualItem("core_" + kv.Value.id));
		}
		return items.ToArray();
	}
}
