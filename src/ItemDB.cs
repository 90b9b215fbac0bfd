/*
 * Loads the item table from the JSON/ItemDB text resource into ItemInfoDic keyed by item id.
 * InstanceDataManager.ItemListSave reads keepingType from it through StaticDataManager.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class ItemDB : MonoBehaviour {
	public class ItemInfo
	{
		public int id;
		public string name;
		public string iconName;
		public int price;
		public int keepingType;
	}
	
	public Dictionary<int, ItemInfo> ItemInfoDic = new Dictionary<int, ItemInfo>();
	
	public void LoadStaticData()
	{
		JSONNode N = new JSONClass();
		TextAsset txtFile = (TextAsset)Resources.Load("JSON/ItemDB");
		N = SimpleJSON.JSONNode.Parse(txtFile.ToString());
		for(int i=0; i<N.Count; i++)
		{
			ItemInfo itemInfo = new ItemInfo();
			itemInfo.id = N[i]["id"].AsInt;
			// The JSON name is used as a lookup key, and the stored name is the txt of the entry
			// StaticDataManager returns for it.
			itemInfo.name = StaticDataManager.GetTxtLocalizeInfo(N[i]["name"]).txt;
			itemInfo.iconName = N[i]["iconName"];
			itemInfo.price = N[i]["price"].AsInt;
			itemInfo.keepingType = N[i]["keepingType"].AsInt;
			// A repeated id makes Add throw.
			ItemInfoDic.Add(itemInfo.id, itemInfo );
		}
	}
}
