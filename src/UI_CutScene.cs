using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_CutScene : MonoBehaviour {

	#region singleton
	/// <summary>
	/// Lazy singleton: the first access looks for an existing component in the scene, and only if
	/// none exists does it create a new GameObject carrying one. Later accesses return the cached
	/// reference.
	/// </summary>
	private static UI_CutScene Instance = null;
	public static UI_CutScene instance
	{
		get
		{
			if(null == Instance)
			{
				Instance = FindObjectOfType(typeof(UI_CutScene)) as UI_CutScene;
				if (null == Instance)
				{
					Instance = new GameObject("UI_CutScene").AddComponent<UI_CutScene>();
				}
				
			}
			
			return Instance;
		}
	}
	#endregion

	/// <summary>
	/// Index into scenarioMsg of the line on screen. Scenario_next advances it, and the per-stage
	/// helpers and Scenario_Img_1002 read it.
	/// </summary>
	int msgStep;
	/// <summary>
	/// Numeric suffix of the next "BomeEff" object ExplosionEffPlay fires. It is reset only in
	/// SetScenarioMsgList.
	/// </summary>
	int explosionEffStep;
	/// <summary>
	/// Written by SetNextSceneName and read by GoNextScene. It stays null until one of the
	/// SetNextSceneName calls has run.
	/// </summary>
	string nextSceneName;
	/// <summary>
	/// Holds "HomeBack" only for stages 5030, 5045 and 5050, the only stages that schedule
	/// FadeInCargo and therefore FadeInCargoEnd, which uses it.
	/// </summary>
	GameObject optObject;
	List<string> scenarioMsg = new List<string>();

	/// <summary>
	/// The 1 s fade-out runs for every stage. The three cargo stages also hide HomeBack at once and
	/// bring it back behind a fade after 4.2 s, 6 s or 5 s.
	/// </summary>
	void Awake () {
		FadePanelCtrl.instance.InitFadeOut (this, 1f);
		if (Singleton<EntryManager>.instance.GetStageID () == 5030) {
			optObject = GameObject.Find ("HomeBack");
			optObject.SetActive (false);
			Invoke ("FadeInCargo", 4.2f);
		}
		else if (Singleton<EntryManager>.instance.GetStageID () == 5045) {
			optObject = GameObject.Find ("HomeBack");
			optObject.SetActive (false);
			Invoke ("FadeInCargo", 6f);
		}
		else if (Singleton<EntryManager>.instance.GetStageID () == 5050) {
			optObject = GameObject.Find ("HomeBack");
			optObject.SetActive (false);
			Invoke ("FadeInCargo", 5f);
		}
	}

	void FadeInCargo(){
		// Fades in over 1 s. FadePanelCtrl calls FadeInCargoEnd by name when the fade finishes, so
		// the background swap happens while the screen is covered.
		FadePanelCtrl.instance.InitFadeIn (this, "FadeInCargoEnd", 1f);
	}

	void FadeInCargoEnd(){
		// Every fade-in callback in this class first passes its own name back through FadeInEnd
		// before doing its own work.
		FadePanelCtrl.instance.FadeInEnd (this, "FadeInCargoEnd");
		// Swaps the battle background for HomeBack while the screen is covered, then fades out
		// over 2 s to reveal the change.
		CutSceneCtl.instance.battleBG.SetActive (false);
		optObject.SetActive (true);
		FadePanelCtrl.instance.InitFadeOut (this, 2f);
	}

	/// <summary>
	/// Only the counters are reset here. Lines are appended to whatever scenarioMsg already holds,
	/// so calling this twice doubles the script.
	/// </summary>
	public void SetScenarioMsgList(){//초기화
		msgStep = 0;
		explosionEffStep = 0;	
		switch (Singleton<EntryManager>.instance.GetStageID ()) {
		case 1002:
			// Loop bounds are inclusive. For example, i<=16 loads 17 lines, "SCENARIO_2_0" through
			// "SCENARIO_2_16", so msgStep runs 0..16. Stages 1002 and 1003 use the short prefixes
			// 2 and 3 rather than the stage ID.
			for( int i=0; i<=16; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_2_"+i).txt );
			}
			break;
		case 1003:
			// A single line: the first Scenario_next press that advances gives msgStep 1 >= Count
			// 1, so the scene ends straight away through the default ending.
			scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_3_0").txt );
			break;
		case 1005:
			for( int i=0; i<=18; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_1005_"+i).txt );
			}
			break;
		case 1012:
			for( int i=0; i<=16; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_1012_"+i).txt );
			}
			break;
		case 1025:
			for( int i=0; i<=15; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_1025_"+i).txt );
			}
			break;
		case 1040:
			for( int i=0; i<=23; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_1040_"+i).txt );
			}
			break;
		case 2001:
			for( int i=0; i<=16; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_2001_"+i).txt );
			}
			break;
		case 2015:
			for( int i=0; i<=13; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_2015_"+i).txt );
			}
			break;
		case 2030:
			for( int i=0; i<=10; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_2030_"+i).txt );
			}
			break;
		case 2045:
			for( int i=0; i<=10; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_2045_"+i).txt );
			}
			break;
		case 2050:
			for( int i=0; i<=8; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_2050_"+i).txt );
			}
			break;
		case 3001:
			for( int i=0; i<=11; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_3001_"+i).txt );
			}
			break;
		case 3020:
			for( int i=0; i<=17; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_3020_"+i).txt );
			}
			break;
		case 3035:
			for( int i=0; i<=12; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_3035_"+i).txt );
			}
			break;
		case 3045:
			for( int i=0; i<=14; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_3045_"+i).txt );
			}
			break;
		case 3050:
			for( int i=0; i<=10; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_3050_"+i).txt );
			}
			break;
		case 4001:
			for( int i=0; i<=8; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_4001_"+i).txt );
			}
			break;
		case 4015:
			for( int i=0; i<=10; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_4015_"+i).txt );
			}
			break;
		case 4030:
			for( int i=0; i<=14; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_4030_"+i).txt );
			}
			break;
		case 4045:
			for( int i=0; i<=14; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_4045_"+i).txt );
			}
			break;
		case 4050:
			for( int i=0; i<=16; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_4050_"+i).txt );
			}
			break;
		case 5001:
			for( int i=0; i<=27; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_5001_"+i).txt );
			}
			break;
		case 5003:
			for( int i=0; i<=21; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_5003_"+i).txt );
			}
			break;
		case 5015:
			for( int i=0; i<=11; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_5015_"+i).txt );
			}
			break;
		case 5030:
			for( int i=0; i<=16; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_5030_"+i).txt );
			}
			break;
		case 5040:
			for( int i=0; i<=14; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_5040_"+i).txt );
			}
			break;
		case 5045:
			for( int i=0; i<=7; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_5045_"+i).txt );
			}
			break;
		case 5050:
			for( int i=0; i<=10; i++){
				scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_5050_"+i).txt );
			}
			break;
		default:
			// Unlisted stages get lines only when scenarioStep is 12, which yields 14 lines
			// "SCENARIO_12_0".."SCENARIO_12_13". Otherwise the list stays as it was, and
			// InitScenarioBox needs at least one line to index.
			if (InstanceDataManager.userAccountData.scenarioStep == 12) {
				for( int i=0; i<=13; i++){
					scenarioMsg.Add( StaticDataManager.GetTxtLocalizeInfo ("SCENARIO_12_"+i).txt );
				}
			}
			break;
		}
	}

	/// <summary>
	/// Stages 4001 and 5001 show one sprite for 3 s and then open the box. All other stages go
	/// through Ani_2 and Ani_3, so the box opens after 3 + 2.5 + 2.5 = 8 s.
	/// </summary>
	public void InitScenarioBox_Ani_1(){
		transform.Find("jane").GetComponent<UISprite>().spriteName = "IronJane2";
		if (Singleton<EntryManager>.instance.GetStageID () == 4001 || Singleton<EntryManager>.instance.GetStageID () == 5001) {
			Invoke ("InitScenarioBox_Ani_End", 3f);	
		} else {
			Invoke ("InitScenarioBox_Ani_2", 3f);	
		}
	}

	void InitScenarioBox_Ani_2(){
		transform.Find("jane").GetComponent<UISprite>().spriteName = "IronJane";
		transform.Find("jane").GetComponent<UISprite>().width = 256;
		Invoke ("InitScenarioBox_Ani_3", 2.5f);	
	}

	void InitScenarioBox_Ani_3(){
		transform.Find("jane").GetComponent<UISprite>().spriteName = "IronJane4";
		// Ani_3 also moves and resizes the sprite, because IronJane4 is drawn at 308x508 rather
		// than the width set in Ani_2.
		transform.Find("jane").localPosition = new Vector3 (402, -242,0);
		transform.Find("jane").GetComponent<UISprite>().width = 308;
		transform.Find("jane").GetComponent<UISprite>().height = 508;
		Invoke ("InitScenarioBox_Ani_End", 2.5f);	
	}

	void InitScenarioBox_Ani_End(){
		// Hides the sprite before the message box opens, so the two never overlap.
		transform.Find("jane").gameObject.SetActive(false);
		InitScenarioBox ();
	}

	public void InitScenarioBox(){
		ScenarioMsgBoxCtrl.instance.SetTransformParent (transform);
		ScenarioMsgBoxCtrl.instance.MsgBoxStartAni (0);
		ScenarioMsgBoxCtrl.instance.SetMsgBoxInfo (Scenario_next, scenarioMsg [msgStep], 0.5f);
		switch (Singleton<EntryManager>.instance.GetStageID ()) {
		case 1002:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (5);
			break;
		case 1003:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (0);
			break;
		case 1005:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 1012:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (0);
			break;
		case 1025:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 1040:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 2001:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 2015:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 2030:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 2045:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 2050:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 3001:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 3020:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 3035:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 3045:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 3050:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 4001:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 4015:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (4);
			break;
		case 4030:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (5);
			break;
		case 4045:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 4050:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 5001:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 5003:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 5015:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (5);
			break;
		case 5030:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 5040:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (5);
			break;
		case 5045:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 5050:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		}
		// Runs after the stage switch, so for scenarioStep 12 unit 2 replaces any per-stage
		// choice.
		if (InstanceDataManager.userAccountData.scenarioStep == 12) {
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
		}
	}

	public void Scenario_next(GameObject btnObj){
		// The click sound plays on every press, including a press spent by FullMsgRightNow.
		SoundManager.instance.PlayEffSound ("eff1");
		// When FullMsgRightNow reports true, the press ends here and msgStep does not move. Only a
		// press on which it reports false advances the script.
		if (ScenarioMsgBoxCtrl.instance.FullMsgRightNow()) {
			return;
		}
		msgStep++;
		if (msgStep >= scenarioMsg.Count) {
			// scenarioStep 12 takes precedence over the stage switch and ends with the plain fade
			// to SceneMoveFadeInEnd.
			if (InstanceDataManager.userAccountData.scenarioStep == 12) {
				FadePanelCtrl.instance.InitFadeIn (this, "SceneMoveFadeInEnd", CutSceneCtl.instance.GetSceneEndFadeTime ());
			} else {
				switch (Singleton<EntryManager>.instance.GetStageID ()) {
				case 1005:
					// Stage 1005 plays its tank run and camera animation. SceneEnd_1005 follows 6
					// s later and starts the fade 1 s after that, so the fade begins about 7 s
					// after the last press.
					CutSceneCtl.instance.RunTankObj_1005 ();
					Camera.main.animation.Play ("CutScene_03-1");
					Invoke ("SceneEnd_1005", 6f);
					break;
				case 5001:
				case 1012:
				case 1040:
				case 3001:
				case 3020:
				case 3045:
				case 4001:
				case 5030:
				case 5045:
				case 5050:
					// These stages fade at once. For 3020, 3045, 5030, 5045 and 5050,
					// SceneMoveFadeInEnd may then hand over to BattleFromCargo instead of naming a
					// scene.
					FadePanelCtrl.instance.InitFadeIn (this, "SceneMoveFadeInEnd", CutSceneCtl.instance.GetSceneEndFadeTime ());
					break;
				case 1025:
					SoundManager.instance.SetVolume (PlayerPrefs.GetFloat (InstanceDataManager.userAccountData.nick + "_soundVolume"));
					CutSceneCtl.instance.TankMoveToBattlePos_enemy (-15f, 14f);
					Camera.main.animation.Play ("CutScene_04-1");
					Invoke ("SceneEnd_FadeDealy", 5f);
					break;
				case 2001:
				case 2015:
				case 2030:
				case 2045:
				case 4050:
					SoundManager.instance.PlayEffSound ("eff17");
					CutSceneCtl.instance.PlayTankMove (9.0f, 7.5f);
					CutSceneCtl.instance.ObjTankMove ();
					CutSceneCtl.instance.LastCamAniPlay ();
					Invoke ("SceneEnd_FadeDealy", 5f);
					break;
				case 2050:
				case 3050:
				case 4030:
				case 4045:
					SoundManager.instance.PlayEffSound ("eff17");
					CutSceneCtl.instance.PlayTankMove (50.0f, 20.0f);
					CutSceneCtl.instance.LastCamAniPlay ();
					Invoke ("SceneEnd_FadeDealy", 5f);
					break;
				case 3035:
					SoundManager.instance.PlayEffSound ("eff17");
					CutSceneCtl.instance.ObjTankMove ();
					CutSceneCtl.instance.LastCamAniPlay ();
					Invoke ("SceneEnd_FadeDealy", 5f);
					break;
				case 4015:
					SoundManager.instance.PlayEffSound ("eff17");
					CutSceneCtl.instance.PlayTankMove (50.0f, 20.0f);
					CutSceneCtl.instance.LastCamAniPlay ();
					// Starts the explosion chain 0.8 s in. ExplosionEffPlay keeps rescheduling
					// itself until no BomeEff object with the next index is found.
					Invoke ("ExplosionEffPlay", 0.8f);
					Invoke ("SceneEnd_FadeDealy", 5f);
					break;
				case 5003:
					CutSceneCtl.instance.LastCamAniPlay ();
					CutSceneCtl.instance.ObjTankMove ();
					// Stage 5003 moves the tank a second time at 8 s and starts the end fade at 12
					// s, leaving 4 s for that move.
					Invoke ("PlayTankMove_delay", 8f);
					Invoke ("SceneEnd_FadeDealy", 12f);
					break;
				case 5015:
					SoundManager.instance.PlayEffSound ("eff17");
					CutSceneCtl.instance.LastCamAniPlay ();
					CutSceneCtl.instance.TankMoveToBattlePos_enemy (-15f, 10f);
					CutSceneCtl.instance.PlayTankMove (15.0f, 10.0f);
					Invoke ("SceneEnd_FadeDealy", 5f);
					break;
				case 5040:
					SoundManager.instance.PlayEffSound ("eff17");
					CutSceneCtl.instance.PlayTankMove (20.0f, 4f);
					CutSceneCtl.instance.LastCamAniPlay ();
					// Stage 5040 starts its end fade only 0.5 s after its tank move and camera
					// animation begin.
					Invoke ("SceneEnd_FadeDealy", 0.5f);
					break;
				default:
					// Also covers 1002, 1003 and any stage not listed above.
					CutSceneCtl.instance.PlayTankMove (9.0f, 7.5f);
					FadePanelCtrl.instance.InitFadeIn (this, "SceneMoveFadeInEnd", CutSceneCtl.instance.GetSceneEndFadeTime ());
					break;
				}
			}
			// Closes the box for every ending branch, after its sequence has been scheduled.
			ScenarioMsgBoxCtrl.instance.MsgBoxEndAni (0);
		} else {
			// Stages 1002, 1003, 1005, 4030, 5015 and 5045 have no per-line helper, so they keep
			// the unit set in InitScenarioBox for the whole script.
			switch (Singleton<EntryManager>.instance.GetStageID ()) {
			case 1012:
				SetMsgTankImg_1012 (msgStep);
				break;
			case 1025:
				SetMsgTankImg_1025 (msgStep);
				break;
			case 1040:
				SetMsgTankImg_1040 (msgStep);
				break;				
			case 2001:
				SetMsgTankImg_2001 (msgStep);
				break;
			case 2015:
				SetMsgTankImg_2015 (msgStep);
				break;
			case 2030:
				SetMsgTankImg_2030 (msgStep);
				break;
			case 2045:
				SetMsgTankImg_2045 (msgStep);
				break;
			case 2050:
				SetMsgTankImg_2050 (msgStep);
				break;
			case 3001:
				SetMsgTankImg_3001 (msgStep);
				break;
			case 3020:
				SetMsgTankImg_3020 (msgStep);
				break;
			case 3035:
				SetMsgTankImg_3035 (msgStep);
				break;
			case 3045:	
				SetMsgTankImg_3045 (msgStep);
				break;		
			case 3050:
				SetMsgTankImg_3050 (msgStep);
				break;
			case 4001:
				SetMsgTankImg_4001 (msgStep);
				break;
			case 4015:	
				SetMsgTankImg_4015 (msgStep);
				break;
			case 4045:
				SetMsgTankImg_4045 (msgStep);
				break;
			case 4050:
				SetMsgTankImg_4050 (msgStep);
				break;
			case 5001:
				SetMsgTankImg_5001 (msgStep);
				break;
			case 5003:
				SetMsgTankImg_5003 (msgStep);
				break;
			case 5030:
				SetMsgTankImg_5030 (msgStep);
				break;
			case 5040:
				SetMsgTankImg_5040 (msgStep);
				break;
			case 5050:
				SetMsgTankImg_5050 (msgStep);
				break;
			}
			// Runs after the stage helper, so at indexes 6, 8 and 12 the scenarioStep 12 choice
			// wins.
			if (InstanceDataManager.userAccountData.scenarioStep == 12) {
				SetMsgTankImg_scenario12 (msgStep);
			}
			if (Singleton<EntryManager>.instance.GetStageID () == 1025 && msgStep == 2) {
				float useSound = PlayerPrefs.GetFloat (InstanceDataManager.userAccountData.nick + "_soundVolume");
				if (useSound > 0) {
					useSound = 0.1f;
				}
				SoundManager.instance.SetVolume (useSound);
			}else if(Singleton<EntryManager>.instance.GetStageID () == 5040 && msgStep == 13){
				CutSceneCtl.instance.SetObjTank5040();
			}
			// The line is set after the helpers have changed the unit or box state for the new
			// index.
			ScenarioMsgBoxCtrl.instance.SetMsgBoxInfo (Scenario_next, scenarioMsg [msgStep], 0.2f);	
			// Runs after the new line is set, because Scenario_Img_1002 reads the already-advanced
			// msgStep.
			if (Singleton<EntryManager>.instance.GetStageID () == 1002) {
				Scenario_Img_1002 ();
			}
		} 
	}

	void PlayTankMove_delay(){
		SoundManager.instance.PlayEffSound ("eff17");
		// Runs 8 s after the 5003 ending starts and repeats the tank-move sound with its own move
		// call.
		CutSceneCtl.instance.PlayTankMove (30f, 10f);
	}

	void SetMsgTankImg_5050(int msgNum){
		switch (msgNum) {
		case 3:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 7:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (4);
			break;
		case 9:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		}
	}

	void SetMsgTankImg_5040(int msgNum){
		switch (msgNum) {
		case 13:
			ScenarioMsgBoxCtrl.instance.MsgBoxSetActive (false);
			break;
		case 14:
			ScenarioMsgBoxCtrl.instance.MsgBoxSetActive (true);
			break;
		}
	}

	void SetMsgTankImg_5030(int msgNum){
		switch (msgNum) {
		case 2:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 8:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 14:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (6);
			break;
		}
	}

	/// <summary>
	/// Index 20 lies within 5003's 22 lines (0..21), so the last two lines use unit 1.
	/// </summary>
	void SetMsgTankImg_5003(int msgNum){
		switch (msgNum) {
		case 2:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 4:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (4);
			break;
		case 6:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 10:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 20:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		}
	}
	
	void SetMsgTankImg_5001(int msgNum){
		switch (msgNum) {
		case 14:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 24:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		}
	}

	void SetMsgTankImg_4050(int msgNum){
		switch (msgNum) {
		case 3:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (6);
			break;
		case 7:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 9:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 13:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (6);
			break;
		}
	}

	void SetMsgTankImg_4045(int msgNum){
		switch (msgNum) {
		case 4:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 6:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (4);
			break;
		case 10:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 14:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		}
	}

	void SetMsgTankImg_4015(int msgNum){
		switch (msgNum) {
		case 4:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 8:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		}
	}

	void SetMsgTankImg_4001(int msgNum){
		switch (msgNum) {
		case 4:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 8:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (6);
			break;
		}
	}

	void SetMsgTankImg_3050(int msgNum){
		switch (msgNum) {
		case 3:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (4);
			break;
		case 9:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (6);
			break;
		}
	}

	void SetMsgTankImg_3045(int msgNum){
		switch (msgNum) {
		case 1:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 2:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (4);
			break;
		case 3:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 9:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (6);
			break;
		case 11:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 13:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		}
	}

	void SetMsgTankImg_3035(int msgNum){
		switch (msgNum) {
		case 3:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 5:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 7:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (6);
			break;
		case 9:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		}
	}

	void SetMsgTankImg_3020(int msgNum){
		switch (msgNum) {
		case 2:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 6:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (4);
			break;
		case 12:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (6);
			break;
		case 14:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		}
	}

	void SetMsgTankImg_3001(int msgNum){
		switch (msgNum) {
		case 2:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (6);
			break;
		case 6:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		}
	}

	void SetMsgTankImg_2050(int msgNum){
		switch (msgNum) {
		case 4:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		}
	}

	void SetMsgTankImg_2045(int msgNum){
		switch (msgNum) {
		case 8:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		}
	}

	void SetMsgTankImg_2030(int msgNum){
		switch (msgNum) {
		case 4:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 10:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		}
	}

	void SetMsgTankImg_2015(int msgNum){
		switch (msgNum) {
		case 1:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 7:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (4);
			break;
		case 9:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		}
	}

	void SetMsgTankImg_2001(int msgNum){
		switch (msgNum) {
		case 5:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 11:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 15:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		}
	}

	/// <summary>
	/// Used only when scenarioStep is 12, and it indexes the 14 lines loaded under the
	/// "SCENARIO_12_" keys.
	/// </summary>
	void SetMsgTankImg_scenario12(int msgNum){
		switch (msgNum) {
		case 6:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (4);
			break;
		case 8:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 12:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		}
	}

	/// <summary>
	/// Stage 1040 has 24 lines, so unit 1 from index 22 covers its last two lines.
	/// </summary>
	void SetMsgTankImg_1040(int msgNum){
		switch (msgNum) {
		case 2:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 14:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		case 22:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		}
	}

	void SetMsgTankImg_1025(int msgNum){
		switch (msgNum) {
		case 10:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		}
	}

	void SetMsgTankImg_1012(int msgNum){
		switch (msgNum) {
		case 1:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;		
		case 3:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (1);
			break;
		case 11:
			ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit (2);
			break;
		}
	}

	void ExplosionEffPlay(){
		// GameObject.Find returns only active objects. A missing or inactive "BomeEff" with the
		// current index therefore ends the chain without advancing explosionEffStep.
		string optStr = "BomeEff"+explosionEffStep;
		if (GameObject.Find (optStr) == null) {
			return; 
		}
		// Each step finds the object again by name rather than reusing the lookup from the check
		// above.
		GameObject.Find (optStr).GetComponent<ParticleSystem> ().Play ();	
		explosionEffStep++;
		SoundManager.instance.PlayEffSound ("eff8");
		if (Singleton<EntryManager>.instance.GetStageID () == 5050) {
			// Random.Range with int arguments excludes the maximum, so stage 5050 picks 3..6 and
			// waits 0.3 to 0.6 s between bursts. Other stages wait a fixed 0.8 s.
			Invoke ("ExplosionEffPlay", UnityEngine.Random.Range (3, 7) * 0.1f);
		} else {
			Invoke ("ExplosionEffPlay", 0.8f);
		}
	}

	void SceneEnd_1005(){
		// Second tank move for 1005, followed 1 s later by the shared end fade.
		CutSceneCtl.instance.PlayTankMove (9.0f, 7.5f);
		Invoke ("SceneEnd_FadeDealy", 1f);
	}
	
	void SceneEnd_FadeDealy(){
		// Shared end fade for the timed endings. Its callback SceneMoveFadeInEnd handles
		// progression and the next scene.
		FadePanelCtrl.instance.InitFadeIn (this, "SceneMoveFadeInEnd", CutSceneCtl.instance.GetSceneEndFadeTime ());
	}

	void Scenario_Img_1002(){
		if (msgStep == 8) {
			transform.Find ("InfoImg1").gameObject.SetActive (true);
		} else if (msgStep == 9) {
			transform.Find ("InfoImg1").gameObject.SetActive (false);
			transform.Find ("InfoImg2").gameObject.SetActive (true);
		} else if (msgStep == 10) {
			transform.Find ("InfoImg1").gameObject.SetActive (false);
			transform.Find ("InfoImg2").gameObject.SetActive (false);
			transform.Find ("InfoImg3").gameObject.SetActive (true);
		}else if (msgStep == 11) {
			transform.Find ("InfoImg1").gameObject.SetActive (false);
			transform.Find ("InfoImg2").gameObject.SetActive (false);
			transform.Find ("InfoImg3").gameObject.SetActive (false);
		}
	}

	void SceneFadeInStart_Cargo(){
		// Started by BattleFromCargo after its delay for every stage except 5001. It fades in over
		// 2 s and ends in SceneFadeInEnd_Cargo.
		FadePanelCtrl.instance.InitFadeIn (this, "SceneFadeInEnd_Cargo", 2f);
	}

	/// <summary>
	/// End of the cargo-to-battle fade. Stage 5050 goes to Deploy. Other stages go to Battle, and
	/// only 5001 switches scenes here. BattleFromCargo has already recorded the name for the rest.
	/// </summary>
	void SceneFadeInEnd_Cargo(){
		FadePanelCtrl.instance.FadeInEnd (this, "SceneFadeInEnd_Cargo");
		if (Singleton<EntryManager>.instance.GetStageID () == 5050) {
			SetNextSceneName ("Deploy");
		} else {
			SetNextSceneName ("Battle");
			if (Singleton<EntryManager>.instance.GetStageID () == 5001) {
				// For the other stages no switch happens here. The scene changes only when
				// something calls the public GoNextScene, for example OnButton_Reward_OK.
				GoNextScene ();
			}
		}
	}

	/// <summary>
	/// Advances the account's progression by one, and only when scenarioStep equals the value this
	/// stage expects, so replaying a cleared stage leaves it as it was. For example, stage 2015
	/// with scenarioStep 14 stores 15, while with scenarioStep 20 it keeps 20 and still reaches the
	/// final send and "Battle".
	/// </summary>
	void SceneMoveFadeInEnd(){
		FadePanelCtrl.instance.FadeInEnd (this, "SceneMoveFadeInEnd");
		if (InstanceDataManager.userAccountData.scenarioStep == 12) {
			// The scenarioStep 12 script moves the account to 13 and leads to Deploy, skipping the
			// stage switch.
			InstanceDataManager.userAccountData.scenarioStep = 13;
			CrossCtl.instance.SendScenarioSetpReq ();
			SetNextSceneName ("Deploy");
		} else {
			switch (Singleton<EntryManager>.instance.GetStageID ()) {
			case 1002:
				if (InstanceDataManager.userAccountData.scenarioStep == 2) {
					InstanceDataManager.userAccountData.scenarioStep = 3;
				}
				break;
			case 1003:
				if (InstanceDataManager.userAccountData.scenarioStep == 3) {
					InstanceDataManager.userAccountData.scenarioStep = 4;
				}
				break;
			case 1005:
				if (InstanceDataManager.userAccountData.scenarioStep == 6) {
					InstanceDataManager.userAccountData.scenarioStep = 7;
				}
				break;
			case 1012:
				if (InstanceDataManager.userAccountData.scenarioStep == 7) {
					InstanceDataManager.userAccountData.scenarioStep = 8;
				}
				break;
			case 1025:
				if (InstanceDataManager.userAccountData.scenarioStep == 8) {
					InstanceDataManager.userAccountData.scenarioStep = 9;
				}
				break;
			case 1040:
				if (InstanceDataManager.userAccountData.scenarioStep == 9) {
					InstanceDataManager.userAccountData.scenarioStep = 10;
				}
				break;
			case 2001:
				if (InstanceDataManager.userAccountData.scenarioStep == 13) {
					InstanceDataManager.userAccountData.scenarioStep = 14;
				}
				break;
			case 2015:
				if (InstanceDataManager.userAccountData.scenarioStep == 14) {
					InstanceDataManager.userAccountData.scenarioStep = 15;
				}
				break;
			case 2030:
				if (InstanceDataManager.userAccountData.scenarioStep == 15) {
					InstanceDataManager.userAccountData.scenarioStep = 16;
				}
				break;
			case 2045:
				if (InstanceDataManager.userAccountData.scenarioStep == 16) {
					InstanceDataManager.userAccountData.scenarioStep = 17;
				}
				break;
			case 2050:
				if (InstanceDataManager.userAccountData.scenarioStep == 17) {
					InstanceDataManager.userAccountData.scenarioStep = 18;
					CrossCtl.instance.SendScenarioSetpReq ();
					// 2050, 3050 and 4050 return after naming Deploy, so they skip the shared send
					// and "Battle" at the end.
					SetNextSceneName ("Deploy");
					return;
				}
				break;
			case 3001:
				if (InstanceDataManager.userAccountData.scenarioStep == 18) {
					InstanceDataManager.userAccountData.scenarioStep = 19;
				}
				break;
			// These stages leave through BattleFromCargo instead of naming a scene here;
			// BattleFromCargo names it.
			case 3020:
				if (InstanceDataManager.userAccountData.scenarioStep == 19) {
					InstanceDataManager.userAccountData.scenarioStep = 20;
					CrossCtl.instance.SendScenarioSetpReq ();
					BattleFromCargo ();
					return;
				}
				break;
			case 3035:
				if (InstanceDataManager.userAccountData.scenarioStep == 20) {
					InstanceDataManager.userAccountData.scenarioStep = 21;
				}
				break;
			case 3045:
				if (InstanceDataManager.userAccountData.scenarioStep == 21) {
					InstanceDataManager.userAccountData.scenarioStep = 22;
					CrossCtl.instance.SendScenarioSetpReq ();
					BattleFromCargo ();
					return;
				}
				break;
			case 3050:
				if (InstanceDataManager.userAccountData.scenarioStep == 22) {
					InstanceDataManager.userAccountData.scenarioStep = 23;
					CrossCtl.instance.SendScenarioSetpReq ();
					SetNextSceneName ("Deploy");
					return;
				}
				break;
			case 4001:
				if (InstanceDataManager.userAccountData.scenarioStep == 23) {
					InstanceDataManager.userAccountData.scenarioStep = 24;
				}
				break;
			case 4015:
				if (InstanceDataManager.userAccountData.scenarioStep == 24) {
					InstanceDataManager.userAccountData.scenarioStep = 25;
				}
				break;
			case 4030:
				if (InstanceDataManager.userAccountData.scenarioStep == 25) {
					InstanceDataManager.userAccountData.scenarioStep = 26;
				}
				break;
			case 4045:
				if (InstanceDataManager.userAccountData.scenarioStep == 26) {
					InstanceDataManager.userAccountData.scenarioStep = 27;
				}
				break;
			case 4050:
				if (InstanceDataManager.userAccountData.scenarioStep == 27) {
					InstanceDataManager.userAccountData.scenarioStep = 28;
					CrossCtl.instance.SendScenarioSetpReq ();
					SetNextSceneName ("Deploy");
					return;
				}
				break;
			case 5001:
				if (InstanceDataManager.userAccountData.scenarioStep == 28) {
					InstanceDataManager.userAccountData.scenarioStep = 29;
					CrossCtl.instance.SendScenarioSetpReq ();
					// Stage 5001 names no scene here. Its exit goes through OnButton_Reward_OK,
					// which starts BattleFromCargo.
					return;
				}
				break;
			case 5003:
				if (InstanceDataManager.userAccountData.scenarioStep == 29) {
					InstanceDataManager.userAccountData.scenarioStep = 30;
				}
				break;
			case 5015:
				if (InstanceDataManager.userAccountData.scenarioStep == 30) {
					InstanceDataManager.userAccountData.scenarioStep = 31;
				}
				break;
			case 5030:
				if (InstanceDataManager.userAccountData.scenarioStep == 31) {
					InstanceDataManager.userAccountData.scenarioStep = 32;
					CrossCtl.instance.SendScenarioSetpReq ();
					BattleFromCargo ();
					return;
				}
				break;
			case 5040:
				if (InstanceDataManager.userAccountData.scenarioStep == 32) {
					InstanceDataManager.userAccountData.scenarioStep = 33;
				}
				break;
			case 5045:
				if (InstanceDataManager.userAccountData.scenarioStep == 33) {
					InstanceDataManager.userAccountData.scenarioStep = 34;
					CrossCtl.instance.SendScenarioSetpReq ();
					BattleFromCargo ();
					return;
				}
				break;
			case 5050:
				if (InstanceDataManager.userAccountData.scenarioStep == 34) {
					InstanceDataManager.userAccountData.scenarioStep = 35;
					CrossCtl.instance.SendScenarioSetpReq ();
					BattleFromCargo ();
					return;
				}
				break;
			}
			// Reached by every case that breaks, whether or not scenarioStep changed, so the step
			// is sent and "Battle" recorded on replays too.
			CrossCtl.instance.SendScenarioSetpReq ();
			SetNextSceneName ("Battle");
		}
	}

	void SetNextSceneName(string _sceneName){
		nextSceneName = _sceneName;
	}

	public void GoNextScene(){
		// Passes whatever name was recorded last, so the order of the SetNextSceneName calls
		// decides where this goes.
		CrossCtl.instance.GoOtherScene (nextSceneName);
	}

	public void ScenarioRewardPopup(string _msg){
		// The popup is parented to this object, and its OK button calls OnButton_Reward_OK.
		PopupBoxCtrl.instance.OpenPopup(this.transform, _msg, OnButton_Reward_OK);
	}
	
	void OnButton_Reward_OK(GameObject btnObj){
		// Stage 5001 closes the popup and runs the cargo-to-battle sequence, which switches scene
		// itself when its 6 s fade ends. Other stages switch at once to the recorded scene.
		if (Singleton<EntryManager>.instance.GetStageID () == 5001) {
			BattleFromCargo ();
			PopupBoxCtrl.instance.ClosePopup ();
		} else {
			GoNextScene ();
		}
	}

	void BattleFromCargo(){
		// The name is recorded first. SceneFadeInEnd_Cargo later sets the same value again, Deploy
		// for 5050 and Battle otherwise.
		SetNextSceneName (Singleton<EntryManager>.instance.GetStageID () == 5050 ? "Deploy" : "Battle");
		// Defaults are a tank move of 12 and a 4 s wait before the closing fade. 5030 uses 20 and
		// 2 s, 5045 uses 10 and fires, and 5050 uses 20 and starts explosions after 1 s.
		float tankMoveX = 12f;
		float toNextTime = 4f;
		if (Singleton<EntryManager>.instance.GetStageID () == 5030) {
			tankMoveX = 20f;
			toNextTime = 2f;
		} else if (Singleton<EntryManager>.instance.GetStageID () == 5045) {
			tankMoveX = 10f;
			CutSceneCtl.instance.TankAttackFire ();
		} else if (Singleton<EntryManager>.instance.GetStageID () == 5050) {
			tankMoveX = 20f;
			Invoke ("ExplosionEffPlay", 1f);
		}
		SoundManager.instance.PlayEffSound ("eff17");
		// GameObject.Find finds only active objects, so HomeBack must be active here. For 5030,
		// 5045 and 5050, FadeInCargoEnd has already re-enabled it.
		GameObject.Find ("HomeBack").SetActive(false);
		CutSceneCtl.instance.battleBG.SetActive (true);
		CutSceneCtl.instance.PlayTankMove (tankMoveX, 7.5f);
		CutSceneCtl.instance.LastCamAniPlay ();
		// 5001 fades straight into SceneFadeInEnd_Cargo over 6 s. Other stages fade out over 2 s
		// and start the 2 s fade-in after toNextTime; for 5030 that fade-in starts at 2 s, and at
		// 4 s by default.
		if(Singleton<EntryManager>.instance.GetStageID () == 5001){
			FadePanelCtrl.instance.InitFadeIn (this, "SceneFadeInEnd_Cargo", 6f);
		} else {
			FadePanelCtrl.instance.InitFadeOut (this, 2f);
			Invoke ("SceneFadeInStart_Cargo", toNextTime);
		}
	}
}
