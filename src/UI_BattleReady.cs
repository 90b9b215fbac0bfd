using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pre-battle popup. Slots and buttons are built once in Awake, and stage data is refreshed each
/// time InitBattleReadyPanel opens the popup.
/// </summary>
public class UI_BattleReady : MonoBehaviour
{
	// 변하지 않는 object 캐시용 variable
	GameObject button_Close;				// 닫기 버튼
	GameObject button_Start;				// 게임시작 버튼
	GameObject button_Cutscene;				// 컷씬 보기 버튼
	GameObject ui_SelectMap; 				// stage UI
	GameObject bg_panel;					// 팝업 배경 패널

	// 창이 열릴 때마다 데이터를 갱신해야 하는 StageInfo
	StageDB.StageInfo stageInfo				= null; // 선택된 스테이지 정보
	UILabel titleLabel;						// sector 이름 Label
	UILabel skillPassiveInfoLabel;			// 패시브 스킬 정보 Label
	UILabel skillActiveInfoLabel;			// 액티브 스킬 정보 Label
	UILabel battlePowerInfoLabel;			// 적 팀 전투력 <-> 권장 전투력 정보 Label

	GameObject[] enemyPosInfo				= new GameObject[GameDefine.MaxBattleMember]; // 9개의 위치 정보(왼속성, 가운데 속성, 오른속성..)

	// 스킬 리스트
	UIGrid grid_passive;				// Passive 스킬이 담길 UIGrid
	UIGrid grid_active;					// Active 스킬이 담길 UIGrid
	GameObject resSkillListSlot;		// 스킬 리스트 용으로 쓰일 리소스

	void Awake()
	{
		SetUI_Button();
		ui_SelectMap = gameObject.transform.parent.gameObject;
		bg_panel = gameObject.transform.Find("Bg").gameObject;

		for (int i = 0; i < enemyPosInfo.Length; i++ )
		{
			// Children must be named TankIcon0 to TankIcon8. A missing one makes Find return null,
			// and .gameObject then throws.
			enemyPosInfo[i] = gameObject.transform.Find("Bg/EnermyInfo/EnemyPos/TankIcon" + i).gameObject;
		}

		titleLabel = gameObject.transform.Find("Bg/Sprite/SectorName").GetComponent<UILabel>();
		skillPassiveInfoLabel = gameObject.transform.Find("Bg/PassiveSkill/InfoBg/Label").GetComponent<UILabel>();
		skillActiveInfoLabel = gameObject.transform.Find("Bg/ActiveSkill/InfoBg/Label").GetComponent<UILabel>();
		battlePowerInfoLabel = gameObject.transform.Find("Bg/pwrLabel").GetComponent<UILabel>();

		grid_passive = gameObject.transform.FindChild("Bg/PassiveSkill/SkillListBg/Scroll View/Grid").GetComponent<UIGrid>();
		grid_active = gameObject.transform.FindChild("Bg/ActiveSkill/SkillListBg/Scroll View/Grid").GetComponent<UIGrid>();

		// 스킬 리스트 스키마를 로드한다.
		resSkillListSlot = (GameObject)Resources.Load(GameDefine.UIPrefabPath + "SkillListSlot");

		// 전투 스킬 데이터를 초기화!
		Singleton<EntryManager>.instance.InitBattleSkill();
		
		// InitBattleSkill runs before the lists are built. The lists are built only once, so
		// skills added after Awake do not appear.
		SetSkillList_passive();
		SetSkillList_active();
	}

	// 패시브 스킬 리스트 설정
	void SetSkillList_passive()
	{
		// 가지고 있는 패시브 스킬을 스킬 슬롯 인스턴스 할당
		foreach( KeyValuePair<SkillID, SkillDB.SkillInfo> item in StaticDataManager.GetSkillDic_passive() )
		{
			GameObject obj = Instantiate(resSkillListSlot) as GameObject;
			grid_passive.AddChild(obj.transform);
			// Scale is reset after AddChild so the instantiated slot keeps unit scale under the
			// grid.
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			obj.GetComponent<SkillListSlot>().SetSkillData(item.Value);
			
			// 버튼 입력 처리
			UIEventListener.Get(obj).onClick = OnBtnSkillListSlot_passive;
			UIEventListener.Get(obj).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
		}
		
		// Reposition is called once after all slots are added, so the layout is done a single
		// time.
		grid_passive.GetComponent<UIGrid>().Reposition();
	}

