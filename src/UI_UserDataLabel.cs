/*
 * Shows the player's level, experience, fuel, fuel recharge countdown, gold, medal and core counts
 * on the top bar, reading them from InstanceDataManager.userAccountData and the static level
 * tables. Awake finds the labels under fixed child paths, fills them once, then refreshes fuel and
 * its countdown every second. The fuel-plus button runs a two-step exchange: the click blocks
 * input on the loaded scene's UI and sends a check request, and the two-button popup opened
 * through OpenPopupFuelPlusRank leads to FuelPlusRankUpOk on confirm. Other code calls the public
 * Set methods after account data changes.
 */
using UnityEngine;

public class UI_UserDataLabel : MonoBehaviour
{
	UILabel label_Level;
	UILabel label_Exp;
	UILabel label_Fuel;
	UILabel label_Fuel_Time;
	UILabel label_Gold;
	UILabel label_Medal;
	UILabel label_Core;
	UISlider slider_Exp;
	GameObject button_FuelPlus;

	/// <summary>
	/// Cached on first access to instance: the first object of this type found in the scene, or
	/// else a new GameObject carrying this component.
	/// </summary>
	private static UI_UserDataLabel Instance = null;
	public static UI_UserDataLabel instance
	{
		get
		{
			if( null == Instance )
			{
				Instance = FindObjectOfType(typeof(UI_UserDataLabel)) as UI_UserDataLabel;
				if( null == Instance )
				{
					Instance = new GameObject("UI_UserDataLabel").AddComponent<UI_UserDataLabel>();
				}
			}
		
			return Instance;
		}
	}
	
	void Awake()
	{
		SetUI_Label();
		// First refresh comes after one second, then every second; the countdown only shows the
		// current fuelChargeTimeNeedSec, which this class never decrements.
		InvokeRepeating("Timer_Sec_1",1.0f,1.0f);
	}
	
	void Timer_Sec_1()
	{
		SetLabel_Fuel_Time();
	}
	
	void SetUI_Label()
	{
		label_Level 	= transform.Find("Upbar_Nick/Label").GetComponent<UILabel>();
		label_Exp	 	= transform.Find("Upbar_Nick/Upbar_Exp/Label").GetComponent<UILabel>();
		label_Fuel		= transform.Find("Upbar_Fuel/Label").GetComponent<UILabel>();
		label_Fuel_Time = transform.Find("Upbar_Fuel/Upbar_Exp/Label").GetComponent<UILabel>();
		label_Gold		= transform.Find("Upbar_Gold/Label").GetComponent<UILabel>();
		label_Medal		= transform.Find("Upbar_Medal/Label").GetComponent<UILabel>();
		label_Core		= transform.Find("Upbar_Core/Label").GetComponent<UILabel>();
		slider_Exp		= transform.Find("Upbar_Nick/Upbar_Exp/LvGauge").GetComponent<UISlider>();
		
		SetLabel_Level();
		SetLabel_Exp();
		SetLabel_Fuel();
		SetLabel_Fuel_Time();
		SetLabel_Gold();
		SetLabel_Medal();
		SetLabel_Core();
		SetSlider_Exp();
		
		// Wired after the labels are filled, so the click and press handlers exist only once
		// SetUI_Label has run.
		button_FuelPlus = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_FuelPlus", true).gameObject;
        UIEventListener.Get(button_FuelPlus).onClick = OnButton_FuelPlus;
        UIEventListener.Get(button_FuelPlus).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
	}
	
	public void SetEnableFuelRankUpBtn( bool _enable )
	{
		// The button takes clicks through its BoxCollider, so turning the collider off stops
		// OnButton_FuelPlus from firing.
		button_FuelPlus.collider.enabled = _enable;
	}
	
	void OnButton_FuelPlus(GameObject btnObj)
    {
		// Rank 10 or higher counts as maxed: only an info popup opens and no request is sent.
		if( InstanceDataManager.userAccountData.fuelPlusRank >= 10 )
		{
			OpenPopupBridge(StaticDataManager.GetTxtLocalizeInfo("MAX_VALUE").txt);	
		}
		else
		{
			// Input is blocked through the UI root of whichever scene is loaded; in any other
			// scene nothing is blocked, but the check request is still sent.
			if( Application.loadedLevelName == "Deploy" )
			{
				GameObject.Find("UI_Lobby").GetComponent<UI_Lobby>().SetBlockingPanelEnable(true);
			}
			else if( Application.loadedLevelName == "Garage" )
			{
				GameObject.Find("UI_Garage").GetComponent<UI_Garage>().SetUiInputBlock(true);
			}
			else if( Application.loadedLevelName == "Gettank" )
			{
				GameObject.Find("UI_Gettank").GetComponent<UI_GetTank>().SetUiInputBlock(true);
			}
			else if( Application.loadedLevelName == "SelectMap" )
			{
				GameObject.Find("UI_SelectMap").GetComponent<UI_SelectMap>().SetActiveBlockingPanel(true);	
			}
			else if( Application.loadedLevelName == "Shop" )
			{
				GameObject.Find("UI_Shop").GetComponent<UI_Shop>().SetUiInputBlock(true);
			}
			
			CrossCtl.instance.FuelPlusRankUpCheckReq();
		}
    }
	
