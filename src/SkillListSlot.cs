using UnityEngine;

/// <summary>
/// One skill of the battle-ready lists, named "Skill" + skill id. Selecting it describes it and
/// puts it into the battle deck, or takes it out when it is in; "SelectedImg" marks a skill in the
/// deck.
/// </summary>
public class SkillListSlot : MonoBehaviour
{
	SkillDB.SkillInfo skillInfo;

	public void SetSkillData(SkillDB.SkillInfo _skillInfo)
	{
		skillInfo = _skillInfo;
		gameObject.name = "Skill" + (int)skillInfo.id;

		transform.Find("Icon").GetComponent<UISprite>().spriteName = skillInfo.iconName;
		transform.Find("NameLabel").GetComponent<UILabel>().text = StaticDataManager.GetTxtLocalizeInfo(skillInfo.name).txt;
		transform.Find("PriceLabel").GetComponent<UILabel>().text = StaticDataManager.GetTxtLocalizeInfo("GOLD").txt + " : " + skillInfo.price;
		SleectedImgOnOff(false);
	}

	public SkillDB.SkillInfo GetSkillData()
	{
		return skillInfo;
	}

	/// <summary>
	/// EntryManager.SetBattleSkill_List keeps the deck rules (three skills, limits per effect); a
	/// refused skill gets a popup. The price is paid at battle start.
	/// </summary>
	public void SetSelected(UILabel infoLabel)
	{
		infoLabel.text = StaticDataManager.GetTxtLocalizeInfo(skillInfo.name).txt + "\n"
			+ StaticDataManager.GetTxtLocalizeInfo(skillInfo.description).txt + "\n"
			+ StaticDataManager.GetTxtLocalizeInfo("GOLD").txt + " : " + skillInfo.price;

		UI_BattleReady ui_BattleReady = GameObject.Find("UI_BattleReady").GetComponent<UI_BattleReady>();

		int result = Singleton<EntryManager>.instance.SetBattleSkill_List(skillInfo);
		if(result == 2)
		{
			PopupBoxCtrl.instance.OpenPopup(ui_BattleReady.transform, StaticDataManager.GetTxtLocalizeInfo("SKILL_SAME_EFFECT").txt, null);
		}
		else if(result == 3)
		{
			PopupBoxCtrl.instance.OpenPopup(ui_BattleReady.transform, StaticDataManager.GetTxtLocalizeInfo("SKILL_DECK_FULL").txt, null);
		}

		// Set here too: ResetSkillSelectedImg leaves every mark as it is when the deck is empty.
		SleectedImgOnOff(result == 0);
		ui_BattleReady.ResetSkillSelectedImg();
	}

	public void SleectedImgOnOff(bool isOn)
	{
		transform.Find("SelectedImg").gameObject.SetActive(isOn);
	}
}