	// 액티브 스킬 리스트 설정
	void SetSkillList_active()
	{
		// 가지고 있는 액티브 스킬을 스킬 슬롯 인스턴스 할당
		foreach( KeyValuePair<SkillID, SkillDB.SkillInfo> item in StaticDataManager.GetSkillDic_active() )
		{
			GameObject obj = Instantiate(resSkillListSlot) as GameObject;
			grid_active.AddChild(obj.transform);
			obj.transform.localScale = new Vector3(1f, 1f, 1f);

			obj.GetComponent<SkillListSlot>().SetSkillData(item.Value);

			// 버튼 입력 처리
			UIEventListener.Get(obj).onClick = OnBtnSkillListSlot_active;
			UIEventListener.Get(obj).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
		}

		grid_active.GetComponent<UIGrid>().Reposition();
	}

	// 스킬 리스트의 패시브 스킬 슬롯을 눌렀을 떄
	void OnBtnSkillListSlot_passive(GameObject btnObj)
	{
		// UI 효과(사운드)
		SoundManager.instance.PlayEffSound("eff1");

		// The slot receives the passive info label and shows its own details there.
		btnObj.GetComponent<SkillListSlot>().SetSelected(skillPassiveInfoLabel);
	}

	// 스킬 리스트의 액티브 스킬 슬롯을 눌렀을 떄
	void OnBtnSkillListSlot_active(GameObject btnObj)
	{
		// UI 효과(사운드)
		SoundManager.instance.PlayEffSound("eff1");
		
		// The same slot type writes to the active info label instead.
		btnObj.GetComponent<SkillListSlot>().SetSelected(skillActiveInfoLabel);
	}

	// BattleReady 팝업창을 활성화
	public void InitBattleReadyPanel()
	{
		bg_panel.GetComponent<TweenScale>().PlayForward();
		
		SetSelectedStageInfo();
		
		Button_Cutscene_Disable();
	}
	
	/// <summary>
	/// Order matters: SetEnemyPosInfo must come before SetBattlePowerLabel, which reads stars from
	/// the icons it initialises.
	/// </summary>
	void SetSelectedStageInfo()
	{
		// 선택된 스테이지 정보를 갱신
		stageInfo = Singleton<EntryManager>.instance.GetCurStageInfo();

		// 타이틀 설정
		SetTitleLabel();

		// 맵 설정
		SetEnemyPosInfo();

		// 권장 전투력 표시
		SetBattlePowerLabel();
	}
	
	void SetEnemyPosInfo()
	{
		// Icon index i shows enemy i+1, so the array order matches the enemy slot numbering.
		enemyPosInfo[0].GetComponent<TankIcon>().InitTankIcon(stageInfo.enemy1_ID, stageInfo.enemy1_LV);
		enemyPosInfo[1].GetComponent<TankIcon>().InitTankIcon(stageInfo.enemy2_ID, stageInfo.enemy2_LV);
		enemyPosInfo[2].GetComponent<TankIcon>().InitTankIcon(stageInfo.enemy3_ID, stageInfo.enemy3_LV);
		enemyPosInfo[3].GetComponent<TankIcon>().InitTankIcon(stageInfo.enemy4_ID, stageInfo.enemy4_LV);
		enemyPosInfo[4].GetComponent<TankIcon>().InitTankIcon(stageInfo.enemy5_ID, stageInfo.enemy5_LV);
		enemyPosInfo[5].GetComponent<TankIcon>().InitTankIcon(stageInfo.enemy6_ID, stageInfo.enemy6_LV);
		enemyPosInfo[6].GetComponent<TankIcon>().InitTankIcon(stageInfo.enemy7_ID, stageInfo.enemy7_LV);
		enemyPosInfo[7].GetComponent<TankIcon>().InitTankIcon(stageInfo.enemy8_ID, stageInfo.enemy8_LV);
		enemyPosInfo[8].GetComponent<TankIcon>().InitTankIcon(stageInfo.enemy9_ID, stageInfo.enemy9_LV);
	}