	/// <summary>
	/// Confirm handler of the fuel-plus popup: closes it before sending the confirmed request, then
	/// blocks input per scene the same way as the click.
	/// </summary>
	void FuelPlusRankUpOk(GameObject btnObj)
	{
		PopupBoxCtrl.instance.ClosePopup();
		CrossCtl.instance.FuelPlusRankUpOkReq();
		
		if( Application.loadedLevelName == "Deploy" )
		{
			GameObject.Find("UI_Lobby").GetComponent<UI_Lobby>().SetBlockingPanelEnable(true);
		}
		else if( Application.loadedLevelName == "Garage" )
		{
			GameObject.Find("UI_Garage").GetComponent<UI_Garage>().SetUiInputBlock(true);
		}
		else if( Application.loadedLevelName == "Gettank" )
		{
			GameObject.Find("UI_Gettank").GetComponent<UI_GetTank>().SetUiInputBlock(true);
		}
		else if( Application.loadedLevelName == "SelectMap" )
		{
			GameObject.Find("UI_SelectMap").GetComponent<UI_SelectMap>().SetActiveBlockingPanel(true);	
		}
		else if( Application.loadedLevelName == "Shop" )
		{
			GameObject.Find("UI_Shop").GetComponent<UI_Shop>().SetUiInputBlock(true);
		}
	}
	
	void SetSlider_Exp()
	{
		int nextExp 		= StaticDataManager.GetNeedExpInfo(InstanceDataManager.userAccountData.lv).nextExp;
		// Progress within the current level, as exp minus the level's baseExp over nextExp; for
		// baseExp 100, nextExp 50 and exp 125 the slider reads 25/50 = 0.5.
		int currentObtainExp = InstanceDataManager.userAccountData.exp - StaticDataManager.GetNeedExpInfo(InstanceDataManager.userAccountData.lv).baseExp;
 		slider_Exp.value = (float)currentObtainExp / (float)nextExp;
	}
	
	void SetLabel_Exp()
	{
		int baseExp 		= StaticDataManager.GetNeedExpInfo(InstanceDataManager.userAccountData.lv).baseExp;
		int nextExp 		= StaticDataManager.GetNeedExpInfo(InstanceDataManager.userAccountData.lv).nextExp;
		int currentObtainExp = InstanceDataManager.userAccountData.exp - baseExp;
		label_Exp.text = currentObtainExp + "/" + nextExp;
	}
	
	void SetLabel_Level()
	{
		label_Level.text = "Lv." + InstanceDataManager.userAccountData.lv + " " + InstanceDataManager.userAccountData.nick;
	}
	
	public void SetLabel_Fuel()
	{
		label_Fuel.text = InstanceDataManager.userAccountData.fuel + "/" + InstanceDataManager.userAccountData.fuelMax;
	}
	
	void SetLabel_Fuel_Time()
	{
		SetLabel_Fuel();
		
		// Splits the remaining seconds into minutes and seconds, so 125 becomes 2 and 5 and shows
		// as "02:05"; a full tank always shows "00:00".
		int leftMin = InstanceDataManager.userAccountData.fuelChargeTimeNeedSec / 60;
		int leftSec = InstanceDataManager.userAccountData.fuelChargeTimeNeedSec % 60;
		
		if( InstanceDataManager.userAccountData.fuel >= InstanceDataManager.userAccountData.fuelMax )
		{
			leftMin = 0;
			leftSec = 0;	
		}	
		
		string format = "00";
		string minText 	= leftMin.ToString(format);
		string secText = leftSec.ToString(format);
		label_Fuel_Time.text =  minText + ":" + secText;
		
		// The lobby fuel colour is only refreshed when UI_Lobby is present in the scene.
		if( null != GameObject.Find("UI_Lobby") )
		{
			GameObject.Find("UI_Lobby").GetComponent<UI_Lobby>().SetFuelLabelColor();
		}
	}
	
	public void SetLabel_Gold()
	{
		// The "#,###" format turns zero into an empty string, hence the explicit "0"; 1234567
		// shows as "1,234,567" with the current culture's group separator.
		if( InstanceDataManager.userAccountData.gold == 0 ) label_Gold.text = "0";
		else                                                label_Gold.text = string.Format("{0:#,###}",InstanceDataManager.userAccountData.gold);
	}
	
	public void SetLabel_Medal()
	{
		if( InstanceDataManager.userAccountData.medal == 0 ) label_Medal.text = "0";
		else                                                label_Medal.text = string.Format("{0:#,###}",InstanceDataManager.userAccountData.medal);

	}
	
	public void SetLabel_Core()
	{
		if( InstanceDataManager.userAccountData.core == 0) label_Core.text = "0";
		else 									           label_Core.text = string.Format("{0:#,###}",InstanceDataManager.userAccountData.core);
	}
	
	/// <summary>
	/// Opens a one-button popup parented under this bar's transform.
	/// </summary>
	public void OpenPopupBridge(string msg)
	{
		//Popup교량
		PopupBoxCtrl.instance.OpenPopup(transform, msg);	
	}
	
	public void OpenPopupFuelPlusRank(string msg)
	{
		//Popup교량
		PopupBoxCtrl.instance.OpenPopupTwoButton(FuelPlusRankUpOk, transform, msg);
	}

}
