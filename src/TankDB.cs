/*
 * Loads the TankDB JSON resource into TankInfoDic keyed by id. For each tank it reads display
 * strings, a TANK_TYPE, a grade range, a float powerFactor, and base atk, def and hp. It is a
 * plain class and does not derive from MonoBehaviour.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class TankDB
{
    public class TankInfo
    {
        public int id;
        public string name;
        public string prefabName;
        public string iconName;
        public TANK_TYPE type;
        public int startGrade;
        public int maxGrade;
        public float powerFactor;
        public int atk;
        public int def;
        public int hp;
        public string description;
        public string description_dogam;
    }
    public Dictionary<int, TankInfo> TankInfoDic = new Dictionary<int, TankInfo>();

    public void LoadStaticData()
    {
        JSONNode n = new JSONClass();
        TextAsset textAsset = (TextAsset)Resources.Load("JSON/TankDB");
        n = JSONNode.Parse(textAsset.ToString());

        for (int i = 0; i < n.Count; i++)
        {
            TankInfo info = new TankInfo();

            info.id = n[i]["id"].AsInt;
            info.name = n[i]["name"];
            info.prefabName = n[i]["prefabName"];
            info.iconName = n[i]["iconName"];
            // The integer is cast straight to TANK_TYPE, so an undefined number is kept as an
            // unnamed enum value instead of failing.
            info.type = (TANK_TYPE)n[i]["type"].AsInt;
            info.startGrade = n[i]["startGrade"].AsInt;
            info.maxGrade = n[i]["maxGrade"].AsInt;
            // AsFloat keeps decimal values such as 1.5, which AsInt would not.
            info.powerFactor = n[i]["powerFactor"].AsFloat;
            info.atk = n[i]["atk"].AsInt;
            info.def = n[i]["def"].AsInt;
            info.hp = n[i]["hp"].AsInt;
            info.description = n[i]["description"];
            info.description_dogam = n[i]["description_dogam"];

            TankInfoDic.Add(info.id, info);
        }
    }
}
