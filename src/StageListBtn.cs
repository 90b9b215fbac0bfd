using UnityEngine;

/// <summary>
/// One stage button of a campaign, named "Stage" + stageID: lock, clear stars ("Star1".."Star3"),
/// stage number, and a mark on stages with a story cut scene. UI_SelectMap wires the click of open
/// stages; a locked one takes no click.
/// </summary>
public class StageListBtn : MonoBehaviour
{
	public int stageID;

	// The stages UI_BattleReady plays a cut scene for.
	static readonly int[] scenarioStageIDs = {
		1002, 1003, 1005, 1012, 1025, 1040, 1050,
		2001, 2015, 2030, 2045, 2050,
		3001, 3020, 3035, 3045, 3050,
		4001, 4015, 4030, 4045, 4050,
		5001, 5003, 5015, 5030, 5040, 5045, 5050,
	};

	public void SetScenarioMark()
	{
		transform.Find("ScenarioMark").gameObject.SetActive(System.Array.IndexOf(scenarioStageIDs, stageID) != -1);
	}

	/// <summary>
	/// Hard and Hell stages are tinted; a locked stage is greyed and shows no number.
	/// </summary>
	public void InitStageListBtn(bool isOpen, int clearStars, int stageNumber, STAGE_LEVEL level)
	{
		gameObject.name = "Stage" + stageID;

		transform.Find("LockImg").gameObject.SetActive(!isOpen);
		for(int i=1; i<=3; i++)
		{
			transform.Find("Star" + i).gameObject.SetActive(i <= clearStars);
		}
		transform.Find("NumberLabel").GetComponent<UILabel>().text = isOpen ? string.Empty + stageNumber : string.Empty;

		UISprite sprite = GetComponent<UISprite>();
		sprite.GrayScale(!isOpen);
		if(level == STAGE_LEVEL._HARD)
		{
			sprite.color = new Color(1f, 0.6f, 0.2f, 1f);
		}
		else if(level == STAGE_LEVEL._HELL)
		{
			sprite.color = new Color(1f, 0.3f, 0.3f, 1f);
		}
		else
		{
			sprite.color = new Color(1f, 1f, 1f, 1f);
		}

		gameObject.collider.enabled = isOpen;
	}
}
