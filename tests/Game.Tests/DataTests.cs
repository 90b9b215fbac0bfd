/*
 * Checks that the static game tables load through StaticDataManager and answer lookups by id or
 * key, and that the saved language setting decides which text table is loaded. The constructor
 * calls TestGame.Load before each test, so every lookup has tables to read. The language test
 * rebuilds the text table twice from PlayerPrefs and restores English in its finally block,
 * because later tests build their expected strings from English texts.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class DataTests {

	public DataTests() {
		TestGame.Load();
	}

	[Fact]
	public void EveryTableLoadsThroughDataManagerAndAnswersItsLookups() {
		Assert.Equal(TANK_TYPE._DESTROYER, StaticDataManager.GetTankInfo(13, true).type);
		Assert.Equal(1001, StaticDataManager.GetStageInfo(1001).id);
		Assert.NotNull(StaticDataManager.GetBgInfo(StaticDataManager.GetStageInfo(1050).bgID));
		Assert.True(StaticDataManager.GetNeedFuelInfo(1).destroyer > 0);
		Assert.True(StaticDataManager.GetNeedExpInfo(2).baseExp > StaticDataManager.GetNeedExpInfo(1).baseExp);
		Assert.NotNull(StaticDataManager.GetReward_GoldInfo(StaticDataManager.GetStageInfo(1001).reward_gold));
		Assert.Equal((int)GameDefine.ItemKeepingType.KEEPING, StaticDataManager.GetItemInfo(19).keepingType);
		Assert.NotEmpty(StaticDataManager.GetSkillDic_passive());
		Assert.NotEmpty(StaticDataManager.GetSkillDic_active());
		Assert.True(StaticDataManager.GetLotterysInfo("gold_10").price > StaticDataManager.GetLotterysInfo("gold_1").price);
		Assert.NotNull(StaticDataManager.GetBuildUpInfo("buildUp1"));
		Assert.NotNull(StaticDataManager.GetLimitBreakInfo("limitBreak1"));
		Assert.NotNull(StaticDataManager.GetCargoExtendInfo(GameDefine.MaxCargoExtendLevel - 1));
		Assert.NotNull(StaticDataManager.GetRollBookInfo(28));
		// ItemDB names come through the text table
		Assert.False(string.IsNullOrEmpty(StaticDataManager.GetItemInfo(1).name));
		// The raw key string is rejected as a name, so an item whose name came back unchanged from
		// the lookup fails here.
		Assert.NotEqual("ITEM_1", StaticDataManager.GetItemInfo(1).name);
	}

	[Fact]
	public void TheSavedLanguagePicksTheTextTable() {
		try {
			PlayerPrefs.SetInt("language", (int)GAME_LANGUAGE_TYPE.Kor);
			// The old table is dropped before loading, so LoadLocalizeData reads the language just
			// written to PlayerPrefs instead of keeping the earlier table.
			StaticDataManager.DelLocalizeData();
			StaticDataManager.LoadLocalizeData();
			string kor = StaticDataManager.GetTxtLocalizeInfo("GOLD").txt;
			PlayerPrefs.SetInt("language", (int)GAME_LANGUAGE_TYPE.Eng);
			StaticDataManager.DelLocalizeData();
			StaticDataManager.LoadLocalizeData();
			string eng = StaticDataManager.GetTxtLocalizeInfo("GOLD").txt;
			// Korean is checked by at least one Hangul syllable; English by printable ASCII only,
			// from start to end.
			Assert.Matches("[가-힣]", kor);
			Assert.Matches("^[ -~]+$", eng);
		}
		finally {
			// Runs even if an assertion fails, so the shared static text table is English again
			// for the other tests.
			PlayerPrefs.SetInt("language", (int)GAME_LANGUAGE_TYPE.Eng);
			StaticDataManager.DelLocalizeData();
			StaticDataManager.LoadLocalizeData();
		}
	}
}
