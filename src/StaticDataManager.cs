/*
 * Loads every static game table once and serves lookups by id. LoadAll fills the static tables,
 * localization text first, and after that all readers go through static getters that return null
 * for a missing key. The tables are static and shared, while the loaded flag belongs to the
 * instance on which LoadAll was called. Lookups hand out the stored objects and whole
 * dictionaries, so anything a caller changes is seen by every later reader. The item and
 * localization tables can be cleared and reloaded on their own through their Del and Load pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StaticDataManager{

	/// <summary>
	/// LoadAll sets this even when some tables threw while loading, so it marks that loading ran,
	/// not that every table is filled.
	/// </summary>
	public bool isLoaded;

	private static TankDB 					tankDatabase 			= new TankDB();
	private static StageDB 					stageDatabase 			= new StageDB();
	private static BgDB						bgDatabase				= new BgDB();

	private static NeedFuelDB				needFuelDatabase		= new NeedFuelDB();
	private static NeedExpDB				needExpDatabase			= new NeedExpDB();

	private static RewardDB_gold			reward_goldDatabase		= new RewardDB_gold();
	private static RewardDB_medal			reward_medalDatabase	= new RewardDB_medal();
	private static RewardDB_core			reward_coreDatabase		= new RewardDB_core();
	private static RewardDB_item			reward_itemDatabase		= new RewardDB_item();
	private static RewardDB_fuel			reward_fuelDatabase		= new RewardDB_fuel();

	private static ItemDB					itemDatabase			= new ItemDB();

	private static SkillDB					skillDatabase			= new SkillDB();

	private static ShopDB					shopDatabase			= new ShopDB();

	private static RollBookDB				rollBookDatabase		= new RollBookDB();

	private static TxtLocalizeDB			txtLocalizeDatabase		= new TxtLocalizeDB();


	#region 공통
	public bool IsDataLoaded()
	{
		if( isLoaded ){
			return true;
		}
		return false;
	}

	/// <summary>
	/// A second call returns at once, so this cannot refresh tables; cleared item or text data must
	/// be reloaded with ItemInfoData or LoadLocalizeData.
	/// </summary>
	public bool LoadAll(){
		if( isLoaded ){
			return true;
		}

		LoadLocalizeData();	// 최초 한번만.

		// tankDB
		try{
			// Each table loads inside its own try block, so an exception in one is swallowed and
			// the others still load.
			tankDatabase.LoadStaticData();
		}catch( Exception e ){}
		// stageDB
		try{
			// All stage files share one try block, so an exception in one file means the files
			// listed after it are not loaded.
			stageDatabase.LoadStaticData("StageDB_Arras");
			stageDatabase.LoadStaticData("StageDB_Rasputitsa");
			stageDatabase.LoadStaticData("StageDB_Leningrad");
			stageDatabase.LoadStaticData("StageDB_Stalingrad");
			stageDatabase.LoadStaticData("StageDB_ElAgheila");
			stageDatabase.LoadStaticData("StageDB_ElAlamein");
			stageDatabase.LoadStaticData("StageDB_Kursk");
			stageDatabase.LoadStaticData("StageDB_Kharkov");

			stageDatabase.LoadStaticData("StageDB_Hurtgen");
			stageDatabase.LoadStaticData("StageDB_Ardennes");
		}catch( Exception e ){}
		// bgDB
		try{
			bgDatabase.LoadStaticData();
		}catch( Exception e ){}

		// needfuelDB
		try{
			needFuelDatabase.LoadStaticData();
		}catch( Exception e ){}
		// needExpDB
		try{
			needExpDatabase.LoadStaticData();
		}catch( Exception e ){}

		// reward_goldDB
		try{
			reward_goldDatabase.LoadStaticData();
		}catch( Exception e ){}
		// reward_medalDB
		try{
			reward_medalDatabase.LoadStaticData();
		}catch( Exception e ){}
		// reward_coreDB
		try{
			reward_coreDatabase.LoadStaticData();
		}catch( Exception e ){}
		// reward_itemDB
		try{
			reward_itemDatabase.LoadStaticData();
		}catch( Exception e ){}
		// reward_fuelDB
		try{
			reward_fuelDatabase.LoadStaticData();
		}catch( Exception e ){}


		// itemDB
		ItemInfoData();
		// skillDB
		try{
			skillDatabase.LoadStaticData();
		}catch( Exception e ){}

		// shopDB
		try{
			shopDatabase.LoadStaticData();
		}catch( Exception e ){}

		// RollBookDB
		try{
			rollBookDatabase.LoadStaticData();
		}catch( Exception e ){}


		isLoaded = true;
		return isLoaded;
	}
	#endregion



	#region tankDB
	public static Dictionary<int, TankDB.TankInfo> GetTankInfoDict()
	{
		return tankDatabase.TankInfoDic;
	}

	/// <summary>
	/// For a player tank, id_ is the owned-tank id and is mapped to its modelID; for an enemy, id_
	/// is the model id itself. Returns the shared table entry, or null when the model is unknown.
	/// </summary>
	public static TankDB.TankInfo GetTankInfo( int id_, bool isEnemy = false )
	{
		int tankId = 0;

		if( isEnemy ){
			tankId = id_;
		}else{
			tankId = InstanceDataManager.GetHasTankInfo(id_).modelID;
		}

		if( !tankDatabase.TankInfoDic.ContainsKey( tankId )){
			return null;
		}
		return tankDatabase.TankInfoDic[ tankId ];
	}

	/// <summary>
	/// Fills a caller-supplied object instead of returning the table entry, so the copy can carry
	/// per-instance stats. Own tanks take star as startGrade and atk, def and hp from the owned
	/// record, and they write tankLV; enemies keep the base stats and leave tankLV untouched. An
	/// unknown model returns without touching clone or tankLV.
	/// </summary>
	public static void GetTankInfo( int id_, ref TankDB.TankInfo clone, bool isEnemy, ref int tankLV )
	{
		int tankId = 0;

		if( isEnemy ){
			tankId = id_;
		}else{
			tankId = InstanceDataManager.GetHasTankInfo(id_).modelID;
		}


		if( !tankDatabase.TankInfoDic.ContainsKey( tankId )){
			return;
		}

		TankDB.TankInfo baseInfo = tankDatabase.TankInfoDic[ tankId ];

		clone.id 			= baseInfo.id;
		clone.name 			= baseInfo.name;
		clone.prefabName 	= baseInfo.prefabName;
		clone.type 			= baseInfo.type;
		clone.startGrade 	= baseInfo.startGrade;
		clone.maxGrade	 	= baseInfo.maxGrade;
		clone.powerFactor 	= baseInfo.powerFactor;

		if( isEnemy ){
			clone.atk = baseInfo.atk;
			clone.def = baseInfo.def;
			clone.hp = baseInfo.hp;
		}else{
			HasTankList.HasTankInfo hasTankInfo = InstanceDataManager.GetHasTankInfo(id_);
			clone.startGrade 	= hasTankInfo.star;
			clone.atk = hasTankInfo.atk;
			clone.def = hasTankInfo.def;
			clone.hp = hasTankInfo.hp;

			tankLV = hasTankInfo.lv;
		}
	}
	#endregion


	#region StageDB
	/// <summary>
	/// Every lookup below follows the same pattern: ContainsKey runs first, so a missing id gives
	/// null rather than an exception.
	/// </summary>
	public static StageDB.StageInfo GetStageInfo( int id_ )
	{
		if( !stageDatabase.StageInfoDic.ContainsKey( id_ )){
			return null;
		}
		return stageDatabase.StageInfoDic[ id_ ];
	}
	#endregion

	#region BgDB
	public static BgDB.BgInfo GetBgInfo( int id_ )
	{
		if( !bgDatabase.BgInfoDic.ContainsKey( id_ )){
			return null;
		}
		return bgDatabase.BgInfoDic[ id_ ];
	}
	#endregion

	#region NeedFuelDB
	public static NeedFuelDB.NeedFuelInfo GetNeedFuelInfo( int id_ )
	{
		if( !needFuelDatabase.NeedFuelInfoDic.ContainsKey( id_ )){
			return null;
		}
		return needFuelDatabase.NeedFuelInfoDic[ id_ ];
	}
	#endregion

	#region NeedExpDB
	public static NeedExpDB.NeedExpInfo GetNeedExpInfo( int id_ )
	{
		if( !needExpDatabase.NeedExpInfoDic.ContainsKey( id_ )){
			return null;
		}
		return needExpDatabase.NeedExpInfoDic[ id_ ];
	}
	#endregion


	#region RewardDB_gold
	public static RewardDB_gold.Reward_goldInfo GetReward_GoldInfo( int id_ )
	{
		if( !reward_goldDatabase.Reward_GoldInfoDic.ContainsKey( id_ )){
			return null;
		}
		return reward_goldDatabase.Reward_GoldInfoDic[ id_ ];
	}
	#endregion

	#region RewardDB_medal
	public static RewardDB_medal.Reward_medalInfo GetReward_MedalInfo( int id_ )
	{
		if( !reward_medalDatabase.Reward_MedalInfoDic.ContainsKey( id_ )){
			return null;
		}
		return reward_medalDatabase.Reward_MedalInfoDic[ id_ ];
	}
	#endregion

	#region RewardDB_core
	public static RewardDB_core.Reward_coreInfo GetReward_CoreInfo( int id_ )
	{
		if( !reward_coreDatabase.Reward_CoreInfoDic.ContainsKey( id_ )){
			return null;
		}
		return reward_coreDatabase.Reward_CoreInfoDic[ id_ ];
	}
	#endregion

	#region RewardDB_item
	public static RewardDB_item.Reward_itemInfo GetReward_ItemInfo( int id_ )
	{
		if( !reward_itemDatabase.Reward_ItemInfoDic.ContainsKey( id_ )){
			return null;
		}
		return reward_itemDatabase.Reward_ItemInfoDic[ id_ ];
	}
	#endregion

	#region RewardDB_fuel
	public static RewardDB_fuel.Reward_fuelInfo GetReward_FuelInfo( int id_ )
	{
		if( !reward_fuelDatabase.Reward_FuelInfoDic.ContainsKey( id_ )){
			return null;
		}
		return reward_fuelDatabase.Reward_FuelInfoDic[ id_ ];
	}
	#endregion


	#region ItemDB
	public static ItemDB.ItemInfo GetItemInfo( int id_ )
	{
		if( !itemDatabase.ItemInfoDic.ContainsKey( id_ )){
			return null;
		}
		return itemDatabase.ItemInfoDic[ id_ ];
	}
	/// <summary>
	/// Empties the item table; ItemInfoData loads it again without going through LoadAll.
	/// </summary>
	public static void DelItemInfoDic()
	{
		itemDatabase.ItemInfoDic.Clear();
	}
	public static void ItemInfoData()
	{
		try{
			itemDatabase.LoadStaticData();
		}catch( Exception e ){}
	}
	#endregion


	#region SkillDB
	/// <summary>
	/// Returns the live passive table keyed by SkillID; actives are kept in a separate table.
	/// </summary>
	public static Dictionary<SkillID, SkillDB.SkillInfo> GetSkillDic_passive()
	{
		return skillDatabase.SkillInfoDic_passive;
	}
	public static Dictionary<SkillID, SkillDB.SkillInfo> GetSkillDic_active()
	{
		return skillDatabase.SkillInfoDic_active;
	}
	public static SkillDB.SkillInfo GetSkillInfo_passive( SkillID id_ )
	{
		if( !skillDatabase.SkillInfoDic_passive.ContainsKey( id_ )){
			return null;
		}
		return skillDatabase.SkillInfoDic_passive[ id_ ];
	}
	public static SkillDB.SkillInfo GetSkillInfo_active( SkillID id_ )
	{
		if( !skillDatabase.SkillInfoDic_active.ContainsKey( id_ )){
			return null;
		}
		return skillDatabase.SkillInfoDic_active[ id_ ];
	}
	#endregion


	#region ShopDB
	/// <summary>
	/// Shop lotteries, build-ups and limit breaks are keyed by string, while goods and cargo
	/// extensions are keyed by int.
	/// </summary>
	public static ShopDB.LotterysInfo GetLotterysInfo( string id_ )
	{
		if( !shopDatabase.LotterysInfoDic.ContainsKey( id_ )){
			return null;
		}
		return shopDatabase.LotterysInfoDic[ id_ ];
	}

	public static ShopDB.BuildUpInfo GetBuildUpInfo( string id_ )
	{
		if( !shopDatabase.BuildUpInfoDic.ContainsKey( id_ )){
			return null;
		}
		return shopDatabase.BuildUpInfoDic[ id_ ];
	}

	public static ShopDB.LimitBreakInfo GetLimitBreakInfo( string id_ )
	{
		if( !shopDatabase.LimitBreakInfoDic.ContainsKey( id_ )){
			return null;
		}
		return shopDatabase.LimitBreakInfoDic[ id_ ];
	}

	public static ShopDB.GoodsInfo GetGoodsInfo( int id_ )
	{
		if( !shopDatabase.GoodsInfoDic.ContainsKey( id_ )){
			return null;
		}
		return shopDatabase.GoodsInfoDic[ id_ ];
	}
	/// <summary>
	/// Hands out the goods table itself, so entries a caller adds or removes change the shared
	/// data.
	/// </summary>
	public static Dictionary<int, ShopDB.GoodsInfo> GetGoodsInfoDict()
	{
		return shopDatabase.GoodsInfoDic;
	}


	public static ShopDB.CargoExtendInfo GetCargoExtendInfo( int id_ )
	{
		if( !shopDatabase.CargoExtendInfoDic.ContainsKey( id_ )){
			return null;
		}
		return shopDatabase.CargoExtendInfoDic[ id_ ];
	}
	public static Dictionary<int, ShopDB.CargoExtendInfo> GetCargoExtendInfoDict()
	{
		return shopDatabase.CargoExtendInfoDic;
	}
	#endregion


	#region RollBookDB
	public static RollBookDB.RollBookInfo GetRollBookInfo( int id_ )
	{
		if( !rollBookDatabase.RollBookInfoDic.ContainsKey( id_ )){
			return null;
		}
		return rollBookDatabase.RollBookInfoDic[ id_ ];
	}
	#endregion
	#region TxtLocalizeDB
	public static TxtLocalizeDB.TxtLocalizeInfo GetTxtLocalizeInfo( string id_ )
	{
		if( !txtLocalizeDatabase.TxtLocalizeInfoDic.ContainsKey( id_ )){
			return null;
		}
		return txtLocalizeDatabase.TxtLocalizeInfoDic[ id_ ];
	}
	/// <summary>
	/// Pairs with LoadLocalizeData to refresh text after clearing; until the reload,
	/// GetTxtLocalizeInfo returns null for every key.
	/// </summary>
	public static void DelLocalizeData()
	{
		txtLocalizeDatabase.TxtLocalizeInfoDic.Clear();
	}
	/// <summary>
	/// A failure here is swallowed, so LoadAll continues with the other tables.
	/// </summary>
	public static void LoadLocalizeData()
	{
		try{
			txtLocalizeDatabase.LoadStaticData();
		}catch( Exception e ){}
	}
	#endregion
}
