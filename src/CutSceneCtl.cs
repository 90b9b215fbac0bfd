/*
 * Plays a scripted tank-battle cut scene for the stage id reported by EntryManager. Awake builds
 * the background decoration and spawns our and enemy tanks with their effect objects. It then
 * schedules camera clips, sounds and the first message box with Invoke, and starts a
 * stage-specific opening through SetStartAction and Update's first frame. After that, the counters
 * needMoveTank, tankFireIndex, optNumber and objTankMoveSpeed act as a small per-stage state
 * machine. Invoke chains and public entry points such as the TankBome_ methods and ObjTankMove
 * advance it, and ObjectTankMove reads it every frame. Every shot goes through AttackAndHitEff,
 * and a network reply either advances the scene or shows a reward popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJSON;

public class CutSceneCtl : MonoBehaviour
{
    /// <summary>
    /// When false, SetTankPosition_our spawns nothing and both move methods skip our side, so
    /// tankArray stays all null.
    /// </summary>
    public bool						our_tank_create;
    public bool enemy_tank_create;

    public GameObject				battleBG;
	public GameObject				mainCamera;
	public int						startPosX_our;
	public int						startPosX_enemy;
	/// <summary>
	/// Delay in seconds before FirstMsgBox opens the scenario box; used on both Awake paths.
	/// </summary>
	public float					first_msg_time;
	public float sceneEndFadeTime;
	/// <summary>
	/// Each entry schedules one CamAni call. CamAni plays clips in list order by its own counter,
	/// so the earliest start time gets clip 0, the next earliest clip 1, and so on.
	/// </summary>
	public List<float>				cam_startTime = new List<float>();
	public List<AnimationClip>		cam_aniClip = new List<AnimationClip>();
	/// <summary>
	/// Paired with sound_clip the same way as the camera lists: each time triggers SoundEffPlay,
	/// which plays the next clip in list order.
	/// </summary>
	public List<float>				sound_startTime = new List<float>();
	public List<AudioClip>			sound_clip = new List<AudioClip>();

	private StageDB.StageInfo		curStageInfo;
	private BgDB.BgInfo				curBgInfo;
	
	/// <summary>
	/// All per-slot arrays are indexed by battle slot 0..MaxBattleMember-1. A null tank entry marks
	/// an empty slot, and every loop here skips those.
	/// </summary>
	private GameObject[]			tankArray = new GameObject[GameDefine.MaxBattleMember];
	private GameObject[]			tankArray_enemy = new GameObject[GameDefine.MaxBattleMember];
	private TankDB.TankInfo[]		tankInfoArray = new TankDB.TankInfo[GameDefine.MaxBattleMember];
	private TankDB.TankInfo[]		tankInfoArray_enemy = new TankDB.TankInfo[GameDefine.MaxBattleMember];
	
	/// <summary>
	/// Effect objects created by AddTankEff, one per slot, starting inactive. For empty slots only
	/// the attack-line entry is filled, parented to the spawn point.
	/// </summary>
	private GameObject[]			attackerEffArray = new GameObject[GameDefine.MaxBattleMember];
	private GameObject[]			attackerEffArray_enemy = new GameObject[GameDefine.MaxBattleMember];
	private GameObject[]			defenderEffArray = new GameObject[GameDefine.MaxBattleMember];
	private GameObject[]			defenderEffArray_enemy = new GameObject[GameDefine.MaxBattleMember];
	private GameObject[]			attackLineEffArray = new GameObject[GameDefine.MaxBattleMember];
	private GameObject[]			attackLineEffArray_enemy = new GameObject[GameDefine.MaxBattleMember];
	private GameObject[]			tankSpawnPtArray = new GameObject[GameDefine.MaxBattleMember];
	private GameObject[]			tankSpawnPtArray_enemy = new GameObject[GameDefine.MaxBattleMember];
	private GameObject[]			trackSmokeEffArray = new GameObject[GameDefine.MaxBattleMember];
	private GameObject[]			trackSmokeEffArray_enemy = new GameObject[GameDefine.MaxBattleMember];
	/// <summary>
	/// Slot indices of enemy tanks that were actually spawned, in ascending order; TankAttackFire
	/// draws its first target from this list.
	/// </summary>
	private List<int>				enemyPosList = new List<int>();
	private GameObject				resCannonBall;
	/// <summary>
	/// Scene tanks found by name in SetObjFieldTank. Which object each field holds depends on the
	/// stage; in 5040 the red fields hold the sand tanks and SetObjTank5040 repoints the obj
	/// fields.
	/// </summary>
	private GameObject				objTank0;
	private GameObject				objTank1;
	private GameObject				objTank2;
	private GameObject				redTank0;
	private GameObject				redTank1;
	private GameObject				redTank2;
	private GameObject				redTank3;
	/// <summary>
	/// Only _START does work in Update, and it switches to _PLAY in the same frame, so the opening
	/// moves run once.
	/// </summary>
	private CUT_SCENE_STATE			curBattleState;
	/// <summary>
	/// Units per second for ObjectTankMove's Translate. A negative value drives tanks backwards, as
	/// 2015's retreat with -2 does.
	/// </summary>
	private float					objTankMoveSpeed;

	private float					ourTankMoveTime;
	/// <summary>
	/// Per-stage step counter whose meaning differs by stage: in 2030 and 5040 it chooses which
	/// tanks move, in 4050 and 5015 it counts shots, and in 2050 and 3035 it guards one-time
	/// events.
	/// </summary>
	private int						needMoveTank;
	private int						camAniindex;
	private int						soundEffindex;
	/// <summary>
	/// Holds the tank id of the last filled slot in our lineup.
	/// </summary>
	private int						cameraTargetObjIdx;
	/// <summary>
	/// Our slot that fires next; each fire routine advances it by one and wraps it to 0 at the
	/// array end.
	/// </summary>
	private int						tankFireIndex;
	/// <summary>
	/// Shared by 4050's destruction order, 5015's enemy firing slot and the return-fire gate in
	/// TankAttackFire_5015.
	/// </summary>
	private int						optNumber;
    public AnimationClip               last_cam_aniClip;

	private CrossCtl cc;
    /// <summary>
    /// Lazy accessor: returns the cached component, else one already in the scene, else a new
    /// GameObject carrying a fresh component whose inspector fields are unset.
    /// </summary>
    private static CutSceneCtl Instance = null;
	public static CutSceneCtl instance
	{
		get
		{
			// The cast makes the check use Unity's overloaded equality, so a destroyed component
			// also counts as null.
			if ((UnityEngine.Object)null == Instance)
			{
				Instance = (UnityEngine.Object.FindObjectOfType(typeof(CutSceneCtl)) as CutSceneCtl);
				if ((UnityEngine.Object)null == Instance)
				{
					Instance = new GameObject("CutSceneCtl").AddComponent<CutSceneCtl>();
				}
			}
			return Instance;
		}
	}

	void Awake()
	{
		cc = CrossCtl.getInstance(gameObject);


		// These three stage ids and scenario step 12 only show the scenario messages. No tanks,
		// info objects, timers or stage actions are set up on this path.
		if(Singleton<EntryManager>.instance.GetStageID() == 1012 || Singleton<EntryManager>.instance.GetStageID() == 1040
           || InstanceDataManager.userAccountData.scenarioStep == 12 || Singleton<EntryManager>.instance.GetStageID() == 3001)
		{
			UI_CutScene.instance.SetScenarioMsgList();
			Invoke("FirstMsgBox", first_msg_time);
			return;
        }

		// Give each slot an info object so the spawn methods can fill it by ref and can set hp on
		// empty slots.
		for(int i=0;i<GameDefine.MaxBattleMember;i++)
		{
			tankInfoArray[i] = new TankDB.TankInfo();
			tankInfoArray_enemy[i] = new TankDB.TankInfo();
		}

		// _START makes the first Update run the opening moves for stages 1002, 1003, 1005 and
		// 2001.
		curBattleState = CUT_SCENE_STATE._START;
		resCannonBall = Resources.Load("prefab/Ball") as GameObject;
		
		cameraTargetObjIdx = 0;
		needMoveTank = 0;
		tankFireIndex = 0;
		// Default speed 1.5. Stage 2015 keys on the 1.4 threshold, so its first hit in
		// TankBome_2015 takes the speed to exactly 0.
		objTankMoveSpeed = 1.5f;
		optNumber = 0;

		// SetBattlefield must come first because it loads curStageInfo, which
		// SetTankPosition_enemy reads for the enemy lineup.
		SetBattlefield();
		SetTankPosition_our();
		SetTankPosition_enemy();
		
		SoundManager.instance.PlayBgmSound("bgm2");
		
		camAniindex = 0;
		// All camera clips are scheduled at once, with one pending CamAni call per start time.
		for(int i=0;i<cam_startTime.Count;i++)
		{
			Invoke("CamAni", cam_startTime[i]);
		}
		
		soundEffindex = 0;
		for(int i=0;i<sound_startTime.Count;i++)
		{
			Invoke("SoundEffPlay", sound_startTime[i]);
		}
		
		UI_CutScene.instance.SetScenarioMsgList();
		
		Invoke("FirstMsgBox", first_msg_time);
		
		// Scene tanks must be resolved before SetStartAction, because its scheduled shots and
		// immediate moves use these fields.
		SetObjFieldTank();

		SetStartAction();
		
		CrossCtl.instance.StartFuelTimer();
		// The bgm started above is stopped again right away when sound is off.
		if(InstanceDataManager.soundOn == 0)
		{
			SoundManager.instance.StopBgmSound();
		}
	}

	/// <summary>
	/// Maps the stage id to its opening script; stages not listed get nothing here.
	/// </summary>
	private void SetStartAction()
	{
		int _stageID = Singleton<EntryManager>.instance.GetStageID();
		switch(_stageID)
		{
		case 1025:
			Invoke("TankAttackFire", 1.0f);
			break;
		// Two single shots at objTank2, one at 2 s and one at 3 s, each from the next filled slot.
		case 2015:
			Invoke("TankAttackFire_2015", 2.0f);
			Invoke("TankAttackFire_2015", 3.0f);
			break;
		case 2030:
			// Step 1 makes ObjectTankMove drive all three run tanks from the first frame.
			needMoveTank = 1;
			Invoke("TankAttackFire_2030",2.0f);
			break;
		case 2050:
			// All five fire at 2 s. Each call advances tankFireIndex, so five consecutive filled
			// slots each fire at a different target.
			Invoke("TankAttackFire_1_2050",2.0f);
			Invoke("TankAttackFire_2_2050",2.0f);
			Invoke("TankAttackFire_3_2050",2.0f);
			Invoke("TankAttackFire_4_2050",2.0f);
			Invoke("TankAttackFire_5_2050",2.0f);
			break;
		case 3035:
			Invoke("TankAttackFire_3035",1.0f);
			break;
		case 4030:
			TankMoveToBattlePos_our(6.4f, 5.7f);
			break;
		case 4050:
			Invoke("TankAttackFire_4050",1.5f);
			break;
		case 5003:
			TankMoveToBattlePos_our(5.0f, 5.0f);
			break;
		case 5015:
			Invoke("TankAttackFire_5015",1.5f);
			Invoke("BomeTank1_5015",3.0f);
			Invoke("BomeTank2_5015",3.5f);
			break;
		case 5030:
			TankMoveToBattlePos_our(12, 3.5f);
			break;
		// Reuses the 5015 fire chain, which stops after 5 shots on this stage instead of 9, and
		// adds a third timed destruction.
		case 5040:
			Invoke("TankAttackFire_5015",1.5f);
			Invoke("BomeTank1_5015",4.0f);
			Invoke("BomeTank2_5015",4.5f);
			Invoke("BomeTank3_5040",4.5f);
			break;
		case 5045:
			TankMoveToBattlePos_enemy(-5.0f, 5f);
			TankMoveToBattlePos_our(5.0f, 7.0f);
			break;
		}
	}

	/// <summary>
	/// All seven references are cleared first, so any stage not listed leaves them null, and
	/// ObjectTankMove then has no branch for it.
	/// </summary>
	private void SetObjFieldTank()
	{
		objTank0 = null;
		objTank1 = null;
		objTank2 = null;
		redTank0 = null;
		redTank1 = null;
		redTank2 = null;
		redTank3 = null;
		int _stageID = Singleton<EntryManager>.instance.GetStageID();
		switch(_stageID)
		{
		case 1005:
		case 2015:
			objTank0 = GameObject.Find("runTankObj0");
			objTank1 = GameObject.Find("runTankObj1");
			objTank2 = GameObject.Find("runTankObj2");
			break;
		case 2030:
		case 3035:
			objTank0 = GameObject.Find("runTankObj0");
			objTank1 = GameObject.Find("runTankObj1");
			objTank2 = GameObject.Find("runTankObj2");
			redTank0 = GameObject.Find("redTank0");
			redTank1 = GameObject.Find("redTank1");
			redTank2 = GameObject.Find("redTank2");
			redTank3 = GameObject.Find("redTank3");

			break;
		// Stage 2045 darkens parts of eight scene tanks to grey 0.3; the part paths differ because
		// some models have a turret and some carry the cannon directly.
		case 2045:
			GameObject.Find("objTank1/Body").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank2/Body").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank3/Body").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank4/Body").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank5/Body").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank6/Body").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank7/Body").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank8/Body").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);

			GameObject.Find("objTank1/Turret").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank1/Turret/Cannon").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank2/Cannon").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank3/Cannon").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank4/Turret").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank4/Turret/Cannon").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank5/Cannon").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank6/Cannon").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank7/Turret").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank7/Turret/Cannon").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank8/Cannon").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			break;
		case 2050:
			GameObject.Find("objTank0/Body").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank1/Body").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank2/Body").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank0/Turret").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank0/Turret/Cannon").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank1/Turret").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank1/Turret/Cannon").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank2/Turret").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			GameObject.Find("objTank2/Turret/Cannon").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);

			objTank0 = GameObject.Find("objTank3");
			objTank1 = GameObject.Find("objTank4");
			objTank2 = GameObject.Find("objTank5");
			redTank0 = GameObject.Find("objTank6");
			redTank1 = GameObject.Find("objTank7");
			break;
		case 3050:
		case 4030:
		case 5050:
			// Tints objTank0, objTank1, ... up to 20, stopping at the first missing name.
			// Range(1,6) yields 1..5, so the grey is 0.1..0.5; for 3050, Range(7,9) yields 7 or 8,
			// giving 0.7 or 0.8.
			for(int i=0;i<20;i++)
			{
				GameObject _obj = GameObject.Find("objTank"+i);
				if(_obj == null)
				{
					break;
				}
				float _colorNum = UnityEngine.Random.Range(1, 6) * 0.1f;
				if(Singleton<EntryManager>.instance.GetStageID() == 3050)
				{
					_colorNum = UnityEngine.Random.Range(7, 9) * 0.1f;
				}
				GameObject.Find("objTank"+i+"/Body").renderer.material.color = new Vector4(_colorNum, _colorNum, _colorNum, 1);
				// A model either has Turret/Cannon or a direct Cannon child, so the tint goes to
				// whichever exists.
				if(GameObject.Find("objTank"+i+"/Turret") != null){
					GameObject.Find("objTank"+i+"/Turret").renderer.material.color = new Vector4(_colorNum, _colorNum, _colorNum, 1);
					GameObject.Find("objTank"+i+"/Turret/Cannon").renderer.material.color = new Vector4(_colorNum, _colorNum, _colorNum, 1);
				}
				else
				{
					GameObject.Find("objTank"+i+"/Cannon").renderer.material.color = new Vector4(_colorNum, _colorNum, _colorNum, 1);
				}
			}
			break;
			
		// Combines 2030's named tank lookups with the random grey tint of the background tanks,
		// always in the 0.1..0.5 range.
		case 4050:
			objTank0 = GameObject.Find("runTankObj0");
			objTank1 = GameObject.Find("runTankObj1");
			objTank2 = GameObject.Find("runTankObj2");
			redTank0 = GameObject.Find("redTank0");
			redTank1 = GameObject.Find("redTank1");
			redTank2 = GameObject.Find("redTank2");
			redTank3 = GameObject.Find("redTank3");
			
			for(int i=0;i<20;i++)
			{
				GameObject _obj = GameObject.Find("objTank"+i);
				if(_obj == null)
				{
					break;
				}
				float _colorNum = UnityEngine.Random.Range(1, 6) * 0.1f;
				GameObject.Find("objTank"+i+"/Body").renderer.material.color = new Vector4(_colorNum, _colorNum, _colorNum, 1);
				if(GameObject.Find("objTank"+i+"/Turret") != null){
					GameObject.Find("objTank"+i+"/Turret").renderer.material.color = new Vector4(_colorNum, _colorNum, _colorNum, 1);
					GameObject.Find("objTank"+i+"/Turret/Cannon").renderer.material.color = new Vector4(_colorNum, _colorNum, _colorNum, 1);
				}
				else
				{
					GameObject.Find("objTank"+i+"/Cannon").renderer.material.color = new Vector4(_colorNum, _colorNum, _colorNum, 1);
				}
			}
			break;
		case 5003:
			objTank0 = GameObject.Find("objTank0");
			objTank1 = GameObject.Find("objTank1");
			objTank2 = GameObject.Find("objTank2");
			redTank0 = GameObject.Find("objTank3");
			redTank1 = GameObject.Find("objTank4");
			redTank2 = GameObject.Find("objTank5");
			
			// The six tanks stay hidden until ObjTankMove shows them again for 5003.
			objTank0.SetActive(false);
			objTank1.SetActive(false);
			objTank2.SetActive(false);
			redTank0.SetActive(false);
			redTank1.SetActive(false);
			redTank2.SetActive(false);
			break;
		case 5015:
			objTank0 = GameObject.Find("objTank0");
			objTank1 = GameObject.Find("objTank1");
			break;
		case 5040:
			objTank0 = GameObject.Find("objTank0");
			objTank1 = GameObject.Find("objTank1");
			objTank2 = GameObject.Find("objTank2");
			redTank0 = GameObject.Find("sandTank0");
			redTank1 = GameObject.Find("sandTank1");
			redTank2 = GameObject.Find("sandTank2");
			redTank3 = GameObject.Find("sandTank3");
			
			// The sand tanks stay hidden until SetObjTank5040 shows them.
			redTank0.SetActive(false);
			redTank1.SetActive(false);
			redTank2.SetActive(false);
			redTank3.SetActive(false);
			break;
		}
	}
	
	/// <summary>
	/// The obj fields now point at the red tanks, which shoot, while the red fields still hold the
	/// sand tanks, which are the targets. Step 1 moves all four sand tanks at speed 6. Trace of the
	/// shots: 4.2 s turns 1 into 2 and destroys sand 0; 4.4 s turns 2 into 3; 4.6 s turns 3 into 4;
	/// 4.9 s turns 4 into 7. The later four calls only fire.
	/// </summary>
	public void SetObjTank5040()
	{
		objTank0 = GameObject.Find("redTank0");
		objTank1 = GameObject.Find("redTank1");
		objTank2 = GameObject.Find("redTank2");
		
		redTank0.SetActive(true);
		redTank1.SetActive(true);
		redTank2.SetActive(true);
		redTank3.SetActive(true);
		
		needMoveTank  = 1;
		objTankMoveSpeed = 6.0f;
		Invoke("ObjTankFire_5040_1",4.2f);
		Invoke("ObjTankFire_5040_2",4.4f);
		Invoke("ObjTankFire_5040_3",4.6f);
		Invoke("ObjTankFire_5040_4",4.9f);
		Invoke("ObjTankFire_5040_2",5.1f);
		Invoke("ObjTankFire_5040_3",5.4f);
		Invoke("ObjTankFire_5040_1",5.7f);
		Invoke("ObjTankFire_5040_4",6.0f);
	}
	
	/// <summary>
	/// Fires every time, but destroys redTank0 only on the first call while the step is 1. Each
	/// following fire method uses the same pattern for the next step.
	/// </summary>
	private void ObjTankFire_5040_1()
	{
		SoundManager.instance.PlayEffSound("eff8");
		AttackAndHitEff(objTank0, redTank0, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		if(needMoveTank == 1)
		{
			needMoveTank = 2;
			TankBomeEff(redTank0);
		}
	}
	
	private void ObjTankFire_5040_2()
	{
		SoundManager.instance.PlayEffSound("eff8");
		AttackAndHitEff(objTank1, redTank1, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		if(needMoveTank == 2)
		{
			needMoveTank = 3;
			TankBomeEff(redTank1);
		}
	}
	
	private void ObjTankFire_5040_3()
	{
		SoundManager.instance.PlayEffSound("eff8");
		AttackAndHitEff(objTank2, redTank2, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		if(needMoveTank == 3)
		{
			TankBomeEff(redTank2);
			needMoveTank = 4;
		}
	}
	
	private void ObjTankFire_5040_4()
	{
		SoundManager.instance.PlayEffSound("eff8");
		AttackAndHitEff(objTank0, redTank3, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		
		// The last target is down. Step 7 moves the three shooters at speed 2, and after 3 s
		// ObjTankStop_5040 sets step 8, which no move branch handles, and advances the scenario.
		if(needMoveTank == 4)
		{
			TankBomeEff(redTank3);
			needMoveTank = 7;
			objTankMoveSpeed = 2.0f;
			Invoke("ObjTankStop_5040",3.0f);
		}
	}
	
	private void ObjTankStop_5040()
	{
		needMoveTank = 8;
		UI_CutScene.instance.Scenario_next(null);
	}
	
	/// <summary>
	/// Public repeating fire routine. The scan starts at tankFireIndex and wraps once it reaches
	/// the array length, so it needs at least one filled slot in order to stop.
	/// </summary>
	public void TankAttackFire()
	{
		for(int i=tankFireIndex;i<=tankArray.Length;i++)
		{
			if(i == tankArray.Length)
				i = 0;
			if(tankArray[i] != null)
			{
				tankFireIndex = i;
				break;
			}
		}
		
		// Default cannon pitch is -25. Stage 5045 uses -18 plus a random yaw from 0 to 14, because
		// integer Range excludes its upper bound.
		float _angle = -25;
		float _yaw = 0;
		if(Singleton<EntryManager>.instance.GetStageID() == 5045)
		{
			_angle = -18;
			_yaw = UnityEngine.Random.Range(0, 15);
		}
		if(tankArray[tankFireIndex].GetComponent<MoveTank>().GetTankTypeIsTerret())
		{
			tankArray[tankFireIndex].transform.Find("Turret/Cannon").localEulerAngles = new Vector3(_angle, _yaw, 0);
		}
		else
		{
			tankArray[tankFireIndex].transform.Find("Cannon").localEulerAngles = new Vector3(_angle, _yaw, 0);
		}
		
		// The target starts at a random filled enemy slot. If that tank is gone, the search steps
		// forward through the slots and wraps at the end.
		int _rand = enemyPosList[UnityEngine.Random.Range(0, enemyPosList.Count)];

		if(tankArray_enemy[_rand] == null)
		{
			while(true)
			{
				_rand++;
				if(_rand >= tankArray_enemy.Length)
				{
					_rand = 0;
				}
				
				if(tankArray_enemy[_rand] != null)
					break;
			}
		}
		
		SoundManager.instance.PlayEffSound("eff8");
		AttackAndHitEff(tankArray[tankFireIndex], tankArray_enemy[_rand], true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[_rand], ref tankArray_enemy[_rand], 1.0f, 0, -1);
		
		// Example: with only slots 0 and 2 filled, the next slot index is 1 after slot 0 fires;
		// the next call's scan skips 1 and fires slot 2.
		tankFireIndex++;
		if(tankFireIndex >= tankArray.Length)
		{
			tankFireIndex = 0;
		}
		// Reschedules itself with no stop condition here: every 0.1–0.4 s on 5045 (Range(1,5)
		// times 0.1), every 1 s elsewhere.
		if(Singleton<EntryManager>.instance.GetStageID() == 5045)
		{
			float _randNum = UnityEngine.Random.Range(1, 5) * 0.1f;
			Invoke("TankAttackFire", _randNum);
		}
		else
		{
			Invoke("TankAttackFire", 1.0f);
		}
	}
	
	private void TankAttackFire_2015()
	{
		for(int i=tankFireIndex;i<=tankArray.Length;i++)
		{
			if(i == tankArray.Length)
				i = 0;
			if(tankArray[i] != null)
			{
				tankFireIndex = i;
				break;
			}
		}
		
		if(tankArray[tankFireIndex].GetComponent<MoveTank>().GetTankTypeIsTerret())
		{
			tankArray[tankFireIndex].transform.Find("Turret/Cannon").localEulerAngles = new Vector3(-26, 0, 0);
		}
		else
		{
			tankArray[tankFireIndex].transform.Find("Cannon").localEulerAngles = new Vector3(-26, 0, 0);
		}
		
		// The result is used directly as an enemy info slot, not read through enemyPosList.
		// Integer Range excludes Count-1 itself.
		int _rand = UnityEngine.Random.Range(0, enemyPosList.Count-1);
		
		SoundManager.instance.PlayEffSound("eff8");
		AttackAndHitEff(tankArray[tankFireIndex], objTank2, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[_rand], ref objTank2, 1.0f, 0, -1);
		
		tankFireIndex++;
		if(tankFireIndex >= tankArray.Length)
		{
			tankFireIndex = 0;
		}
	}
	
	/// <summary>
	/// Single shot at objTank0 with pitch -16, scheduled once from SetStartAction for 2030.
	/// </summary>
	private void TankAttackFire_2030()
	{
		for(int i=tankFireIndex;i<=tankArray.Length;i++)
		{
			if(i == tankArray.Length)
				i = 0;
			if(tankArray[i] != null)
			{
				tankFireIndex = i;
				break;
			}
		}
		
		if(tankArray[tankFireIndex].GetComponent<MoveTank>().GetTankTypeIsTerret())
		{
			tankArray[tankFireIndex].transform.Find("Turret/Cannon").localEulerAngles = new Vector3(-16, 0, 0);
		}
		else
		{
			tankArray[tankFireIndex].transform.Find("Cannon").localEulerAngles = new Vector3(-16, 0, 0);
		}
		
		int _rand = UnityEngine.Random.Range(0, enemyPosList.Count-1);
		
		SoundManager.instance.PlayEffSound("eff8");
		AttackAndHitEff(tankArray[tankFireIndex], objTank0, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[_rand], ref objTank0, 1.0f, 0, -1);
		
		tankFireIndex++;
		if(tankFireIndex >= tankArray.Length)
		{
			tankFireIndex = 0;
		}
	}

	/// <summary>
	/// First shot goes at objTank1. One second later the repeating TankAttackFire_3035_1 chain
	/// starts, and FirstMsgBox cancels it on this stage.
	/// </summary>
	private void TankAttackFire_3035()
	{
		for(int i=tankFireIndex;i<=tankArray.Length;i++)
		{
			if(i == tankArray.Length)
				i = 0;
			if(tankArray[i] != null)
			{
				tankFireIndex = i;
				break;
			}
		}
		
		if(tankArray[tankFireIndex].GetComponent<MoveTank>().GetTankTypeIsTerret())
		{
			tankArray[tankFireIndex].transform.Find("Turret/Cannon").localEulerAngles = new Vector3(-24, 0, 0);
		}
		else
		{
			tankArray[tankFireIndex].transform.Find("Cannon").localEulerAngles = new Vector3(-24, 0, 0);
		}
		
		SoundManager.instance.PlayEffSound("eff8");
		AttackAndHitEff(tankArray[tankFireIndex], objTank1, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[1], ref tankArray_enemy[1], 1.0f, 0, -1);
		
		tankFireIndex++;
		if(tankFireIndex >= tankArray.Length)
		{
			tankFireIndex = 0;
		}
		
		Invoke("TankAttackFire_3035_1", 1.0f);
	}
	
	/// <summary>
	/// One-time guard: only the first call while the step is 0 or below greys out objTank1.
	/// ObjTankMove later sets step 2 to start the red tanks.
	/// </summary>
	public void TankBome_3035()
	{
		if(needMoveTank > 0)
			return;
		
		TankBomeEff(objTank1);
		needMoveTank = 1;
	}
	
	private void TankAttackFire_3035_1()
	{
		for(int i=tankFireIndex;i<=tankArray.Length;i++)
		{
			if(i == tankArray.Length)
				i = 0;
			if(tankArray[i] != null)
			{
				tankFireIndex = i;
				break;
			}
		}
		
		// Range(0,5) yields 0..4, so the pitch falls between -25 and -29. The target roll
		// Range(1,4) below yields 1..3, and each value has its own branch.
		int _add = UnityEngine.Random.Range(0, 5)*-1;
		if(tankArray[tankFireIndex].GetComponent<MoveTank>().GetTankTypeIsTerret())
		{
			tankArray[tankFireIndex].transform.Find("Turret/Cannon").localEulerAngles = new Vector3(-25 + _add, 0, 0);
		}
		else
		{
			tankArray[tankFireIndex].transform.Find("Cannon").localEulerAngles = new Vector3(-25 + _add, 0, 0);
		}
		
		int _rand = UnityEngine.Random.Range(1, 4);
		SoundManager.instance.PlayEffSound("eff8");
		if(_rand == 1)
		{
			AttackAndHitEff(tankArray[tankFireIndex], objTank0, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		}
		else if(_rand == 2)
		{
			AttackAndHitEff(tankArray[tankFireIndex], objTank1, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[1], ref tankArray_enemy[1], 1.0f, 0, -1);
		}
		else if(_rand == 3)
		{
			AttackAndHitEff(tankArray[tankFireIndex], objTank2, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[1], ref tankArray_enemy[1], 1.0f, 0, -1);
		}
		
		tankFireIndex++;
		if(tankFireIndex >= tankArray.Length)
		{
			tankFireIndex = 0;
		}
		
		Invoke("TankAttackFire_3035_1", 0.7f);
	}
	
	private void TankAttackFire_1_2050()
	{
		TankAttackFire_2050(1);
	}
	
	private void TankAttackFire_2_2050()
	{
		TankAttackFire_2050(2);
	}
	
	private void TankAttackFire_3_2050()
	{
		TankAttackFire_2050(3);
	}
	
	private void TankAttackFire_4_2050()
	{
		TankAttackFire_2050(4);
	}
	
	private void TankAttackFire_5_2050()
	{
		TankAttackFire_2050(5);
	}
	
	/// <summary>
	/// Picks the next filled slot, then num 1..5 picks both the pitch (-18 to -21) and which of the
	/// five scene tanks is hit.
	/// </summary>
	private void TankAttackFire_2050(int num)
	{
		for(int i=tankFireIndex;i<=tankArray.Length;i++)
		{
			if(i == tankArray.Length)
				i = 0;
			if(tankArray[i] != null)
			{
				tankFireIndex = i;
				break;
			}
		}
		
		float _angle = 0;
		if(num == 1)
		{
			_angle = -18;
		}
		else if(num == 2)
		{
			_angle = -19;
		}
		else if(num == 3)
		{
			_angle = -20;
		}
		else if(num == 4)
		{
			_angle = -20;
		}
		else if(num == 5)
		{
			_angle = -21;
		}
		
		if(tankArray[tankFireIndex].GetComponent<MoveTank>().GetTankTypeIsTerret())
		{
			tankArray[tankFireIndex].transform.Find("Turret/Cannon").localEulerAngles = new Vector3(_angle, 0, 0);
		}
		else
		{
			tankArray[tankFireIndex].transform.Find("Cannon").localEulerAngles = new Vector3(_angle, 0, 0);
		}
		
		SoundManager.instance.PlayEffSound("eff8");
		if(num == 1)
		{
			AttackAndHitEff(tankArray[tankFireIndex], objTank0, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref objTank0, 1.0f, 0, -1);
		}
		else if(num == 2)
		{
			AttackAndHitEff(tankArray[tankFireIndex], objTank1, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref objTank1, 1.0f, 0, -1);
		}
		else if(num == 3)
		{
			AttackAndHitEff(tankArray[tankFireIndex], objTank2, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref objTank2, 1.0f, 0, -1);
		}
		else if(num == 4)
		{
			AttackAndHitEff(tankArray[tankFireIndex], redTank0, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref redTank0, 1.0f, 0, -1);
		}
		else if(num == 5)
		{
			AttackAndHitEff(tankArray[tankFireIndex], redTank1, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref redTank1, 1.0f, 0, -1);
		}
		
		tankFireIndex++;
		if(tankFireIndex >= tankArray.Length)
		{
			tankFireIndex = 0;
		}
	}

	/// <summary>
	/// Runs only while the step is 0, then sets 1, so repeated calls do nothing. Trigger colliders
	/// stop the wrecks from physically blocking other bodies.
	/// </summary>
	public void TankBome_2050()
	{
		if(needMoveTank == 0)
		{
			needMoveTank = 1;
			TankBomeEff(objTank0);
			TankBomeEff(objTank1);
			TankBomeEff(objTank2);
			TankBomeEff(redTank0);
			TankBomeEff(redTank1);
			objTank0.GetComponent<BoxCollider>().isTrigger = true;
			objTank1.GetComponent<BoxCollider>().isTrigger = true;
			objTank2.GetComponent<BoxCollider>().isTrigger = true;
			redTank0.GetComponent<BoxCollider>().isTrigger = true;
			redTank1.GetComponent<BoxCollider>().isTrigger = true;
		}
	}

	/// <summary>
	/// Shared destruction look: freezes the rigidbody, greys the body and gun parts, turns on the
	/// explosion and ground-damage children if present, and turns off the track smoke.
	/// </summary>
	private void TankBomeEff(GameObject _objTank)
	{
		SoundManager.instance.PlayEffSound("eff10");
		_objTank.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		_objTank.transform.Find("Body").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
		// Without a direct Cannon child the model is treated as a turret model, and its Turret and
		// Turret/Cannon are greyed.
		if(_objTank.transform.Find("Cannon") == null)
		{
			_objTank.transform.Find("Turret").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			_objTank.transform.Find("Turret/Cannon").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
		}
		else
		{
			_objTank.transform.Find("Cannon").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
		}
		if(_objTank.transform.Find("ExplosionEffect") != null){
			_objTank.transform.Find("ExplosionEffect").gameObject.SetActive(true);
		}
		if(_objTank.transform.Find("LandDamageEffect") != null){
			_objTank.transform.Find("LandDamageEffect").gameObject.SetActive(true);
		}
		if(_objTank.transform.Find("TrackSmokeEffect") != null){
			_objTank.transform.Find("TrackSmokeEffect").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Three calls walk the step through 2, 3 and 4. Any value other than 2 or 3 counts as the
	/// first call: it frees objTank1 and objTank2, destroys objTank0, schedules two red shots and
	/// moves our tanks 21 units over 10.5 s.
	/// </summary>
	public void TankBome_2030()
	{
		if(needMoveTank == 2)
		{
			needMoveTank = 3;
			TankBomeEff(objTank1);
		}
		else if(needMoveTank == 3)
		{
			needMoveTank = 4;
			objTankMoveSpeed = 3;
			TankBomeEff(objTank2);
			objTank0.GetComponent<BoxCollider>().isTrigger = true;
			objTank1.GetComponent<BoxCollider>().isTrigger = true;
			objTank2.GetComponent<BoxCollider>().isTrigger = true;
			// After 3 s the red tanks start slowing down every 0.33 s. ObjectTankMove at step 4
			// moves only the red tanks.
			InvokeRepeating("redTankStop_2030", 3.0f, 0.33f);
		}
		else
		{
			needMoveTank = 2;
			objTank1.rigidbody.constraints = RigidbodyConstraints.None;
			objTank2.rigidbody.constraints = RigidbodyConstraints.None;
			TankBomeEff(objTank0);
			Invoke("RedArrowTankFire1_2030",2.0f);
			Invoke("RedArrowTankFire2_2030", 2.5f);
			PlayTankMove(21, 10.5f);
		}
	}
	
	private void redTankStop_2030()
	{
		// Slows by 0.1 per tick: from speed 3 that takes about 30 ticks, near 10 s. At 0 the
		// repeat stops and the red tanks' smoke turns off.
		objTankMoveSpeed -= 0.1f;
		if(objTankMoveSpeed <= 0)
		{
			objTankMoveSpeed = 0;
			CancelInvoke("redTankStop_2030");
			redTank0.transform.Find("TrackSmokeEffect").gameObject.SetActive(false);
			redTank1.transform.Find("TrackSmokeEffect").gameObject.SetActive(false);
			redTank2.transform.Find("TrackSmokeEffect").gameObject.SetActive(false);
			redTank3.transform.Find("TrackSmokeEffect").gameObject.SetActive(false);
		}
	}
	
	private void RedArrowTankFire1_2030()
	{
		if(redTank3.GetComponent<MoveTank>().GetTankTypeIsTerret())
		{
			redTank3.transform.Find("Turret/Cannon").localEulerAngles = new Vector3(-13.3f, 0, 0);
		}
		else
		{
			redTank3.transform.Find("Cannon").localEulerAngles = new Vector3(-13.3f, 0, 0);
		}
		
		SoundManager.instance.PlayEffSound("eff8");
		AttackAndHitEff(redTank3, objTank1, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref objTank1, 1.0f, 0, -1);
	}
	
	private void RedArrowTankFire2_2030()
	{
		if(redTank1.GetComponent<MoveTank>().GetTankTypeIsTerret())
		{
			redTank1.transform.Find("Turret/Cannon").localEulerAngles = new Vector3(-16.2f, 0, 0);
		}
		else
		{
			redTank1.transform.Find("Cannon").localEulerAngles = new Vector3(-16.2f, 0, 0);
		}
		
		SoundManager.instance.PlayEffSound("eff8");
		AttackAndHitEff(redTank1, objTank2, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref objTank2, 1.0f, 0, -1);
	}
	
	/// <summary>
	/// First call, at speed 1.5, takes the speed to 0 and wrecks objTank2, so only objTank0 and
	/// objTank1 remain in ObjectTankMove. Second call sets -2 to back them up for 5 s. Once
	/// objTank0 is unconstrained, later calls return at once.
	/// </summary>
	public void TankBome_2015()
	{
		if(objTankMoveSpeed > 1.4f)
		{
			objTankMoveSpeed -= 1.5f;
			objTank2.transform.Find("Body").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			if(objTank2.transform.Find("Cannon") == null)
			{
				objTank2.transform.Find("Turret").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			}
			else
			{
				objTank2.transform.Find("Cannon").renderer.material.color = new Vector4(0.3f, 0.3f, 0.3f, 1);
			}
			objTank2.transform.Find("ExplosionEffect").gameObject.SetActive(true);
			objTank2.transform.Find("LandDamageEffect").gameObject.SetActive(true);
		}
		else
		{
			if(objTank0.rigidbody.constraints == RigidbodyConstraints.None)
				return;
			
			objTankMoveSpeed = -2f;
			objTank0.rigidbody.constraints = RigidbodyConstraints.None;
			objTank1.rigidbody.constraints = RigidbodyConstraints.None;
			Invoke("TankBackMoveEnd_2015", 5.0f);
		}
	}
	
	/// <summary>
	/// Ends the retreat by zeroing the speed, then fires one more shot at objTank2.
	/// </summary>
	private void TankBackMoveEnd_2015()
	{
		objTankMoveSpeed = 0;
		TankAttackFire_2015();
	}
	
	private void BomeTank1_5015()
	{
		TankBomeEff(objTank0);
	}
	
	private void BomeTank2_5015()
	{
		TankBomeEff(objTank1);
	}
	
	private void BomeTank3_5040()
	{
		TankBomeEff(objTank2);
	}
	
	/// <summary>
	/// Pitch is picked per slot. Slots 2 and 5 also draw return fire from objTank0 or objTank1, but
	/// only while optNumber is still 0.
	/// </summary>
	private void TankAttackFire_5015()
	{
		for(int i=tankFireIndex;i<=tankArray.Length;i++)
		{
			if(i == tankArray.Length)
				i = 0;
			if(tankArray[i] != null)
			{
				tankFireIndex = i;
				break;
			}
		}
		
		float _angle = -21;
		if(tankFireIndex == 0)
		{
			_angle = -15;
		}
		else if(tankFireIndex == 1)
		{
			_angle = -19;
		}
		else if(tankFireIndex == 2)
		{
			_angle = -18;
			if(optNumber == 0)
			{
				AttackAndHitEff(objTank0, tankArray[tankFireIndex], true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
			}
		}
		else if(tankFireIndex == 3)
		{
			_angle = -14;
		}
		else if(tankFireIndex == 4)
		{
			_angle = -18;
		}
		else if(tankFireIndex == 5)
		{
			_angle = -14;
			if(optNumber == 0)
			{
				AttackAndHitEff(objTank1, tankArray[tankFireIndex], true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
			}
		}
		else if(tankFireIndex == 6)
		{
			_angle = -17;
		}
		else if(tankFireIndex == 7)
		{
			_angle = -23;
		}
		else if(tankFireIndex == 8)
		{
			_angle = -25;
		}
		
		if(tankArray[tankFireIndex].GetComponent<MoveTank>().GetTankTypeIsTerret())
		{
			tankArray[tankFireIndex].transform.Find("Turret/Cannon").localEulerAngles = new Vector3(_angle, 0, 0);
		}
		else
		{
			tankArray[tankFireIndex].transform.Find("Cannon").localEulerAngles = new Vector3(_angle, 0, 0);
		}
		
		SoundManager.instance.PlayEffSound("eff8");
		// Even slots shoot objTank0 and odd slots shoot objTank1; the final else covers slots 10
		// and above.
		if(tankFireIndex == 0 || tankFireIndex == 2 || tankFireIndex == 4 || tankFireIndex == 6 || tankFireIndex == 8)
		{
			AttackAndHitEff(tankArray[tankFireIndex], objTank0, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		}
		else if(tankFireIndex == 1 || tankFireIndex == 3 || tankFireIndex == 5 || tankFireIndex == 7 || tankFireIndex == 9)
		{
			AttackAndHitEff(tankArray[tankFireIndex], objTank1, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		}
		else
		{
			AttackAndHitEff(tankArray[tankFireIndex], objTank0, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		}
		
		tankFireIndex++;
		if(tankFireIndex >= tankArray.Length)
		{
			tankFireIndex = 0;
		}
		
		// Counts shots from whatever the step held at the start. From 0, the chain fires 9 shots
		// 0.3 s apart, or 5 on stage 5040.
		needMoveTank++;
		if(Singleton<EntryManager>.instance.GetStageID() == 5040)
		{
			if(needMoveTank == 5)
				return;
		}
		else
		{
			if(needMoveTank == 9)
				return;
		}
		
		Invoke("TankAttackFire_5015", 0.3f);
	}
	
	/// <summary>
	/// Fixed per-slot pitch and target, default -30. It fires 9 shots 0.3 s apart while the step
	/// counts up from 0.
	/// </summary>
	private void TankAttackFire_4050()
	{
		for(int i=tankFireIndex;i<=tankArray.Length;i++)
		{
			if(i == tankArray.Length)
				i = 0;
			if(tankArray[i] != null)
			{
				tankFireIndex = i;
				break;
			}
		}
		
		float _angle = -30;
		if(tankFireIndex == 0)
		{
			_angle = -22;
		}
		else if(tankFireIndex == 1)
		{
			_angle = -40;
		}
		else if(tankFireIndex == 2)
		{
			_angle = -25;
		}
		else if(tankFireIndex == 3)
		{
			_angle = -23;
		}
		else if(tankFireIndex == 4)
		{
			_angle = -25;
		}
		else if(tankFireIndex == 5)
		{
			_angle = -23;
		}
		else if(tankFireIndex == 6)
		{
			_angle = -28;
		}
		
		if(tankArray[tankFireIndex].GetComponent<MoveTank>().GetTankTypeIsTerret())
		{
			tankArray[tankFireIndex].transform.Find("Turret/Cannon").localEulerAngles = new Vector3(_angle, 0, 0);
		}
		else
		{
			tankArray[tankFireIndex].transform.Find("Cannon").localEulerAngles = new Vector3(_angle, 0, 0);
		}
		
		SoundManager.instance.PlayEffSound("eff8");
		if(tankFireIndex == 0)
		{
			AttackAndHitEff(tankArray[tankFireIndex], objTank0, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		}
		else if(tankFireIndex == 1)
		{
			AttackAndHitEff(tankArray[tankFireIndex], redTank2, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		}
		else if(tankFireIndex == 2)
		{
			AttackAndHitEff(tankArray[tankFireIndex], redTank1, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		}
		else if(tankFireIndex == 3)
		{
			AttackAndHitEff(tankArray[tankFireIndex], objTank2, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		}
		else if(tankFireIndex == 4)
		{
			AttackAndHitEff(tankArray[tankFireIndex], redTank0, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		}
		else if(tankFireIndex == 5)
		{
			AttackAndHitEff(tankArray[tankFireIndex], objTank1, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		}
		else if(tankFireIndex == 6)
		{
			AttackAndHitEff(tankArray[tankFireIndex], redTank3, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		}
		else
		{
			AttackAndHitEff(tankArray[tankFireIndex], redTank2, true, true, ref tankInfoArray[tankFireIndex], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
		}
		
		tankFireIndex++;
		if(tankFireIndex >= tankArray.Length)
		{
			tankFireIndex = 0;
		}
		
		needMoveTank++;
		if(needMoveTank == 9)
			return;
		
		Invoke("TankAttackFire_4050", 0.3f);
	}
	
	/// <summary>
	/// Each call destroys the next tank in a fixed order: objTank0, objTank2, redTank0, objTank1,
	/// redTank1, redTank2, redTank3. After the seventh call, later calls only advance the counter.
	/// </summary>
	public void TankBome_4050()
	{
		if(optNumber == 0)
		{
			TankBomeEff(objTank0);
		}
		else if(optNumber == 1)
		{
			TankBomeEff(objTank2);
		}
		else if(optNumber == 2)
		{
			TankBomeEff(redTank0);
		}
		else if(optNumber == 3)
		{
			TankBomeEff(objTank1);
		}
		else if(optNumber == 4)
		{
			TankBomeEff(redTank1);
		}
		else if(optNumber == 5)
		{
			TankBomeEff(redTank2);
		}
		else if(optNumber == 6)
		{
			TankBomeEff(redTank3);
		}
		
		optNumber++;
	}

	/// <summary>
	/// Every call in this class passes true for both play flags. The fire point is found under
	/// Cannon, or else under Turret/Cannon.
	/// </summary>
	private void AttackAndHitEff(GameObject _attacker, GameObject _defender, bool _playAtkEff, bool _playDefEff, ref TankDB.TankInfo _attackerInfo, ref TankDB.TankInfo _defenderInfo, ref GameObject defenderObj, float damageRate, int defenderPos, int addTargetPos)
	{
		Transform _forcePoint = _attacker.transform.Find("Cannon/FirePoint");
		if(_forcePoint == null){
			_forcePoint = _attacker.transform.Find("Turret/Cannon/FirePoint");
		}
		
		if(_playAtkEff == true)
		{
			// The muzzle effect is parented at the fire point's origin so it follows the cannon,
			// and the attacker's MoveTank plays its recoil.
			GameObject _eff = Instantiate(Resources.Load(GameDefine.BattleEffPath+"FireEffect")) as GameObject;
			_eff.transform.parent = _forcePoint;
			_eff.transform.localPosition = new Vector3(0, 0, 0);
			
			_attacker.GetComponent<MoveTank>().SetRebound();
		}
		
		//defender hit
		if(_playDefEff == true)
		{
			// The ball is aimed using the straight-line distance from the fire point to the
			// defender, and it carries both info records and the defender object by ref for the
			// hit handling.
			GameObject _ballObj = Instantiate(resCannonBall) as GameObject;
			float _distence = Vector3.Distance(_forcePoint.position, _defender.transform.position);
			_ballObj.GetComponent<Ball>().SetShotPosition(_forcePoint, _distence, _defender.transform, _attackerInfo.type, true, false);
			_ballObj.GetComponent<Ball>().SetHitEffObjInfo(ref _attackerInfo, ref _defenderInfo, ref defenderObj, damageRate, defenderPos);
		}
	}

	private void FirstMsgBox()
	{
		// On 3035 the repeating shots stop before the scenario box opens.
		if(Singleton<EntryManager>.instance.GetStageID() == 3035)
		{
			CancelInvoke("TankAttackFire_3035_1");
		}
		UI_CutScene.instance.InitScenarioBox();
	}
	
	/// <summary>
	/// Each call plays the clip at the shared index and then advances it. A null clip returns
	/// without advancing, so every later call hits the same null and the sequence ends there.
	/// </summary>
	private void CamAni()
	{
		if(cam_aniClip[camAniindex] == null)
			return;
		
		mainCamera.animation.Play(cam_aniClip[camAniindex].name);
		camAniindex++;
	}
	
	/// <summary>
	/// Same indexing rule as CamAni: a null clip stops all sounds after it.
	/// </summary>
	private void SoundEffPlay()
	{
		if(sound_clip[soundEffindex] == null)
			return;
		
		SoundManager.instance.PlayEffSound(sound_clip[soundEffindex].name);
		soundEffindex++;
	}

	void Update()
	{
		switch(curBattleState)
		{
		case CUT_SCENE_STATE._START:
			// ourTankMoveTime is stored because TankMoveToBattlePos_our uses it on 1005 as the
			// delay before the run-tank animation.
			int _stageID = Singleton<EntryManager>.instance.GetStageID();
			switch(_stageID)
			{
			case 1002:
				ourTankMoveTime = 7.5f;
				TankMoveToBattlePos_our(9.0f, ourTankMoveTime);
				break;
			case 1003:
				ourTankMoveTime = 5f;
				TankMoveToBattlePos_our(3.0f, ourTankMoveTime);
				TankMoveToBattlePos_enemy(-15.0f, 50.0f);
				break;
			case 1005:
				ourTankMoveTime = 5f;
				TankMoveToBattlePos_our(3.0f, ourTankMoveTime);
				break;
			case 2001:
				ourTankMoveTime = 9f;
				TankMoveToBattlePos_our(10, ourTankMoveTime);
				break;
			}
			curBattleState = CUT_SCENE_STATE._PLAY;
			break;
		case CUT_SCENE_STATE._PLAY:
			break;
		case CUT_SCENE_STATE._WAIT:
			break;
		case CUT_SCENE_STATE._PAUSE:
			break;
		}
		
		ObjectTankMove();
		
		// Every frame, any of our tanks whose local height drops below -0.1 is set back to height
		// 0. Enemy tanks are not clamped.
		for(int i=0;i<GameDefine.MaxBattleMember;i++)
		{
			if(tankArray[i] == null)
				continue;
			
			if(tankArray[i].transform.localPosition.y < -0.1f)
			{
				Vector3 _oldPos = tankArray[i].transform.localPosition;
				tankArray[i].transform.localPosition = new Vector3(_oldPos.x, 0, _oldPos.z);
			}
		}
	}
	
	/// <summary>
	/// Per-frame movement of the scene tanks along each one's own forward axis; the distance is
	/// speed times deltaTime, so speed 1.5 at 60 fps moves 0.025 units per frame.
	/// </summary>
	private void ObjectTankMove()
	{
		if(Singleton<EntryManager>.instance.GetStageID() == 1005)
		{
			if(needMoveTank == 1)
			{
				objTank0.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				objTank1.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				objTank2.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
			}
		}
		else if(Singleton<EntryManager>.instance.GetStageID() == 2015)
		{
			// Above 1.4 all three move. After the first hit only objTank0 and objTank1 move, at
			// speed 0 and then at -2 during the retreat.
			if(objTankMoveSpeed > 1.4f)
			{
				objTank0.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				objTank1.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				objTank2.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
			}
			else
			{
				objTank0.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				objTank1.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
			}
		}
		else if(Singleton<EntryManager>.instance.GetStageID() == 2030)
		{
			if(needMoveTank == 1)
			{
				objTank0.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				objTank1.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				objTank2.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
			}
			else if(needMoveTank == 2)
			{
				objTank1.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				objTank2.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank0.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank1.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank2.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank3.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
			}
			else if(needMoveTank == 3)
			{
				objTank2.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank0.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank1.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank2.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank3.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
			}
			else if(needMoveTank == 4)
			{
				redTank0.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank1.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank2.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank3.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
			}
		}
		else if(Singleton<EntryManager>.instance.GetStageID() == 3035)
		{
			if(needMoveTank == 2)
			{
				redTank0.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank1.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank2.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank3.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
			}
		}
		else if(Singleton<EntryManager>.instance.GetStageID() == 5040)
		{
			if(needMoveTank == 1)
			{
				redTank0.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank1.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank2.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank3.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
			}
			else if(needMoveTank == 2)
			{
				redTank1.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank2.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank3.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
			}
			else if(needMoveTank == 3)
			{
				redTank2.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				redTank3.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
			}
			else if(needMoveTank == 4)
			{
				redTank3.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
			}
			else if(needMoveTank == 7)
			{
				objTank0.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				objTank1.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
				objTank2.transform.Translate(Vector3.forward * Time.deltaTime * objTankMoveSpeed);
			}
		}
	}

	/// <summary>
	/// Also used as the callback name that TankMoveToBattlePos_our hands to MoveTank, so our tanks
	/// and their smoke stop when a forward move ends.
	/// </summary>
	public void TankMove_Stop()
	{
		for(int i=0;i<GameDefine.MaxBattleMember;i++)
		{
			if(tankArray[i] == null)
				continue;
			
			tankArray[i].GetComponent<MoveTank>().TankMove_Stop();
			if(trackSmokeEffArray[i] != null)
				trackSmokeEffArray[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Step 1 lets ObjectTankMove run the three run tanks for 5 s; step 0 then stops them.
	/// </summary>
	private void RunTankAniStart_1005()
	{
		needMoveTank = 1;
		Invoke("RunTankAniEnd_1005", 5.0f);
	}

	private void RunTankAniEnd_1005()
	{
		needMoveTank = 0;
	}
	
	/// <summary>
	/// Hides the run tanks and sends the enemies 15 units the other way over 10 s.
	/// </summary>
	public void RunTankObj_1005()
	{
		objTank0.SetActive(false);
		objTank1.SetActive(false);
		objTank2.SetActive(false);
		
		TankMoveToBattlePos_enemy(-15, 10f);
	}
	
	public void TankMove_Stop_Enemy()
	{
		for(int i=0;i<GameDefine.MaxBattleMember;i++)
		{
			if(tankArray_enemy[i] == null)
				continue;
			
			tankArray_enemy[i].GetComponent<MoveTank>().TankMove_Stop();
			if(trackSmokeEffArray_enemy[i] != null)
				trackSmokeEffArray_enemy[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Smoke is turned on before moving. Each tank reports back through the method named
	/// "TankMove_Stop" on this component.
	/// </summary>
	private void TankMoveToBattlePos_our(float moveDistance, float moveDuration)
	{
		for(int i = 0; i < GameDefine.MaxBattleMember; i++)
		{
			if(trackSmokeEffArray[i] != null && our_tank_create == true)
				trackSmokeEffArray[i].SetActive(true);
		}
		
		for(int i=0;i<GameDefine.MaxBattleMember;i++)
		{
			if(our_tank_create == false)
				break;
			
			if(tankArray[i] == null)
				continue;
			
			tankArray[i].GetComponent<MoveTank>().TankMove_Forward(moveDistance, moveDuration, this, "TankMove_Stop");
		}

		// On 1005 the run-tank animation starts once our move ends, because the same
		// ourTankMoveTime set in Update is used as the delay.
		if(Singleton<EntryManager>.instance.GetStageID() == 1005 && needMoveTank == 0)
		{
			Invoke("RunTankAniStart_1005", ourTankMoveTime);
		}
	}
	
	public void TankMoveToBattlePos_enemy(float moveDistance, float moveDuration)
	{
		for(int i = 0; i < GameDefine.MaxBattleMember; i++)
		{
			if(trackSmokeEffArray_enemy[i] != null && enemy_tank_create == true)
				trackSmokeEffArray_enemy[i].SetActive(true);
		}
		
		for(int i=0;i<GameDefine.MaxBattleMember;i++)
		{
			if(enemy_tank_create == false)
				break;
			
			if(tankArray_enemy[i] == null)
				continue;
			
			// Enemies get no completion callback, so their smoke stays on until
			// TankMove_Stop_Enemy is called.
			tankArray_enemy[i].GetComponent<MoveTank>().TankMove_Forward(moveDistance, moveDuration, null, string.Empty);
		}
		
		// On 5015 the enemy move also starts the enemy fire chain, and it resets both counters so
		// our 9-shot chain restarts after 1 s.
		if(Singleton<EntryManager>.instance.GetStageID() == 5015)
		{
			TankAttackFire_5015_enemy_1();
			needMoveTank = 0;
			tankFireIndex = 0;
			Invoke("TankAttackFire_5015", 1.0f);
		}
	}
	
	/// <summary>
	/// Fires slot optNumber every 0.5 s until optNumber reaches MaxBattleMember; starting from 0,
	/// that is one call per slot.
	/// </summary>
	private void TankAttackFire_5015_enemy_1()
	{
		TankAttackFire_5015_1(optNumber);

		optNumber++;
		if(optNumber == GameDefine.MaxBattleMember)
			return;
		
		Invoke("TankAttackFire_5015_enemy_1", 0.5f);
	}
	
	private void TankAttackFire_5015_1(int _num)
	{
		// An empty slot passes its turn to the next filled one, wrapping at the end, so one tank
		// can fire twice. At least one enemy must exist for the search to stop.
		if(tankArray_enemy[_num] == null)
		{
			while(true)
			{
				_num++;
				if(_num >= GameDefine.MaxBattleMember)
				{
					_num = 0;
				}
				
				if(tankArray_enemy[_num] != null)
					break;
			}
		}
		
		float _angle = -26;
		if(_num == 0)
		{
			_angle = -20;
		}
		else if(_num == 1)
		{
			_angle = -24;
		}
		else if(_num == 2)
		{
			_angle = -23;
		}
		else if(_num == 3)
		{
			_angle = -19;
		}
		else if(_num == 4)
		{
			_angle = -23;
		}
		else if(_num == 5)
		{
			_angle = -19;
		}
		else if(_num == 6)
		{
			_angle = -22;
		}
		else if(_num == 7)
		{
			_angle = -28;
		}
		else if(_num == 8)
		{
			_angle = -30;
		}
		
		if(tankArray_enemy[_num].GetComponent<MoveTank>().GetTankTypeIsTerret())
		{
			tankArray_enemy[_num].transform.Find("Turret/Cannon").localEulerAngles = new Vector3(_angle, 0, 0);
		}
		else
		{
			tankArray_enemy[_num].transform.Find("Cannon").localEulerAngles = new Vector3(_angle, 0, 0);
		}
		
		SoundManager.instance.PlayEffSound("eff8");
		AttackAndHitEff(tankArray_enemy[_num], objTank0, true, true, ref tankInfoArray_enemy[0], ref tankInfoArray_enemy[0], ref tankArray_enemy[0], 1.0f, 0, -1);
	}
	
	/// <summary>
	/// Public step trigger per stage. On 2030 it hides the run tanks and replaces the slowdown with
	/// a steady speed of 2. On 3035 step 2 moves the red tanks at 3. On 5003 it reveals the six
	/// hidden tanks.
	/// </summary>
	public void ObjTankMove()
	{
		if(Singleton<EntryManager>.instance.GetStageID() == 2030)
		{
			objTank0.SetActive(false);
			objTank1.SetActive(false);
			objTank2.SetActive(false);
			CancelInvoke("redTankStop_2030");
			objTankMoveSpeed = 2;
		}
		else if(Singleton<EntryManager>.instance.GetStageID() == 3035)
		{
			needMoveTank = 2;
			objTankMoveSpeed = 3;
		}
		else if(Singleton<EntryManager>.instance.GetStageID() == 5003)
		{
			SoundManager.instance.PlayEffSound("eff17");
			objTank0.SetActive(true);
			objTank1.SetActive(true);
			objTank2.SetActive(true);
			redTank0.SetActive(true);
			redTank1.SetActive(true);
			redTank2.SetActive(true);
		}
	}
	
	/// <summary>
	/// Moves our tanks with TankMove_Only and no stop callback; the smoke turned on here stays on.
	/// </summary>
	public void PlayTankMove(float moveDistance, float moveDuration)
	{
		for(int i = 0; i < GameDefine.MaxBattleMember; i++)
		{
			if(tankArray[i] == null)
				continue;
			
			if(trackSmokeEffArray[i] != null)
				trackSmokeEffArray[i].SetActive(true);
			
			tankArray[i].GetComponent<MoveTank>().TankMove_Only(moveDistance, moveDuration);
		}
	}
	
	private void SetBattlefield()
	{
		// curStageInfo must be loaded here before SetTankPosition_enemy reads the enemy ids,
		// positions and levels from it.
		curStageInfo = Singleton<EntryManager>.instance.GetCurStageInfo();
		curBgInfo = StaticDataManager.GetBgInfo(curStageInfo.bgID);
		
		SetBattleFieldDeco();
	}

	private void SetBattleFieldDeco()
	{
		for(int i=0;i<curBgInfo.deco.Count;i++)
		{
			// Each decoration entry loads the prefab named by the background path plus its
			// prefabName and places it under battleBG at the stored local position.
			GameObject _prefObj = Instantiate(Resources.Load(GameDefine.BattleBgPrefabPath+curBgInfo.deco[i].prefabName)) as GameObject;
			_prefObj.transform.parent = battleBG.transform;
			_prefObj.transform.localPosition = curBgInfo.deco[i].pos;
		}
	}
	
	private void SetTankPosition_our()
	{	
		if(our_tank_create == false)
			return;

		for(int i=0;i<GameDefine.MaxBattleMember;i++)
		{
			// A member id of -1 marks an empty slot: hp becomes 0 and only a hidden attack-line
			// effect is placed, on the spawn point itself.
			int _tankID = Singleton<EntryManager>.instance.GetBattleMember()[i];
			if(_tankID == -1)
			{
				tankInfoArray[i].hp = 0;
				tankSpawnPtArray[i] = battleBG.transform.Find("TankPos/Pos"+i).gameObject;
				
				AddTankEff("AttackLineEffect", tankSpawnPtArray, attackLineEffArray, i, false, false);
			}
			else
			{
				cameraTargetObjIdx = _tankID;

				GameObject _spawnPt = battleBG.transform.Find("TankPos/Pos"+i).gameObject;
				// The scene spawn point object itself is moved: along x by startPosX_our, and on
				// 5030 also 3 units along z.
				if(Singleton<EntryManager>.instance.GetStageID() == 5030)
				{
					_spawnPt.transform.position = _spawnPt.transform.position + new Vector3((float)startPosX_our, 0, 3);
				}
				else
				{
					_spawnPt.transform.position = _spawnPt.transform.position + new Vector3((float)startPosX_our, 0, 0);
				}

				int _atkBonus = 0;
				StaticDataManager.GetTankInfo(_tankID, ref tankInfoArray[i], false, ref _atkBonus);

				tankArray[i] = Instantiate(Resources.Load(GameDefine.TankPrefabPath+tankInfoArray[i].prefabName)) as GameObject;
				tankArray[i].transform.parent = battleBG.transform;
				tankArray[i].transform.position = _spawnPt.transform.position;
				tankArray[i].transform.rotation = _spawnPt.transform.rotation;
				// Height is frozen so physics cannot lift or drop the tank. All four effects are
				// created inactive and switched on later, such as the smoke when a move starts.
				tankArray[i].rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
				
				AddTankEff("AttackPointEffect", tankArray, attackerEffArray, i, false, false);
				AddTankEff("DamageEffect", tankArray, defenderEffArray, i, false, false);
				AddTankEff("AttackLineEffect", tankArray, attackLineEffArray, i, false, false);
				AddTankEff("TrackSmokeEffect", tankArray, trackSmokeEffArray, i, true, false);

				//set GradeAuraEff
				Immortal<UI_Eff>.instance.SetTankAuraEff(ref tankArray[i], tankInfoArray[i].startGrade);
			}
		}
	}
	
	private void SetTankPosition_enemy()
	{
		if(enemy_tank_create == false)
			return;
		
		// All nine enemy entries from the stage data are registered before the lineup is read back
		// by slot.
		Singleton<EntryManager>.instance.SetBattleMember_Enemy(curStageInfo.enemy1_ID, curStageInfo.enemy1_POS, curStageInfo.enemy1_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy(curStageInfo.enemy2_ID, curStageInfo.enemy2_POS, curStageInfo.enemy2_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy(curStageInfo.enemy3_ID, curStageInfo.enemy3_POS, curStageInfo.enemy3_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy(curStageInfo.enemy4_ID, curStageInfo.enemy4_POS, curStageInfo.enemy4_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy(curStageInfo.enemy5_ID, curStageInfo.enemy5_POS, curStageInfo.enemy5_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy(curStageInfo.enemy6_ID, curStageInfo.enemy6_POS, curStageInfo.enemy6_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy(curStageInfo.enemy7_ID, curStageInfo.enemy7_POS, curStageInfo.enemy7_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy(curStageInfo.enemy8_ID, curStageInfo.enemy8_POS, curStageInfo.enemy8_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy(curStageInfo.enemy9_ID, curStageInfo.enemy9_POS, curStageInfo.enemy9_LV);
		
		for(int i=0;i<GameDefine.MaxBattleMember;i++)
		{
			int _tankID = Singleton<EntryManager>.instance.GetBattleMember_EnemyID()[i];
			int _tankLV = Singleton<EntryManager>.instance.GetBattleMember_EnemyLV()[i];
			if(_tankID == -1)
			{
				tankInfoArray_enemy[i].hp = 0;
				tankSpawnPtArray_enemy[i] = battleBG.transform.Find("TankPosEnemy/Pos"+i).gameObject;
				AddTankEff("AttackLineEffect", tankSpawnPtArray_enemy, attackLineEffArray_enemy, i, false, true);
			}
			else
			{
				GameObject _spawnPt = battleBG.transform.Find("TankPosEnemy/Pos"+i).gameObject;
				_spawnPt.transform.position = _spawnPt.transform.position + new Vector3((float)startPosX_enemy, 0, 0);
				
				int _atkBonus = 0;
				StaticDataManager.GetTankInfo(_tankID, ref tankInfoArray_enemy[i], true, ref _atkBonus);

				tankArray_enemy[i] = Instantiate(Resources.Load(GameDefine.TankPrefabPath+tankInfoArray_enemy[i].prefabName)) as GameObject;
				tankArray_enemy[i].transform.parent = battleBG.transform;
				tankArray_enemy[i].transform.position = _spawnPt.transform.position;
				tankArray_enemy[i].transform.rotation = _spawnPt.transform.rotation;
				tankArray_enemy[i].rigidbody.constraints = RigidbodyConstraints.FreezePositionY;

				Immortal<UI_Eff>.instance.SetTankAuraEff(ref tankArray_enemy[i], tankInfoArray_enemy[i].startGrade);
				// Above level 3 each of atk, def and hp gains (int)(LV/3 + LV×0.1). For example,
				// level 10 gives 3.33 + 1.0 = 4.33, so +4; levels 1 to 3 get no bonus.
				if(_tankLV > 3)
				{
					tankInfoArray_enemy[i].atk = tankInfoArray_enemy[i].atk + (int)((_tankLV / 3.0f) + (_tankLV * 0.1f));
					tankInfoArray_enemy[i].def = tankInfoArray_enemy[i].def + (int)((_tankLV / 3.0f) + (_tankLV * 0.1f));
					tankInfoArray_enemy[i].hp = tankInfoArray_enemy[i].hp + (int)((_tankLV / 3.0f) + (_tankLV * 0.1f));
				}
				
				AddTankEff("AttackPointEffect", tankArray_enemy, attackerEffArray_enemy, i, false, true);
				AddTankEff("DamageEffect", tankArray_enemy, defenderEffArray_enemy, i, false, true);
				AddTankEff("AttackLineEffect", tankArray_enemy, attackLineEffArray_enemy, i, false, true);
				AddTankEff("TrackSmokeEffect", tankArray_enemy, trackSmokeEffArray_enemy, i, true, true);
			
				// Only spawned slots are listed, so random target picks start on a real tank.
				enemyPosList.Add(i);
			}
		}
	}
	
	/// <summary>
	/// Loads the effect prefab, stores it in the slot and hides it. Track smoke goes on the right
	/// track for our tanks and the left track for enemies, at the track's origin; other effects sit
	/// 0.2 above the parent's origin.
	/// </summary>
	private void AddTankEff(string effName, GameObject[] parentArry, GameObject[] effObjArry, int tankIndex, bool isTrackEff, bool isEnemy)
	{
		GameObject _eff = Instantiate(Resources.Load(GameDefine.BattleEffPath+effName)) as GameObject;
		effObjArry[tankIndex] = _eff;
		effObjArry[tankIndex].SetActive(false);
		if(isTrackEff)
		{
			if(isEnemy == false)
			{
				_eff.transform.parent = parentArry[tankIndex].transform.Find("RightTrack");
			}
			else
			{
				_eff.transform.parent = parentArry[tankIndex].transform.Find("LeftTrack");
			}
			_eff.transform.localPosition = new Vector3(0, 0, 0);
		}
		else
		{
			_eff.transform.parent = parentArry[tankIndex].transform;
			_eff.transform.localPosition = new Vector3(0, 0.2f, 0);
		}
	}

	public float GetSceneEndFadeTime(){
		return sceneEndFadeTime;
	}

	public void LastCamAniPlay()
	{
		// These three stages place the camera at a fixed pose first. The pose is applied even when
		// no last clip is set.
		if(Singleton<EntryManager>.instance.GetStageID() == 3020 || Singleton<EntryManager>.instance.GetStageID() == 3045
		   || Singleton<EntryManager>.instance.GetStageID() == 5001) 
		{
			mainCamera.transform.localPosition = new Vector3(-26.92f, 7.51f, -17.11f);
			mainCamera.transform.localEulerAngles = new Vector3(35.15f, 51.38f, 1.03f);
		}

		if(last_cam_aniClip == null)
			return;

		mainCamera.animation.Play(last_cam_aniClip.name);
	}

	#region Socket Network Event 

	/// <summary>
	/// Only message events are handled. The JSON cmd field selects the action, and any command
	/// other than the scenario-save reply is ignored.
	/// </summary>
	public void handleNetworkEvent( NetworkEvent eType, string msg )
	{
		if( eType == NetworkEvent.Msg ){
			JSONNode node = JSON.Parse( msg );
			string cmd = node["cmd"];
			switch(cmd)
			{
			case "SCENARIO_STEP_SAVE_RPL":
				int _reward = node["reward"].AsInt;
				
				// A reward of 0 moves straight on. Otherwise each positive coin, core or item
				// amount adds a line that starts with a newline, and one trailing newline is
				// added. For example, coin 100 alone gives a newline, the localized GOLD text, " :
				// 100", and a final newline; this string then fills the SCENARIO_REWARD format.
				if(_reward == 0)
				{
					UI_CutScene.instance.GoNextScene();
				}
				else
				{
					int _coin = node["coin"].AsInt;
					int _core = node["core"].AsInt;
					int _itemID = node["itemID"].AsInt;
					string _reward_text = string.Empty;
					if(_coin > 0)
					{
						_reward_text += "\n" + StaticDataManager.GetTxtLocalizeInfo("GOLD").txt + " : " + _coin;
					}
					if(_core > 0)
					{
						_reward_text += "\n" + StaticDataManager.GetTxtLocalizeInfo("CORE").txt + " : " + _core;
					}
					if(_itemID > 0)
					{
						ItemDB.ItemInfo _itemInfo = StaticDataManager.GetItemInfo(_itemID);
						_reward_text += "\n" + _itemInfo.name + "(" + StaticDataManager.GetTxtLocalizeInfo("POSTBOX").txt + ")";
					}
					_reward_text += "\n";
					
					msg = string.Format(StaticDataManager.GetTxtLocalizeInfo("SCENARIO_REWARD").txt, _reward_text);
					UI_CutScene.instance.ScenarioRewardPopup(msg);
				}
				break;
			
			default:
				break;
			}
		}
	}
	#endregion
}
