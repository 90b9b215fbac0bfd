/*
 * Loads the reward_core JSON resource into a dictionary that maps each row's id to its integer
 * reward amount. The file must be a top-level array of objects with id and reward fields.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class RewardDB_core : MonoBehaviour
{

    public Dictionary<int, Reward_coreInfo> Reward_CoreInfoDic = new Dictionary<int, Reward_coreInfo>();

    public class Reward_coreInfo
    {
        public int id;
        public int reward;
    }

    public void LoadStaticData()
    {
        JSONNode n = new JSONClass();
        TextAsset textAsset = (TextAsset)Resources.Load("JSON/reward_core");
        n = JSONNode.Parse(textAsset.ToString());

        for (int i = 0; i < n.Count; i++)
        {
            Reward_coreInfo info = new Reward_coreInfo();

            info.id = n[i]["id"].AsInt;
            info.reward = n[i]["reward"].AsInt;

            // A repeated id throws, and the rows before it stay added.
            Reward_CoreInfoDic.Add(info.id, info);
        }
    }
}
