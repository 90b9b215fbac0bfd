/*
 * Holds the player's account fields and keeps static collections of owned tanks, items, posts,
 * lobby positions, rankings and stage clears. Server responses fill these through the Set methods
 * of the held objects. The static helpers then read, add and remove entries in place, so every
 * caller shares the same dictionaries. Item saving consults the static item table through
 * StaticDataManager to decide what is kept.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class UserAccountData : MonoBehaviour
{
	public string nick;
	public int lv;
	public int exp;
	public int fuel;
	public int fuelMax;
	public int gold;
	public int medal;
	public int core;
	public CAMPAIGN_ID lastOpenCampaignID;
	
	public int fuelChargeTimeNeedSec;
	public int scenarioStep;
	public int pushMsgOn;
	public int rollBook;
	public int cargoCount;
	public int cargoLv;
	public int newDay;
	
	public int totalClearStar;
	public int totalClearStarHard;
	public int totalClearStarHell;

	public int fuelPlusRank;

	public void SetUserAccountData(JSONNode _rParam)
	{
		// The nickname comes from SockCtl's instance rather than from _rParam, so it is whatever
		// that object holds when this runs.
		nick = SockCtl.instance.nick;
		lv = _rParam["level"].AsInt;
		exp = _rParam["exp"].AsInt;
		fuel = _rParam["fuel"].AsInt;
		fuelMax = _rParam["fuelMax"].AsInt;
		gold = _rParam["gold"].AsInt;
		medal = _rParam["medal"].AsInt;
		core = _rParam["core"].AsInt;
		// The integer is cast straight to CAMPAIGN_ID with no range check, so an unknown number
		// gives an enum value with no named member.
		lastOpenCampaignID = (CAMPAIGN_ID)_rParam["lastOpenCampaignID"].AsInt;
		
		// The remaining charge time is kept per account, while fuelChargeTimeMax is written to a
		// static GameDefine field seen by all code.
		fuelChargeTimeNeedSec = _rParam["leftChargeTime"].AsInt;
		GameDefine.FuelChargeTimeNeedSec_Max = _rParam["fuelChargeTimeMax"].AsInt;
		
		scenarioStep = _rParam["scenarioStep"].AsInt;		
		pushMsgOn = _rParam["pushMsgOn"].AsInt;	
		rollBook = _rParam["rollBook"].AsInt;	
		cargoCount = _rParam["cargoCount"].AsInt;	
		cargoLv = _rParam["cargoLv"].AsInt;
		newDay = _rParam["newDay"].AsInt;
		
		totalClearStar = _rParam["totalClearStar"].AsInt;
		totalClearStarHard = _rParam["totalClearStarHard"].AsInt;
		totalClearStarHell = _rParam["totalClearStarHell"].AsInt;
		
		fuelPlusRank = _rParam["fuelPlusRank"].AsInt;
	}
}

public class InstanceDataManager {

	public static int soundOn = 1;

	public static int tutorial_Step;		//튜토리얼 스텝

	#region UserAccount
	public static UserAccountData userAccountData = new UserAccountData();
	#endregion
	#region Tank

	public static HasTankList hasTankList = new HasTankList();

	/// <summary>
	/// The key is a birthID, since HasTankList stores tanks under birthID. Returns null when absent
	/// instead of throwing.
	/// </summary>
	public static HasTankList.HasTankInfo GetHasTankInfo(int id_) {
		if( ! hasTankList.HasTankInfoDic.ContainsKey(id_))
			return null;
		return hasTankList.HasTankInfoDic[id_];
	}
	
	/// <summary>
	/// Returns the live dictionary, so additions or removals by the caller change the shared tank
	/// list directly.
	/// </summary>
	public static Dictionary<int, HasTankList.HasTankInfo> GetHasTankDict() {
		return hasTankList.HasTankInfoDic;
	}	

	/// <summary>
	/// Removing a birthID that is not present does nothing.
	/// </summary>
	public static void DelHasTank(int birthID)
	{
		hasTankList.HasTankInfoDic.Remove(birthID);
	}
	
	/// <summary>
	/// Parses one tank JSON object. resLock and lobbyPos are set to 0 and -1 instead of being read,
	/// and a birthID already owned makes Add throw.
	/// </summary>
	public static void RewardTankAdd(string tankInfo)
	{
		JSONNode jp = JSONNode.Parse(tankInfo);
		HasTankList.HasTankInfo hasTankInfo = new HasTankList.HasTankInfo();
		hasTankInfo.modelID = jp["id"].AsInt;
		hasTankInfo.birthID = jp["birthID"].AsInt;
		hasTankInfo.star = jp["star"].AsInt;
		hasTankInfo.lv = jp["lv"].AsInt;
		hasTankInfo.resLock = 0;
		hasTankInfo.atk = jp["atk"].AsInt;
		hasTankInfo.def = jp["def"].AsInt;
		hasTankInfo.hp = jp["hp"].AsInt;
		hasTankInfo.lobbyPos = -1;
		
		GetHasTankDict().Add(hasTankInfo.birthID, hasTankInfo);
	}
	#endregion
	
	#region Item
	public static HasItemList hasItemList = new HasItemList();
	public static HasItemList.HasItemInfo GetHasItemInfo(int id_) {
		if( ! hasItemList.HasItemInfoDic.ContainsKey(id_))
			return null;
		return hasItemList.HasItemInfoDic[id_];
	}
	
	/// <summary>
	/// Only items whose table keepingType equals KEEPING are recorded, and others are ignored. A
	/// new id gets an entry with the given quantity, otherwise the amount is added, so holding 3
	/// and saving 2 leaves 5, and a negative amount lowers it.
	/// </summary>
	public static void ItemListSave(int _itemID, int _quantity) {
		ItemDB.ItemInfo itemDBInfo = StaticDataManager.GetItemInfo(_itemID);
		
		if (itemDBInfo.keepingType == (int)GameDefine.ItemKeepingType.KEEPING)
		{
			if(GetHasItemInfo(_itemID) == null) {
				HasItemList.HasItemInfo hasItemInfo = new HasItemList.HasItemInfo();
				hasItemInfo.id = _itemID;
				hasItemInfo.quantity = _quantity;
				hasItemList.HasItemInfoDic.Add(hasItemInfo.id, hasItemInfo);
			}
			else {
				GetHasItemInfo(_itemID).quantity += _quantity;
			}
		}
	}
	#endregion

	#region Post
	public static HasPostList hasPostList = new HasPostList();
	/// <summary>
	/// GIFT, FUEL and MEDAL select their own dictionaries, and any other number returns the wait
	/// dictionary. DelHasPost uses the same mapping, so a type passed to both reaches the same
	/// dictionary.
	/// </summary>
	public static Dictionary<string, HasPostList.HasPostInfo> GetHasPostListDic(int _type) {
		if(_type == (int)POST_TYPE.GIFT)
			return hasPostList.HasPostGiftDic;
		else if (_type == (int)POST_TYPE.FUEL)
			return hasPostList.HasPostFuelDic;
		else if (_type == (int)POST_TYPE.MEDAL)
			return hasPostList.HasPostMedalDic;
		else 
			return hasPostList.HasPostWaitDic;
	}

	/// <summary>
	/// Removing a serial that is absent from the chosen dictionary does nothing.
	/// </summary>
	public static void DelHasPost(string _serial, int _type)
	{
		if(_type == (int)POST_TYPE.GIFT)
			hasPostList.HasPostGiftDic.Remove(_serial);
		else if (_type == (int)POST_TYPE.FUEL)
			hasPostList.HasPostFuelDic.Remove(_serial);
		else if (_type == (int)POST_TYPE.MEDAL)
			hasPostList.HasPostMedalDic.Remove(_serial);
		else 
			hasPostList.HasPostWaitDic.Remove(_serial);
	}
	#endregion

	#region lobby
	public static Dictionary<int, int> lobbyPosInfoDic = new Dictionary<int, int>();
	#endregion

	#region ranking
	public class HasRankInfo {
		public int rank;
		public string nick;
		public int lv;
		public int exp;
	}
	public static List<HasRankInfo> rankingList = new List<HasRankInfo>();
	#endregion

	#region stage
	public static List<int> curStageClearList = new List<int>();
	public static List<int> stageClearList_Normal = new List<int>();
	public static List<int> stageClearList_Hard = new List<int>();
	public static List<int> stageClearList_Hell = new List<int>();

	#endregion
}