	// 전투력 정보를 셋팅
	void SetBattlePowerLabel()//적 팀 전투력 <-> 권장 팀 전투력
	{
		// 적 팀 전투력, 권장 팀 전투력
		int powerOfEnemyTeam = 0;
		int powerRecommendTeam = 0;

		// 1. 적 팀 전투력 구하기
		// 적 팀 각 탱크 레벨의 합계
		int tankLevel =
		stageInfo.enemy1_LV
		+ stageInfo.enemy2_LV
		+ stageInfo.enemy3_LV
		+ stageInfo.enemy4_LV
		+ stageInfo.enemy5_LV
		+ stageInfo.enemy6_LV
		+ stageInfo.enemy7_LV
		+ stageInfo.enemy8_LV
		+ stageInfo.enemy9_LV;

		// 적 팀 각 탱크 별 갯수의 합계
		int tankStar = 0;
		// Star counts come from the icons, not from stageInfo, so this must run after
		// SetEnemyPosInfo has set up the icons for the current stage.
		for (int i = 0; i < enemyPosInfo.Length; i++)
		{
			tankStar += enemyPosInfo[i].GetComponent<TankIcon>().GetTankStar();
		}

		powerOfEnemyTeam = Singleton<EntryManager>.instance.GetBattlePower(tankLevel, tankStar);

		// 2. 권장 팀 전투력 구하기
		int level = Singleton<EntryManager>.instance.GetBattleMemberNeedLevel();
		int star = Singleton<EntryManager>.instance.GetBattleMemberNeedStar();

		powerRecommendTeam = Singleton<EntryManager>.instance.GetBattlePower(level, star);

		// 권장 팀 전투력
		battlePowerInfoLabel.text = string.Format(StaticDataManager.GetTxtLocalizeInfo("BATTLE_READY_PWR").txt,powerRecommendTeam,powerOfEnemyTeam ) ;

		// 주의 :	(권장 팀 전투력) - (적 팀 전투력)이
		//			200 초과일 경우 초록색
		//			-200 미만일 경우 빨간색
		//			그 외에는 흰색

		if (powerRecommendTeam - powerOfEnemyTeam > 200)
		{
			battlePowerInfoLabel.color = new Vector4(0.2f, 0.8f, 0.2f, 1.0f);
		}
		else if (powerRecommendTeam - powerOfEnemyTeam < -200)
		{
			battlePowerInfoLabel.color = new Vector4(0.8f, 0.2f, 0.2f, 1.0f);
		}
		else
		{
			battlePowerInfoLabel.color = new Vector4(1f, 1f, 1f, 1.0f);
		}
	}

	// TItle Label 정보를 셋팅
	void SetTitleLabel()
	{
		// The sector number is the last three digits of the stage id, e.g. 2015 % 1000 = 15.
		titleLabel.text = Singleton<EntryManager>.instance.GetCampaignName() + ". "+ StaticDataManager.GetTxtLocalizeInfo("SECTER").txt + stageInfo.id % 1000;
	}

	// UI 버튼을 설정
	void SetUI_Button()
	{
		button_Close = UIHelper.GetComponentInChildren<BoxCollider>(this.gameObject, "Button_Close", true).gameObject;
		UIEventListener.Get(button_Close).onClick = OnButton_Close;
		UIEventListener.Get(button_Close).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_Start = UIHelper.GetComponentInChildren<BoxCollider>(this.gameObject, "Button_Start", true).gameObject;
		UIEventListener.Get(button_Start).onClick = OnButton_Start;
		UIEventListener.Get(button_Start).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

		button_Cutscene = UIHelper.GetComponentInChildren<BoxCollider>(this.gameObject, "Btn_Cutscene", true).gameObject;
		UIEventListener.Get(button_Cutscene).onClick = OnBtn_Cutscene;
		UIEventListener.Get(button_Cutscene).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
	}

	void Button_Cutscene_Disable()
	{
		button_Cutscene.SetActive(false);
	}

	void OnBtn_Cutscene(GameObject btnObj)
	{
		// Only the stage ids listed here start the cutscene fade.
		switch ( Singleton<EntryManager>.instance.GetStageID())
		{
		case 1002 :
		case 1003 :
		case 1005 :
		case 5001 :
		case 5003 :
		case 1012 :
		case 1025 :
		case 1040 :
		case 1050 :
		case 2001 :
		case 2015 :
		case 2030 :
		case 2045 :
		case 2050 :
		case 3001 :
		case 3020 :
		case 3035 :
		case 3045 :
		case 3050 :
		case 4001 :
		case 4015 :
		case 4030 :
		case 4045 :
		case 4050 :
		case 5015 :
		case 5030 :
		case 5040 :
		case 5045 :
		case 5050 :
			// The fade calls back into this component by the method name "CutscenePlay", so
			// renaming that method breaks the cutscene. Stages not listed do nothing.
			FadePanelCtrl.instance.InitFadeIn(this,"CutscenePlay",1.0f);
			break;
		
		}
	}
	void CutscenePlay()
	{
		// Ends the fade registered under the same callback name before the scene changes.
		FadePanelCtrl.instance.FadeInEnd(this,"CutscenePlay");
		switch ( Singleton<EntryManager>.instance.GetStageID())
		{
		case 1002 :
			CrossCtl.instance.GoOtherScene("Scenario_CutScene_1002");
			break;

		case 1003 :
		case 1005 :
		case 5001 :
		case 5003 :
		case 1012 :
		case 1025 :
		case 1040 :
		case 1050 :
		case 2001 :
		case 2015 :
		case 2030 :
		case 2045 :
		case 2050 :
		case 3001 :
		case 3020 :
		case 3035 :
		case 3045 :
		case 3050 :
		case 4001 :
		case 4015 :
		case 4030 :
		case 4045 :
		case 4050 :
		case 5015 :
		case 5030 :
		case 5040 :
		case 5045 :
		case 5050 :
			// Each stage loads its own cut scene; a campaign's last stage (x050) has its ending scene.
			CrossCtl.instance.GoOtherScene("Scenario_CutScene_" + Singleton<EntryManager>.instance.GetStageID() + (Singleton<EntryManager>.instance.GetStageID() % 1000 == 50 ? "_End" : ""));
			break;
		
		}
	}

