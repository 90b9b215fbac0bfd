/*
 * Holds the player's pending battle setup in one singleton: the chosen campaign, stage and
 * difficulty, the stage's five reward rows, nine-entry own and enemy tank slot arrays, and a skill
 * deck of at most three. Selection screens call the setters, and SetStageData pulls the stage row
 * and its reward rows from StaticDataManager; battle code then reads them back through the
 * getters. Slot arrays use -1 for an empty slot, and SetBattleMemberID keeps the fuel array in
 * step with the own slots. Init resets only the selection fields, so members and skills are
 * cleared separately through InitBattleMember and InitBattleSkill.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntryManager : Singleton<EntryManager> {

	int stageID = 0;
	CAMPAIGN_ID campaignID = CAMPAIGN_ID._NONE;
	STAGE_LEVEL stageLevelID = STAGE_LEVEL._NORMAL;

	/// <summary>
	/// Read back through GetCampaignListView; it is changed only by SetCampaignListView and reset
	/// to false by Init.
	/// </summary>
	bool battleEndGoToCampaignList = false;
	StageDB.StageInfo curStageInfo = null;

	RewardDB_gold.Reward_goldInfo		curStageReward_gold;
	RewardDB_medal.Reward_medalInfo		curStageReward_medal;
	RewardDB_core.Reward_coreInfo		curStageReward_core;
	RewardDB_item.Reward_itemInfo		curStageReward_item;
	RewardDB_fuel.Reward_fuelInfo		curStageReward_fuel;

	/// <summary>
	/// Own tank slots holding owned-tank IDs, with -1 meaning empty; GetBattleMember returns this
	/// same array, so edits made by callers change the stored lineup.
	/// </summary>
	int[] battle_memberID = new int[]{-1,-1,-1,-1,-1,-1,-1,-1,-1};
	int[] battle_memberID_enemy = new int[]{-1,-1,-1,-1,-1,-1,-1,-1,-1};	// 적 데이터 ID
	/// <summary>
	/// Enemy level per slot; InitBattleMember does not reset these, so a slot's old level stays
	/// until SetBattleMember_Enemy writes it again.
	/// </summary>
	int[] battle_memberLV_enemy = new int[]{-1,-1,-1,-1,-1,-1,-1,-1,-1};
	/// <summary>
	/// Cached fuel cost per own slot, sized by GameDefine.MaxBattleMember and written only through
	/// SetBattleMemberNeedFuel.
	/// </summary>
	int[] battle_member_needFuel = new int[GameDefine.MaxBattleMember] ;

	List<SkillDB.SkillInfo> battle_skill_list = new List<SkillDB.SkillInfo>();

	/// <summary>
	/// Sums price over the deck whatever each skill's priceType is; an empty deck costs 0.
	/// </summary>
	public int GetBattleSkillNeedGold(){
		int needGold = 0;
		for( int i = 0; i < battle_skill_list.Count; ++i ){
			needGold += battle_skill_list[i].price;
		}
		return needGold;
	}

	public List<SkillDB.SkillInfo> GetBattleSkillInfoList()
	{
		return battle_skill_list;
	}

	/// <summary>
	/// Toggles or adds a skill in the three-slot deck and returns a status: 1 when the same id was
	/// already present and has been removed, 2 when a passive is refused because two skills of its
	/// eff_type are already present, 3 when the deck is full, and 0 when the skill was added or
	/// swapped in. For example, with passives A and B of eff_type X in the deck, adding passive C
	/// of type X returns 2, while adding an active whose eff_type is already present replaces that
	/// entry instead of taking a new slot.
	/// </summary>
	public int SetBattleSkill_List( SkillDB.SkillInfo _skill )
	{
		for( int i = 0; i < battle_skill_list.Count; ++i ){
			if( battle_skill_list[i].id == _skill.id ){
				battle_skill_list.RemoveAt(i);
				return 1;
			}
		}

		// The eff_type check runs after the id check, so picking a skill that is already in the
		// deck always deselects it rather than hitting the limits below.
		for( int i = 0; i < battle_skill_list.Count; ++i ){
			if( battle_skill_list[i].eff_type == _skill.eff_type ){
				if( _skill.p_a_type == 0 ){	// pasive
					
					int passiveCount = 0;
					for( int j = 0; j < battle_skill_list.Count; ++j ){
						if( battle_skill_list[j].eff_type == _skill.eff_type ){
							passiveCount++;
						}
					}

					// One passive of this eff_type is allowed, so break falls through to the
					// deck-size check and the new skill is added as the second one.
					if( passiveCount >= 2 ){
						return 2;
					}else{
						break;
					}

				}else{						// active(1, 2, 3)
					// Removes the matching entry and appends the passed object itself, so the
					// count stays the same and the full-deck check is skipped.
					battle_skill_list.RemoveAt(i);
					battle_skill_list.Add( _skill );
					return 0;
				}
			}
		}

		if( battle_skill_list.Count >= 3 ){	// 덱 다찼음.
			return 3;
		}

		// Stores a field-by-field copy, so later changes to the caller's SkillInfo do not alter
		// the deck entry.
		SkillDB.SkillInfo skillInfo = new SkillDB.SkillInfo();
		skillInfo.id = _skill.id;
		skillInfo.p_a_type = _skill.p_a_type;
		skillInfo.eff_type = _skill.eff_type;
		skillInfo.eff_val = _skill.eff_val;
		skillInfo.name = _skill.name;
		skillInfo.iconName = _skill.iconName;
		skillInfo.price = _skill.price;
		skillInfo.priceType = _skill.priceType;
		skillInfo.description = _skill.description;
		battle_skill_list.Add( skillInfo );
		
		return 0;
	}

	/// <summary>
	/// Clears only the campaign, stage, level and list-view flag; members, skills, stage info and
	/// rewards keep their values.
	/// </summary>
	public override void Init(){
		stageID = 0;
		campaignID = CAMPAIGN_ID._NONE;
		stageLevelID = STAGE_LEVEL._NORMAL;
		battleEndGoToCampaignList = false;
	}

	public void InitBattleSkill(){
		battle_skill_list.Clear();
	}
	/// <summary>
	/// Enemy levels are left as they were.
	/// </summary>
	public void InitBattleMember(){

		for( int i = 0; i < GameDefine.MaxBattleMember; ++i ){
			battle_memberID[i] = -1;
			battle_memberID_enemy[i] = -1;
			// Fuel is zeroed together with the slot, so GetBattleMemberNeedFuel stays in step with
			// the cleared lineup.
			battle_member_needFuel[i] = 0;
		}
	}
	/// <summary>
	/// Clears enemy IDs only; own slots, fuel and enemy levels are kept.
	/// </summary>
	public void InitBattleMember_OnlyEnemy(){
		for( int i = 0; i < GameDefine.MaxBattleMember; ++i ){
			battle_memberID_enemy[i] = -1;
		}
	}

	/// <summary>
	/// Adds the star of each owned tank in a filled slot and skips -1; with stars 3 and 4 in two
	/// slots the result is 7.
	/// </summary>
	public int GetBattleMemberNeedStar()
	{
		int needStar = 0;

		for( int i = 0; i < battle_memberID.Length; ++i ){
			if( battle_memberID[i] == -1 ){
				continue;
			}

			needStar += InstanceDataManager.GetHasTankInfo( battle_memberID[i] ).star;
		}

		return needStar;
	}

	/// <summary>
	/// Same walk as the star sum, but over the owned tanks' lv.
	/// </summary>
	public int GetBattleMemberNeedLevel()
	{
		int needLevel = 0;

		for( int i = 0; i < battle_memberID.Length; ++i ){

			if( battle_memberID[i] == -1 ){
				continue;
			}

			needLevel += InstanceDataManager.GetHasTankInfo( battle_memberID[i] ).lv;
		}

		return needLevel;
	}

	/// <summary>
	/// Sums the cached per-slot fuel rather than recomputing it, so the result reflects the values
	/// set when each slot was last assigned.
	/// </summary>
	public int GetBattleMemberNeedFuel()
	{
		int needFuel = 0;

		for( int i = 0; i < battle_member_needFuel.Length; ++i ){
			needFuel += battle_member_needFuel[i];
		}
		return needFuel;
	}
	/// <summary>
	/// Looks up the fuel row by the owned tank's star and picks the column by tank type; a type
	/// other than the three listed, or a tankID of -1, leaves 0 in the slot. For example, a hunter
	/// at star 3 costs GetNeedFuelInfo(3).hunter.
	/// </summary>
	void SetBattleMemberNeedFuel(int tankID, int pos)
	{
		int needFuelVal = 0;
		
		if( tankID != -1 ){
			TankDB.TankInfo tankInfo = StaticDataManager.GetTankInfo(tankID);
			HasTankList.HasTankInfo hasTankInfo = InstanceDataManager.GetHasTankInfo(tankID);
			NeedFuelDB.NeedFuelInfo needFuelInfo = StaticDataManager.GetNeedFuelInfo( hasTankInfo.star );
			if( tankInfo.type == TANK_TYPE._ATTACKER ){
				needFuelVal = needFuelInfo.attacker;
			}else if( tankInfo.type == TANK_TYPE._HUNTER ){
				needFuelVal = needFuelInfo.hunter;
			}else if( tankInfo.type == TANK_TYPE._DESTROYER ){
				needFuelVal = needFuelInfo.destroyer;
			}
		}

		battle_member_needFuel[pos] = needFuelVal;
	}

	/// <summary>
	/// Own slots are set here so the fuel cache is updated together with the slot; passing -1
	/// empties the slot and zeroes its fuel.
	/// </summary>
	public void SetBattleMemberID( int tankID, int pos ){

		battle_memberID[pos] = tankID;

		SetBattleMemberNeedFuel(tankID, pos);
	}
	/// <summary>
	/// A tankID of -1 is ignored and does not clear the slot, so removing enemies needs
	/// InitBattleMember_OnlyEnemy.
	/// </summary>
	public void SetBattleMember_Enemy( int tankID, int pos, int Lv ){
		if( tankID == -1 ){
			return;
		}

		battle_memberID_enemy[pos] = tankID;
		battle_memberLV_enemy[pos] = Lv;
	}


	public int[] GetBattleMember(){
		return battle_memberID;
	}
	public int[] GetBattleMember_EnemyID(){
		return battle_memberID_enemy;
	}
	public int[] GetBattleMember_EnemyLV(){
		return battle_memberLV_enemy;
	}

	public RewardDB_gold.Reward_goldInfo GetCurStageReward_goldInfo()
	{
		return curStageReward_gold;
	}

	public RewardDB_medal.Reward_medalInfo GetCurStageReward_medalInfo()
	{
		return curStageReward_medal;
	}

	public RewardDB_core.Reward_coreInfo GetCurStageReward_coreInfo()
	{
		return curStageReward_core;
	}

	public RewardDB_item.Reward_itemInfo GetCurStageReward_itemInfo()
	{
		return curStageReward_item;
	}

	public RewardDB_fuel.Reward_fuelInfo GetCurStageReward_fuelInfo()
	{
		return curStageReward_fuel;
	}

	public StageDB.StageInfo GetCurStageInfo(){
		return curStageInfo;
	}

	/// <summary>
	/// selectID must exist in the stage table, because each reward lookup reads curStageInfo
	/// directly; a reward id with no row leaves that reward field null.
	/// </summary>
	public void SetStageData( int selectID ){
		stageID = selectID;

		curStageInfo = StaticDataManager.GetStageInfo( stageID );
		curStageReward_gold = StaticDataManager.GetReward_GoldInfo( curStageInfo.reward_gold );
		curStageReward_medal= StaticDataManager.GetReward_MedalInfo( curStageInfo.reward_medal );
		curStageReward_core = StaticDataManager.GetReward_CoreInfo( curStageInfo.reward_core );
		curStageReward_item = StaticDataManager.GetReward_ItemInfo( curStageInfo.reward_item );
		curStageReward_fuel = StaticDataManager.GetReward_FuelInfo( curStageInfo.reward_fuel );
	}
	public int GetStageID(){
		return stageID;
	}
	public void SetCampaignID( CAMPAIGN_ID selectID ){
		campaignID = selectID;
	}
	public CAMPAIGN_ID GetCampaignID(){
		return campaignID;
	}

	public void SetStageLevelID( STAGE_LEVEL selectID ){
		stageLevelID = selectID;
	}

	public STAGE_LEVEL GetStageLevelID(){
		return stageLevelID;
	}

	public void SetCampaignListView( bool isVal ){
		battleEndGoToCampaignList = isVal;
	}
	public bool GetCampaignListView(){
		return battleEndGoToCampaignList;
	}


	public int CheckDeployTankCount(){
		int cnt = 0;

		for( int i = 0; i < battle_memberID.Length; ++i  ){
			if( battle_memberID[i] != -1 ){
				cnt++;
			}
		}
		
		return cnt;
	}

	/// <summary>
	/// Weights one star as ten levels: a total level of 25 with a total star of 4 gives 65.
	/// </summary>
	public int GetBattlePower(int totalLv, int totalStar)
	{
		return totalLv + totalStar*10;
	}

	/// <summary>
	/// Each campaign maps to its localization key, and that key must exist in the text table
	/// because .txt is read straight from the lookup result; _NONE and any unlisted value fall to
	/// the fixed default text.
	/// </summary>
	public string GetCampaignName()
	{
		
		string campaignName = string.Empty;
		switch(GetCampaignID()){
			case CAMPAIGN_ID._ARRAS : campaignName = StaticDataManager.GetTxtLocalizeInfo("ARRAS").txt; break;
			case CAMPAIGN_ID._RASPUTITSA : campaignName = StaticDataManager.GetTxtLocalizeInfo("RASPUTITSA").txt; break;
			case CAMPAIGN_ID._LENINGRAD : campaignName = StaticDataManager.GetTxtLocalizeInfo("LENINGRAD").txt; break;
			case CAMPAIGN_ID._STALINGRAD : campaignName = StaticDataManager.GetTxtLocalizeInfo("STALINGRAD").txt; break;
			case CAMPAIGN_ID._ELAGHEILA : campaignName = StaticDataManager.GetTxtLocalizeInfo("ELAGHEILA").txt; break;
			case CAMPAIGN_ID._ELALAMEIN : campaignName = StaticDataManager.GetTxtLocalizeInfo("ELALAMEIN").txt; break;
			case CAMPAIGN_ID._KHARKOV : campaignName = StaticDataManager.GetTxtLocalizeInfo("KHARKOV").txt; break;
			case CAMPAIGN_ID._KURSK : campaignName = StaticDataManager.GetTxtLocalizeInfo("KURSK").txt; break;
			case CAMPAIGN_ID._HURTGEN : campaignName = StaticDataManager.GetTxtLocalizeInfo("HURTGEN").txt; break;
			case CAMPAIGN_ID._ARDENNES : campaignName = StaticDataManager.GetTxtLocalizeInfo("ARDENNES").txt; break;
			default: campaignName = "Unknown Aear"; break;
		}

		return campaignName;
	}

}
