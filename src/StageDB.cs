/*
 * Loads one campaign's stage table into StageInfoDic. The caller supplies the resource name, so
 * different campaigns come from different JSON files under the JSON folder. Each row gives a
 * stage's background id, its exp and reward values, a firstAttack integer, a description, and nine
 * fixed enemy slots, each with ID, level and position fields.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class StageDB
{
    /// <summary>
    /// Enemies are stored as nine numbered field triples rather than as a collection, so code that
    /// walks them has to name each slot from enemy1 to enemy9.
    /// </summary>
    public class StageInfo
    {
        public int id;
        public int bgID;
        public int exp;
        public int reward_gold;
        public int reward_medal;
        public int reward_core;
        public int reward_item;
        public int reward_fuel;
        public int firstAttack;
        public string description;
        public int enemy1_ID;
        public int enemy1_LV;
        public int enemy1_POS;
        public int enemy2_ID;
        public int enemy2_LV;
        public int enemy2_POS;
        public int enemy3_ID;
        public int enemy3_LV;
        public int enemy3_POS;
        public int enemy4_ID;
        public int enemy4_LV;
        public int enemy4_POS;
        public int enemy5_ID;
        public int enemy5_LV;
        public int enemy5_POS;
        public int enemy6_ID;
        public int enemy6_LV;
        public int enemy6_POS;
        public int enemy7_ID;
        public int enemy7_LV;
        public int enemy7_POS;
        public int enemy8_ID;
        public int enemy8_LV;
        public int enemy8_POS;
        public int enemy9_ID;
        public int enemy9_LV;
        public int enemy9_POS;
    }
    public Dictionary<int, StageInfo> StageInfoDic = new Dictionary<int, StageInfo>();

    /// <summary>
    /// campaignName is appended to JSON/ as given, so passing stage_1 loads the resource at
    /// JSON/stage_1. Repeated calls add to the same dictionary, and a stage id already present from
    /// an earlier campaign throws.
    /// </summary>
    public void LoadStaticData(string campaignName)
    {
        JSONNode n = new JSONClass();
        TextAsset textAsset = (TextAsset)Resources.Load("JSON/" + campaignName);
        n = JSONNode.Parse(textAsset.ToString());

        for (int i = 0; i < n.Count; i++)
        {
            StageInfo info = new StageInfo();

            info.id = n[i]["id"].AsInt;
            info.bgID = n[i]["bgID"].AsInt;
            info.exp = n[i]["exp"].AsInt;
            // The reward_* values are read as plain integers. Nothing here links them to the
            // reward tables, so any relation between them is left to callers.
            info.reward_gold = n[i]["reward_gold"].AsInt;
            info.reward_medal = n[i]["reward_medal"].AsInt;
            info.reward_core = n[i]["reward_core"].AsInt;
            info.reward_item = n[i]["reward_item"].AsInt;            
            info.reward_fuel = n[i]["reward_fuel"].AsInt;
            info.firstAttack = n[i]["firstAttack"].AsInt;
            info.description = n[i]["description"];

            // Every slot is read whether or not the row defines it. A slot missing from the JSON
            // loads as 0 for its ID, level and position.
            info.enemy1_ID = n[i]["enemy1_ID"].AsInt;
            info.enemy1_LV = n[i]["enemy1_LV"].AsInt;
            info.enemy1_POS = n[i]["enemy1_POS"].AsInt;
            info.enemy2_ID = n[i]["enemy2_ID"].AsInt;
            info.enemy2_LV = n[i]["enemy2_LV"].AsInt;
            info.enemy2_POS = n[i]["enemy2_POS"].AsInt;
            info.enemy3_ID = n[i]["enemy3_ID"].AsInt;
            info.enemy3_LV = n[i]["enemy3_LV"].AsInt;
            info.enemy3_POS = n[i]["enemy3_POS"].AsInt;
            info.enemy4_ID = n[i]["enemy4_ID"].AsInt;
            info.enemy4_LV = n[i]["enemy4_LV"].AsInt;
            info.enemy4_POS = n[i]["enemy4_POS"].AsInt;
            info.enemy5_ID = n[i]["enemy5_ID"].AsInt;
            info.enemy5_LV = n[i]["enemy5_LV"].AsInt;
            info.enemy5_POS = n[i]["enemy5_POS"].AsInt;
            info.enemy6_ID = n[i]["enemy6_ID"].AsInt;
            info.enemy6_LV = n[i]["enemy6_LV"].AsInt;
            info.enemy6_POS = n[i]["enemy6_POS"].AsInt;
            info.enemy7_ID = n[i]["enemy7_ID"].AsInt;
            info.enemy7_LV = n[i]["enemy7_LV"].AsInt;
            info.enemy7_POS = n[i]["enemy7_POS"].AsInt;
            info.enemy8_ID = n[i]["enemy8_ID"].AsInt;
            info.enemy8_LV = n[i]["enemy8_LV"].AsInt;
            info.enemy8_POS = n[i]["enemy8_POS"].AsInt;
            info.enemy9_ID = n[i]["enemy9_ID"].AsInt;
            info.enemy9_LV = n[i]["enemy9_LV"].AsInt;
            info.enemy9_POS = n[i]["enemy9_POS"].AsInt;

            StageInfoDic.Add(info.id, info);
        }
    }
}
