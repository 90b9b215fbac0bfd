/*
 * Reads the reward_medal JSON array and maps each row's id to its integer reward amount, for later
 * lookup through Reward_MedalInfoDic.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class RewardDB_medal : MonoBehaviour
{

    public Dictionary<int, Reward_medalInfo> Reward_MedalInfoDic = new Dictionary<int, Reward_medalInfo>();

    public class Reward_medalInfo
    {
        public int id;            
        public int reward;
    }

    public void LoadStaticData()
    {
        JSONNode n = new JSONClass();
        TextAsset textAsset = (TextAsset)Resources.Load("JSON/reward_medal");
        n = JSONNode.Parse(textAsset.ToString());

        // An empty array leaves the dictionary empty. The loop relies on the root being an array,
        // so that n[i] indexes the rows in order.
        for (int i = 0; i < n.Count; i++)
        {
            Reward_medalInfo info = new Reward_medalInfo();

            info.id = n[i]["id"].AsInt;
            info.reward = n[i]["reward"].AsInt;

            Reward_MedalInfoDic.Add(info.id, info);
        }
    }
}
