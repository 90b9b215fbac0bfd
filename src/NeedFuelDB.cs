/*
 * Loads the NeedFuelDB JSON resource into a dictionary keyed by id. Each row carries three integer
 * amounts named attacker, hunter and destroyer.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class NeedFuelDB : MonoBehaviour
{

    public Dictionary<int, NeedFuelInfo> NeedFuelInfoDic = new Dictionary<int, NeedFuelInfo>();

    public class NeedFuelInfo
    {
        public int id;               
        public int attacker;            
        public int hunter;                
        public int destroyer;
    }

    public void LoadStaticData()
    {
        JSONNode n = new JSONClass();
        TextAsset textAsset = (TextAsset)Resources.Load("JSON/NeedFuelDB");
        n = JSONNode.Parse(textAsset.ToString());

        // The root is iterated as an array. AsInt yields 0 for a field that is missing or not
        // numeric, so an absent column loads as 0 rather than failing.
        for (int i = 0; i < n.Count; i++)
        {
            NeedFuelInfo info = new NeedFuelInfo();

            info.id = n[i]["id"].AsInt;
            info.attacker = n[i]["attacker"].AsInt;
            info.hunter = n[i]["hunter"].AsInt;
            info.destroyer = n[i]["destroyer"].AsInt;

            // A repeated id makes Add throw, leaving the earlier rows already stored.
            NeedFuelInfoDic.Add(info.id, info);
        }
    }
}
