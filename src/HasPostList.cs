/*
 * Sorts a server list of received posts into four dictionaries keyed by serial, choosing the
 * dictionary from each entry's item id. InstanceDataManager holds the single instance and reads
 * and deletes entries through its post-type accessors.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class HasPostList : MonoBehaviour
{
	public class HasPostInfo
	{

		public string serial;
		public string give_uid;
		public string give_nick; 
		public int itemID;
		public int quantity;
		public int _new;
	}

	public Dictionary<string, HasPostInfo> HasPostGiftDic = new Dictionary<string, HasPostInfo>();
	public Dictionary<string, HasPostInfo> HasPostFuelDic = new Dictionary<string, HasPostInfo>();
	public Dictionary<string, HasPostInfo> HasPostMedalDic = new Dictionary<string, HasPostInfo>();
	public Dictionary<string, HasPostInfo> HasPostWaitDic = new Dictionary<string, HasPostInfo>();
	/// <summary>
	/// Clearing all four first makes each call a full replacement of the post lists. A serial
	/// repeated within the same dictionary makes Add throw partway, leaving only the entries
	/// processed before it.
	/// </summary>
	public void SetHasPostData(JSONNode _rParam) 
	{
		HasPostGiftDic.Clear ();
		HasPostFuelDic.Clear ();
		HasPostMedalDic.Clear ();
		HasPostWaitDic.Clear ();

		for(int i = 0; i < _rParam.Count; i++)
		{
			HasPostInfo tempInfo = new HasPostInfo();
			tempInfo.serial = (string)_rParam[i]["serial"];
			tempInfo.give_uid = (string)_rParam[i]["give_uid"];
			tempInfo.give_nick = (string)_rParam[i]["give_nick"];
			tempInfo.itemID = _rParam[i]["itemID"].AsInt;
			tempInfo.quantity = _rParam[i]["quantity"].AsInt;
			tempInfo._new = _rParam[i]["new"].AsInt;

			// Ids 10 to 14 go to gifts, 16 to medals and 18 to fuel. Any other id falls to the
			// wait dictionary, which is also what the accessors return for an unrecognised post
			// type.
			switch(tempInfo.itemID)
			{
			case 10:
			case 11:
			case 12:
				case 13:
				case 14:
				HasPostGiftDic.Add(tempInfo.serial, tempInfo);	//선물박스
				break;
			case 16:
				HasPostMedalDic.Add(tempInfo.serial, tempInfo);
				break;
			case 18:
				HasPostFuelDic.Add(tempInfo.serial, tempInfo);
				break;
			default:
				HasPostWaitDic.Add(tempInfo.serial, tempInfo);
				break;
			}
		}
	}
}
