/*
 * Maps each id in the reward_gold JSON resource to its integer reward. It uses the same
 * array-of-rows layout and id-keyed dictionary as the other reward tables.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class RewardDB_gold : MonoBehaviour
{

    public Dictionary<int, Reward_goldInfo> Reward_GoldInfoDic = new Dictionary<int, Reward_goldInfo>();

    public class Reward_goldInfo
    {
        public int id;           
        public int reward;
    }

    public void LoadStaticData()
    {
        JSONNode n = new JSONClass();
        TextAsset textAsset = (TextAsset)Resources.Load("JSON/reward_gold");
        n = JSONNode.Parse(textAsset.ToString());

        for (int i = 0; i < n.Count; i++)
        {
            Reward_goldInfo info = new Reward_goldInfo();

            info.id = n[i]["id"].AsInt;
            info.reward = n[i]["reward"].AsInt;

            // Dictionary.Add rejects duplicate ids with an exception, so each id must appear once
            // and LoadStaticData must run once per instance.
            Reward_GoldInfoDic.Add(info.id, info);
        }
    } 
}
