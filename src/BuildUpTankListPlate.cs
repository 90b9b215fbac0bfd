/*
 * Drives the garage screen where the player picks a tank to strengthen and a second tank to feed
 * into it, then sends the request to the server. Awake finds the scene objects and fills the grid.
 * Clicking an icon selects the build-up tank, or the resource tank after the list slides into
 * resource mode; the chosen icon is hidden and its stats are shown. Once both tanks are chosen,
 * the build-up button enables: pressing it plays an effect and blocks input, and three seconds
 * later UpgradeEffEnd sends the request with the booster flags. The public GoResultPage and
 * ResetInfoLabelAfterBuildUP show the result plate and refresh the stats, and scenarioSteps 5 and
 * 11 add tutorial overlays that advance tutorial_Step.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class BuildUpTankListPlate : MonoBehaviour 
{
	/// <summary>
	/// Holds the tank icons. Every list rebuild destroys and re-adds its children, while selected
	/// icons are taken out of it and hidden rather than destroyed.
	/// </summary>
	private UIGrid grid;

	private GameObject tankInfoPlate;
	private GameObject buildUpResultPlate;

	/// <summary>
	/// Prefab loaded in Awake; every grid icon, empty slot and extend slot is an instance of it.
	/// </summary>
	private GameObject resTankIconSlot;
	private GameObject buildUpTankIconSlot;
	private GameObject resourceTankIconSlot;
	/// <summary>
	/// Icon of the chosen build-up tank, kept hidden and out of the grid until
	/// SetSelectTankIconSlot puts it back when another tank is chosen.
	/// </summary>
	private GameObject prevSelectedBuildUpIcon;
	/// <summary>
	/// Icon of the chosen resource tank; after a build-up, ResetInfoLabelAfterBuildUP destroys it
	/// instead of returning it.
	/// </summary>
	private GameObject prevSelectedResourceIcon;

	private GameObject successLabel;

	//<--- boosterUp
	private GameObject boosterUpPanel;
	private GameObject boosterUpPlate;

	//<--- button
	private GameObject btn_GoBuildUpTankList;
	/// <summary>
	/// Extend-garage slot at the end of the grid; stays null if cargoLv is already at
	/// GameDefine.MaxCargoExtendLevel on the first rebuild.
	/// </summary>
	private GameObject plusSlotBtn;
	private GameObject btn_ResPlateOK;

	private GameObject btn_Sort_L;
	private GameObject btn_Sort_S;
	private GameObject btn_Sort_T;

	private GameObject btn_BuildUp;

	// boosterUp popup button
	private GameObject btn_BoosterUp;
	private GameObject btn_BoosterUp_OK;
	private GameObject btn_BoosterUp_NO;

	private GameObject btn_Booster_Use_Perfect;
	private GameObject btn_Booster_Use_Spear;
	private GameObject btn_Booster_Use_Shield;
	private GameObject btn_Booster_Use_Life;

	//<--- label
	private UILabel label_Title;
	private UILabel buildUpTankInfoLabel;
	private UILabel resourceTankInfoLabel;
	private UILabel garageCountLabel;

	private UILabel label_Booster_Perfect;
	private UILabel label_Booster_Spear;
	private UILabel label_Booster_Shield;
	private UILabel label_Booster_Life;
	//--->

	private enum LIST_TYPE
	{
		BUILD_UP_LIST,
		RESOURCE_LIST,
	}

	private enum BUILD_UP_TYPE
	{
		BUILD_UP,
		LIMIT_BREAK,
	}

	/// <summary>
	/// Decides which selection an icon click sets; OnButton_ListBack flips it.
	/// </summary>
	private LIST_TYPE currentListType;
	/// <summary>
	/// Set by ResetBuildUpBtn from the chosen build-up tank; picks DoBuildUp or DoLimitBreak and
	/// whether the booster button can enable.
	/// </summary>
	private BUILD_UP_TYPE curBuildUpType;

	/// <summary>
	/// birthID of each chosen tank, -1 when none; both must be set before the build-up button
	/// enables.
	/// </summary>
	int selectedBuildUpTankBirthID;
	int selectedResourceTankBirthID;

	/// <summary>
	/// Booster choices. Spear, shield and life exclude one another, while perfect toggles on its
	/// own. They are read when the request is sent, three seconds after the button press.
	/// </summary>
	bool usePerfectChip;
	bool useSpearChip;
	bool useSheildChip;
	bool useLifeChip;

	/// <summary>
	/// Only the first build-up pick switches the list to resource mode automatically.
	/// </summary>
	bool isFirstSelected = true;

	void Awake()
	{
		this.currentListType = LIST_TYPE.BUILD_UP_LIST;
		
		selectedBuildUpTankBirthID = -1;
		selectedResourceTankBirthID = -1;
		plusSlotBtn = null;

		ResetUseChip();

		// Found by name anywhere in the scene, not under this object.
		this.tankInfoPlate = GameObject.Find("TankInfoPlate");
		this.buildUpResultPlate = GameObject.Find("BuildUpTankState");
		this.successLabel = GameObject.Find("SuccessLabel");

		// <-- boosterUp
		this.boosterUpPanel = transform.parent.Find("BoosterUpPanel").gameObject;
		this.boosterUpPlate = boosterUpPanel.transform.Find("BoosterUpPlate").gameObject;

		this.boosterUpPanel.SetActive(false);
		this.boosterUpPlate.transform.Find("Title/Label").GetComponent<UILabel>().text = StaticDataManager.GetTxtLocalizeInfo("BOOSTER").txt + " " 
			+ StaticDataManager.GetTxtLocalizeInfo("BUILD_UP").txt;

		// resPlate risrorce init
		this.resTankIconSlot = Resources.Load(GameDefine.UIPrefabPath + "TankIcon") as GameObject;		
		this.grid = transform.FindChild("Scroll View/Grid").GetComponent<UIGrid>();
		
		this.buildUpTankIconSlot = tankInfoPlate.transform.Find("BuildUpInfo/TankIcon").gameObject;
		this.resourceTankIconSlot = tankInfoPlate.transform.Find("ResourceInfo/TankIcon").gameObject;

		this.label_Title = transform.Find("Sprite/Label").GetComponent<UILabel>();
		this.buildUpTankInfoLabel = tankInfoPlate.transform.Find("BuildUpInfo/InfoLabel").GetComponent<UILabel>();
		this.resourceTankInfoLabel = tankInfoPlate.transform.Find("ResourceInfo/InfoLabel").GetComponent<UILabel>();
		this.garageCountLabel = transform.Find("Sprite/TankCountLabel").GetComponent<UILabel>();

		this.label_Booster_Perfect = boosterUpPlate.transform.Find("LabelPerfectCount").GetComponent<UILabel>();
		this.label_Booster_Spear = boosterUpPlate.transform.Find("LabelSpearCount").GetComponent<UILabel>();
		this.label_Booster_Shield = boosterUpPlate.transform.Find("LabelShieldCount").GetComponent<UILabel>();
		this.label_Booster_Life = boosterUpPlate.transform.Find("LabelLifeCount").GetComponent<UILabel>();
		// --->

		SetButton();
		SetGarageCountLabel();

		// In the two tutorial stages the grid is built by matching fixed model, level and star
		// values so the guided tanks appear; otherwise the list opens sorted by level.
		if(InstanceDataManager.userAccountData.scenarioStep == 5 && InstanceDataManager.tutorial_Step == 4) // 튜토리얼2 조각+1===============================
		{
			SortTankList_ForTutorial(13, 1, 1, 13, 1, 1);
		}
		else if(InstanceDataManager.userAccountData.scenarioStep == 11 && InstanceDataManager.tutorial_Step == 1) // 튜토리얼3 조각+100===============================
		{
			SortTankList_ForTutorial(3, 100, 1, 3, 1, 1);
		}
		else
		{
			ResetBuildUpTankList(0);
		}
	}

	/// <summary>
	/// Every button gets the same press effect. The build-up and booster buttons start with their
	/// colliders off, so they cannot be clicked until BuildUpBtnEff enables them.
	/// </summary>
	private void SetButton()
	{
		this.btn_GoBuildUpTankList = UIHelper.GetComponentInChildren<BoxCollider>(this.gameObject, "Button_ListBack", true).gameObject;
		UIEventListener.Get(this.btn_GoBuildUpTankList).onClick = OnButton_ListBack;
		UIEventListener.Get(this.btn_GoBuildUpTankList).onPress = UI_Eff.instance.OnBtnPressEff;
		
		this.btn_BuildUp = tankInfoPlate.transform.Find("Btn_BuildUp").GetComponent<BoxCollider>().gameObject;
		UIEventListener.Get(this.btn_BuildUp).onClick = OnBtn_BuildUp;
		UIEventListener.Get(this.btn_BuildUp).onPress = UI_Eff.instance.OnBtnPressEff;
		this.btn_BuildUp.collider.enabled = false;
		
		this.btn_ResPlateOK = buildUpResultPlate.transform.Find("Button_OK").GetComponent<BoxCollider>().gameObject;
		UIEventListener.Get(this.btn_ResPlateOK).onClick = OnBtn_ResPlateOK;
		UIEventListener.Get(this.btn_ResPlateOK).onPress = UI_Eff.instance.OnBtnPressEff;
		
		this.btn_Sort_L = UIHelper.GetComponentInChildren<BoxCollider>(this.gameObject, "Btn_Sort_L", true).gameObject;
		UIEventListener.Get(this.btn_Sort_L).onClick = OnBtn_Sort_L;
		UIEventListener.Get(this.btn_Sort_L).onPress = UI_Eff.instance.OnBtnPressEff;
		
		this.btn_Sort_S = UIHelper.GetComponentInChildren<BoxCollider>(this.gameObject, "Btn_Sort_S", true).gameObject;
		UIEventListener.Get(this.btn_Sort_S).onClick = OnBtn_Sort_S;
		UIEventListener.Get(this.btn_Sort_S).onPress = UI_Eff.instance.OnBtnPressEff;
		
		this.btn_Sort_T = UIHelper.GetComponentInChildren<BoxCollider>(this.gameObject, "Btn_Sort_T", true).gameObject;
		UIEventListener.Get(this.btn_Sort_T).onClick = OnBtn_Sort_T;
		UIEventListener.Get(this.btn_Sort_T).onPress = UI_Eff.instance.OnBtnPressEff;

		// <--- boosterUp button
		this.btn_BoosterUp = tankInfoPlate.transform.Find("Btn_BoosterUp").GetComponent<BoxCollider>().gameObject;
		UIEventListener.Get(this.btn_BoosterUp).onClick = OnBtn_BoosterUp;
		UIEventListener.Get(this.btn_BoosterUp).onPress = UI_Eff.instance.OnBtnPressEff;
		this.btn_BoosterUp.collider.enabled = false;
		this.btn_BoosterUp.transform.Find("TitleLabel").GetComponent<UILabel>().text = StaticDataManager.GetTxtLocalizeInfo("BOOSTER").txt + " " 
			+ StaticDataManager.GetTxtLocalizeInfo("BUILD_UP").txt;

		this.btn_BoosterUp_OK = boosterUpPlate.transform.Find("Btn_BoosterUp_OK").GetComponent<BoxCollider>().gameObject;
		UIEventListener.Get(this.btn_BoosterUp_OK).onClick = OnBtn_BoosterUp_OK;
		UIEventListener.Get(this.btn_BoosterUp_OK).onPress = UI_Eff.instance.OnBtnPressEff;

		this.btn_BoosterUp_NO = boosterUpPlate.transform.Find("Btn_BoosterUp_NO").GetComponent<BoxCollider>().gameObject;
		UIEventListener.Get(this.btn_BoosterUp_NO).onClick = OnBtn_BoosterUp_NO;
		UIEventListener.Get(this.btn_BoosterUp_NO).onPress = UI_Eff.instance.OnBtnPressEff;

		this.btn_Booster_Use_Perfect = boosterUpPlate.transform.Find("LabelPerfectCount/Btn_Sel_Perfect").GetComponent<BoxCollider>().gameObject;
		UIEventListener.Get(this.btn_Booster_Use_Perfect).onClick = OnBtn_Btn_Sel_Perfect;
		UIEventListener.Get(this.btn_Booster_Use_Perfect).onPress = UI_Eff.instance.OnBtnPressEff;

		this.btn_Booster_Use_Spear = boosterUpPlate.transform.Find("LabelSpearCount/Btn_Sel_Spear").GetComponent<BoxCollider>().gameObject;
		UIEventListener.Get(this.btn_Booster_Use_Spear).onClick = OnBtn_Btn_Sel_Spear;
		UIEventListener.Get(this.btn_Booster_Use_Spear).onPress = UI_Eff.instance.OnBtnPressEff;

		this.btn_Booster_Use_Shield = boosterUpPlate.transform.Find("LabelShieldCount/Btn_Sel_Shield").GetComponent<BoxCollider>().gameObject;
		UIEventListener.Get(this.btn_Booster_Use_Shield).onClick = OnBtn_Btn_Sel_Shield;
		UIEventListener.Get(this.btn_Booster_Use_Shield).onPress = UI_Eff.instance.OnBtnPressEff;

		this.btn_Booster_Use_Life = boosterUpPlate.transform.Find("LabelLifeCount/Btn_Sel_Life").GetComponent<BoxCollider>().gameObject;
		UIEventListener.Get(this.btn_Booster_Use_Life).onClick = OnBtn_Btn_Sel_Life;
		UIEventListener.Get(this.btn_Booster_Use_Life).onPress = UI_Eff.instance.OnBtnPressEff;

		 // --->
	}

	/// <summary>
	/// Reapplies the booster choice saved by the last request. A missing PlayerPrefs key reads as
	/// 0, so nothing is preselected before the first send. Each handler toggles its flag, so this
	/// relies on OnBtn_BoosterUp having cleared all flags first. If an item is no longer owned, its
	/// choice stays off. If several of spear, shield and life were stored, the later call clears
	/// the earlier ones.
	/// </summary>
	private void recallSetting()
	{
		Debug.Log("usePerfectChip = " + PlayerPrefs.GetInt("usePerfectChip"));
		if(PlayerPrefs.GetInt("usePerfectChip") == 1)
		{
			OnBtn_Btn_Sel_Perfect(btn_Booster_Use_Perfect);
		}
		
		Debug.Log("useSpearChip = " + PlayerPrefs.GetInt("useSpearChip"));
		if(PlayerPrefs.GetInt("useSpearChip") == 1)
		{
			OnBtn_Btn_Sel_Spear(btn_Booster_Use_Spear);
		}
		
		Debug.Log("useSheildChip = " + PlayerPrefs.GetInt("useSheildChip"));
		if(PlayerPrefs.GetInt("useSheildChip") == 1)
		{
			OnBtn_Btn_Sel_Shield(btn_Booster_Use_Shield);
		}
		
		Debug.Log("useLifeChip = " + PlayerPrefs.GetInt("useLifeChip"));
		if(PlayerPrefs.GetInt("useLifeChip") == 1)
		{
			OnBtn_Btn_Sel_Life(btn_Booster_Use_Life);
		}

	}
	// <--- boosterUp button function
	private void OnBtn_Btn_Sel_Perfect(GameObject btnObj)
	{
		// Selecting needs at least one of this item in stock; with none, the click does nothing.
		if(InstanceDataManager.GetHasItemInfo(22) == null)
			return;
		
		if(InstanceDataManager.GetHasItemInfo(22).quantity < 1)
			return;
		
		// GrayScale takes the old flag: turning the choice on (false to true) un-grays the button,
		// and turning it off grays it again.
		this.btn_Booster_Use_Perfect.GetComponent<UISprite>().GrayScale(this.usePerfectChip);
		this.usePerfectChip = !this.usePerfectChip;
	}
	
	private void OnBtn_Btn_Sel_Spear(GameObject btnObj)
	{
		if(InstanceDataManager.GetHasItemInfo(19) == null)
			return;
		
		if(InstanceDataManager.GetHasItemInfo(19).quantity < 1)
			return;
		
		// Choosing spear grays shield and life and clears their flags, so at most one of the three
		// is on.
		this.btn_Booster_Use_Spear.GetComponent<UISprite>().GrayScale(this.useSpearChip);
		this.btn_Booster_Use_Shield.GetComponent<UISprite>().GrayScale(true);
		this.btn_Booster_Use_Life.GetComponent<UISprite>().GrayScale(true);
		this.useSpearChip = !this.useSpearChip;
		this.useSheildChip = false;
		this.useLifeChip = false;
	}
	
	private void OnBtn_Btn_Sel_Shield(GameObject btnObj)
	{
		if(InstanceDataManager.GetHasItemInfo(20) == null)
			return;
		
		if(InstanceDataManager.GetHasItemInfo(20).quantity < 1)
			return;
		
		// Same exclusive rule as spear: the other two are grayed and cleared before this flag
		// flips.
		this.btn_Booster_Use_Spear.GetComponent<UISprite>().GrayScale(true);
		this.btn_Booster_Use_Shield.GetComponent<UISprite>().GrayScale(this.useSheildChip);
		this.btn_Booster_Use_Life.GetComponent<UISprite>().GrayScale(true);
		this.useSpearChip = false;
		this.useSheildChip = !this.useSheildChip;
		this.useLifeChip = false;
	}
	
	private void OnBtn_Btn_Sel_Life(GameObject btnObj)
	{
		if(InstanceDataManager.GetHasItemInfo(21) == null)
			return;
		
		if(InstanceDataManager.GetHasItemInfo(21).quantity < 1)
			return;
		
		this.btn_Booster_Use_Spear.GetComponent<UISprite>().GrayScale(true);
		this.btn_Booster_Use_Shield.GetComponent<UISprite>().GrayScale(true);
		this.btn_Booster_Use_Life.GetComponent<UISprite>().GrayScale(this.useLifeChip);
		this.useSpearChip = false;
		this.useSheildChip = false;
		this.useLifeChip = !this.useLifeChip;
	}
	
	/// <summary>
	/// Only clears the flags; the button sprites keep their gray state, which OnBtn_BoosterUp
	/// resets when the panel opens.
	/// </summary>
	public void ResetUseChip()
	{
		usePerfectChip = false;
		useSpearChip = false;
		useSheildChip = false;
		useLifeChip = false;
	}
	
	private void OnBtn_BoosterUp_OK(GameObject btnObj)
	{
		// DoBuildUp can refuse for lack of gold. The panel closes either way, and the flags stay
		// set until the next send or reset.
		DoBuildUp();
		boosterUpPanel.SetActive(false);
	}
	
	private void OnBtn_BoosterUp_NO(GameObject btnObj)
	{
		boosterUpPanel.SetActive(false);
		ResetUseChip();	
	}
	
	private void OnBtn_BoosterUp(GameObject btnObj)
	{
		// Every opening starts from a clean state, with all four buttons gray and all flags off,
		// before the saved choice is reapplied.
		this.btn_Booster_Use_Perfect.GetComponent<UISprite>().GrayScale(true);
		this.btn_Booster_Use_Spear.GetComponent<UISprite>().GrayScale(true);
		this.btn_Booster_Use_Shield.GetComponent<UISprite>().GrayScale(true);
		this.btn_Booster_Use_Life.GetComponent<UISprite>().GrayScale(true);
		usePerfectChip = false;
		useSpearChip = false;
		useSheildChip = false;
		useLifeChip = false;

		SetBoosterDataLabel();

		this.boosterUpPanel.SetActive(true);
		// Resetting the tween first makes the plate slide in from its start position on every
		// opening.
		this.boosterUpPlate.GetComponent<TweenPosition>().ResetToBeginning();
		this.boosterUpPlate.GetComponent<TweenPosition>().PlayForward();

		// Must run after the reset above, since each handler flips its flag rather than setting
		// it.
		recallSetting();
	}

	/// <summary>
	/// Fills each booster label with needed/owned, using one needed count for all four. Both
	/// selected birthIDs must be set, because both tank records are read.
	/// </summary>
	private void SetBoosterDataLabel()
	{
		HasTankList.HasTankInfo buildUpTank = InstanceDataManager.GetHasTankInfo(selectedBuildUpTankBirthID);
		HasTankList.HasTankInfo resourceTank = InstanceDataManager.GetHasTankInfo(selectedResourceTankBirthID);
		
		// Only a resource tank with more stars than the build-up tank adds to the count; a
		// lower-star resource counts as a gap of 0.
		int gradeGap = resourceTank.star - buildUpTank.star;
		if(gradeGap < 0) gradeGap = 0;
		// Example: a star-3, level-5 resource on a star-1 tank gives a gap of 2, so 2*4 + 2.5 =
		// 10.5, and the ceiling is 11.
		float percent = Mathf.Ceil(gradeGap * 4 + resourceTank.lv * 0.5f);
		// The ceiling is already whole; adding 0.1 before the cast keeps truncation from turning
		// it into 10 if the float lands just below 11.
		int needNum = (int)(percent + 0.1f);
		// Levels left before the tank reaches its star cap of star*100. A star-1 tank at level 95
		// leaves 5, so the 11 above is cut to 5.
		int netLbBreak = (buildUpTank.star * 100) - buildUpTank.lv;
		if(needNum > netLbBreak) needNum = netLbBreak;
		
		int perfectNum = 0;
		// The owned count stays 0 when there is no record for the item.
		if(InstanceDataManager.GetHasItemInfo(22) != null)
		{
			perfectNum = InstanceDataManager.GetHasItemInfo(22).quantity;
		}
		string perfectNumInfo = needNum + "/" + perfectNum;
		this.label_Booster_Perfect.text = string.Format(StaticDataManager.GetTxtLocalizeInfo("SHOP_BOOSTER_PERFECT").txt, perfectNumInfo);

		int spearNum = 0;
		if(InstanceDataManager.GetHasItemInfo(19) != null)
		{
			spearNum = InstanceDataManager.GetHasItemInfo(19).quantity;
		}
		string spearNumInfo = needNum + "/" + spearNum;
		this.label_Booster_Spear.text = string.Format(StaticDataManager.GetTxtLocalizeInfo("SHOP_BOOSTER_SPEAR").txt, spearNumInfo);

		int shieldNum = 0;
		if(InstanceDataManager.GetHasItemInfo(20) != null)
		{
			shieldNum = InstanceDataManager.GetHasItemInfo(20).quantity;
		}
		string shieldNumInfo = needNum + "/" + shieldNum;
		this.label_Booster_Shield.text = string.Format(StaticDataManager.GetTxtLocalizeInfo("SHOP_BOOSTER_SHIELD").txt, shieldNumInfo);

		int lifeNum = 0;
		if(InstanceDataManager.GetHasItemInfo(21) != null)
		{
			lifeNum = InstanceDataManager.GetHasItemInfo(21).quantity;
		}
		string lifeNumInfo = needNum + "/" + lifeNum;
		this.label_Booster_Life.text = string.Format(StaticDataManager.GetTxtLocalizeInfo("SHOP_BOOSTER_LIFE").txt, lifeNumInfo);
	}
	// --->

	public void SetGarageCountLabel()
	{
		int hasTankCount = InstanceDataManager.GetHasTankDict().Count;
		int garageMaxCount = InstanceDataManager.userAccountData.cargoCount;

		// CARGO_COUNT is a format string whose two slots take owned tanks and garage capacity, in
		// that order.
		this.garageCountLabel.text = string.Format(StaticDataManager.GetTxtLocalizeInfo("CARGO_COUNT").txt, hasTankCount, garageMaxCount);
	}

	/// <summary>
	/// Runs after Awake, so the grid already exists when overlays are added. In both tutorial
	/// stages scrolling is turned off whatever the tutorial step.
	/// </summary>
	void Start()
	{
		if(InstanceDataManager.userAccountData.scenarioStep == 5)
		{
			// 조각 힌트 튜토리얼
			transform.Find("Scroll View").GetComponent<UIScrollView>().enabled = false;

			if(InstanceDataManager.tutorial_Step == 4)
			{
				// 창고 열기
				GameObject tutorialObj = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial2_Step5")) as GameObject;
				tutorialObj.transform.parent = transform;
				tutorialObj.transform.localPosition = new Vector3(0, 0, 0);
				tutorialObj.transform.localScale = new Vector3(1, 1, 1);

				// Advancing the step makes OnBtnBuildUpListIcon treat the next icon click as step
				// 5.
				InstanceDataManager.tutorial_Step = 5;
			}
		}
		else if(InstanceDataManager.userAccountData.scenarioStep == 11)
		{
			// 튜토리얼3
			transform.Find("Scroll View").GetComponent<UIScrollView>().enabled = false;
			
			if(InstanceDataManager.tutorial_Step == 1)
			{
				// 창고 열기
				GameObject tutorialObj = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial3_Step2")) as GameObject;
				tutorialObj.transform.parent = transform;
				tutorialObj.transform.localPosition = new Vector3(0, 0, 0);
				tutorialObj.transform.localScale = new Vector3(1, 1, 1);
				
				InstanceDataManager.tutorial_Step = 2;
			}
		}
	}

	private void OnBtn_BuildUp(GameObject btnObj)
	{
		// Tutorial steps advance before the build-up itself runs. The next overlay is parented to
		// the result plate, and SendScenarioSetpReq is called at that moment.
		if(InstanceDataManager.userAccountData.scenarioStep == 5)
		{
			// 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2
			if(InstanceDataManager.tutorial_Step == 7)
			{
				transform.Find("Tutorial2_Step7(Clone)").gameObject.SetActive(false);
				
				GameObject tutorialObj = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial2_Step8")) as GameObject;
				tutorialObj.transform.parent = buildUpResultPlate.transform;
				tutorialObj.transform.localPosition = new Vector3(0, 0, 0);
				tutorialObj.transform.localScale = new Vector3(1, 1, 1);
				
				InstanceDataManager.tutorial_Step = 8;
				CrossCtl.instance.SendScenarioSetpReq();
			}
		}
		else if(InstanceDataManager.userAccountData.scenarioStep == 11)
		{
			// 튜토리얼3
			if(InstanceDataManager.tutorial_Step == 4)
			{
				transform.Find("Tutorial3_Step4(Clone)").gameObject.SetActive(false);
				
				GameObject tutorialObj = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial3_Step5")) as GameObject;
				tutorialObj.transform.parent = buildUpResultPlate.transform;
				tutorialObj.transform.localPosition = new Vector3(0, 0, 0);
				tutorialObj.transform.localScale = new Vector3(1, 1, 1);
				
				InstanceDataManager.tutorial_Step = 5;
				CrossCtl.instance.SendScenarioSetpReq();
			}
		}

		// <--- boosterUp_perfect
		// This button uses no boosters: a booster choice left by a refused booster build-up is dropped.
		ResetUseChip();
		// curBuildUpType was set by ResetBuildUpBtn when the build-up tank was chosen.
		if(this.curBuildUpType == BUILD_UP_TYPE.BUILD_UP)
		{
			DoBuildUp();
		}
		else if(this.curBuildUpType == BUILD_UP_TYPE.LIMIT_BREAK)
		{
			// While scenarioStep is below 11, limit break only shows a popup.
			if(InstanceDataManager.userAccountData.scenarioStep < 11)
			{
				UI_UserDataLabel.instance.OpenPopupBridge(StaticDataManager.GetTxtLocalizeInfo("LIMIT_BREAK_BLOCK").txt);
			}
			else
			{
				DoLimitBreak();
			}
		}
	}

	/// <summary>
	/// Build-up and limit break both send this same BUILD_UP_REQ command. The server receives both
	/// birthIDs as strings and each booster flag as "1" or "0".
	/// </summary>
	private void BuildUpToServer()
	{
        JSONClass cli_data = new JSONClass();
        cli_data.Add("cmd", "BUILD_UP_REQ");
        cli_data.Add("buildUpTank", this.selectedBuildUpTankBirthID.ToString());
        cli_data.Add("resourceTank", this.selectedResourceTankBirthID.ToString());

		// <--- boosterUp_perfect
		if(usePerfectChip == true)
		{
			cli_data.Add("usePerfectChip", "1");
			// Each flag is also saved to PlayerPrefs, so recallSetting can preselect it when the
			// booster panel next opens.
			PlayerPrefs.SetInt("usePerfectChip", 1);
		}
		else
		{
			cli_data.Add("usePerfectChip", "0");
			PlayerPrefs.SetInt("usePerfectChip", 0);
		}
		
		if(useSpearChip == true)
		{
			cli_data.Add("useSpearChip", "1");
			PlayerPrefs.SetInt("useSpearChip", 1);
		}
		else
		{
			cli_data.Add("useSpearChip", "0");
			PlayerPrefs.SetInt("useSpearChip", 0);
		}
		
		if(useSheildChip == true)
		{
			cli_data.Add("useSheildChip", "1");
			PlayerPrefs.SetInt("useSheildChip", 1);
		}
		else
		{
			cli_data.Add("useSheildChip", "0");
			PlayerPrefs.SetInt("useSheildChip", 0);
		}

		if(useLifeChip == true)
		{
			cli_data.Add("useLifeChip", "1");
			PlayerPrefs.SetInt("useLifeChip", 1);
		}
		else
		{
			cli_data.Add("useLifeChip", "0");
			PlayerPrefs.SetInt("useLifeChip", 0);
		}
		// --->

		Debug.Log("usePerfectChip = " + PlayerPrefs.GetInt("usePerfectChip"));
		Debug.Log("useSpearChip = " + PlayerPrefs.GetInt("useSpearChip"));
		Debug.Log("useSheildChip = " + PlayerPrefs.GetInt("useSheildChip"));
		Debug.Log("useLifeChip = " + PlayerPrefs.GetInt("useLifeChip"));
        CrossCtl.instance.sendMessageToServer(cli_data.ToString());
	}

	/// <summary>
	/// Checks medals and gold for the tank's star, then runs the same effect and delayed send as
	/// DoBuildUp; only the sounds and the popup text differ.
	/// </summary>
	private void DoLimitBreak()
	{
		int needMedal = 0;
		int needGold = 0;
		HasTankList.HasTankInfo buildUpTank = InstanceDataManager.GetHasTankInfo(selectedBuildUpTankBirthID);
		bool canBuildUp = LimitBreakCheck(buildUpTank.star, out needMedal, out needGold);
		if(canBuildUp == true)
		{
			SoundManager.instance.PlayEffSound("eff7");
			SoundManager.instance.PlayEffSound("eff1");
			GarageCtl.instance.UpgradeEffPlay();
			
			// UpgradeEffEnd sends the request three seconds later, after the effect. Meanwhile
			// both buttons are off and SetUiInputBlock(true) blocks garage input.
			this.Invoke("UpgradeEffEnd", 3.0f);
			
			this.btn_BuildUp.collider.enabled = false;
			this.btn_BuildUp.transform.Find("UsebleEff").gameObject.SetActive(false);

			// <--- boosterUp_perfect
			this.btn_BoosterUp.collider.enabled = false;
			this.btn_BoosterUp.transform.Find("UsebleEff").gameObject.SetActive(false);
			// --->

			UI_Garage.instance.SetUiInputBlock(true);
		}
		else
		{
			PopupBoxCtrl.instance.OpenPopup(transform.parent,StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_3").txt, null);
		}
	}

	/// <summary>
	/// Checks gold against the price for the tank's current star. Nothing is deducted here; the
	/// request is sent later by UpgradeEffEnd.
	/// </summary>
	private void DoBuildUp()
	{
		int needMoney = 0;
		bool canBuildUp = BuildUpCheck(selectedBuildUpTankBirthID, out needMoney);
		if(canBuildUp == true)
		{
			SoundManager.instance.PlayEffSound("eff5");
			SoundManager.instance.PlayEffSound("eff1");
			GarageCtl.instance.UpgradeEffPlay();
			
			this.Invoke("UpgradeEffEnd", 3.0f);
			
			this.btn_BuildUp.collider.enabled = false;
			this.btn_BuildUp.transform.Find("UsebleEff").gameObject.SetActive(false);

			// <--- boosterUp_perfect
			this.btn_BoosterUp.collider.enabled = false;
			this.btn_BoosterUp.transform.Find("UsebleEff").gameObject.SetActive(false);
			// --->

			UI_Garage.instance.SetUiInputBlock(true);
		}
		else
		{
			PopupBoxCtrl.instance.OpenPopup(transform.parent, StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_4").txt, null);
		}
	}
	
	/// <summary>
	/// DoBuildUp and DoLimitBreak invoke this by its name string, so renaming it would break the
	/// delayed send.
	/// </summary>
	void UpgradeEffEnd()
	{
		BuildUpToServer();
	}
	
	/// <summary>
	/// Reads the row keyed "limitBreak" plus the star, so star 3 reads "limitBreak3". The costs are
	/// written out even when the check fails, which lets ResetBuildUpBtn show the price.
	/// </summary>
	private bool LimitBreakCheck(int tankStar, out int needMedal, out int needGold)
	{
		bool canBuildUp = true;
		ShopDB.LimitBreakInfo limitBreakInfo = StaticDataManager.GetLimitBreakInfo("limitBreak" + tankStar);
		needMedal = limitBreakInfo.medal;
		needGold = limitBreakInfo.gold;
		if(InstanceDataManager.userAccountData.medal < needMedal || InstanceDataManager.userAccountData.gold < needGold)
		{
			canBuildUp = false;
		}
		return canBuildUp;
	}
		
	/// <summary>
	/// The price comes from the "buildUp" plus star row, so a star-2 tank reads "buildUp2". The
	/// result is true when gold is at least that price.
	/// </summary>
	private bool BuildUpCheck(int buildUpTankBirthID, out int needMoney)
	{
		bool canBuildUp = true;
		HasTankList.HasTankInfo buildUpTank = InstanceDataManager.GetHasTankInfo(buildUpTankBirthID);
		needMoney = StaticDataManager.GetBuildUpInfo("buildUp" + buildUpTank.star).price;
		if(InstanceDataManager.userAccountData.gold < needMoney)
		{
			canBuildUp = false;
		}
		return canBuildUp;
	}
	
	/// <summary>
	/// Flips the list mode, then slides the plate out. The finish callback retitles and recolors
	/// the plate and plays the tween in reverse to slide it back. It is also called with null after
	/// the first build-up pick.
	/// </summary>
	private void OnButton_ListBack(GameObject btnObj)
	{
		if(this.currentListType == LIST_TYPE.BUILD_UP_LIST)
		{
			this.currentListType = LIST_TYPE.RESOURCE_LIST;
			this.GetComponent<TweenPosition>().SetOnFinished(new EventDelegate(this,"GoResourcePageAniEnd"));
		}
		else
		{
			this.currentListType = LIST_TYPE.BUILD_UP_LIST;
			this.GetComponent<TweenPosition>().SetOnFinished(new EventDelegate(this,"GoBuildUpPageAniEnd"));
		}
		this.GetComponent<TweenPosition>().PlayForward();
	}
	
	private void GoBuildUpPageAniEnd()
	{
		label_Title.text = StaticDataManager.GetTxtLocalizeInfo("CHOICE_BUILDUP_TANK").txt;
		
		this.GetComponent<TweenPosition>().PlayReverse();
		// White marks build-up mode; GoResourcePageAniEnd tints the same three sprites orange for
		// resource mode.
		this.GetComponent<UISprite>().color = new Vector4(1f,1f,1f,1f);
		this.transform.Find("Sprite").GetComponent<UISprite>().color = new Vector4(1f,1f,1f,1f);
		this.btn_GoBuildUpTankList.GetComponent<UISprite>().color = new Vector4(1f,1f,1f,1f);
	}

	// 리스트 재정렬
	private void SortTankList_ForTutorial(int _tankId_1, int _tankLv_1, int _tankStar_1, int _tankId_2, int _tankLv_2, int _tankStar_2)
	{
		HasTankList.HasTankInfo buildUpTankInfo = null;
		HasTankList.HasTankInfo resourceTankInfo = null;

		foreach(KeyValuePair<int, HasTankList.HasTankInfo> kv in InstanceDataManager.GetHasTankDict())
		{
			if(buildUpTankInfo == null && kv.Value.modelID == _tankId_1 && kv.Value.lv == _tankLv_1 && kv.Value.star == _tankStar_1)
			{
				buildUpTankInfo = kv.Value;
			}
			else if(resourceTankInfo == null && kv.Value.modelID == _tankId_2 && kv.Value.lv == _tankLv_2 && kv.Value.star == _tankStar_2)
			{
				resourceTankInfo = kv.Value;
			}
			else
			{
				TankDB.TankInfo tankInfo = StaticDataManager.GetTankInfo(kv.Value.birthID, false);
				GameObject resTankIcon = Instantiate(this.resTankIconSlot) as GameObject;
				this.grid.AddChild(resTankIcon.transform);
				resTankIcon.transform.localScale = new Vector3(1f, 1f, 1f);
				resTankIcon.GetComponent<TankIcon>().InitTankIcon(kv.Value, tankInfo);
				UIEventListener.Get(resTankIcon).onClick = OnBtnBuildUpListIcon;
				UIEventListener.Get(resTankIcon).onPress = UI_Eff.instance.OnBtnPressEff;
			}
		}

		TankDB.TankInfo curBuildUpTankInfo = StaticDataManager.GetTankInfo(buildUpTankInfo.birthID, false);
		GameObject buildUpTankIcon = Instantiate(this.resTankIconSlot) as GameObject;
		buildUpTankIcon.name = "1";
		this.grid.AddChild(buildUpTankIcon.transform);
		buildUpTankIcon.transform.localScale = new Vector3(1f, 1f, 1f);
		buildUpTankIcon.GetComponent<TankIcon>().InitTankIcon(buildUpTankInfo, curBuildUpTankInfo);
		UIEventListener.Get(buildUpTankIcon).onClick = OnBtnBuildUpListIcon;
		UIEventListener.Get(buildUpTankIcon).onPress = UI_Eff.instance.OnBtnPressEff;

		TankDB.TankInfo curResourceTankInfo = StaticDataManager.GetTankInfo(resourceTankInfo.birthID, false);
		GameObject resourceTankIcon = Instantiate(this.resTankIconSlot) as GameObject;
		resourceTankIcon.name = "2";
		this.grid.AddChild(resourceTankIcon.transform);
		resourceTankIcon.transform.localScale = new Vector3(1f, 1f, 1f);
		resourceTankIcon.GetComponent<TankIcon>().InitTankIcon(resourceTankInfo, curResourceTankInfo);
		UIEventListener.Get(resourceTankIcon).onClick = OnBtnBuildUpListIcon;
		UIEventListener.Get(resourceTankIcon).onPress = UI_Eff.instance.OnBtnPressEff;
		grid.Reposition();
	}

	// 리스트 정렬
	private void OnBtn_Sort_L(GameObject btnObj)
	{
		ResetBuildUpTankList(0);
	}
	
	private void OnBtn_Sort_S(GameObject btnObj)
	{
		ResetBuildUpTankList(1);
	}
	
	private void OnBtn_Sort_T(GameObject btnObj)
	{
		ResetBuildUpTankList(2);
	}
	
	/// <summary>
	/// Rebuilds the whole grid. Sort type 0 is level, 1 is star and 2 is type, and the chosen
	/// sort's button is un-grayed. Each tank icon gets a sort name; empty slots then fill up to
	/// cargoCount, and the extend slot is added below the max extend level.
	/// </summary>
	private void ResetBuildUpTankList(int sortType)
	{
		btn_Sort_L.GetComponent<UISprite>().GrayScale(true);
		btn_Sort_S.GetComponent<UISprite>().GrayScale(true);
		btn_Sort_T.GetComponent<UISprite>().GrayScale(true);
		
		if(sortType == 0) btn_Sort_L.GetComponent<UISprite>().GrayScale(false);
		else if(sortType == 1) btn_Sort_S.GetComponent<UISprite>().GrayScale(false);
		else if(sortType == 2) btn_Sort_T.GetComponent<UISprite>().GrayScale(false);
		
		// Destroy only takes effect at the end of the frame, so DetachChildren empties the grid
		// now, before the new icons are added and repositioned.
		foreach(Transform child in grid.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
		grid.transform.DetachChildren();
		
		foreach(KeyValuePair<int, HasTankList.HasTankInfo> kv in InstanceDataManager.GetHasTankDict()){
			
			TankDB.TankInfo tankInfo = StaticDataManager.GetTankInfo(kv.Value.birthID, false);
			GameObject resTankIcon = Instantiate(this.resTankIconSlot) as GameObject;

			if (kv.Value.resLock == 0) {
				resTankIcon.transform.Find("LockImg").gameObject.SetActive(false);
			}
			else
			{
				resTankIcon.transform.Find("LockImg").gameObject.SetActive(true);
			}

			if(sortType == 0){
				// Names are four-digit and zero-padded so that text order matches number order;
				// see the GetSortName helpers.
				resTankIcon.name = string.Empty + GetSortName_lv(kv.Value.lv);
			}
			else if(sortType == 1){
				resTankIcon.name = string.Empty + GetSortName_star(kv.Value.star);
			}
			else if(sortType == 2){
				resTankIcon.name = string.Empty + GetSortName_type(StaticDataManager.GetTankInfo(kv.Value.modelID, true).type); 
			}
			this.grid.AddChild(resTankIcon.transform);
			resTankIcon.transform.localScale = new Vector3(1f, 1f, 1f);
			resTankIcon.GetComponent<TankIcon>().InitTankIcon(kv.Value, tankInfo);
			UIEventListener.Get(resTankIcon).onClick = OnBtnBuildUpListIcon;
			UIEventListener.Get(resTankIcon).onPress = UI_Eff.instance.OnBtnPressEff;
			
			//보유중인것중에 선택된 녀석이 있으면 리스트에서 숨긴다.
			if(kv.Value.birthID == selectedBuildUpTankBirthID || kv.Value.birthID == selectedResourceTankBirthID)
			{
				if(kv.Value.birthID == this.selectedBuildUpTankBirthID)
				{
					prevSelectedBuildUpIcon = resTankIcon;
				}
				else
				{
					prevSelectedResourceIcon = resTankIcon;
				}
				this.grid.RemoveChild(resTankIcon.transform);
				resTankIcon.SetActive(false);
			}
		}
		
		
		// Example: a capacity of 30 with 27 tanks adds 3 empty slots named "1000"; at or over
		// capacity, none are added.
		int addCount = InstanceDataManager.userAccountData.cargoCount - InstanceDataManager.GetHasTankDict().Count;
		this.ResetBuildUpTankList_empty(addCount);
		
		if(InstanceDataManager.userAccountData.cargoLv >= GameDefine.MaxCargoExtendLevel)
		{
			grid.Reposition();
			return;
		}
		
		// Named "1001" so it sorts after the "1000" empty slots.
		plusSlotBtn = Instantiate(this.resTankIconSlot) as GameObject;
		plusSlotBtn.name = "1001";
		this.grid.AddChild(plusSlotBtn.transform);
		plusSlotBtn.transform.localScale = new Vector3(1f, 1f, 1f);
		plusSlotBtn.GetComponent<TankIcon>().InitCargoExtendIcon();
		UIEventListener.Get(plusSlotBtn).onClick = OnBtnCargoExtend;
		UIEventListener.Get(plusSlotBtn).onPress = UI_Eff.instance.OnBtnPressEff;
		
		grid.Reposition();
	}
	
	private string GetSortName_lv(int _lv){
		
		// Level 10 gives 0990 and level 9 gives 0991, so higher levels come first in text order.
		int sort_lv = 1000 - _lv;
		return string.Format("{0:D4}", sort_lv);
	}
	
	private string GetSortName_star(int _star){
		
		// Star 5 gives 0006 and star 1 gives 0010, so more stars come first.
		int sort_star = 11 - _star;
		return string.Format("{0:D4}", sort_star);
	}
	
	private string GetSortName_type(TANK_TYPE _type){
		
		// COMMANDER gives 0001, _HUNTER 0002, and any other type 0003.
		int sort_type = 0;
		
		if(_type == TANK_TYPE.COMMANDER){
			
			sort_type = 1;
		}
		else if(_type == TANK_TYPE._HUNTER){
			
			sort_type = 2;
		}
		else{
			sort_type = 3;
		}
		return string.Format("{0:D4}", sort_type);
	}
	
	
	public void ResetBuildUpTankList_empty(int addCount)
	{
		// Zero or a negative count adds nothing and returns before the extend-slot check.
		if(addCount <= 0)
			return;
		
		for(int i=0; i<addCount; i++)
		{
			GameObject emptySlot = Instantiate(this.resTankIconSlot) as GameObject;
			emptySlot.name = "1000";
			this.grid.AddChild(emptySlot.transform);
			emptySlot.transform.localScale = new Vector3(1f, 1f, 1f);
			emptySlot.GetComponent<TankIcon>().InitTankIcon(null, null);
		}
		
		//최대 확장일때 확장버튼을 제거한다.
		if(InstanceDataManager.userAccountData.cargoLv >= GameDefine.MaxCargoExtendLevel && plusSlotBtn != null)
		{
			plusSlotBtn.SetActive(false);
		}
	}
	
	private void OnBtnCargoExtend(GameObject btnObj)
	{
		string msg = StaticDataManager.GetTxtLocalizeInfo("CARGO_EXTEND_2").txt;
		PopupBoxCtrl.instance.OpenCargoExtendPopup(OnCargoExtenYes, this.transform.parent, msg);
	}

	private void OnCargoExtenYes(GameObject btnObj)
	{
		// Stops if PopupBoxCtrl refuses the extension; otherwise sends CARGO_EXTEND_REQ and blocks
		// garage input.
		if(!PopupBoxCtrl.instance.OnCargoExtenYes(this.transform.parent)) return;
		
		JSONClass cli_data = new JSONClass();
		cli_data.Add("cmd", "CARGO_EXTEND_REQ");
		CrossCtl.instance.sendMessageToServer (cli_data.ToString());
		
		UI_Garage.instance.SetUiInputBlock (true);
	}

	/// <summary>
	/// Compares the static tank ids looked up from both birthIDs; limit break only accepts a
	/// resource with the same tank id as the build-up tank.
	/// </summary>
	private  bool LimitBreakResourceCheck(int resourceTankID)
	{
		bool result = false;
		TankDB.TankInfo buildUpTank = StaticDataManager.GetTankInfo(this.selectedBuildUpTankBirthID, false);
		TankDB.TankInfo resourceTank = StaticDataManager.GetTankInfo(resourceTankID, false);
		if(buildUpTank.id == resourceTank.id)
		{
			result = true;
		}
		return result;
	}

	private void OnBtnBuildUpListIcon(GameObject btnObj)
	{
		SoundManager.instance.PlayEffSound("eff1");

		// Tutorial overlays advance on every click in their steps, even when a popup below then
		// refuses the selection.
		if(InstanceDataManager.userAccountData.scenarioStep == 5)
		{
			// 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2 튜토리얼2
			if(InstanceDataManager.tutorial_Step == 5)
			{
				transform.Find("Tutorial2_Step5(Clone)").gameObject.SetActive(false);
				
				GameObject tutorialObj = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial2_Step6")) as GameObject;
				tutorialObj.transform.parent = transform;
				tutorialObj.transform.localPosition = new Vector3(0, 0, 0);
				tutorialObj.transform.localScale = new Vector3(1, 1, 1);
				
				InstanceDataManager.tutorial_Step = 6;
			}
			else if(InstanceDataManager.tutorial_Step == 6)
			{
				transform.Find("Tutorial2_Step6(Clone)").gameObject.SetActive(false);
				
				GameObject tutorialObj = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial2_Step7")) as GameObject;
				tutorialObj.transform.parent = transform;
				tutorialObj.transform.localPosition = new Vector3(0, 0, 0);
				tutorialObj.transform.localScale = new Vector3(1, 1, 1);
				
				InstanceDataManager.tutorial_Step = 7;
			}
		}
		else if(InstanceDataManager.userAccountData.scenarioStep == 11)
		{
			// 튜토리얼3 튜토리얼3 튜토리얼3 튜토리얼3 튜토리얼3 튜토리얼3 튜토리얼3 튜토리얼3 튜토리얼3 튜토리얼3 튜토리얼3
			if(InstanceDataManager.tutorial_Step == 2)
			{
				transform.Find("Tutorial3_Step2(Clone)").gameObject.SetActive(false);
				
				GameObject tutorialObj = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial3_Step3")) as GameObject;
				tutorialObj.transform.parent = transform;
				tutorialObj.transform.localPosition = new Vector3(0, 0, 0);
				tutorialObj.transform.localScale = new Vector3(1, 1, 1);
				
				InstanceDataManager.tutorial_Step = 3;
			}
			else if(InstanceDataManager.tutorial_Step == 3)
			{
				transform.Find("Tutorial3_Step3(Clone)").gameObject.SetActive(false);
				
				GameObject tutorialObj = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial3_Step4")) as GameObject;
				tutorialObj.transform.parent = transform;
				tutorialObj.transform.localPosition = new Vector3(0, 0, 0);
				tutorialObj.transform.localScale = new Vector3(1, 1, 1);
				
				InstanceDataManager.tutorial_Step = 4;
			}
		}



		// In resource mode a locked tank is refused, and in limit break mode so is a tank of
		// another model, before anything is selected.
		if(this.currentListType == LIST_TYPE.RESOURCE_LIST)
		{
			if(InstanceDataManager.GetHasTankInfo(btnObj.GetComponent<TankIcon>().GetTankBirthID()).resLock == 1)
			{
				PopupBoxCtrl.instance.OpenPopup(transform.parent,StaticDataManager.GetTxtLocalizeInfo("TANK_RES_LOCK").txt, null);
				return;
			}

			if(this.curBuildUpType == BUILD_UP_TYPE.LIMIT_BREAK)
			{
				if(!this.LimitBreakResourceCheck(btnObj.GetComponent<TankIcon>().GetTankBirthID()))
				{
					PopupBoxCtrl.instance.OpenPopup(transform.parent,StaticDataManager.GetTxtLocalizeInfo("LIMIT_BREAK_ERR_MODEL").txt, null);
					return;
				}
			}

			SetSelectTankIconSlot(ref prevSelectedResourceIcon, btnObj);
			selectedResourceTankBirthID = btnObj.GetComponent<TankIcon>().GetTankBirthID();
			SetInfoLabel(selectedResourceTankBirthID, this.resourceTankInfoLabel, resourceTankIconSlot);
		}
		else
		{
			int selTank = btnObj.GetComponent<TankIcon>().GetTankBirthID();

			HasTankList.HasTankInfo hasTankInfo = InstanceDataManager.GetHasTankInfo(selTank);
			TankDB.TankInfo tankInfo = StaticDataManager.GetTankInfo(hasTankInfo.birthID, false);

			// Example: with maxGrade 5, levels of 500 and up and stars of 6 and up are refused;
			// level 999 is refused regardless.
			if(hasTankInfo.lv >= 999 || hasTankInfo.star > tankInfo.maxGrade || hasTankInfo.lv >= tankInfo.maxGrade * 100)
			{
				PopupBoxCtrl.instance.OpenPopup(transform.parent, StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_11").txt, null);
				return;
			}

			// Select and record the tank before ResetBuildUpBtn runs, since it reads
			// selectedBuildUpTankBirthID for the build-up price.
			SetSelectTankIconSlot(ref prevSelectedBuildUpIcon, btnObj);
			selectedBuildUpTankBirthID = btnObj.GetComponent<TankIcon>().GetTankBirthID();
			GarageCtl.instance.TankSpawn(selectedBuildUpTankBirthID);

			if(this.isFirstSelected == true)
			{
				this.isFirstSelected = false;
				// Only the first pick moves to resource mode; later build-up picks follow a manual
				// flip back to build-up mode.
				OnButton_ListBack(null);
			}

			// buildup limitbreak
			ResetBuildUpBtn(hasTankInfo);

			SetInfoLabel(selectedBuildUpTankBirthID, this.buildUpTankInfoLabel, buildUpTankIconSlot);
		}
	}

	/// <summary>
	/// A tank at exactly star*100 levels, such as star 2 at level 200, goes to limit break; any
	/// other level is a normal build-up. The price label shows medals and gold for limit break, or
	/// gold only for build-up.
	/// </summary>
	public void ResetBuildUpBtn(HasTankList.HasTankInfo _hasTankInfo)
	{
		if(_hasTankInfo.lv == _hasTankInfo.star * 100)
		{
			// max LV check
			this.curBuildUpType = BUILD_UP_TYPE.LIMIT_BREAK;

			int tankMedal = 0;
			int tankGold = 0;
			LimitBreakCheck(_hasTankInfo.star, out tankMedal, out tankGold);

			this.btn_BuildUp.transform.Find("TitleLabel").GetComponent<UILabel>().text = StaticDataManager.GetTxtLocalizeInfo("LIMIT_BREAK").txt;
			tankInfoPlate.transform.Find("Priceabel").GetComponent<UILabel>().text = StaticDataManager.GetTxtLocalizeInfo("MEDAL").txt + " : " + tankMedal + "\n"
				+ StaticDataManager.GetTxtLocalizeInfo("GOLD").txt + " : " + tankGold;

			// Limit break needs a tank of the same model, so any resource chosen under the old
			// rule is dropped, and its icon goes back to the list.
			if(prevSelectedResourceIcon != null)
			{
				prevSelectedResourceIcon.SetActive(true);
				this.grid.AddChild(prevSelectedResourceIcon.transform);
				prevSelectedResourceIcon = null;
			}
			ReleaseResourceTankInfo();
		}
		else
		{
			this.curBuildUpType = BUILD_UP_TYPE.BUILD_UP;

			int tankGold;
			BuildUpCheck(selectedBuildUpTankBirthID, out tankGold);

			this.btn_BuildUp.transform.Find("TitleLabel").GetComponent<UILabel>().text = StaticDataManager.GetTxtLocalizeInfo("BUILD_UP").txt;
			tankInfoPlate.transform.Find("Priceabel").GetComponent<UILabel>().text = StaticDataManager.GetTxtLocalizeInfo("GOLD").txt + " : " + tankGold;
		}
	}

	/// <summary>
	/// This only enables, never disables; ReleaseResourceTankInfo and the successful build paths
	/// turn the buttons off. The booster build-up is offered only for a normal build-up.
	/// </summary>
	private void BuildUpBtnEff()
	{
		if(selectedBuildUpTankBirthID != -1 && selectedResourceTankBirthID != -1)
		{
			this.btn_BuildUp.collider.enabled = true;
			this.btn_BuildUp.transform.Find("UsebleEff").gameObject.SetActive(true);
			
			// <--- boosterUp_perfect
			if(this.curBuildUpType == BUILD_UP_TYPE.BUILD_UP)
			{
				this.btn_BoosterUp.collider.enabled = true;
				this.btn_BoosterUp.transform.Find("UsebleEff").gameObject.SetActive(true);
			}
			// --->
		}
	}
	
	/// <summary>
	/// The ref parameter lets one method update either prevSelectedBuildUpIcon or
	/// prevSelectedResourceIcon. The previous icon returns to the grid with its level label
	/// rewritten from current data, and the new icon leaves the grid and is hidden.
	/// </summary>
	private void SetSelectTankIconSlot(ref GameObject prevIconSlot, GameObject btnObj)
	{
		if(prevIconSlot != null)
		{
			int prevTankBirthID = prevIconSlot.GetComponent<TankIcon>().GetTankBirthID();
			HasTankList.HasTankInfo hasTankInfo = InstanceDataManager.GetHasTankInfo(prevTankBirthID);
			prevIconSlot.transform.Find("LevelLabel").GetComponent<UILabel>().text = "Lv. " + hasTankInfo.lv;
			prevIconSlot.SetActive(true);
			this.grid.AddChild(prevIconSlot.transform);
		}
		
		prevIconSlot = btnObj;
		grid.RemoveChild(btnObj.transform);
		btnObj.SetActive(false);
	}
	
	/// <summary>
	/// Writes name, type and stats into the given label and icon slot, then rechecks whether both
	/// tanks are chosen so the buttons can enable.
	/// </summary>
	private void SetInfoLabel(int tankBirthID, UILabel infoLabel, GameObject tankIconSlot)
	{
		HasTankList.HasTankInfo hasTankInfo = InstanceDataManager.GetHasTankInfo(tankBirthID);
		TankDB.TankInfo tankInfo = StaticDataManager.GetTankInfo(hasTankInfo.birthID, false);
		infoLabel.text = StaticDataManager.GetTxtLocalizeInfo(tankInfo.name).txt + "\n"
						+ UI_Eff.instance.GetTankTypeName(tankInfo.type) + "\n"
						+ StaticDataManager.GetTxtLocalizeInfo("ATTACK_PWR").txt + " " + hasTankInfo.atk + "\n"
						+ StaticDataManager.GetTxtLocalizeInfo("DEFENCE_PWR").txt + " " + hasTankInfo.def + "\n"
						+ StaticDataManager.GetTxtLocalizeInfo("HP_PWR").txt + " " + hasTankInfo.hp;
		
		tankIconSlot.GetComponent<TankIcon>().InitTankIcon(hasTankInfo, tankInfo);
		BuildUpBtnEff();
	}
	
	/// <summary>
	/// A successGrade of 2 or more plays the success label animation; lower grades only refresh.
	/// The build-up tank's stats are reread, the resource choice is cleared, and its hidden icon is
	/// destroyed rather than returned to the grid.
	/// </summary>
	public void ResetInfoLabelAfterBuildUP(int successGrade)
	{
		if(successGrade >= 2)
		{
			this.successLabel.GetComponent<TweenPosition>().ResetToBeginning();
			this.successLabel.GetComponent<TweenPosition>().PlayForward();
			this.successLabel.GetComponent<TweenAlpha>().ResetToBeginning();
			this.successLabel.GetComponent<TweenAlpha>().PlayForward();
		}

		SetInfoLabel(selectedBuildUpTankBirthID, this.buildUpTankInfoLabel, buildUpTankIconSlot);
		ReleaseResourceTankInfo();
		GameObject.Destroy(prevSelectedResourceIcon);
		prevSelectedResourceIcon = null;
	}
	
	/// <summary>
	/// Clears the resource side and turns both action buttons off, so a new resource must be picked
	/// before the next build-up.
	/// </summary>
	private void ReleaseResourceTankInfo()
	{
		resourceTankInfoLabel.text = string.Empty;
		resourceTankIconSlot.GetComponent<TankIcon>().InitTankIcon(null, null);
		this.selectedResourceTankBirthID = -1;
		this.btn_BuildUp.collider.enabled = false;
		this.btn_BuildUp.transform.Find("UsebleEff").gameObject.SetActive(false);

		// <--- boosterUp_perfect
		this.btn_BoosterUp.collider.enabled = false;
		this.btn_BoosterUp.transform.Find("UsebleEff").gameObject.SetActive(false);
		// --->
	}
	
	private void GoResourcePageAniEnd()
	{
		label_Title.text = StaticDataManager.GetTxtLocalizeInfo("CHOICE_RESOURCE_TANK").txt;
		
		this.btn_GoBuildUpTankList.SetActive(true);
		this.GetComponent<TweenPosition>().PlayReverse();
		this.GetComponent<UISprite>().color = new Vector4(1f,0.385f,0f,1f);
		this.transform.Find("Sprite").GetComponent<UISprite>().color = new Vector4(1f,0.385f,0f,1f);
		this.btn_GoBuildUpTankList.GetComponent<UISprite>().color = new Vector4(1f,0.385f,0f,1f);
	}
	
	/// <summary>
	/// Removing OutResultPageAniEnd first keeps the result plate's forward slide from also sliding
	/// the list back.
	/// </summary>
	private void GoResultPageAniEnd()
	{
		GarageCtl.instance.UpgradeEffStop();
		SoundManager.instance.StopEffSound();
		SoundManager.instance.PlayEffSound("eff6");
		this.buildUpResultPlate.GetComponent<TweenPosition>().RemoveOnFinished(new EventDelegate(this,"OutResultPageAniEnd"));
		this.buildUpResultPlate.GetComponent<TweenPosition>().PlayForward();
	}
	
	/// <summary>
	/// Slides the list out; its finish callback then stops the effect and slides the result plate
	/// in.
	/// </summary>
	public void GoResultPage()
	{
		this.GetComponent<TweenPosition>().SetOnFinished(new EventDelegate(this,"GoResultPageAniEnd"));
		this.GetComponent<TweenPosition>().PlayForward();
	}
	
	/// <summary>
	/// Removes GoResultPageAniEnd from the list tween, so sliding the list back does not reopen the
	/// result plate.
	/// </summary>
	private void OutResultPageAniEnd()
	{
		this.GetComponent<TweenPosition>().RemoveOnFinished(new EventDelegate(this,"GoResultPageAniEnd"));
		this.GetComponent<TweenPosition>().PlayReverse();
	}
	
	/// <summary>
	/// Tutorial 2 at step 8 leaves for the Deploy scene. Tutorial 3 at step 5 ends the tutorial,
	/// sets scenarioStep to 12 and starts a one-second fade that calls LimitBreakTutoEnd by name.
	/// Otherwise the result plate slides away, and its finish callback slides the list back.
	/// </summary>
	private void OnBtn_ResPlateOK(GameObject btnObj)
	{
		SoundManager.instance.PlayEffSound("eff1");

		if(InstanceDataManager.userAccountData.scenarioStep == 5)
		{
			if(InstanceDataManager.tutorial_Step == 8)
			{
				CrossCtl.instance.GoOtherScene("Deploy");
				return;
			}
		}
		else if(InstanceDataManager.userAccountData.scenarioStep == 11)
		{
			if(InstanceDataManager.tutorial_Step == 5)
			{
				// 튜토리얼 초기화
				InstanceDataManager.tutorial_Step = 0;
				InstanceDataManager.userAccountData.scenarioStep = 12;
				FadePanelCtrl.instance.InitFadeIn(this, "LimitBreakTutoEnd", 1f);
				return;
			}
		}
		this.buildUpResultPlate.GetComponent<TweenPosition>().SetOnFinished(new EventDelegate(this,"OutResultPageAniEnd"));
		this.buildUpResultPlate.GetComponent<TweenPosition>().PlayReverse();
	}

	/// <summary>
	/// Called by name from the fade started in OnBtn_ResPlateOK; loads the closing cutscene scene.
	/// </summary>
	private void LimitBreakTutoEnd()
	{
		FadePanelCtrl.instance.FadeInEnd(this, "BattleStart");
		CrossCtl.instance.GoOtherScene("Scenario_CutScene_1050_End");
	}
	
	/// <summary>
	/// Public entry that opens a plain message popup under this plate's parent.
	/// </summary>
	public void CallPopupMsgBox(string msg)
	{
		PopupBoxCtrl.instance.OpenPopup(this.transform.parent, msg, null);
	}
}
