/*
 * Reads the reward_fuel JSON resource, a top-level array, and maps each row's id to a
 * Reward_fuelInfo holding its integer reward.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class RewardDB_fuel : MonoBehaviour
{

    public Dictionary<int, Reward_fuelInfo> Reward_FuelInfoDic = new Dictionary<int, Reward_fuelInfo>();

    public class Reward_fuelInfo
    {
        public int id;
        public int reward;
    }

    public void LoadStaticData()
    {
        JSONNode n = new JSONClass();
        TextAsset textAsset = (TextAsset)Resources.Load("JSON/reward_fuel");
        // TextAsset.ToString returns the file's text. If Resources.Load finds no asset at this
        // path, textAsset is null and this line throws.
        n = JSONNode.Parse(textAsset.ToString());

        for (int i = 0; i < n.Count; i++)
        {
            Reward_fuelInfo info = new Reward_fuelInfo();

            info.id = n[i]["id"].AsInt;
            info.reward = n[i]["reward"].AsInt;

            Reward_FuelInfoDic.Add(info.id, info);
        }
    }

}
