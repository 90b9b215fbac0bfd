/*
 * Loads the experience table from the NeedExpDB JSON resource into a dictionary keyed by each
 * row's id. Each array element becomes one NeedExpInfo, with baseExp and nextExp read as integers.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class NeedExpDB : MonoBehaviour {

    public Dictionary<int, NeedExpInfo> NeedExpInfoDic = new Dictionary<int, NeedExpInfo>();

    public class NeedExpInfo
    {
        public int id;                  
        public int baseExp;             
        public int nextExp;
    }
    
    public void LoadStaticData()
    {
        JSONNode n = new JSONClass();
        TextAsset textAsset = (TextAsset)Resources.Load("JSON/NeedExpDB");
        n = JSONNode.Parse(textAsset.ToString());

        for (int i = 0; i < n.Count; i++)
        {
            NeedExpInfo info = new NeedExpInfo();

            info.id = n[i]["id"].AsInt;
            info.baseExp = n[i]["baseExp"].AsInt;
            info.nextExp = n[i]["nextExp"].AsInt;

            // Dictionary.Add throws on a repeated id, so a duplicate row, or a second call on the
            // same instance, stops the load partway.
            NeedExpInfoDic.Add(info.id, info);
        }
    }
}
