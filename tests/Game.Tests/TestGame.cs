using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's tables loaded once in the test process, with PlayerPrefs in a file of its own.
/// </summary>
static class TestGame {

	static TestGame() {
		Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"));
		PlayerPrefs.SetInt("language", (int)GAME_LANGUAGE_TYPE.Eng);
		Immortal<DataManager>.instance.LoadStaticData();
	}

	public static void Load() {
	}
}
