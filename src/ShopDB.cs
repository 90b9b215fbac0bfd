/*
 * Loads the shopinfo JSON resource, an object with five named arrays, into five dictionaries.
 * Lotterys, BuildUp and LimitBreak rows are keyed by string id, and Goods and CargoExtend rows by
 * integer id. The sections are read in that order in one pass of LoadStaticData. The first
 * repeated key in any section throws and leaves the later dictionaries unfilled.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class ShopDB : MonoBehaviour
{
    public class LotterysInfo
    {
        public string id;
        public int price;
    }
    public class BuildUpInfo
    {
        public string id;
        public int price;
    }
    public class LimitBreakInfo
    {
        public string id;
        public int medal;
        public int gold;
    }
    /// <summary>
    /// shopTab and priceType arrive as integers in the JSON and are cast to enums. decription is
    /// filled from a JSON key spelled the same way.
    /// </summary>
    public class GoodsInfo
    {
        public int id;
        public string name;
        public string iconName;
        public SHOP_TAB_TYPE shopTab;
        public SHOP_PRICE_TYPE priceType;
        public int price;
        public int quantity;
        public string decription;
    }
    public class CargoExtendInfo
    {
        public int id;
        public SHOP_PRICE_TYPE price_type;
        public int price;
    }
    public Dictionary<string, LotterysInfo> LotterysInfoDic = new Dictionary<string, LotterysInfo>();
    public Dictionary<string, BuildUpInfo> BuildUpInfoDic = new Dictionary<string, BuildUpInfo>();
    public Dictionary<string, LimitBreakInfo> LimitBreakInfoDic = new Dictionary<string, LimitBreakInfo>();
    public Dictionary<int, GoodsInfo> GoodsInfoDic = new Dictionary<int, GoodsInfo>();
    public Dictionary<int, CargoExtendInfo> CargoExtendInfoDic = new Dictionary<int, CargoExtendInfo>();

    public void LoadStaticData()
    {
        JSONNode n = new JSONClass();
        TextAsset textAsset = (TextAsset)Resources.Load("JSON/shopinfo");
        n = JSONNode.Parse(textAsset.ToString());

        // Each section is serialized back to JSON text and reparsed into a standalone node before
        // its rows are read.
        JSONNode n_lott = JSONNode.Parse(n["Lotterys"].ToString());
        for (int i = 0; i < n_lott.Count; i++)
        {
            LotterysInfo info = new LotterysInfo();
            // The id is taken through SimpleJSON's implicit string conversion, so these three
            // tables key on the JSON value as text, even when it looks numeric.
            info.id = n_lott[i]["id"];
            info.price = n_lott[i]["price"].AsInt;
            LotterysInfoDic.Add(info.id, info);
        }
        JSONNode n_buildUp = JSONNode.Parse(n["BuildUp"].ToString());
        for (int i = 0; i < n_buildUp.Count; i++)
        {
            BuildUpInfo info = new BuildUpInfo();
            info.id = n_buildUp[i]["id"];
            info.price = n_buildUp[i]["price"].AsInt;
            BuildUpInfoDic.Add(info.id, info);
        }
        JSONNode n_limitBreak = JSONNode.Parse(n["LimitBreak"].ToString());
        for (int i = 0; i < n_limitBreak.Count; i++)
        {
            LimitBreakInfo info = new LimitBreakInfo();
            info.id = n_limitBreak[i]["id"];
            info.medal = n_limitBreak[i]["medal"].AsInt;
            info.gold = n_limitBreak[i]["gold"].AsInt;
            LimitBreakInfoDic.Add(info.id, info);
        }
        JSONNode n_shopItem = JSONNode.Parse(n["Goods"].ToString());
        for (int i = 0; i < n_shopItem.Count; i++)
        {
            GoodsInfo info = new GoodsInfo();
            info.id = n_shopItem[i]["id"].AsInt;
            info.name = n_shopItem[i]["name"];
            info.iconName = n_shopItem[i]["iconName"];
            // Enum casts accept any integer, so a value with no matching SHOP_TAB_TYPE or
            // SHOP_PRICE_TYPE member is stored without error.
            info.shopTab = (SHOP_TAB_TYPE)n_shopItem[i]["shopTab"].AsInt;
            info.priceType = (SHOP_PRICE_TYPE)n_shopItem[i]["price_type"].AsInt;
            info.price = n_shopItem[i]["price"].AsInt;
            info.quantity = n_shopItem[i]["quantity"].AsInt;
            info.decription = n_shopItem[i]["decription"];
            GoodsInfoDic.Add(info.id, info);
        }
        JSONNode n_cargoExtend = JSONNode.Parse(n["CargoExtend"].ToString());
        for (int i = 0; i < n_cargoExtend.Count; i++)
        {
            CargoExtendInfo info = new CargoExtendInfo();
            info.id = n_cargoExtend[i]["id"].AsInt;
            // CargoExtend uses the same price_type key and the same enum as Goods, so both tables
            // share one price-type numbering.
            info.price_type = (SHOP_PRICE_TYPE)n_cargoExtend[i]["price_type"].AsInt;
            info.price = n_cargoExtend[i]["price"].AsInt;
            CargoExtendInfoDic.Add(info.id, info);
        }
    }
}
