/*
 * Loads the skillDB JSON resource and splits its rows between two dictionaries keyed by SkillID,
 * chosen by each row's p_a_type. Unlike the MonoBehaviour tables, it is a plain class.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class SkillDB
{
    public class SkillInfo
    {
        public SkillID id;
        public int p_a_type;
        public SkillEffType eff_type;
        public int eff_val;
        public string name;
        public string iconName;
        public int price;
        public int priceType;
        public string description;
    }
    public Dictionary<SkillID, SkillInfo> SkillInfoDic_passive = new Dictionary<SkillID, SkillInfo>();
    public Dictionary<SkillID, SkillInfo> SkillInfoDic_active = new Dictionary<SkillID, SkillInfo>();

    public void LoadStaticData()
    {
        JSONNode n = new JSONClass();
        TextAsset textAsset = (TextAsset)Resources.Load("JSON/skillDB");
        n = JSONNode.Parse(textAsset.ToString());

        for (int i = 0; i < n.Count; i++)
        {
            SkillInfo info = new SkillInfo();

            info.id = (SkillID)n[i]["id"].AsInt;
            info.p_a_type = n[i]["p_a_type"].AsInt;
            info.eff_type = (SkillEffType)n[i]["eff_type"].AsInt;
            info.eff_val = n[i]["eff_val"].AsInt;
            info.name = n[i]["name"];
            info.iconName = n[i]["iconName"];
            info.price = n[i]["price"].AsInt;
            info.priceType = n[i]["priceType"].AsInt;
            info.description = n[i]["description"];

            // Only p_a_type 0 counts as passive. Any other value, such as 1 or 2, goes to the
            // active table. Because the two dictionaries are separate, one SkillID may appear once
            // in each without throwing.
            if (info.p_a_type == 0)
                SkillInfoDic_passive.Add(info.id, info);
            else
                SkillInfoDic_active.Add(info.id, info);
        }
    }
}
