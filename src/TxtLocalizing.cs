using UnityEngine;

/// <summary>
/// A label whose text is a localized format: the text key is the label object's name.
/// </summary>
public class TxtLocalizing : MonoBehaviour {

	public void SetStringFormat(string arg0, string arg1){
		string format = StaticDataManager.GetTxtLocalizeInfo(gameObject.name).txt;
		GetComponent<UILabel>().text = string.Format(format, arg0, arg1);
	}
}
