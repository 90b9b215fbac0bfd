using UnityEngine;
using SimpleJSON;

/// <summary>
/// 실제 우편목록 정보보여주는슬롯 입니다.
/// </summary>
public class PostListSlot : MonoBehaviour 
{
    GameObject button_Get;
	
	UILabel infoLabel;
    HasPostList.HasPostInfo postData;
    
	int postType;

    void Awake()
    {
        button_Get = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Get", true).gameObject;
        UIEventListener.Get(button_Get).onClick = OnButton_Get;
        UIEventListener.Get(button_Get).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
		
		infoLabel = transform.Find("InfoLabel").GetComponent<UILabel>();
    }
    
    void OnButton_Get(GameObject btnObj)
    {
		string msg = string.Empty;
		// Item IDs 10 to 14 ask for confirmation, each with its own localized text. Every other ID
		// is claimed at once.
		if( postData.itemID == 10 ) //비밀병기보상 
		{
			msg = StaticDataManager.GetTxtLocalizeInfo("SECRET_INFO_N").txt;	
		}
		else if( postData.itemID == 11 )
		{
			msg = StaticDataManager.GetTxtLocalizeInfo("SECRET_INFO_B").txt;
		}		
		else if( postData.itemID == 12 )
		{
			msg = StaticDataManager.GetTxtLocalizeInfo("SECRET_INFO_R").txt;
		}		
		else if( postData.itemID == 13 )
		{
			msg = StaticDataManager.GetTxtLocalizeInfo("SECRET_INFO_W").txt;
		}
		else if( postData.itemID == 14 )
		{
			msg = StaticDataManager.GetTxtLocalizeInfo("SECRET_INFO_V").txt;
		}
		else
		{
			//비밀병기 보상이 아니면 그냥 획득 시킨다.
			GetPost_OK(btnObj);
			return;
		}
		
		
		// On confirm, the same claim path runs. The popup is parented to UI_Lobby, so this slot
		// expects to be in the lobby scene.
		PopupBoxCtrl.instance.OpenPopupTwoButton(GetPost_OK, GameObject.Find("UI_Lobby").transform, msg);
    }
	
	/// <summary>
	/// The slot is hidden and the local post entry is removed right after sending the request,
	/// without waiting for the server reply. A confirm popup closes first, so it sends only once.
	/// </summary>
	void GetPost_OK(GameObject btnObj)
	{
		PopupBoxCtrl.instance.ClosePopup();
		JSONClass json = new JSONClass();
        json.Add("cmd", "POST_ITEM_GET_REQ");
        json.Add("serial", string.Empty + postData.serial);
        CrossCtl.instance.sendMessageToServer(json.ToString());

        gameObject.SetActive(false);

        InstanceDataManager.DelHasPost(postData.serial, postType);
		GameObject.Find("UI_Lobby").GetComponent<UI_Lobby>().SetPostNewMark();
		
		
		// Input is blocked and the slot is removed from the post box list after the claim is sent.
		GameObject.Find("UI_Lobby").GetComponent<UI_Lobby>().SetBlockingPanelEnable(true);
		GameObject.Find("UI_PostBox").GetComponent<UI_PostBox>().RemovePostSlot(button_Get);
	}

    /// <summary>
    /// Sets the post data.
    /// </summary>
    /// <param name="_postData">_post data.</param>
    public void SetPostData(HasPostList.HasPostInfo _postData, int _postType)
    {
        postData = _postData;
		postType = _postType;
		
		string item = StaticDataManager.GetItemInfo(postData.itemID).name;
		string count = string.Empty + postData.quantity + StaticDataManager.GetTxtLocalizeInfo("COUNT").txt;
		
		string text = string.Empty;
		
		// A give_uid of "1" or "2" marks a system reward with its own message. Any other value is
		// treated as a player gift and shows the sender's nickname.
		if( postData.give_uid == "1" ) //출석부
		{
			text = string.Format(StaticDataManager.GetTxtLocalizeInfo("POST_DAY_REWARD_MSG").txt,item+" "+count);
		}
		else if( postData.give_uid == "2" ) //시나리오 보상
		{
			text = string.Format(StaticDataManager.GetTxtLocalizeInfo("POST_SCENARIO_MSG").txt,item+" "+count);	
		}
		else
		{
			text = string.Format(StaticDataManager.GetTxtLocalizeInfo("POST_USER_MSG").txt,postData.give_nick,item+" "+count);
		}
    	
		infoLabel.text = text;
    }
	
}
