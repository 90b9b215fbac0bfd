using UnityEngine;

/// <summary>
/// One tank slot: an owned tank, a tank model at a level (enemies, guide), an empty slot, or the "+"
/// slot that extends the garage. Shows the icon ("Icon"), star ("StarLabel"), level ("LevelLabel")
/// and lock ("LockImg"); callers wire the root's click.
/// </summary>
public class TankIcon : MonoBehaviour
{
	int birthID = -1;
	int modelID;
	int star;

	/// <summary>
	/// An owned tank; (null, null) leaves an empty slot.
	/// </summary>
	public void InitTankIcon(HasTankList.HasTankInfo hasTankInfo, TankDB.TankInfo tankInfo)
	{
		if(hasTankInfo == null || tankInfo == null)
		{
			SetEmpty();
			return;
		}

		birthID = hasTankInfo.birthID;
		modelID = tankInfo.id;
		SetIcon(tankInfo.iconName);
		SetStar(hasTankInfo.star);
		SetLevel(hasTankInfo.lv);
		transform.Find("LockImg").gameObject.SetActive(hasTankInfo.resLock == 1);
	}

	/// <summary>
	/// A tank model at a level, for enemy and guide icons; model 0 (no enemy in that slot) leaves an
	/// empty slot. The star follows the enemy rule of BattleCtl: one more for each 100 levels
	/// reached above startGrade*100. An icon its caller left unnamed is named "Tank" + model id.
	/// </summary>
	public void InitTankIcon(int _modelID, int level)
	{
		TankDB.TankInfo tankInfo = StaticDataManager.GetTankInfo(_modelID, true);
		if(tankInfo == null)
		{
			SetEmpty();
			return;
		}

		birthID = -1;
		modelID = _modelID;
		SetIcon(tankInfo.iconName);

		int overLevel = level - tankInfo.startGrade * 100;
		SetStar(tankInfo.startGrade + (overLevel > 0 ? (overLevel + 100) / 100 : 0));
		SetLevel(level);
		transform.Find("LockImg").gameObject.SetActive(false);

		if(gameObject.name.EndsWith("(Clone)"))
		{
			gameObject.name = "Tank" + modelID;
		}
	}

	/// <summary>
	/// The "+" slot that opens the garage extension.
	/// </summary>
	public void InitCargoExtendIcon()
	{
		SetEmpty();
		transform.Find("PlusImg").gameObject.SetActive(true);
	}

	void SetEmpty()
	{
		birthID = -1;
		modelID = 0;
		star = 0;
		SetIcon(string.Empty);
		transform.Find("StarLabel").GetComponent<UILabel>().text = string.Empty;
		transform.Find("LevelLabel").GetComponent<UILabel>().text = string.Empty;
		transform.Find("LockImg").gameObject.SetActive(false);
	}

	void SetIcon(string iconName)
	{
		transform.Find("Icon").GetComponent<UISprite>().spriteName = iconName;
		transform.Find("PlusImg").gameObject.SetActive(false);
	}

	/// <summary>
	/// -1 for an empty slot or a model icon.
	/// </summary>
	public int GetTankBirthID()
	{
		return birthID;
	}

	public int GetTankModelID()
	{
		return modelID;
	}

	public int GetTankStar()
	{
		return star;
	}

	public void SetStar(int _star)
	{
		star = _star;
		transform.Find("StarLabel").GetComponent<UILabel>().text = string.Empty + star;
	}

	/// <summary>
	/// Only the text: the guide hides "LevelLabel" on its icons, and it stays hidden.
	/// </summary>
	public void SetLevel(int level)
	{
		transform.Find("LevelLabel").GetComponent<UILabel>().text = "Lv. " + level;
	}
}
