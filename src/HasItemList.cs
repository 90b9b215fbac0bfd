using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the owned items (vouchers, booster chips) keyed by item id.
/// </summary>
public class HasItemList : MonoBehaviour {

	public class HasItemInfo
	{
		public int id;
		public int quantity;
	}

	public Dictionary<int, HasItemInfo> HasItemInfoDic = new Dictionary<int, HasItemInfo>();
}
