/*
 * Fills HasTankInfoDic from a server array of owned tanks, keyed by birthID, while the JSON "id"
 * field becomes modelID.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class HasTankList : MonoBehaviour {

	public class HasTankInfo
	{
		public int modelID;
		public int birthID;
		public int star;
		public int lv;
		public int atk;
		public int def;
		public int hp;

		public int resLock;
		public int lobbyPos;
	}

	public Dictionary<int, HasTankInfo> HasTankInfoDic = new Dictionary<int, HasTankInfo>();
	/// <summary>
	/// Entries are added on top of what the dictionary already holds, so loading the same tanks
	/// twice makes Add throw on the first repeated birthID.
	/// </summary>
	public void SetHasTankData(JSONNode _rParam) {
		
		for(int i = 0; i < _rParam.Count; i++)
		{
			HasTankInfo tank = new HasTankInfo();
			tank.modelID = _rParam[i]["id"].AsInt;
			tank.birthID = _rParam[i]["birthID"].AsInt;
			tank.star = _rParam[i]["star"].AsInt;
			tank.lv= _rParam[i]["lv"].AsInt;
			tank.atk = _rParam[i]["atk"].AsInt;
			tank.def = _rParam[i]["def"].AsInt;
			tank.hp = _rParam[i]["hp"].AsInt;
			tank.resLock = _rParam[i]["resLock"].AsInt;
			tank.lobbyPos = _rParam[i]["lobbyPos"].AsInt;
			HasTankInfoDic.Add(tank.birthID, tank);
		}	
	}
}
