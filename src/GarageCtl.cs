/*
 * Drives the garage screen: it shows one tank at a time on the GarageTankPosition anchor, plays
 * the upgrade particle effect on request, and applies the server's build-up and cargo-extension
 * replies. A successful build-up updates currencies, chip item counts and the upgraded tank. It
 * then deletes the consumed tank, frees any lobby position that tank held, and redraws the result
 * panel and the build-up list. A cargo extension updates currencies and capacity, and adds empty
 * list slots only up to the free room.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class GarageCtl : MonoBehaviour
{
	private static GarageCtl Instance = null;
	public static GarageCtl instance
	{
		get
		{
			if( null == Instance ){
				Instance = GameObject.FindObjectOfType (typeof(GarageCtl)) as GarageCtl;
				if( null == Instance ){
					
					Instance = new GameObject("GarageCtl").AddComponent<GarageCtl>();
				}
			}			
			return Instance;
		}
	}
	
	private CrossCtl cc;
	
	private GameObject tankObj;
	
	private GameObject tankPlate;
	
	private GameObject buildUpTankState;

	private GameObject buildUpTankListPlate;
	
	private ParticleSystem upgradeTankEffect;

	
	void Awake ()
	{		
		cc = CrossCtl.getInstance (gameObject);
		
		//주력 오브젝트
		tankObj = null;
		
		//탱크 파츠 따오기!
		tankPlate = GameObject.Find("GarageTankPosition");
		
		//뽊으면 띄울 최종 결과물
		buildUpTankState = GameObject.Find("BuildUpTankState");
		
		//오른쪽 판때기 리스트
		buildUpTankListPlate = GameObject.Find("BuildUpTankListPlate");
		
		// Scene objects are looked up by name once here; UpgradeTankEffect must be a child of the
		// tank position.
		upgradeTankEffect = tankPlate.transform.Find("UpgradeTankEffect").GetComponent<ParticleSystem>();
	}
	
	
	public float GetUpgradeEffTime()
	{
		// Current playback position of the particle system, in seconds.
		return upgradeTankEffect.time;
	}
	

	public void UpgradeEffPlay()
	{
		upgradeTankEffect.Play ();
	}
	
	public void UpgradeEffStop()
	{
		upgradeTankEffect.Stop ();
	}
	
	public void TankSpawn(int tankBirthID)
	{
		// The previous tank is destroyed first, so at most one tank stands on the plate.
		RemoveTankObj();
		Immortal<UI_Eff>.instance.SpawnTankAtAnchor(ref tankObj, tankPlate, "carage", tankBirthID, 0, false);
	}
	
	public void RemoveTankObj()
	{
		if(tankObj == null)
		{
			return;
		}
			
		Destroy(tankObj);
		tankObj = null;
	}
	
	private void SetResultStatePlate(HasTankList.HasTankInfo _buildUpTank, int successGrade, int atk, int def, int hp, int lv)
	{
		//버튼 끄는거 추가해주고
		buildUpTankListPlate.GetComponent<BuildUpTankListPlate>().GoResultPage();
		
		
		TankDB.TankInfo tankInfo = StaticDataManager.GetTankInfo(_buildUpTank.birthID);
		
		// Each increase is the received value minus the stored one, so this must run before the
		// tank's stats are overwritten. For example, a stored atk of 100 and a received 112 show
		// "+12". The state text lists the stored values.
		int inc_atk = atk - _buildUpTank.atk;
		int inc_def = def - _buildUpTank.def;
		int inc_hp = hp - _buildUpTank.hp;
		int inc_lv = lv - _buildUpTank.hp;
		
		
		string labelStateString = StaticDataManager.GetTxtLocalizeInfo(tankInfo.name).txt + "\n"
			+ Immortal<UI_Eff>.instance.GetTankTypeName(tankInfo.type) + "\n"
			+ StaticDataManager.GetTxtLocalizeInfo("ATTACK_PWR").txt + " " + _buildUpTank.atk + "\n"
			+ StaticDataManager.GetTxtLocalizeInfo("DEFENCE_PWR").txt + " " + _buildUpTank.def + "\n"
			+ StaticDataManager.GetTxtLocalizeInfo("HP_PWR").txt + " " + _buildUpTank.hp;
		
		buildUpTankState.transform.Find("TankIcon").GetComponent<TankIcon>().InitTankIcon(_buildUpTank, tankInfo);
		buildUpTankState.transform.Find("state").GetComponent<UILabel>().text = labelStateString;
		
		buildUpTankState.transform.Find("Info").GetComponent<UILabel>().text = StaticDataManager.GetTxtLocalizeInfo(tankInfo.description).txt;
		
		//성공
		if(successGrade == 0)
		{
			buildUpTankState.transform.Find("Message").GetComponent<UILabel>().text = StaticDataManager.GetTxtLocalizeInfo("LIMIT_BREAK_SUCCESS").txt;
			
			buildUpTankState.transform.Find("TankIcon").GetComponent<TankIcon>().SetStar(_buildUpTank.star+1);
			
		}else{
			buildUpTankState.transform.Find("Message").GetComponent<UILabel>().text = StaticDataManager.GetTxtLocalizeInfo("BUILD_UP_SUCCESS").txt;			
		}
		
		buildUpTankState.transform.Find("TankIcon").GetComponent<TankIcon>().SetLevel(lv);
		
		// The add labels are cleared first, so a stat that did not rise shows nothing.
		buildUpTankState.transform.Find("AddLabel_A").GetComponent<UILabel>().text = string.Empty;
		buildUpTankState.transform.Find("AddLabel_D").GetComponent<UILabel>().text = string.Empty;
		buildUpTankState.transform.Find("AddLabel_H").GetComponent<UILabel>().text = string.Empty;
		
		if(inc_atk > 0)
		{
			buildUpTankState.transform.Find("AddLabel_A").GetComponent<UILabel>().text = "+" + inc_atk;
		}
		
		if(inc_def > 0)
		{
			buildUpTankState.transform.Find("AddLabel_D").GetComponent<UILabel>().text = "+" + inc_def;
		}
		
		if(inc_hp > 0)
		{
			buildUpTankState.transform.Find("AddLabel_H").GetComponent<UILabel>().text = "+" + inc_hp;
		}
	}

	
	
	public void handleNetworkEvent(NetworkEvent eType, string msg)
	{			
		if( eType == NetworkEvent.Msg ){
			// Input is unblocked for every message before its command is read.
			UI_Garage.instance.SetUiInputBlock(false);
			
			JSONNode jsonMsg = JSONNode.Parse( msg );
			switch( jsonMsg["cmd"] ){
			
			case "BUILD_UP_RPL":
				
				// Chip selection is reset whether the build-up succeeded or not.
				buildUpTankListPlate.GetComponent<BuildUpTankListPlate>().ResetUseChip();
				
				
				string responseCode = (string)jsonMsg["msg"];
				
				if(responseCode == "complete")
				{
					
					// 성공했을떄만 돈 슝슝 
					InstanceDataManager.userAccountData.gold = jsonMsg["gold"].AsInt;
					InstanceDataManager.userAccountData.medal = jsonMsg["medal"].AsInt;
					InstanceDataManager.userAccountData.core = jsonMsg["core"].AsInt;					
										
					
					// Each chip count is written only when GetHasItemInfo finds that item among
					// the player's holdings.
					if(InstanceDataManager.GetHasItemInfo(19)!=null){InstanceDataManager.GetHasItemInfo(19).quantity = jsonMsg["useSpearChip"].AsInt;}
					if(InstanceDataManager.GetHasItemInfo(20)!=null){InstanceDataManager.GetHasItemInfo(20).quantity = jsonMsg["useSheildChip"].AsInt;}
					if(InstanceDataManager.GetHasItemInfo(21)!=null){InstanceDataManager.GetHasItemInfo(21).quantity = jsonMsg["useLifeChip"].AsInt;}
					if(InstanceDataManager.GetHasItemInfo(22)!=null){InstanceDataManager.GetHasItemInfo(22).quantity = jsonMsg["usePerfectChip"].AsInt;}
					
					
					UI_UserDataLabel.instance.SetLabel_Gold();	
					UI_UserDataLabel.instance.SetLabel_Medal();	
					UI_UserDataLabel.instance.SetLabel_Core();						
					
					
					int bonus = jsonMsg["bonus"].AsInt;					

					HasTankList.HasTankInfo _buildUpTank = InstanceDataManager.GetHasTankInfo(jsonMsg["tankID"].AsInt);
					
					// 최종결과 화면을 만들어준다. 
					SetResultStatePlate(_buildUpTank, bonus, jsonMsg["atk"].AsInt, jsonMsg["def"].AsInt, jsonMsg["hp"].AsInt, jsonMsg["lv"].AsInt);
					
					//업글한 버튼 쪽도 갱신해줘야하니까 ref 해놨어.
					_buildUpTank.star = jsonMsg["star"].AsInt;
					_buildUpTank.lv = jsonMsg["lv"].AsInt;
					_buildUpTank.atk = jsonMsg["atk"].AsInt;
					_buildUpTank.def = jsonMsg["def"].AsInt;
					_buildUpTank.hp = jsonMsg["hp"].AsInt;

					
					// 해당 병사가 솔더 위치에 배치되어있었다면, 리리스 해준다. 
					int resourceTankBirthID = jsonMsg["delID"].AsInt;
					
					InstanceDataManager.DelHasTank(resourceTankBirthID);
					
					// Frees at most one lobby position: the first whose saved id matches the
					// consumed tank is reset to 99999, its position info removed and its battle
					// member set to -1. PlayerPrefs.GetInt without a default reads a missing key
					// as 0.
					for(int i=0; i<GameDefine.MaxBattleMember; i++)
					{
						int _hasID = PlayerPrefs.GetInt(InstanceDataManager.userAccountData.nick+"_lobbyPosID_"+i);
						
						if(resourceTankBirthID == _hasID)
						{
							InstanceDataManager.lobbyPosInfoDic.Remove(_hasID);
							
							PlayerPrefs.SetInt(InstanceDataManager.userAccountData.nick+"_lobbyPosID_" + i, 99999);					
							
							Singleton<EntryManager>.instance.SetBattleMemberID(-1,i);
							
							break;
						}
					}
					
					
					//여러번 갱신되어도 됨 
					buildUpTankListPlate.GetComponent<BuildUpTankListPlate>().ResetInfoLabelAfterBuildUP(bonus);	

					//없애 준다 
					buildUpTankListPlate.GetComponent<BuildUpTankListPlate>().ResetBuildUpBtn(_buildUpTank);	
					
					// 다시 그려준다.
					buildUpTankListPlate.GetComponent<BuildUpTankListPlate>().ResetBuildUpTankList_empty(1);
					
					buildUpTankListPlate.GetComponent<BuildUpTankListPlate>().SetGarageCountLabel();
				}else{
					//실패 
					buildUpTankListPlate.GetComponent<BuildUpTankListPlate>().CallPopupMsgBox(StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_15").txt);
					// A failed build-up shows the shortage message and returns.
					return;
				}
				break;
				
				
			case "CARGO_EXTEND_RPL":
				string extendOK = (string)jsonMsg["code"];
				
				if(extendOK == "OK")
				{
					int _oldCargoCount = InstanceDataManager.userAccountData.cargoCount;
					
					InstanceDataManager.userAccountData.gold = jsonMsg["gold"].AsInt;
					InstanceDataManager.userAccountData.medal = jsonMsg["medal"].AsInt;
					InstanceDataManager.userAccountData.core = jsonMsg["core"].AsInt;
					InstanceDataManager.userAccountData.cargoCount = jsonMsg["cargoCount"].AsInt;
					InstanceDataManager.userAccountData.cargoLv = jsonMsg["cargoLv"].AsInt;
					
					UI_UserDataLabel.instance.SetLabel_Gold();	
					UI_UserDataLabel.instance.SetLabel_Medal();	
					UI_UserDataLabel.instance.SetLabel_Core();
					
					buildUpTankListPlate.GetComponent<BuildUpTankListPlate>().SetGarageCountLabel();
					
					// refreshCount is the number of new slots, and any excess of owned tanks over
					// the new capacity is taken off it. Example: capacity 20 to 25 gives 5; with
					// 27 tanks owned, emptyCheck is -2 and 3 slots are added. With 31 owned it is
					// -6, refreshCount falls to -1 and nothing is added.
					int refreshCount = InstanceDataManager.userAccountData.cargoCount - _oldCargoCount;
					int emptyCheck = InstanceDataManager.userAccountData.cargoCount - InstanceDataManager.GetHasTankDict().Count;
					
					// 남은 빈공간이 확장을 더했을때 갯수보다 작다면
					if(emptyCheck < 0)
					{
						refreshCount += emptyCheck;
						
						if(refreshCount <= 0)
						{
							return;
						}
					}
					
					buildUpTankListPlate.GetComponent<BuildUpTankListPlate>().ResetBuildUpTankList_empty(refreshCount);
				}else{
					
					// On failure the server's message text is shown as received.
					buildUpTankListPlate.GetComponent<BuildUpTankListPlate>().CallPopupMsgBox((string)jsonMsg["msg"]);
				}
	
				break;
				
			}
		}
	}
}
