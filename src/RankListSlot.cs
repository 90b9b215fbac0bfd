using UnityEngine;

/// <summary>
/// One row of the ranking list, laid out like the player's own row ("InfoMe").
/// </summary>
public class RankListSlot : MonoBehaviour
{
	public void SetRankData(InstanceDataManager.HasRankInfo rankInfo)
	{
		transform.Find("RankLabel").GetComponent<UILabel>().text = rankInfo.rank.ToString();
		transform.Find("NickLabel").GetComponent<UILabel>().text = rankInfo.nick;
		transform.Find("LvLabel").GetComponent<UILabel>().text = rankInfo.lv.ToString();
		transform.Find("ExpLabel").GetComponent<UILabel>().text = rankInfo.exp.ToString();
	}
}
