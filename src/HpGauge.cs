using UnityEngine;

/// <summary>
/// The HP bar over a battle tank (the UISlider on the same object); this part shows the tank's star,
/// level and type name.
/// </summary>
public class HpGauge : MonoBehaviour
{
	public void SetStarAndLv(int star, int level, TANK_TYPE type)
	{
		transform.Find("StarLabel").GetComponent<UILabel>().text = string.Empty + star;
		transform.Find("LevelLabel").GetComponent<UILabel>().text = "Lv. " + level;
		transform.Find("TypeLabel").GetComponent<UILabel>().text = Immortal<UI_Eff>.instance.GetTankTypeName(type);
	}
}