	// 닫기 버튼이 클릭됨 -> PopUp창을 닫는다.
	void OnButton_Close(GameObject btnObj)
	{
		// UI 효과(사운드)
		SoundManager.instance.PlayEffSound("eff1");

		bg_panel.GetComponent<TweenScale>().PlayReverse();
		// The finish callback is attached only when closing. PopupCloseAniEnd removes it so the
		// next opening tween does not deactivate the popup when it finishes.
		bg_panel.GetComponent<TweenScale>().SetOnFinished(new EventDelegate(this, "PopupCloseAniEnd"));
	}

	void PopupCloseAniEnd()
	{
		// The delegate must name the same target and method as the one added, or it will not be
		// removed.
		bg_panel.GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(this, "PopupCloseAniEnd"));
		gameObject.SetActive(false);
	}

//  스킬 게임머니 체크부분 Start
	bool CheckSkillPrice()
	{
		bool isPossibleBattle = true;
		int needGold = Singleton<EntryManager>.instance.GetBattleSkillNeedGold();
		
		// Equal gold is enough. With gold 100 and needGold 100 the battle is allowed; only a
		// strictly smaller amount fails.
		if (InstanceDataManager.userAccountData.gold < needGold)
		{
			isPossibleBattle = false;
		}
		
		return isPossibleBattle;
	}
//  스킬 게임머니 체크부분 End

	// 게임 시작버튼이 클릭됨 -> 전투 준비가 되었는지 몇가지 체크를 해서 전투를 시작할 것이냐 말 것이냐 초기화 하는것임.
	void OnButton_Start(GameObject btnObj)
	{
		// The check runs before the sound and the server request, so no request is sent when gold
		// is short.
		if(! CheckSkillPrice() ){
			PopupBoxCtrl.instance.OpenPopup(this.transform, StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_6").txt, null);
			return;
		}
		
		// UI 효과(사운드)
		SoundManager.instance.PlayEffSound("eff1");

		// 서버에 전투 시작을 허가해달라고 요청한다.
		SendToBattleStartReq(Singleton<EntryManager>.instance.GetStageID());

		//web : exit 배너 닫기
		CrossCtl.instance.banner_close();
	}

	// 서버에 전투 시작을 허가해달라고 요청한다.
	void SendToBattleStartReq(int stageID)
	{
		// 클릭 방지 켜고
		ui_SelectMap.GetComponent<UI_SelectMap>().SetActiveBlockingPanel(true);

		// 서버에 패킷한다
		CrossCtl.instance.SendToBattleStartReq_cc(stageID);
	}

	// 스킬 리스트에서 선택된 스킬 표시 제거
	public void ResetSkillSelectedImg()
	{
		// Resyncs both lists' selection marks with the skills currently set for the battle.
		ResetSkillSelectedImg2(grid_passive);
		ResetSkillSelectedImg2(grid_active);
	}

	void ResetSkillSelectedImg2(UIGrid _skillGrid)
	{
		// 현재 전투에 지정된 스킬 인포
		List<SkillDB.SkillInfo> battleSkillInfo = Singleton<EntryManager>.instance.GetBattleSkillInfoList();

		// 각 스킬 리스트 슬롯을 선회하면서 현재 전투에 선택된 스킬인지를 찾는다.
		foreach (Transform skillSlot in _skillGrid.transform)
		{
			SkillDB.SkillInfo aSkillInfo = skillSlot.GetComponent<SkillListSlot>().GetSkillData();
			// Each slot starts off, so with an empty list none stays marked.
			skillSlot.GetComponent<SkillListSlot>().SleectedImgOnOff(false);

			// 전투 리스트에 있는지 체크
			for (int bList = 0; bList < battleSkillInfo.Count; bList++)
			{
				// A slot is marked on its first match and the scan stops there. Each non-matching
				// entry checked before that match marks the slot off, so a slot with no match ends
				// up off.
				if (battleSkillInfo[bList].id == aSkillInfo.id)
				{
					skillSlot.GetComponent<SkillListSlot>().SleectedImgOnOff(true);
					break;
				}
				else
				{
					skillSlot.GetComponent<SkillListSlot>().SleectedImgOnOff(false);
				}

			}
		}
	}
	
}
