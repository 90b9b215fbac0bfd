/*
 * Shared UI helpers: a press handler that scales buttons, a spawner that puts a tank prefab on a
 * plate with an aura effect graded by star count, and a builder for a colour-tagged, localized
 * tank type label. SpawnTankAtAnchor reads static tank data, replaces the star with the owned
 * tank's star for player tanks, and passes the spawned object to SetTankAuraEff.
 */
using UnityEngine;

public class UI_Eff : Immortal<UI_Eff> {
	
	
	public UI_Eff(){
	}
	public void OnBtnPressEff( GameObject go, bool isPress ){
				
		// A pressed button shrinks to 85% in x and y, and release restores 1. z stays 1 in both
		// cases.
		if( isPress )
			go.transform.localScale = new Vector3( 0.85f, 0.85f, 1 );
		else
			go.transform.localScale = new Vector3( 1f, 1f, 1 );
	}
	/// <summary>
	/// Empty press handler: assigning it gives a button no press effect.
	/// </summary>
	public void OnBtnPressEff_None( GameObject go, bool isPress ){
	}
	
	public void SpawnTankAtAnchor( ref GameObject tankObj, GameObject plateObj, string callScene, int tankID, int pos ,  bool isEnemy = false){
		
		TankDB.TankInfo tankInfo = StaticDataManager.GetTankInfo( tankID, isEnemy );
		string tankName = tankInfo.prefabName;
		int tankStar = tankInfo.startGrade;		
		// Enemy tanks keep the static startGrade. Player tanks take their star from the owned-tank
		// record instead.
		if( !isEnemy ){
			HasTankList.HasTankInfo _tankInfo = InstanceDataManager.GetHasTankInfo( tankID );
			tankStar = _tankInfo.star;
		}
		// The tank is placed 0.4 units above the plate's world position after being parented to
		// it.
		float tankSpawnPosUpVal = 0.4f;
		
		tankObj = (GameObject)Instantiate( Resources.Load( GameDefine.TankPrefabPath + tankName) );
		tankObj.transform.parent = plateObj.transform;
		tankObj.transform.position = new Vector3(plateObj.transform.position.x, plateObj.transform.position.y + tankSpawnPosUpVal, plateObj.transform.position.z);
		// Only the "lobby" caller records the placement: the tank id in lobbyPosInfoDic, a
		// PlayerPrefs key built from the nickname and slot pos, and the battle member slot.
		if( callScene == "lobby" ){
			InstanceDataManager.lobbyPosInfoDic.Add( tankID,  tankID );
			PlayerPrefs.SetInt( InstanceDataManager.userAccountData.nick + "_lobbyPosID_" + pos , tankID );
			EntryManager.instance.SetBattleMemberID( tankID , pos );
		}
		
		SetTankAuraEff( ref tankObj, tankStar );
		
	}
	
	public void SetTankAuraEff(ref GameObject tankObj, int tankStar){
		// The aura prefab name ends in the star number, so star 3 loads TankAuraEffect3.
		GameObject tankEff = (GameObject)Instantiate( Resources.Load(GameDefine.TankEffPath + "TankAuraEffect" + tankStar) );
		tankEff.transform.parent = tankObj.transform;
		tankEff.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		tankEff.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	public string GetTankTypeName( TANK_TYPE _type ){
		
		string tankTypeName = string.Empty;		
		// Any type other than these three returns an empty string. Each name is wrapped in a
		// bracketed hex colour code and then reset to FFFFFF.
		if( _type == TANK_TYPE._DESTROYER){
			tankTypeName = StaticDataManager.GetTxtLocalizeInfo("DESTROY").txt;
			tankTypeName = "[833b00]" + tankTypeName + "[FFFFFF]";
		}else if( _type == TANK_TYPE._HUNTER){
			tankTypeName = StaticDataManager.GetTxtLocalizeInfo("HUNTER").txt;
			tankTypeName = "[0038d8]" + tankTypeName + "[FFFFFF]";
		}else if( _type == TANK_TYPE._ATTACKER){
			tankTypeName = StaticDataManager.GetTxtLocalizeInfo("ATTACKER").txt;
			tankTypeName = "[196200]" + tankTypeName + "[FFFFFF]";
		}
		return tankTypeName;
	}
}
