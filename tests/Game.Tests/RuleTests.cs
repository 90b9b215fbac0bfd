/*
 * Checks the deck and bag rules of the game's own classes directly, with no scene running. Each
 * test starts from the shared `EntryManager` singleton, re-initialised by the constructor. The
 * tests then check the codes and totals the singleton returns for skills, member tanks, fuel,
 * level and power, plus item saving and the level-by-exp lookup.
 */
using SimpleJSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, through the game's own classes.
/// </summary>
public class RuleTests {

	EntryManager entry = Singleton<EntryManager>.instance;

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test and empties the
	/// singleton's skill and member lists that earlier tests filled.
	/// </summary>
	public RuleTests() {
		// The call body is empty; calling it only forces the static constructor to load the tables
		// once per process.
		TestGame.Load();
		entry.InitBattleSkill();
		entry.InitBattleMember();
	}

	static SkillDB.SkillInfo Passive(int id) {
		return StaticDataManager.GetSkillInfo_passive((SkillID)id);
	}

	static SkillDB.SkillInfo Active(int id) {
		return StaticDataManager.GetSkillInfo_active((SkillID)id);
	}

	/// <summary>
	/// The returned code is expected to be 0 for added, 1 for removed, 2 for refused as a third of
	/// one effect, and 3 for refused with three already in the deck.
	/// </summary>
	[Fact]
	public void SkillDeckAddsRemovesAndRefuses() {
		Assert.Equal(0, entry.SetBattleSkill_List(Passive(1)));	// attack +5
		Assert.Equal(0, entry.SetBattleSkill_List(Passive(2)));	// attack +12: two of one effect
		Assert.Equal(2, entry.SetBattleSkill_List(Clone(Passive(1), 7)));	// a third attack passive
		Assert.Equal(1, entry.SetBattleSkill_List(Passive(2)));	// picked again: removed
		Assert.Equal(0, entry.SetBattleSkill_List(Active(11)));
		Assert.Equal(0, entry.SetBattleSkill_List(Passive(3)));
		Assert.Equal(3, entry.SetBattleSkill_List(Passive(5)));	// three in the deck
		Assert.Equal(3, entry.GetBattleSkillInfoList().Count);
		// The sum leaves out Passive(2), which was removed, and the refused clone and Passive(5).
		Assert.Equal(Passive(1).price + Active(11).price + Passive(3).price, entry.GetBattleSkillNeedGold());
	}

	[Fact]
	public void AnActiveSkillReplacesTheActiveOfItsEffect() {
		// The clone shares passive/active type and effect with Active(11) but has id 99, so adding
		// it must replace Active(11) rather than join it.
		SkillDB.SkillInfo otherAir = Clone(Active(11), 99);
		entry.SetBattleSkill_List(Active(11));
		Assert.Equal(0, entry.SetBattleSkill_List(otherAir));
		Assert.Single(entry.GetBattleSkillInfoList());
		Assert.Equal((SkillID)99, entry.GetBattleSkillInfoList()[0].id);
	}

	/// <summary>
	/// Copies only these five fields; all other fields keep their defaults.
	/// </summary>
	static SkillDB.SkillInfo Clone(SkillDB.SkillInfo s, int id) {
		SkillDB.SkillInfo c = new SkillDB.SkillInfo();
		c.id = (SkillID)id;
		c.p_a_type = s.p_a_type;
		c.eff_type = s.eff_type;
		c.eff_val = s.eff_val;
		c.price = s.price;
		return c;
	}

	[Fact]
	public void FuelNeededFollowsTankTypeAndStarAndPowerWeighsStars() {
		// Cleared first so the owned-tank dictionary holds only the three tanks parsed below.
		InstanceDataManager.hasTankList.HasTankInfoDic.Clear();
		InstanceDataManager.hasTankList.SetHasTankData(JSON.Parse(
			"[{\"id\":1,\"birthID\":501,\"star\":1,\"lv\":10},{\"id\":13,\"birthID\":502,\"star\":3,\"lv\":20},{\"id\":7,\"birthID\":503,\"star\":2,\"lv\":5}]"));
		entry.SetBattleMemberID(501, 0);
		entry.SetBattleMemberID(502, 4);
		entry.SetBattleMemberID(503, 8);
		// Each tank's fuel is read by its star from the column of its type: star 1 attacker, star
		// 3 destroyer, star 2 hunter.
		int fuel = StaticDataManager.GetNeedFuelInfo(1).attacker + StaticDataManager.GetNeedFuelInfo(3).destroyer + StaticDataManager.GetNeedFuelInfo(2).hunter;
		Assert.Equal(fuel, entry.GetBattleMemberNeedFuel());
		Assert.Equal(35, entry.GetBattleMemberNeedLevel());
		// Levels 10+20+5 give 35, stars 1+3+2 give 6, so power is 35 + 60 = 95.
		Assert.Equal(35 + 6 * 10, entry.GetBattlePower(entry.GetBattleMemberNeedLevel(), entry.GetBattleMemberNeedStar()));
		// -1 empties slot 4, so only that destroyer's fuel drops out.
		entry.SetBattleMemberID(-1, 4);
		Assert.Equal(fuel - StaticDataManager.GetNeedFuelInfo(3).destroyer, entry.GetBattleMemberNeedFuel());
	}

	[Fact]
	public void ItemListSaveKeepsOnlyKeptItemsAndSumsThem() {
		InstanceDataManager.hasItemList.HasItemInfoDic.Clear();
		InstanceDataManager.ItemListSave(19, 3);
		InstanceDataManager.ItemListSave(19, 2);
		InstanceDataManager.ItemListSave(15, 1000);	// gold is not kept in the bag
		// The two saves of item 19 add up: 3 + 2 = 5.
		Assert.Equal(5, InstanceDataManager.GetHasItemInfo(19).quantity);
		Assert.Null(InstanceDataManager.GetHasItemInfo(15));
	}

	[Fact]
	public void LevelByExpStartsEachLevelAtItsThreshold() {
		LevelDB levels = new LevelDB();
		Assert.Equal(1, levels.GetLevelByExp(0));
		// 196647 starts level 100 exactly, so one less is still 99.
		Assert.Equal(100, levels.GetLevelByExp(196647));
		Assert.Equal(99, levels.GetLevelByExp(196646));
		Assert.Equal(101, levels.GetLevelByExp(202300));
		Assert.Equal(50, levels.GetLevelByExp(StaticDataManager.GetNeedExpInfo(50).baseExp));
	}
}
