/*
 * Runs a settings popup: Awake finds each button by its child name, attaches a click handler and
 * the shared press effect, then paints the current language, volume, mute and push state onto the
 * buttons and the volume label. Clicks change that state in place. A language choice is saved to
 * PlayerPrefs and reloads localized data before changing scene. Volume moves in steps of a tenth
 * and is saved under the account nick. The push toggle is sent to the server. Awake runs once per
 * component, so the state shown is read only then and is later kept in step only by these
 * handlers.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using SimpleJSON;

public class UI_Setting : MonoBehaviour
{
	#region variables

	private GameObject btn_VolumeUp;
	private GameObject btn_VolumeDown;
	private GameObject btn_Mute;
	private GameObject btn_Push;

	private GameObject btn_Close;
	private GameObject btn_DEL_ACCOUNT;

	private GameObject btn_LogOut;
	private GameObject btn_English;
	private GameObject btn_Korean;
	private UILabel label_volume;

	private TweenScale backBoardAni;

	#endregion
	void Awake()
	{
		btn_Close = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Close", true).gameObject;
		UIEventListener.Get(btn_Close).onClick = OnButton_Close;
		UIEventListener.Get(btn_Close).onPress = UI_Eff.instance.OnBtnPressEff;

		btn_VolumeUp = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Up", true).gameObject;
		UIEventListener.Get(btn_VolumeUp).onClick = OnButton_Up;
		UIEventListener.Get(btn_VolumeUp).onPress = UI_Eff.instance.OnBtnPressEff;

		btn_VolumeDown = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Down", true).gameObject;
		UIEventListener.Get(btn_VolumeDown).onClick = OnButton_Down;
		UIEventListener.Get(btn_VolumeDown).onPress = UI_Eff.instance.OnBtnPressEff;

		btn_Mute = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Mute", true).gameObject;
		UIEventListener.Get(btn_Mute).onClick = OnButton_Mute;
		UIEventListener.Get(btn_Mute).onPress = UI_Eff.instance.OnBtnPressEff;

		btn_Push = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Push", true).gameObject;
		UIEventListener.Get(btn_Push).onClick = OnButton_Push;
		UIEventListener.Get(btn_Push).onPress = UI_Eff.instance.OnBtnPressEff;

		btn_DEL_ACCOUNT = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Leave", true).gameObject;
		UIEventListener.Get(btn_DEL_ACCOUNT).onClick = OnButton_Leave;
		UIEventListener.Get(btn_DEL_ACCOUNT).onPress = UI_Eff.instance.OnBtnPressEff;

		btn_LogOut = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Logout", true).gameObject;
		UIEventListener.Get(btn_LogOut).onClick = OnButton_Logout;
		UIEventListener.Get(btn_LogOut).onPress = UI_Eff.instance.OnBtnPressEff;

		btn_English = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_English", true).gameObject;
		UIEventListener.Get(btn_English).onClick = OnBtn_English;
		UIEventListener.Get(btn_English).onPress = UI_Eff.instance.OnBtnPressEff;

		btn_Korean = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Korean", true).gameObject;
		UIEventListener.Get(btn_Korean).onClick = OnBtn_Korean;
		UIEventListener.Get(btn_Korean).onPress = UI_Eff.instance.OnBtnPressEff;

		// The grayed button is the language not chosen; any stored value other than Kor shows
		// English as the active one.
		if(PlayerPrefs.GetInt("language") == (int)GAME_LANGUAGE_TYPE.Kor)
		{
			btn_English.GetComponent<UISprite>().GrayScale(true);
			btn_Korean.GetComponent<UISprite>().GrayScale(false);
		}
		else
		{
			btn_English.GetComponent<UISprite>().GrayScale(false);
			btn_Korean.GetComponent<UISprite>().GrayScale(true);
		}

		backBoardAni = transform.Find("PopupBox").GetComponent<TweenScale>();

		label_volume = transform.Find("PopupBox/VolumeLabel/Label").GetComponent<UILabel>();
		// The label shows volume on a 0 to 10 scale, rounded as the step buttons do; a volume of
		// 0.7 reads as 7.
		label_volume.text = string.Empty + (int)Mathf.Round(SoundManager.instance.GetVolume() * 10);

		// mute button gray
		if(InstanceDataManager.soundOn == 0)
		{
			btn_Mute.GetComponent<UISprite>().GrayScale(true);
		}

		// Push starts grayed when the account's pushMsgOn is 0; OnButton_Push flips it from there.
		if(InstanceDataManager.userAccountData.pushMsgOn == 0)
		{
			btn_Push.GetComponent<UISprite>().GrayScale(true);
		}
	}
	/// <summary>
	/// Grays Korean, stores English as the language, then reloads text through LanguageChange;
	/// OnBtn_Korean is the mirror case.
	/// </summary>
	void OnBtn_English(GameObject btnObj)
	{
		btn_English.GetComponent<UISprite>().GrayScale(false);
		btn_Korean.GetComponent<UISprite>().GrayScale(true);
		PlayerPrefs.SetInt("language", (int)GAME_LANGUAGE_TYPE.Eng);
		
		LanguageChange();
	}
	void OnBtn_Korean(GameObject btnObj)
	{
		btn_English.GetComponent<UISprite>().GrayScale(true);
		btn_Korean.GetComponent<UISprite>().GrayScale(false);
		PlayerPrefs.SetInt("language", (int)GAME_LANGUAGE_TYPE.Kor);
		
		LanguageChange();
	}
	/// <summary>
	/// Drops and reloads the localized strings, then the item info tables, so both are rebuilt
	/// under the language just saved to PlayerPrefs, and only then loads the Deploy scene.
	/// </summary>
	void LanguageChange()
	{
		StaticDataManager.DelLocalizeData();
		StaticDataManager.LoadLocalizeData();
		
		StaticDataManager.DelItemInfoDic();
		StaticDataManager.ItemInfoData();
		
		CrossCtl.instance.GoOtherScene("Deploy");
	}
	/// <summary>
	/// Rewinds the PopupBox scale tween before playing it, so each call replays the opening from
	/// its first frame even if an earlier run already finished.
	/// </summary>
	public void PanelOpenAni()
	{
		backBoardAni.ResetToBeginning();
		backBoardAni.PlayForward();
	}

	/// <summary>
	/// Disconnects the socket and clears the user data before loading the Init scene.
	/// </summary>
	void OnButton_Logout(GameObject btnObj)
	{
		SockCtl.instance.Disconnect();
		SockCtl.instance.UserDataDelete();
		Application.LoadLevel("Init");
	}

	/// <summary>
	/// Runs only as the confirm handler of the popup opened by OnButton_Leave; the account to
	/// delete is named by the nick stored in PlayerPrefs.
	/// </summary>
	void OnButton_Leave_Check(GameObject btnObj)
	{
		CrossCtl.instance.doDeleteAccount(PlayerPrefs.GetString("nick"));
	}

	/// <summary>
	/// Asks for confirmation with the localized GAME_LEAVE_INFO text; nothing is deleted until the
	/// confirm button calls OnButton_Leave_Check.
	/// </summary>
	void OnButton_Leave(GameObject btnObj)
	{
		PopupBoxCtrl.instance.OpenPopupTwoButton(
			OnButton_Leave_Check,
			transform,
			StaticDataManager.GetTxtLocalizeInfo("GAME_LEAVE_INFO").txt,
			null
		);
	}

	#region sound

	/// <summary>
	/// Raises volume by one tenth: 0.7 becomes 7, then 8, is shown as 8 and set as 0.8; at 1.0, 10
	/// plus 1 clamps back to 10. Rounding snaps a float that sits slightly off a step back onto it.
	/// The result is saved under the account nick plus _soundVolume.
	/// </summary>
	void OnButton_Up(GameObject btnObj)
	{
		float nowVolume = SoundManager.instance.GetVolume();
		nowVolume *= 10f;
		nowVolume += 1;
		nowVolume = Mathf.Round(nowVolume);
		if (nowVolume >= 10)
			nowVolume = 10;
		label_volume.text = string.Empty + (int)nowVolume;

		nowVolume *= 0.1f;
		SoundManager.instance.SetVolume(nowVolume);

		PlayerPrefs.SetFloat(InstanceDataManager.userAccountData.nick + "_soundVolume", nowVolume);
	}

	/// <summary>
	/// Mirror of OnButton_Up: 0.3 becomes 3, then 2, and is set as 0.2; at 0 the step clamps so the
	/// volume never goes negative.
	/// </summary>
	void OnButton_Down(GameObject btnObj)
	{
		float nowVolume = SoundManager.instance.GetVolume();
		nowVolume *= 10f;
		nowVolume -= 1;
		nowVolume = Mathf.Round(nowVolume);
		if (nowVolume <= 0)
			nowVolume = 0;
		label_volume.text = string.Empty + (int)nowVolume;

		nowVolume *= 0.1f;
		SoundManager.instance.SetVolume(nowVolume);

		PlayerPrefs.SetFloat(InstanceDataManager.userAccountData.nick + "_soundVolume", nowVolume);
	}

	/// <summary>
	/// Flips pushMsgOn between 1 and 0, with any nonzero value turning it off, updates the button
	/// gray, then sends PUSH_MSG_ON_REQ carrying the new value as a string code. The local value
	/// changes before the server is told.
	/// </summary>
	void OnButton_Push(GameObject btnObj)
	{
		if(InstanceDataManager.userAccountData.pushMsgOn == 0)
		{
			InstanceDataManager.userAccountData.pushMsgOn = 1;
			btnObj.GetComponent<UISprite>().GrayScale(false);
		}
		else
		{
			InstanceDataManager.userAccountData.pushMsgOn = 0;
			btnObj.GetComponent<UISprite>().GrayScale(true);
		}
		
		JSONClass jSend = new JSONClass();
		jSend.Add("cmd", "PUSH_MSG_ON_REQ");
		jSend.Add("code", string.Empty + InstanceDataManager.userAccountData.pushMsgOn);
		CrossCtl.instance.sendMessageToServer(jSend.ToString());
	}

	/// <summary>
	/// The mute toggle is handled by SoundManager.SetSoundOnOff, which is given the button object.
	/// </summary>
	void OnButton_Mute(GameObject btnObj)
	{
		SoundManager.instance.SetSoundOnOff(btnObj);
	}
	#endregion

	#region window
	/// <summary>
	/// Only hides the popup; Awake does not run again on reactivation, so the state shown stays as
	/// the handlers last set it.
	/// </summary>
	void OnButton_Close(GameObject btnObj)
	{
		gameObject.SetActive(false);
	}

	#endregion
}
