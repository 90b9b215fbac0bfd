/*
 * Drives the login screen. The three agreement texts are loaded in the saved language, and each
 * agreement button toggles a flag; once all three are set, the agreement panel is hidden. Every
 * frame, Update enables the OK button only while both the nickname and password fields hold text.
 * OK rejects nicknames containing a space, stores the password with SockCtl, starts authentication
 * through CrossCtl, and shows the blocking panel.
 */
using UnityEngine;

public class UI_Login : MonoBehaviour 
{
	GameObject	button_OK;
	GameObject	button_text1, button_text2, button_text3;
	GameObject	blockingPanel;

	/// <summary>
	/// Agreement flags, all false at start; each is flipped by its button, and Check_agree reads
	/// all three.
	/// </summary>
	bool text1_ok, text2_ok, text3_ok;
	GameObject text_bg;

	GameObject resNotifyLabel;

	void Awake() 
	{
		text1_ok = false; text2_ok = false; text3_ok = false;
		text_bg = transform.Find("text_bg").gameObject;

		SetUI_Button();
	
		// Any language setting other than Korean loads the English texts.
		TextAsset textAsset1, textAsset2, textAsset3; 
		if(PlayerPrefs.GetInt("language") == (int)GAME_LANGUAGE_TYPE.Kor)
		{
			textAsset1 = (TextAsset)Resources.Load("JSON/Txt_kor_service1");
			textAsset2 = (TextAsset)Resources.Load("JSON/Txt_kor_service2");
			textAsset3 = (TextAsset)Resources.Load("JSON/Txt_kor_service3");
		}
		else
		{
			textAsset1 = (TextAsset)Resources.Load("JSON/Txt_eng_service1");
			textAsset2 = (TextAsset)Resources.Load("JSON/Txt_eng_service2");
			textAsset3 = (TextAsset)Resources.Load("JSON/Txt_eng_service3");
		}

		blockingPanel = transform.Find("BlockingPanel").gameObject;

		UILabel agreementLabel1 = transform.Find("text_bg/text1/Scroll View/Label").GetComponent<UILabel>();
		UILabel agreementLabel2 = transform.Find("text_bg/text2/Scroll View/Label").GetComponent<UILabel>();
		UILabel agreementLabel3 = transform.Find("text_bg/text3/Scroll View/Label").GetComponent<UILabel>();

		agreementLabel1.text = textAsset1.ToString();
		agreementLabel2.text = textAsset2.ToString();
		agreementLabel3.text = textAsset3.ToString();
	}

	void Start()
	{
		// NotifyCtl is found by object name and given the server's initial message.
		resNotifyLabel = GameObject.Find("NotifyCtl");
		resNotifyLabel.GetComponent<NotifyCtl>().InitNotify( CrossCtl.instance.GetInitServerMsg() );
	}

	/// <summary>
	/// The input fields are polled each frame. The sprite and collider are changed only when the
	/// state flips, so they are not rewritten every frame.
	/// </summary>
	void Update()
	{
        string str_nick = GameObject.Find("Input_nick").GetComponent<UIInput>().value;
        string str_pass = GameObject.Find("Input_pass").GetComponent<UIInput>().value;

        if (str_nick.Length > 0 && str_pass.Length > 0)
        {
            if(button_OK.collider.enabled == false)
            {
                button_OK.GetComponent<UISprite>().GrayScale(false);
                button_OK.collider.enabled = true;
            }
        }
        else
        {
            if(button_OK.collider.enabled == true)
            {
                button_OK.GetComponent<UISprite>().GrayScale(true);
                button_OK.collider.enabled = false;
            }
        }
	}

	void SetUI_Button()
	{
		button_OK = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_OK", true).gameObject;
		UIEventListener.Get(button_OK).onClick = delegate(GameObject go) 
		{
			OnButton_OK(go);
		};
		UIEventListener.Get(button_OK).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
        // OK starts grayed and unclickable until Update sees both fields filled.
        button_OK.GetComponent<UISprite>().GrayScale(true);
        button_OK.collider.enabled = false;

		button_text1 = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Text1", true).gameObject;
		UIEventListener.Get(button_text1).onClick = delegate(GameObject go) 
		{
			OnButton_Text1(go);
		};
		UIEventListener.Get(button_text1).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_text2 = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Text2", true).gameObject;
		UIEventListener.Get(button_text2).onClick = delegate(GameObject go) 
		{
			OnButton_Text2(go);
		};
		UIEventListener.Get(button_text2).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_text3 = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Text3", true).gameObject;
		UIEventListener.Get(button_text3).onClick = delegate(GameObject go) 
		{
			OnButton_Text3(go);
		};
		UIEventListener.Get(button_text3).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
	}

	void OnButton_Text1(GameObject btnObj)
	{
		text1_ok = !text1_ok;
		// The sprite goes gray while the agreement is set, so gray marks an accepted agreement.
		btnObj.GetComponent<UISprite>().GrayScale(text1_ok);
		Check_agree();
	}

	void OnButton_Text2(GameObject btnObj)
	{
		text2_ok = !text2_ok;
		btnObj.GetComponent<UISprite>().GrayScale(text2_ok);
		Check_agree();
	}

	void OnButton_Text3(GameObject btnObj)
	{
		text3_ok = !text3_ok;
		btnObj.GetComponent<UISprite>().GrayScale(text3_ok);
		Check_agree();
	}

	/// <summary>
	/// Once the panel is hidden it stays hidden, even if a flag is later toggled back.
	/// </summary>
	void Check_agree()
	{
		if(text1_ok && text2_ok && text3_ok)
		{
			text_bg.SetActive(false);
		}
	}

	void OnButton_OK(GameObject btnObj)
	{
        string str_nick = GameObject.Find("Input_nick").GetComponent<UIInput>().value;
        string str_pass = GameObject.Find("Input_pass").GetComponent<UIInput>().value;

        // The empty check is repeated because OK can be clicked in the same frame the fields are
        // cleared.
        if(str_nick.Length < 1 || str_pass.Length < 1)
        {
            return;
        }
        // Only the plain space character is rejected; other whitespace such as tabs passes this
        // loop.
        for(int i=0;i<str_nick.Length;i++)
        {
            if(str_nick[i] == ' ') // 닉네임에 " " 띄어쓰기 포함시.
            {
            	PopupBoxCtrl.instance.OpenPopup(transform, StaticDataManager.GetTxtLocalizeInfo("IMPOSSIBLE_ID").txt);
                return;
            }
        }

		SockCtl.instance.SetPasswd(str_pass);
		CrossCtl.instance.doAuth(str_nick, str_pass);
		// Blocks further input while authentication runs; nothing on this screen hides it again.
		blockingPanel.SetActive(true);
	}

	public void OpenPopupBridge(string strInfo)
	{
		PopupBoxCtrl.instance.OpenPopup(transform, strInfo);
	}
}
