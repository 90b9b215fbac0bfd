/// <summary>
/// Shared constants: Resources folders, slot counts and limits.
/// </summary>
public static class GameDefine {

	public enum ItemKeepingType
	{
		KEEPING = 1,	// ItemDB keepingType of items held in the bag (vouchers, chips)
	}

	public const string UIPrefabPath		= "prefab/UI/";
	public const string TankPrefabPath		= "prefab/Tank/";
	public const string TankEffPath			= "prefab/TankEff/";
	public const string BattleEffPath		= "prefab/BattleEff/";
	public const string BattleBgPrefabPath	= "prefab/BattleBg/";
	public const string TutorialPrefabPath	= "prefab/Tutorial/";

	public const int MaxBattleMember		= 9;
	public const int MaxCargoExtendLevel	= 10;	// shopinfo CargoExtend holds rows 0..9
	public const CAMPAIGN_ID MaxOpenCampaign	= CAMPAIGN_ID._ELALAMEIN;	// campaigns below it can be played

	// Seconds per fuel point; the login reply sets it.
	public static int FuelChargeTimeNeedSec_Max;
}
