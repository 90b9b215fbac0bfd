/*
 * Loads the reward_item JSON resource into a dictionary keyed by reward id. Each entry names an
 * item id and a quantity rather than a single amount.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class RewardDB_item : MonoBehaviour
{
    public Dictionary<int, Reward_itemInfo> Reward_ItemInfoDic = new Dictionary<int, Reward_itemInfo>();

    public class Reward_itemInfo
    {
        public int id;
        public int itemID;
        public int quantity;
    }

    public void LoadStaticData()
    {
        JSONNode n = new JSONClass();
        TextAsset textAsset = (TextAsset)Resources.Load("JSON/reward_item");
        n = JSONNode.Parse(textAsset.ToString());

        for (int i = 0; i < n.Count; i++)
        {
            Reward_itemInfo info = new Reward_itemInfo();

            info.id = n[i]["id"].AsInt;            
            // itemID is stored as read and is not checked against any item table here. A missing
            // field becomes 0.
            info.itemID = n[i]["itemID"].AsInt;
            info.quantity = n[i]["quantity"].AsInt;

            Reward_ItemInfoDic.Add(info.id, info);
        }
    }
}
