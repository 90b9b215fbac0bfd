/*
 * Loads the RollBookDB JSON rows into a dictionary keyed by id. Each entry holds an item id, a
 * quantity, and an icon name copied from the matching item entry.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class RollBookDB : MonoBehaviour {

    public Dictionary<int, RollBookInfo> RollBookInfoDic = new Dictionary<int, RollBookInfo>();

    public class RollBookInfo
    {
        public int id;
        public int itemId;
        public int quantity;
        public string iconName;
    }

    public void LoadStaticData()
    {
        JSONNode n = new JSONClass();
        TextAsset textAsset = (TextAsset)Resources.Load("JSON/RollBookDB");
        n = JSONNode.Parse(textAsset.ToString());

        for (int i = 0; i < n.Count; i++)
        {
            RollBookInfo info = new RollBookInfo();

            info.id = n[i]["id"].AsInt;
            info.itemId = n[i]["itemId"].AsInt;
            info.quantity = n[i]["quantity"].AsInt;
            // The icon comes from StaticDataManager.GetItemInfo rather than from this file's JSON,
            // so the item data must be available before this load runs.
            info.iconName = StaticDataManager.GetItemInfo(info.itemId).iconName;

            RollBookInfoDic.Add(info.id, info);
        }
    }

}
