/*
 * Runs one turn-based tank battle scene as a state machine that Update steps through
 * curBattleState, while Invoke timers move it from waiting states to the next step. Awake builds
 * the battlefield, spawns both teams into nine slots treated as three lines of three (0-2, 3-5,
 * 6-8), places the support units and applies passive skill buffs. In each step CannonFires picks
 * the next living attacker in the current line and a defender by tank type, and
 * FireTargetReady_complete launches cannon balls that carry ref handles to the attacker and
 * defender info. Attack_End advances the attacker index, and at a line boundary TurnChange swaps
 * sides, fires any ready active skill and advances the line. When a hit empties a team the state
 * becomes a win or loss, a reward request goes to the server, and the STAGE_REWARD_RPL reply in
 * handleNetworkEvent schedules the result screen.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class BattleCtl : MonoBehaviour
{
	/// <summary>
	/// Obtained in Awake and used to start the fuel timer there and after a successful
	/// BATTLE_START_RPL.
	/// </summary>
	private CrossCtl cc;
	GameObject battleBG;
	StageDB.StageInfo curStageInfo;
	BgDB.BgInfo curBgInfo;
	GameObject resCannonBall;
	GameObject cannonSupportTank;
	GameObject airSupportPlane;
	/// <summary>
	/// Set from the active skill's eff_val in ActiveSkillReady, then subtracted straight from each
	/// air-strike target's hp with no defence applied.
	/// </summary>
	int airSupportAtkDamage = 0;
	/// <summary>
	/// Set by ActiveSkillReady. The next _CANNON_FIRE step waits 2 s instead of 1 s before firing,
	/// which gives the skill time to play, and then clears the flag.
	/// </summary>
	bool isActiveSkillReadying = false;

	/// <summary>
	/// Update dispatches on this value. Most states are waiting states that an Invoke callback
	/// later replaces.
	/// </summary>
	BATTLE_STATE curBattleState;
	ATTACK_SIDE curAttackSide;
	ATTACK_SIDE firstAttackSide;
	/// <summary>
	/// The line being fought, 1 to 3. TurnChange raises it only when control returns to
	/// firstAttackSide, so both sides attack the same line before it moves on.
	/// </summary>
	int curAttackLine;
	/// <summary>
	/// Each side keeps its own slot index, so a side resumes its sweep where it stopped. TurnChange
	/// resets an index to 0 only after it has run past the last slot.
	/// </summary>
	int curAttackPos_OUR;
	int curAttackPos_ENEMY;

	/// <summary>
	/// SetTankPosition adds this X offset to each slot marker before spawning, and
	/// TankMoveToBattlePos passes the negated value to TankMove_Forward when the tanks roll in.
	/// </summary>
	int startSpawnPosX_our;
	int startSpawnPosX_enemy;

	bool battleWin;
	/// <summary>
	/// Once set, Attack_End and TurnChange return at once, so no further attacks are scheduled
	/// after the outcome is decided.
	/// </summary>
	bool isBattleEnd = false;
	/// <summary>
	/// Stats used by the cannon support skill. Its type is set to destroyer so the splash path
	/// applies, and its atk is replaced by the skill's eff_val before each use.
	/// </summary>
	TankDB.TankInfo cannonSupportTankInfo = new TankDB.TankInfo();

	/// <summary>
	/// Slot-indexed arrays. The GameObject arrays stay null for empty slots. The info arrays are
	/// filled in Awake and get hp 0 for empty slots, so they never hold null entries.
	/// </summary>
	GameObject[] tankArray = new GameObject[GameDefine.MaxBattleMember];
	GameObject[] tankArray_enemy = new GameObject[GameDefine.MaxBattleMember];
	TankDB.TankInfo[] tankInfoArray = new TankDB.TankInfo[GameDefine.MaxBattleMember];
	TankDB.TankInfo[] tankInfoArray_enemy = new TankDB.TankInfo[GameDefine.MaxBattleMember];

	/// <summary>
	/// The attacker and damage highlight arrays are filled only for occupied slots. The line
	/// highlight arrays are filled for every slot, and for empty slots the highlight is parented to
	/// the spawn marker.
	/// </summary>
	GameObject[] attackerEffArray = new GameObject[GameDefine.MaxBattleMember];
	GameObject[] attackerEffArray_enemy = new GameObject[GameDefine.MaxBattleMember];
	GameObject[] defenderEffArray = new GameObject[GameDefine.MaxBattleMember];
	GameObject[] defenderEffArray_enemy = new GameObject[GameDefine.MaxBattleMember];
	GameObject[] attackLineEffArray = new GameObject[GameDefine.MaxBattleMember];
	GameObject[] attackLineEffArray_enemy = new GameObject[GameDefine.MaxBattleMember];

	/// <summary>
	/// Only empty slots store their marker here, because their line highlight has no tank to attach
	/// to.
	/// </summary>
	GameObject[] tankSpawnPtArray = new GameObject[GameDefine.MaxBattleMember];
	GameObject[] tankSpawnPtArray_enemy = new GameObject[GameDefine.MaxBattleMember];

	GameObject[] trackSmokeEffArray = new GameObject[GameDefine.MaxBattleMember];
	GameObject[] trackSmokeEffArray_enemy = new GameObject[GameDefine.MaxBattleMember];

	/// <summary>
	/// Hp right after loading, after the enemy level bonus, or after an HP_UP passive. It is the
	/// denominator of every gauge rate and the cap for repair.
	/// </summary>
	int[] maxHp = new int[GameDefine.MaxBattleMember];
	int[] maxHp_enemy = new int[GameDefine.MaxBattleMember];

	/// <summary>
	/// One flag per line. It is true while at least one tank in that line has hp above 0, set at
	/// spawn and recomputed whenever a tank in the line dies.
	/// </summary>
	bool[] attackLineEnable = new bool[3];
	bool[] attackLineEnable_enemy = new bool[3];
	/// <summary>
	/// The three enemy slots struck by the current air strike, chosen by SetTargetAirSupport. They
	/// stay -1 until a target is first chosen.
	/// </summary>
	int[] airSupportTarget = new int[]{-1,-1,-1};

	/// <summary>
	/// The current shot's participants. CannonFires resets them, and for destroyer splash they end
	/// up pointing at the last splash target.
	/// </summary>
	GameObject attacker;
	GameObject defender;
	TankDB.TankInfo attackerInfo;
	TankDB.TankInfo defenderInfo;
	int curAttackPos; //현재 쏘는 탱크 위치
	/// <summary>
	/// -1 when SearchDefenderPos finds no living target.
	/// </summary>
	int defenderPos;

	/// <summary>
	/// Starts at 0 and rises each time the line wraps from 3 back to 1. SaveClearStage grants the
	/// second star when it is below 3 at victory.
	/// </summary>
	int curTurnNum;

	private static BattleCtl Instance = null;
	/// <summary>
	/// Lazily returns the scene's BattleCtl, creating a new GameObject with the component if none
	/// exists.
	/// </summary>
	public static BattleCtl instance
	{
		get
		{
			if (null == Instance)
			{
				Instance = FindObjectOfType(typeof(BattleCtl)) as BattleCtl;

				if (null == Instance)
				{
					Instance = new GameObject("BattleCtl").AddComponent<BattleCtl>();
				}
			}

			return Instance;
		}
	}

	void Awake()
	{
		// Time.timeScale is global and outlives scenes, so it is reset here. BattleStart may raise
		// it again from the stored speed preference.
		Time.timeScale = 1;
		// The info objects must exist before SetTankPosition fills them by ref and before empty
		// slots get hp 0.
		for (int i = 0; i < GameDefine.MaxBattleMember; i++) {
			tankInfoArray[i] = new TankDB.TankInfo ();
			tankInfoArray_enemy[i] = new TankDB.TankInfo ();
		}
		cc = CrossCtl.getInstance (this.gameObject);
		curBattleState = BATTLE_STATE._START;
		curAttackLine = 1;
		curAttackPos_OUR = 0;
		curAttackPos_ENEMY = 0;
		startSpawnPosX_our = -12;
		startSpawnPosX_enemy = 12;
		airSupportAtkDamage = 0;
		isActiveSkillReadying = false;
		isBattleEnd = false;

		// Loaded once here and instantiated per shot in AttackAndHitEff.
		resCannonBall = Resources.Load<GameObject>("prefab/Ball");

		// The order matters. SetBattlefield sets curStageInfo and battleBG, which the next three
		// calls look up, and SetPassiveSkill parents effects to tankArray entries that
		// SetTankPosition creates.
		SetBattlefield ();
		SetTankPosition ();
		SetCannonSupportTank ();
		SetAirSupportPlane ();
		SetPassiveSkill ();
		cc.StartFuelTimer ();
	}

	void Update()
	{
		switch (curBattleState) 
		{
		case BATTLE_STATE._CUT_SCENE:
			break;
		// Runs once, because the state moves to _START_WATE and TankMoveStart later sets
		// _START_MOVE.
		case BATTLE_STATE._START:
			SoundManager.instance.PlayEffSound ("eff17");
			Invoke ("TankMoveStart", 1.0f);
			curBattleState = BATTLE_STATE._START_WATE;
			UI_Battle.instance.BattleTimerStart ();
			break;
		// Set by TankMoveStart. TankMoveToBattlePos schedules BattleStart, which moves the state
		// to _CANNON_FIRE.
		case BATTLE_STATE._START_MOVE:
			TankMoveToBattlePos ();
			curBattleState = BATTLE_STATE._START_WATE;
			break;
		case BATTLE_STATE._START_WATE:
			break;

		
		// The wait before each shot. Cannon_ready then sets _CANNON_READY.
		case BATTLE_STATE._CANNON_FIRE:
			if (isActiveSkillReadying) {
				isActiveSkillReadying = false;
				Invoke ("Cannon_ready", 2.0f);
			} else {
				Invoke ("Cannon_ready", 1.0f);
			}
			curBattleState = BATTLE_STATE._CANNON_WAIT;
			break;
		// CannonFires leaves the state in _CANNON_WAIT, or in _CANNON_FIRE when it hands over to
		// TurnChange.
		case BATTLE_STATE._CANNON_READY:
			CannonFires ();
			break;
		case BATTLE_STATE._CANNON_WAIT:
			break;


		// Set by Attack_End when the attacker index crosses a line boundary.
		case BATTLE_STATE._TURN_CHANGE:
			TurnChange ();
			break;
		case BATTLE_STATE._PAUSE:
			break;


		case BATTLE_STATE._USER_WIN:
			battleWin = true;
			isBattleEnd = true;
			curBattleState = BATTLE_STATE._BATTLE_END_WAIT;

			//보상요청
			JSONClass winJson = new JSONClass ();
			winJson.Add ("cmd", new JSONData ("STAGE_REWARD_REQ"));
			winJson.Add ("msg", new JSONData ("WIN"));
			// Stage level is sent as its integer enum value.
			winJson.Add ("stageLv", new JSONData ((int)Singleton<EntryManager>.instance.GetStageLevelID () + ""));

			// The last three digits of the stage id are 1-based within the campaign. For example,
			// id 1003 maps to list index 2.
			int curStageNum = curStageInfo.id % 1000 - 1;
			// Snapshot taken before SaveClearStage raises the star count, so plusStar is the stars
			// gained. A clear that moves from 1 to 3 sends 2.
			int beforeClearState = InstanceDataManager.curStageClearList[curStageNum];

			string clearInfo = SaveClearStage ();
			int plusStarNum = InstanceDataManager.curStageClearList [curStageNum] - beforeClearState;

			// An empty string from SaveClearStage means no new star was earned.
			if (clearInfo == string.Empty) {
				winJson.Add ("newRecord", new JSONData ("N"));
			} else {
				winJson.Add ("newRecord", new JSONData ("Y"));
				winJson.Add ("record", new JSONData (clearInfo));
				winJson.Add ("plusStar", new JSONData (plusStarNum.ToString()));
			}
			CrossCtl.instance.sendMessageToServer (winJson.ToString());

			// Input stays blocked until the STAGE_REWARD_RPL reply unblocks it.
			UI_Battle.instance.SetUiInputBlock (true);
			break;
		case BATTLE_STATE._USER_LOSE:
			battleWin = false;
			isBattleEnd = true;
			curBattleState = BATTLE_STATE._BATTLE_END_WAIT;

			//보상요청
			JSONClass json = new JSONClass ();
			json.Add ("cmd", new JSONData ("STAGE_REWARD_REQ"));
			json.Add ("msg", new JSONData ("LOSE"));
			CrossCtl.instance.sendMessageToServer (json.ToString());

			UI_Battle.instance.SetUiInputBlock (true);
			break;
		// Reached through BattleEndWait, which the reward reply schedules 2.5 s after it arrives.
		case BATTLE_STATE._BATTLE_END:
			SoundManager.instance.StopBgmSound ();
			if (battleWin) {
				SoundManager.instance.PlayEffSound ("eff11");
			} else {
				SoundManager.instance.PlayEffSound ("eff12");
			}

			UI_Battle.instance.GameResult (battleWin, InstanceDataManager.curStageClearList [curStageInfo.id % 1000 - 1]);
			curBattleState = BATTLE_STATE._BATTLE_END_WAIT;
			Invoke ("ResumeBGM", 2.0f);
			break;
		case BATTLE_STATE._BATTLE_END_WAIT:
				
			break;
		}

		// Runs every frame in every state, so the HP gauges follow the tanks while they move.
		for (int i = 0; i < GameDefine.MaxBattleMember; i++) 
		{
			if (tankArray[i] != null) 
			{
				UI_Battle.instance.SetHpGaugePosition (tankArray [i].transform.position, i, ATTACK_SIDE._OUR);	
			}

			if (tankArray_enemy[i] != null) 
			{
				UI_Battle.instance.SetHpGaugePosition (tankArray_enemy [i].transform.position, i, ATTACK_SIDE._ENEMY);	
			}
		}
	}

	void UserBattleWin()
	{
	}

	/// <summary>
	/// Applies each passive skill (p_a_type 0) to every tank on our team, staggering the effect
	/// start times. For skills [passive, active, passive] the delays are 1.0 and 2.8. For [active,
	/// passive, passive] they are 2.8 and 4.6, because the 1.8 s step depends on the list index and
	/// not on how many passives came before.
	/// </summary>
	void SetPassiveSkill()
	{
		float delayTime = 1.0f;

		List<SkillDB.SkillInfo> skillList = Singleton<EntryManager>.instance.GetBattleSkillInfoList ();
		for (int i = 0; i < skillList.Count; i++) 
		{
			//ACTIVE
			if (skillList [i].p_a_type != 0) {
				continue;
			}

			//2. PASSIVE
			if (i > 0) {
				delayTime += 1.8f;
			}
			AddSkillEff (skillList[i].eff_type, skillList[i].eff_val, delayTime);
		}
	}

	/// <summary>
	/// Only occupied slots are buffed. ATK_UP and DEF_UP feed Damage_Calculator. HP_UP also raises
	/// maxHp, so the gauge starts full. Other effect types do nothing here.
	/// </summary>
	void AddSkillEff(SkillEffType _type, int _addVal, float delayTime)
	{
		for(int i = 0; i < GameDefine.MaxBattleMember; i++)
		{
			if (Singleton<EntryManager>.instance.GetBattleMember () [i] == -1) {
				continue;
			}
			if (_type == SkillEffType._ATK_UP) {
				tankInfoArray [i].atk += _addVal;
				AddPassiveSkillEff ("PassiveEffect_A", delayTime, i);
			} else if (_type == SkillEffType._DEF_UP) {
				tankInfoArray [i].def += _addVal;
				AddPassiveSkillEff ("PassiveEffect_D", delayTime, i);
			} else if (_type == SkillEffType._HP_UP) {
				tankInfoArray [i].hp += _addVal;
				maxHp [i] = tankInfoArray [i].hp;
				AddPassiveSkillEff ("PassiveEffect_H", delayTime, i);
			}
		}
	}

	/// <summary>
	/// The effect is instantiated inactive so that startDelay is set on it and on every child
	/// system before any particles start. It is then parented to the tank at its origin.
	/// </summary>
	void AddPassiveSkillEff(string effName, float delayTime, int tankPos)
	{
		GameObject _effObj = (GameObject)GameObject.Instantiate(Resources.Load(GameDefine.BattleEffPath + effName));
		_effObj.SetActive (false);
		_effObj.GetComponent<ParticleSystem> ().startDelay = delayTime;
		foreach (Transform child in _effObj.transform) {
			child.GetComponent<ParticleSystem> ().startDelay = delayTime;
		}
		_effObj.transform.parent  = tankArray[tankPos].transform;
		_effObj.transform.localPosition = new Vector3 (0, 0, 0);
		_effObj.SetActive (true);
	}

	void Cannon_ready()
	{
		curBattleState = BATTLE_STATE._CANNON_READY;
	}

	void ResumeBGM()
	{
		SoundManager.instance.PlayBgmSound (SoundManager.instance.lastBGM);
	}

	/// <summary>
	/// Smoke starts with the tanks. Setting _START_MOVE makes the next Update call
	/// TankMoveToBattlePos.
	/// </summary>
	void TankMoveStart()
	{
		for (int i = 0; i < GameDefine.MaxBattleMember; i++) {
			if (trackSmokeEffArray [i] != null) {
				trackSmokeEffArray [i].SetActive (true);
			}
			if (trackSmokeEffArray_enemy [i] != null) {
				trackSmokeEffArray_enemy [i].SetActive (true);
			}
		}
		curBattleState = BATTLE_STATE._START_MOVE;
	}

	/// <summary>
	/// Called 2.5 s after the reward reply. _BATTLE_END then shows the result.
	/// </summary>
	void BattleEndWait()
	{
		curBattleState = BATTLE_STATE._BATTLE_END;
	}

	/// <summary>
	/// Raises the current stage's star count and returns the full clear list as a record string, or
	/// an empty string if no star was gained.
	/// </summary>
	string SaveClearStage()
	{
		bool newClear = false;
		int curStageNum = curStageInfo.id % 1000 - 1;

		// The three checks cascade, each reading the value the previous one may have just set. A
		// first clear before turn 3 with no skills equipped goes 0, then 1, then 2, then 3 in one
		// call.
		if (InstanceDataManager.curStageClearList [curStageNum] == 0) {
			newClear = true;
			InstanceDataManager.curStageClearList [curStageNum] = 1;
		}

		if (InstanceDataManager.curStageClearList [curStageNum] == 1 && curTurnNum < 3) {
			newClear = true;
			InstanceDataManager.curStageClearList [curStageNum] = 2;
		}

		if (InstanceDataManager.curStageClearList [curStageNum] == 2 && Singleton<EntryManager>.instance.GetBattleSkillInfoList().Count == 0) {
			newClear = true;
			InstanceDataManager.curStageClearList [curStageNum] = 3;
		}

		// Builds one entry per stage followed by "/". For example, a list of [3,2] becomes "3/2/".
		string clearInfo = string.Empty;
		for (int i = 0; i < InstanceDataManager.curStageClearList.Count; i++) {
			clearInfo += InstanceDataManager.curStageClearList [i];
			clearInfo += "/";
		}

		// When the cleared stage is the last entry, fewer than 50 entries appends "0" to the
		// returned record only (the list itself is not extended). At 50 entries the code instead
		// raises lastOpenCampaignID, and only when the current campaign is the latest open one;
		// this happens whether or not a star was gained.
		if (curStageNum + 1 == InstanceDataManager.curStageClearList.Count) 
		{
			if (InstanceDataManager.curStageClearList.Count < 50) {
				clearInfo += "0";
			} else if (InstanceDataManager.userAccountData.lastOpenCampaignID == Singleton<EntryManager>.instance.GetCampaignID ()) {
				InstanceDataManager.userAccountData.lastOpenCampaignID += 1;
			}
		}

		if (newClear) {
			return clearInfo;
		} else {
			return string.Empty;
		}
	}

	/// <summary>
	/// Turning loop off lets each smoke system finish its current cycle and stop emitting, instead
	/// of cutting it off.
	/// </summary>
	void TrackEffEnd()
	{
		for (int i = 0; i < GameDefine.MaxBattleMember; i++) {
			if (trackSmokeEffArray [i] != null) {
				trackSmokeEffArray [i].GetComponent<ParticleSystem> ().loop = false;
			}
			if (trackSmokeEffArray_enemy [i] != null) {
				trackSmokeEffArray_enemy [i].GetComponent<ParticleSystem> ().loop = false;
			}
		}
	}

	/// <summary>
	/// The tanks move now, the smoke winds down at 3 s, and firing begins at 4 s through
	/// BattleStart.
	/// </summary>
	void TankMoveToBattlePos()
	{
		Invoke ("TrackEffEnd", 3.0f);
		Invoke ("BattleStart", 4.0f);

		// The UI is told who strikes first and whether that side's first line has a live tank.
		bool _isLineAlive = false;
		if (firstAttackSide == ATTACK_SIDE._OUR) {
			_isLineAlive = attackLineEnable [0];
		} else {
			_isLineAlive = attackLineEnable_enemy [0];
		}
		UI_Battle.instance.FirstAttackAni (firstAttackSide, _isLineAlive);

		for (int i = 0; i < GameDefine.MaxBattleMember; i++) {
			if (tankArray[i] == null) {
				continue;
			}
			tankArray[i].GetComponent<MoveTank>().TankMove_Forward(startSpawnPosX_our * -1, 2.5f, null, "TankMove_Stop");
			if(firstAttackSide == ATTACK_SIDE._OUR && i < 3)
			{
				attackLineEffArray [i].SetActive (true);
			}
		}
		for (int i = 0; i < GameDefine.MaxBattleMember; i++) {
			if (tankArray_enemy[i] == null) {
				continue;
			}
			tankArray_enemy[i].GetComponent<MoveTank>().TankMove_Forward(startSpawnPosX_enemy * -1, 2.5f, null, "TankMove_Stop");
			if(firstAttackSide == ATTACK_SIDE._ENEMY && i < 3)
			{
				attackLineEffArray_enemy [i].SetActive (true);
			}
		}
	}

	bool SearchAttackerPos()
	{
		bool _isAttackerFound = false;

		int _curAttackPos;
		if (curAttackSide == ATTACK_SIDE._OUR) {
			_curAttackPos = curAttackPos_OUR;
		} else {
			_curAttackPos = curAttackPos_ENEMY;
		}

		for(; _curAttackPos < GameDefine.MaxBattleMember; _curAttackPos++)
		{
			if (curAttackSide == ATTACK_SIDE._OUR) {
				curAttackPos_OUR = _curAttackPos;
			} else {
				curAttackPos_ENEMY = _curAttackPos;
			}

			if (curAttackLine == 1 && _curAttackPos >= 3) {
				NextAttackerIndexIncrease ();
				break;
			} else if (curAttackLine == 2 && _curAttackPos >= 6) {
				NextAttackerIndexIncrease ();
				break;
			}

			if (curAttackSide == ATTACK_SIDE._OUR) {
				// A slot counts only if its tank object exists and its hp is above 0. Empty slots
				// were given hp 0.
				if (tankArray [_curAttackPos] != null && tankInfoArray [_curAttackPos].hp > 0) {
					_isAttackerFound = true;
					break;
				}
			} else {
				if (tankArray_enemy [_curAttackPos] != null && tankInfoArray_enemy [_curAttackPos].hp > 0) {
					_isAttackerFound = true;
					break;
				}
			}

			if (_curAttackPos == 2 || _curAttackPos == 5 || _curAttackPos == 8) {
				if (_isAttackerFound == false) {
					NextAttackerIndexIncrease ();
					break;
				}
			}
		}
		return _isAttackerFound;
	}

	/// <summary>
	/// Hunters take the first line that has a living tank, front to back. Attackers take a target
	/// in the line matching curAttackLine, falling back to any slot. Every other type targets any
	/// slot. The result is -1 when no target is alive.
	/// </summary>
	int SearchDefenderPos(TankDB.TankInfo attackerInfo)
	{
		int _defenderPos = -1;

		//공격 대상 우선순위
		//1. 어떤 라인을 공격시 비숫한 포지션을 우선한다.
		if (attackerInfo.type == TANK_TYPE._HUNTER)
		{
			_defenderPos = GetHunterTarget ();
		}
		else if(attackerInfo.type == TANK_TYPE._ATTACKER)
		{
			_defenderPos = GetAttackerTarget ();
			if (_defenderPos == -1) {
				_defenderPos = GetDefaultTarget ();
			}
		}
		else //DESTROYER or TERRET
		{
			_defenderPos = GetDefaultTarget ();
		}

		return _defenderPos;
	}

	/// <summary>
	/// Returns -1 for a line with no living tank, which lets SearchDefenderPos fall back to
	/// GetDefaultTarget.
	/// </summary>
	int GetAttackerTarget()
	{
		int _defenderPos = -1;
		if (curAttackSide == ATTACK_SIDE._OUR) 
		{
			if (curAttackLine == 1) {
				_defenderPos = GetTargetPos (tankInfoArray_enemy, Singleton<EntryManager>.instance.GetBattleMember_EnemyID (), 0, 2);
			} else if (curAttackLine == 2) {
				_defenderPos = GetTargetPos (tankInfoArray_enemy, Singleton<EntryManager>.instance.GetBattleMember_EnemyID (), 3, 5);
			} else if (curAttackLine == 3) {
				_defenderPos = GetTargetPos (tankInfoArray_enemy, Singleton<EntryManager>.instance.GetBattleMember_EnemyID (), 6, 8);
			}
		} 
		else 
		{
			if (curAttackLine == 1) {
				_defenderPos = GetTargetPos (tankInfoArray, Singleton<EntryManager>.instance.GetBattleMember (), 0, 2);
			} else if (curAttackLine == 2) {
				_defenderPos = GetTargetPos (tankInfoArray, Singleton<EntryManager>.instance.GetBattleMember (), 3, 5);
			} else if (curAttackLine == 3) {
				_defenderPos = GetTargetPos (tankInfoArray, Singleton<EntryManager>.instance.GetBattleMember (), 6, 8);
			}
		}
		return _defenderPos;
	}

	int GetHunterTarget()
	{
		int _defenderPos = 0;

		if (curAttackSide == ATTACK_SIDE._OUR) 
		{
			_defenderPos = GetTargetPos (tankInfoArray_enemy, Singleton<EntryManager>.instance.GetBattleMember_EnemyID (), 0, 2);
			if (_defenderPos == -1) {
				_defenderPos = GetTargetPos (tankInfoArray_enemy, Singleton<EntryManager>.instance.GetBattleMember_EnemyID (), 3, 5);
			}
			if (_defenderPos == -1) {
				_defenderPos = GetTargetPos (tankInfoArray_enemy, Singleton<EntryManager>.instance.GetBattleMember_EnemyID (), 6, 8);
			}
		} 
		else 
		{
			_defenderPos = GetTargetPos (tankInfoArray, Singleton<EntryManager>.instance.GetBattleMember (),0, 2);
			if (_defenderPos == -1) {
				_defenderPos = GetTargetPos (tankInfoArray, Singleton<EntryManager>.instance.GetBattleMember (), 3, 5);
			}
			if (_defenderPos == -1) {
				_defenderPos = GetTargetPos (tankInfoArray, Singleton<EntryManager>.instance.GetBattleMember (), 6, 8);
			}
		}

		return _defenderPos;
	}

	int GetDefaultTarget()
	{
		int _defenderPos = 0;
		if (curAttackSide == ATTACK_SIDE._OUR) {
			_defenderPos = GetTargetPos (tankInfoArray_enemy, Singleton<EntryManager>.instance.GetBattleMember_EnemyID (), 0, 8);
		} else {
			_defenderPos = GetTargetPos (tankInfoArray, Singleton<EntryManager>.instance.GetBattleMember (), 0, 8);
		}
		return _defenderPos;
	}

	/// <summary>
	/// Picks a random slot in [_randMin, _ranMax]. Random.Range's integer upper bound is exclusive,
	/// hence the +1. If that slot is not valid it searches outward at growing distance, checking
	/// the lower neighbour before the upper one, so ties favour the lower slot.
	/// </summary>
	int GetTargetPos(TankDB.TankInfo[] tanklist, int[] entryTankList, int _randMin, int _ranMax)
	{
		//1. default
		int _targetPos = Random.Range (_randMin, _ranMax + 1);
		bool needOtherTarget = true;
		if (IsTargetOK (tanklist, entryTankList, _targetPos)) {
			needOtherTarget = false;
		}

		//2. 공격탱크 비어있음
		if (needOtherTarget) 
		{
			int _seq = 1;
			// Example over 0..8 with a random pick of 4: it checks 3, 5, 2, 6, 1, 7, 0 and 8. At
			// distance 5 both -1 and 9 are out of range, so the result is -1.
			while (true) {
				int _minusTarget = _targetPos - _seq;
				if (_minusTarget >= _randMin) {
					if (IsTargetOK (tanklist, entryTankList, _minusTarget)) {
						_targetPos = _minusTarget;
						break;
					}
				}

				int _plustTarget = _targetPos + _seq;
				if (_plustTarget <= _ranMax) {
					if (IsTargetOK (tanklist, entryTankList, _plustTarget)) {
						_targetPos = _plustTarget;
						break;
					}	
				}	

				_seq++;

				if (_minusTarget < _randMin && _plustTarget > _ranMax) 
				{
					_targetPos = -1;
					break;
				}
			}


		}
		return _targetPos;
	}

	/// <summary>
	/// A slot must be occupied in the entry list and have hp above 0.
	/// </summary>
	bool IsTargetOK(TankDB.TankInfo[] _tanklist, int[] _entryTankList, int _targetPos)
	{
		bool isTargetOk = false;
		if (_entryTankList [_targetPos] != -1 && _tanklist [_targetPos].hp > 0) 
		{
			isTargetOk = true;
		}
		return isTargetOk;
	}

	/// <summary>
	/// Firing starts with firstAttackSide. The speed preference is stored per nickname and defaults
	/// to 1, and a stored 2 sets the time scale to 1.5.
	/// </summary>
	void BattleStart()
	{
		curBattleState = BATTLE_STATE._CANNON_FIRE;
		curAttackSide = firstAttackSide;

		UI_Battle.instance.SetEnabelSpeedBtn(true);

		if (PlayerPrefs.GetInt(InstanceDataManager.userAccountData.nick + "_speed2x", 1) == 2) {
			UI_Battle.instance.SetTimeScale (1.5f);
		}
	}

	/// <summary>
	/// Sets up one shot for the current side. With no attacker left in the line the method hands
	/// over to TurnChange in the same frame. With no target it waits 1.5 s and calls Attack_End.
	/// Otherwise it lights the attacker and target highlights, turns the attacker toward the
	/// target, and fires 1 s later.
	/// </summary>
	void CannonFires()
	{
		attacker = null;
		defender = null;
		attackerInfo = null;
		defenderInfo = null;

		bool isAttackerFound = SearchAttackerPos ();
		if (isAttackerFound == false) {
			TurnChange ();
			return;
		}

		if (curAttackSide == ATTACK_SIDE._OUR) {
			curAttackPos = curAttackPos_OUR;
		} else {
			curAttackPos = curAttackPos_ENEMY;
		}


		//공격자 세팅
		if (curAttackSide == ATTACK_SIDE._OUR) 
		{
			attacker = tankArray [curAttackPos];
			attackerInfo = tankInfoArray [curAttackPos];
		} 
		else 
		{
			attacker = tankArray_enemy [curAttackPos];
			attackerInfo = tankInfoArray_enemy [curAttackPos];
		}

		defenderPos = SearchDefenderPos (attackerInfo);

		if (defenderPos == -1) 
		{
			Invoke ("Attack_End", 1.5f);
			curBattleState = BATTLE_STATE._CANNON_WAIT;
			return;
		}

		GetDefender (ref defender, ref defenderInfo, defenderPos);

		if (curAttackSide == ATTACK_SIDE._OUR) {
			attackerEffArray [curAttackPos].SetActive (true);
			defenderEffArray_enemy [defenderPos].SetActive (true);
		} else {
			attackerEffArray_enemy [curAttackPos].SetActive (true);
			defenderEffArray [defenderPos].SetActive (true);
		}

		float _distance = Vector3.Distance (attacker.transform.position, defender.transform.position);
		attacker.GetComponent<MoveTank> ().TankRotation (defender.transform.position, _distance);

		Invoke ("FireTargetReady_complete", 1.0f);
		curBattleState = BATTLE_STATE._CANNON_WAIT;
	}

	/// <summary>
	/// Predicts a kill with the same formula HitAndDead uses, before any ball lands. Example: atk
	/// 20 against def 8 at rate 1 deals 12, so a defender with 10 hp returns true.
	/// </summary>
	bool CheckDeadForCameraAni(int atk, int def, float damageRate, int defenderHP)
	{
		bool	_isCameraTurn = false;

		float _damage = Damage_Calculator (atk, 0, def, 0) * damageRate;
		int _resultHp = defenderHP - (int)_damage;

		if (_resultHp <= 0) 
		{
			_isCameraTurn = true;
		}

		return  _isCameraTurn;
	}

	/// <summary>
	/// Fires the main shot with the muzzle flash and recoil. For a destroyer, each valid neighbour
	/// from GetDestroyerAddTarget then takes a splash ball at rate 0.5. If any shot is predicted to
	/// kill, the camera turns left for our attack and right for the enemy's. Attack_End follows 1.8
	/// s later.
	/// </summary>
	void FireTargetReady_complete()
	{
		bool cameraTurn = false;

		if (attackerInfo.type == TANK_TYPE._ATTACKER)
		{
			SoundManager.instance.PlayEffSound("fire_atk");
		}
		else
		{
			SoundManager.instance.PlayEffSound("fire_htr");
		}

		AttackAndHitEff (attacker, defender, true, true, ref attackerInfo, ref defenderInfo, ref defender, 1.0f, defenderPos, -1, false);

		if (CheckDeadForCameraAni (attackerInfo.atk, defenderInfo.def, 1.0f, defenderInfo.hp)) 
		{
			cameraTurn = true;
		}

		if (attackerInfo.type == TANK_TYPE._DESTROYER) 
		{
			// The neighbour table returns only occupied, living slots. Filtered entries are -1 and
			// are skipped below.
			int[] _otherTargets = GetDestroyerAddTarget (defenderPos, false);
			for (int i = 0; i < _otherTargets.Length; i++) 
			{
				if (_otherTargets[i] == -1)
				{
					continue;
				}

				if (curAttackSide == ATTACK_SIDE._OUR) {
					defenderEffArray_enemy [_otherTargets[i]].SetActive (true);
				} else {
					defenderEffArray [_otherTargets[i]].SetActive (true);
				}

				//defender의 위치가 바뀌어 다시 구한다.
				GetDefender (ref defender, ref defenderInfo, _otherTargets[i]);

				float _add_distance = Vector3.Distance (attacker.transform.position, defender.transform.position);
				attacker.GetComponent<MoveTank> ().SetTankCannonAngleForAddTarget (defender.transform.position, _add_distance, false);

				AttackAndHitEff (attacker, defender, false, true, ref attackerInfo, ref defenderInfo, ref defender, 0.5f, _otherTargets[i], i, false);

				if (CheckDeadForCameraAni (attackerInfo.atk, defenderInfo.def, 0.5f, defenderInfo.hp)) 
				{
					cameraTurn = true;
				}
			}
		}


		if (cameraTurn) {
			if (curAttackSide == ATTACK_SIDE._OUR) {
				Camera.main.GetComponent<CameraController> ().Turn_Left ();
			} else {
				Camera.main.GetComponent<CameraController> ().Turn_Right ();
			}
		}

		// Damage is applied when the balls arrive, so this delay gives them time to land before
		// the next attacker is chosen.
		Invoke ("Attack_End", 1.8f);
		curBattleState = BATTLE_STATE._CANNON_WAIT;
	}

	/// <summary>
	/// The ref parameters shadow the fields of the same name, and callers pass the fields
	/// themselves. The defender always comes from the team opposite curAttackSide.
	/// </summary>
	void GetDefender(ref GameObject defender, ref TankDB.TankInfo defenderInfo, int _defenderPos)
	{
		if (curAttackSide == ATTACK_SIDE._OUR) {
			defender = tankArray_enemy [_defenderPos];
			defenderInfo = tankInfoArray_enemy [_defenderPos];
		} else {
			defender = tankArray [_defenderPos];
			defenderInfo = tankInfoArray [_defenderPos];
		}
	}

	void SetLineAlive(int defenderPos)
	{
		int _lineNum = defenderPos / 3;
		int _breakPos = _lineNum * 3;
		bool isLineAluve = false;
		if (curAttackSide == ATTACK_SIDE._OUR) 
		{
			for (int i = _breakPos; i < _breakPos + 3; i++) {
				if (tankInfoArray_enemy [i].hp > 0) {
					isLineAluve = true;
					break;
				}
			}
			attackLineEnable_enemy [_lineNum] = isLineAluve;
		} 
		else 
		{
			for (int i = _breakPos; i < _breakPos + 3; i++) {
				if (tankInfoArray [i].hp > 0) {
					isLineAluve = true;
					break;
				}
			}
			attackLineEnable [_lineNum] = isLineAluve;
		}
	}

	/// <summary>
	/// Resolves a support-skill hit on an enemy tank. It always checks the enemy team, so this path
	/// can only end in a win.
	/// </summary>
	public void HitAndDead_battleEnd_cannon(ref TankDB.TankInfo _attackerInfo, ref TankDB.TankInfo _defenderInfo, ref GameObject defenderObj, float damageRate, int defenderPos)
	{
		if(HitAndDead (ref _attackerInfo, ref _defenderInfo, damageRate, defenderPos, true))
		{
			int _lineNum = defenderPos / 3;
			int _breakPos = _lineNum * 3;
			bool isLineAluve = false;
			for(int i = _breakPos; i < _breakPos + 3; i++)
			{
				if(tankInfoArray_enemy[i].hp > 0)
				{
					isLineAluve = true;
					break;
				}
			}
			attackLineEnable_enemy[_lineNum] = isLineAluve;

			DestroyEff (defenderObj);
			Camera.main.GetComponent<CameraController> ().Shake_Dead ();
			SoundManager.instance.PlayEffSound ("eff10");


			int _gameResult = 0;
			// _gameResult becomes 1 only if every occupied enemy slot has 0 hp. It stays 0 when
			// the first living one is met.
			for (int i = 0; i < GameDefine.MaxBattleMember; i++) {
				if (Singleton<EntryManager>.instance.GetBattleMember_EnemyID () [i] == -1) {
					continue;
				}
				if (tankInfoArray_enemy [i].hp > 0) {
					_gameResult = 0;
					break;
				} else {
					_gameResult = 1;	
				}
			}

			if (_gameResult == 1) {
				UI_Battle.instance.SetTimeScale (1.0f);
				UI_Battle.instance.SetEnabelSpeedBtn(false);
				curBattleState = BATTLE_STATE._USER_WIN;
			}
		}
		else
		{
			Camera.main.GetComponent<CameraController> ().Shake_Hit ();
			defenderObj.GetComponent<MoveTank>().SetRebound();
		}
	}

	/// <summary>
	/// Resolves a normal shot. SetLineAlive and GameEndCheck read curAttackSide at the time of the
	/// call to decide which team was hit.
	/// </summary>
	public void HitAndDead_battleEnd(ref TankDB.TankInfo _attackerInfo, ref TankDB.TankInfo _defenderInfo, ref GameObject defenderObj, float damageRate, int defenderPos)
	{
		
		if(HitAndDead (ref _attackerInfo, ref _defenderInfo, damageRate, defenderPos, false))
		{
			SetLineAlive (defenderPos);
			DestroyEff (defenderObj);
			Camera.main.GetComponent<CameraController> ().Shake_Dead ();
			SoundManager.instance.PlayEffSound ("eff10");

			int _gameResult = GameEndCheck ();
			if (_gameResult == 1) {
				UI_Battle.instance.SetTimeScale (1.0f);
				UI_Battle.instance.SetEnabelSpeedBtn(false);
				curBattleState = BATTLE_STATE._USER_WIN;
			} else if (_gameResult == 2) {
				UI_Battle.instance.SetTimeScale (1.0f);
				UI_Battle.instance.SetEnabelSpeedBtn(false);
				curBattleState = BATTLE_STATE._USER_LOSE;
			}
		}
		else
		{
			Camera.main.GetComponent<CameraController> ().Shake_Hit ();
			defenderObj.GetComponent<MoveTank>().SetRebound();
		}
	}

	/// <summary>
	/// Damage is max(atk minus def, 5) times the rate, truncated to an int. For example, a splash
	/// at rate 0.5 for 5 deals 2. A support-skill hit ignores defence and rate and deals the
	/// attacker's atk. Hp is clamped at 0, and true means the defender died.
	/// </summary>
	bool HitAndDead(ref TankDB.TankInfo attacker, ref TankDB.TankInfo defender, float damageRate, int defenderPos, bool isCannonSupport)
	{
		bool isDead = false;
		//데미지 계산
		float _damage = Damage_Calculator (attacker.atk, 0, defender.def, 0) * damageRate;

		if (isCannonSupport) {
			_damage = attacker.atk;
		}

		defender.hp -= (int)_damage;
		if (defender.hp <= 0) {
			defender.hp = 0;
			isDead = true;
		}

		// SetStateLabel and SetHpGaugeData take the attacking side, so updates for enemy tanks
		// pass _OUR and updates for our tanks pass _ENEMY, as the repair skill also does.
		if (isCannonSupport) {
			float _hpRate = (float)(defender.hp) / (float)(maxHp_enemy [defenderPos]);
			UI_Battle.instance.SetStateLabel (defenderPos, (int)_damage, ATTACK_SIDE._OUR, new Vector4 (1.0f, 0.17f, 0.16f, 1.0f));
			UI_Battle.instance.SetHpGaugeData (_hpRate, defenderPos, ATTACK_SIDE._OUR);
		} else {
			float _hpRate = 0.0f;
			if (curAttackSide == ATTACK_SIDE._OUR) {
				_hpRate = (float)(defender.hp) / (float)(maxHp_enemy [defenderPos]);
				UI_Battle.instance.SetStateLabel (defenderPos, (int)_damage, curAttackSide, new Vector4 (1.0f, 0.17f, 0.16f, 1.0f));
				UI_Battle.instance.SetHpGaugeData (_hpRate, defenderPos, curAttackSide);
			} else {
				_hpRate = (float)(defender.hp) / (float)(maxHp [defenderPos]);
				UI_Battle.instance.SetStateLabel (defenderPos, (int)_damage, curAttackSide, new Vector4 (1.0f, 0.17f, 0.16f, 1.0f));
				UI_Battle.instance.SetHpGaugeData (_hpRate, defenderPos, curAttackSide);
			}
		}
		return isDead;
	}

	/// <summary>
	/// A fixed table gives up to four splash slots for each main slot, not including the main slot
	/// itself. Each entry is then cleared to -1 when that slot is empty or dead in the defending
	/// team: the enemy for support fire and for our attacks, otherwise our team.
	/// </summary>
	int[] GetDestroyerAddTarget(int mainTargetPos, bool isCannonSupport)
	{
		int[] targetArry = new int[]{-1,-1,-1,-1};

		switch (mainTargetPos) {
		case 0:
			targetArry [0] = -1;
			targetArry [1] = 1;
			targetArry [2] = 5;
			targetArry [3] = -1;
			break;
		case 1:
			targetArry [0] = -1;
			targetArry [1] = 2;
			targetArry [2] = 4;
			targetArry [3] = 0;
			break;
		case 2:
			targetArry [0] = -1;
			targetArry [1] = -1;
			targetArry [2] = 3;
			targetArry [3] = 1;
			break;
		case 3:
			targetArry [0] = 2;
			targetArry [1] = -1;
			targetArry [2] = 8;
			targetArry [3] = 4;
			break;
		case 4:
			targetArry [0] = 1;
			targetArry [1] = 3;
			targetArry [2] = 7;
			targetArry [3] = 5;
			break;
		case 5:
			targetArry [0] = 0;
			targetArry [1] = 4;
			targetArry [2] = 6;
			targetArry [3] = -1;
			break;
		case 6:
			targetArry [0] = 5;
			targetArry [1] = 7;
			targetArry [2] = -1;
			targetArry [3] = -1;
			break;
		case 7:
			targetArry [0] = 4;
			targetArry [1] = 8;
			targetArry [2] = -1;
			targetArry [3] = 6;
			break;
		case 8:
			targetArry [0] = 3;
			targetArry [1] = -1;
			targetArry [2] = -1;
			targetArry [3] = 7;
			break;
		}

		for (int i = 0; i < targetArry.Length; i++) {
			if (targetArry [i] == -1) {
				continue;
			}

			if (isCannonSupport) 
			{
				if(Singleton<EntryManager>.instance.GetBattleMember_EnemyID()[targetArry[i]] == -1)
				{
					targetArry [i] = -1;
				}
				else if(tankInfoArray_enemy [targetArry [i]].hp <= 0)
				{
					targetArry [i] = -1;
				}
			}
			else if (curAttackSide == ATTACK_SIDE._OUR) 
			{
				if(Singleton<EntryManager>.instance.GetBattleMember_EnemyID()[targetArry[i]] == -1)
				{
					targetArry [i] = -1;
				}
				else if(tankInfoArray_enemy [targetArry [i]].hp <= 0)
				{
					targetArry [i] = -1;
				}
			}
			else 
			{
				if (Singleton<EntryManager>.instance.GetBattleMember () [targetArry [i]] == -1) {
					targetArry [i] = -1;
				} else if (tankInfoArray [targetArry [i]].hp <= 0) {
					targetArry [i] = -1;
				}
			}
		}
		return targetArry;
	}


	/// <summary>
	/// The explosion is placed at the tank's world position without a parent, while the scorch
	/// effect is parented to the tank. The tank's meshes are blacked out, and turret models are
	/// looked up under Turret and Turret/Cannon, others under Cannon.
	/// </summary>
	void DestroyEff(GameObject _defender)
	{
		//destruct
		GameObject _destructEffObj = (GameObject)GameObject.Instantiate (Resources.Load (GameDefine.BattleEffPath + "ExplosionEffect"));
		_destructEffObj.transform.position = _defender.transform.position;

		GameObject _destructDarkEffObj = (GameObject)GameObject.Instantiate (Resources.Load (GameDefine.BattleEffPath + "LandDamageEffect"));
		_destructDarkEffObj.transform.parent = _defender.transform;
		_destructDarkEffObj.transform.localPosition = new Vector3 (0, 0, 0);

		_defender.transform.Find("Body").GetComponent<MeshRenderer>().material.color = new Vector4(0, 0, 0, 0);
		_defender.transform.Find("LeftTrack").GetComponent<MeshRenderer>().material.color = new Vector4(0, 0, 0, 0);
		_defender.transform.Find("RightTrack").GetComponent<MeshRenderer>().material.color = new Vector4(0, 0, 0, 0);
		if (_defender.GetComponent<MoveTank> ().GetTankTypeIsTerret ()) {
			_defender.transform.Find("Turret").GetComponent<MeshRenderer>().material.color = new Vector4(0, 0, 0, 0);
			_defender.transform.Find("Turret/Cannon").GetComponent<MeshRenderer>().material.color = new Vector4(0, 0, 0, 0);
		} else {
			_defender.transform.Find("Cannon").GetComponent<MeshRenderer>().material.color = new Vector4(0, 0, 0, 0);
		}

		_defender.GetComponent<MoveTank> ().TankDestroy ();
	}


	/// <summary>
	/// Checks the team opposite curAttackSide. It returns 0 at the first occupied slot with hp
	/// left, 1 when our attack has emptied the enemy team, and 2 when the enemy has emptied ours. A
	/// defending team with no occupied slot also yields 0.
	/// </summary>
	int GameEndCheck()
	{
		int _battleResult = 0;

		//게임이 끝난지 체크
		for (int i = 0; i < GameDefine.MaxBattleMember; i++) {
			if (curAttackSide == ATTACK_SIDE._OUR) {
				if (Singleton<EntryManager>.instance.GetBattleMember_EnemyID () [i] == -1) {
					continue;
				}
				if (tankInfoArray_enemy [i].hp > 0) {
					return 0;
				} else {
					_battleResult = 1;
				}
			} else {
				if (Singleton<EntryManager>.instance.GetBattleMember () [i] == -1) {
					continue;
				}
				if (tankInfoArray [i].hp > 0 && tankInfoArray[i] != null) {
					return 0;
				} else {
					_battleResult = 2;
				}
			}
		}

		return _battleResult;
	}

	void AttackAndHitEff(GameObject _attacker, GameObject _defender, bool _playAtkEff, bool _playDefEff, ref TankDB.TankInfo _attackerInfo, ref TankDB.TankInfo _defenderInfo, ref GameObject defenderObj, float damageRate, int defenderPos, int addTargetPos, bool _isCannonSupport)
	{
		// The fire point sits under Cannon on plain models and under Turret/Cannon on turret
		// models.
		Transform _firePoint = _attacker.transform.Find ("Cannon/FirePoint");
		if (_firePoint == null) {
			_firePoint = _attacker.transform.Find ("Turret/Cannon/FirePoint");
		}

		// Destroyer splash shots pass false here, so only the main shot shows a muzzle flash and
		// recoil.
		if (_playAtkEff) {
			GameObject _attackEffObj = (GameObject)GameObject.Instantiate (Resources.Load (GameDefine.BattleEffPath + "FireEffect"));
			_attackEffObj.transform.parent = _firePoint;
			_attackEffObj.transform.localPosition = new Vector3 (0, 0, 0);

			_attacker.GetComponent<MoveTank> ().SetRebound ();
		}

		if (_playDefEff) {

			GameObject cannonBall = (GameObject)GameObject.Instantiate (resCannonBall);
			float _add_distance = Vector3.Distance (_firePoint.position, _defender.transform.position);
			cannonBall.GetComponent<Ball> ().SetShotPosition (_firePoint, _add_distance, _defender.transform, _attackerInfo.type, false, _isCannonSupport);
			// The ball receives ref handles to the info objects, so its hit changes the shared
			// tankInfoArray entries that the rest of the battle reads.
			cannonBall.GetComponent<Ball> ().SetHitEffObjInfo (ref _attackerInfo, ref _defenderInfo, ref defenderObj, damageRate, defenderPos);
		}
	}

	int NextAttackerIndexIncrease()
	{
		int _curAttackPos = 0;
		if (curAttackSide == ATTACK_SIDE._OUR) {
			curAttackPos_OUR++;
			_curAttackPos = curAttackPos_OUR;
		} else {
			curAttackPos_ENEMY++;
			_curAttackPos = curAttackPos_ENEMY;
		}
		return _curAttackPos;
	}

	/// <summary>
	/// Moves to the next attacker after a shot. An index of 3, 6 or 9 means the line is done and
	/// triggers a turn change. For example, index 1 becomes 2 and fires again, while 2 becomes 3
	/// and switches sides. All highlights are then cleared.
	/// </summary>
	void Attack_End()
	{
		if (isBattleEnd) {
			return;
		}

		int _curAttackPos = NextAttackerIndexIncrease ();

		if (_curAttackPos == 3 || _curAttackPos == 6 || _curAttackPos == 9) {
			curBattleState = BATTLE_STATE._TURN_CHANGE;	
		} else {
			curBattleState = BATTLE_STATE._CANNON_FIRE;
		}

		for (int i = 0; i < GameDefine.MaxBattleMember; i++) 
		{
			if (attackerEffArray [i] != null) {
				attackerEffArray [i].SetActive (false);
				// The damage highlight is created together with the attacker highlight for
				// occupied slots, so the attacker check also guards this one.
				defenderEffArray [i].SetActive (false);
			}

			if (attackerEffArray_enemy [i] != null) {
				attackerEffArray_enemy [i].SetActive (false);
				defenderEffArray_enemy [i].SetActive (false);
			}
		}
	}

	/// <summary>
	/// Returns false when the current side's current line has no living tank.
	/// </summary>
	bool IsNeedTurnChangeAni()
	{
		bool isNeedTurnChangeAni = true;

		if (curAttackSide == ATTACK_SIDE._OUR) {
			if (attackLineEnable [curAttackLine - 1] == false) {
				isNeedTurnChangeAni = false;
			}
		} else {
			if (attackLineEnable_enemy [curAttackLine - 1] == false) {
				isNeedTurnChangeAni = false;
			}
		}

		return isNeedTurnChangeAni;
	}

	/// <summary>
	/// Adds 15 hp to each living tank on our team, capped at maxHp. For example, 40 of 50 becomes
	/// 50, but the label still shows 15. The other skill buttons are then enabled again.
	/// </summary>
	void SkillPlayRepair()
	{
		SoundManager.instance.PlayEffSound ("eff16");

		for (int i = 0; i < GameDefine.MaxBattleMember; i++) {
			if (tankArray [i] != null) {
				if (tankInfoArray [i].hp <= 0) {
					continue;
				}

				GameObject _effObj = (GameObject)GameObject.Instantiate (Resources.Load (GameDefine.BattleEffPath + "RepairEffect"));
				_effObj.transform.parent = tankArray [i].transform;
				_effObj.transform.localPosition = new Vector3 (0, 0, 0);

				int _repairHp = 15;
				float _hpRate = 0.0f;
				tankInfoArray [i].hp += _repairHp;


				if (tankInfoArray [i].hp >= maxHp [i]) {
					tankInfoArray [i].hp = maxHp [i];
				}

				_hpRate = (float)(tankInfoArray [i].hp) / (float)(maxHp [i]);
				UI_Battle.instance.SetStateLabel (i, _repairHp, ATTACK_SIDE._ENEMY, new Vector4 (0.17f, 1.0f, 0.16f, 1.0f));
				UI_Battle.instance.SetHpGaugeData (_hpRate, i, ATTACK_SIDE._ENEMY);

			}
		}

		UI_Battle.instance.SetOtherSkillBtnEnable (true, -1);
		Camera.main.GetComponent<CameraController> ().Skill_Repair ();
	}

	/// <summary>
	/// Picks a random enemy slot. If that slot is empty or dead and any enemy still has hp, it
	/// walks forward, wrapping at the end, to the next living slot; empty slots have hp 0 and are
	/// skipped. Example: 7 is dead and 8 is empty, so 0 is chosen if it is alive.
	/// </summary>
	void SkillPlayCannonSupport()
	{
		SoundManager.instance.PlayEffSound ("eff15");

		cannonSupportTank.SetActive (true);
		int _targetPos = Random.Range (0, GameDefine.MaxBattleMember);

		if (Singleton<EntryManager>.instance.GetBattleMember_EnemyID()[_targetPos] == -1 || tankInfoArray_enemy [_targetPos].hp <= 0) 
		{
			bool _searchTarget = true;
			for (int i = 0; i < tankInfoArray_enemy.Length; i++) 
			{
				if (tankInfoArray_enemy [i].hp > 0)
				{
					while (true) 
					{
						_targetPos++;
						if (_targetPos >= tankInfoArray_enemy.Length) 
						{
							_targetPos = 0;
						}

						if (tankInfoArray_enemy [_targetPos].hp > 0) {
							break;
						}
					}
					_searchTarget = false;
					break;
				}
			}

			if (_searchTarget) 
			{
				_targetPos = -1;
			}
		}

		if (_targetPos == -1) {
			return;
		}

		GameObject _defender = tankArray_enemy [_targetPos];

		defenderEffArray_enemy [_targetPos].SetActive (true);

		float _add_distance = Vector3.Distance (cannonSupportTank.transform.position, _defender.transform.position);
		cannonSupportTank.GetComponent<MoveTank> ().SetTankCannonAngleForAddTarget (_defender.transform.position, _add_distance, true);

		AttackAndHitEff (cannonSupportTank, _defender, false, true, ref cannonSupportTankInfo, ref tankInfoArray_enemy[_targetPos], ref _defender, 1.0f, _targetPos, -1, true);

		// The support tank is set up as a destroyer, so each valid neighbour also takes a
		// full-rate hit, not the half rate used for normal destroyer splash.
		if (cannonSupportTankInfo.type == TANK_TYPE._DESTROYER) 
		{
			int[] _otherTargets = GetDestroyerAddTarget (_targetPos, true);
			for (int i = 0; i < _otherTargets.Length; i++) 
			{
				if (_otherTargets[i] < 0 || _otherTargets[i] >= GameDefine.MaxBattleMember)
				{
					continue;
				}

				defenderEffArray_enemy [_otherTargets[i]].SetActive (true);
				GameObject _addTarget = tankArray_enemy [_otherTargets[i]];

				float _add_distance2 = Vector3.Distance (cannonSupportTank.transform.position, _addTarget.transform.position);
				cannonSupportTank.GetComponent<MoveTank> ().SetTankCannonAngleForAddTarget (_addTarget.transform.position, _add_distance2, true);
				AttackAndHitEff (cannonSupportTank, _addTarget, false, true, ref cannonSupportTankInfo, ref tankInfoArray_enemy[_otherTargets[i]], ref _addTarget, 1.0f, _otherTargets[i], i, true);
			}
		}

		UI_Battle.instance.SetOtherSkillBtnEnable (true, -1);
		Camera.main.GetComponent<CameraController> ().Skill_Cannon ();
		// The support tank is hidden again 2 s after firing.
		Invoke ("CannonSupportTank_off", 2.0f);
	}


	void CannonSupportTank_off()
	{
		cannonSupportTank.SetActive (false);
	}

	/// <summary>
	/// The tween is added on first use and reused afterwards. It moves the plane 37 units along x
	/// over 1.5 s, and because it respects the time scale, speed-up shortens the flight.
	/// AirPlaneMoveEnd runs when it finishes, while targets are picked and highlighted at once.
	/// </summary>
	void SkillPlayAirSupport()
	{
		SoundManager.instance.PlayEffSound ("eff14");

		airSupportPlane.SetActive (true);
		TweenPosition tweenPos = airSupportPlane.GetComponent<TweenPosition>();
		if (tweenPos == null) {
			Vector3 _startPos = airSupportPlane.transform.position;
			tweenPos = airSupportPlane.AddComponent<TweenPosition>();
			tweenPos.from = _startPos;
			tweenPos.ignoreTimeScale = false;
			tweenPos.to = new Vector3 (_startPos.x + 37.0f, _startPos.y, _startPos.z);
			tweenPos.style = UITweener.Style.Once;
			tweenPos.duration = 1.5f;
			tweenPos.SetOnFinished (new EventDelegate (this, "AirPlaneMoveEnd"));
		}

		tweenPos.ResetToBeginning ();
		tweenPos.PlayForward ();
		SetTargetAirSupport ();

		Camera.main.GetComponent<CameraController> ().Skill_Air ();
	}

	void SetTargetAirSupport()
	{
		// Random.Range excludes its integer upper bound, so the first pick is a slot from 0 to 7.
		// Slot 8 can still be reached by the forward search below.
		int _targetPos = Random.Range (0, 8);

		if (Singleton<EntryManager>.instance.GetBattleMember_EnemyID()[_targetPos] == -1 || tankInfoArray_enemy [_targetPos].hp <= 0) 
		{
			bool _searchTarget = true;
			for (int i = 0; i < tankInfoArray_enemy.Length; i++) 
			{
				if (tankInfoArray_enemy [i].hp > 0)
				{
					while (true) 
					{
						_targetPos++;
						if (_targetPos >= tankInfoArray_enemy.Length) 
						{
							_targetPos = 0;
						}

						if (tankInfoArray_enemy [_targetPos].hp > 0) {
							break;
						}
					}
					_searchTarget = false;
					break;
				}
			}

			if (_searchTarget) 
			{
				_targetPos = -1;
			}
		}

		// With no living enemy, airSupportTarget keeps its previous contents.
		if (_targetPos == -1) {
			return;
		}

		// Each slot maps to a fixed group of three, and every member of a group maps to the same
		// group. For example, picking 5 targets slots 0, 5 and 6.
		switch (_targetPos) 
		{
		case 0:case 5:case 6:
			//line 0
			airSupportTarget [0] = 0;
			airSupportTarget [1] = 5;
			airSupportTarget [2] = 6;
			break;
		case 1:case 4:case 7:
			//line 1
			airSupportTarget [0] = 1;
			airSupportTarget [1] = 4;
			airSupportTarget [2] = 7;
			break;
		case 2:case 3:case 8:
			//line 2
			airSupportTarget [0] = 2;
			airSupportTarget [1] = 3;
			airSupportTarget [2] = 8;
			break;
		}


		for (int i = 0; i < airSupportTarget.Length; i++) {
			if (tankArray_enemy [airSupportTarget [i]] == null || tankInfoArray_enemy [airSupportTarget [i]].hp <= 0) {
				continue;
			}
			defenderEffArray_enemy [airSupportTarget [i]].SetActive (true);
		}
	}

	/// <summary>
	/// Places three explosions on the first target in the group that has a tank, offsetting them
	/// along its local z axis and choosing start delays by that target's position in the group. The
	/// damage for group entries 0, 1 and 2 is applied after delays 0, 1 and 2 respectively. For the
	/// first entry those are 0, 0.15 and 0.3 s.
	/// </summary>
	void AirPlaneMoveEnd()
	{
		GameObject _airEffObj_0 = (GameObject)GameObject.Instantiate (Resources.Load (GameDefine.BattleEffPath + "ExplosionEffect"));
		GameObject _airEffObj_1 = (GameObject)GameObject.Instantiate (Resources.Load (GameDefine.BattleEffPath + "ExplosionEffect"));
		GameObject _airEffObj_2 = (GameObject)GameObject.Instantiate (Resources.Load (GameDefine.BattleEffPath + "ExplosionEffect"));
		_airEffObj_0.SetActive (false);
		_airEffObj_1.SetActive (false);
		_airEffObj_2.SetActive (false);

		float startDelay_0 = 0.0f;
		float startDelay_1 = 0.0f;
		float startDelay_2 = 0.0f;

		// The break at the end of the loop means only the first existing target is used for
		// placement.
		for (int i = 0; i < airSupportTarget.Length; i++) {
			if (airSupportTarget [i] == -1) {
				return;
			}
			if (tankArray_enemy [airSupportTarget [i]] == null) {
				continue;
			}
			_airEffObj_0.transform.parent = tankArray_enemy [airSupportTarget [i]].transform;
			_airEffObj_1.transform.parent = tankArray_enemy [airSupportTarget [i]].transform;
			_airEffObj_2.transform.parent = tankArray_enemy [airSupportTarget [i]].transform;

			_airEffObj_0.transform.localRotation = tankArray_enemy [airSupportTarget [i]].transform.rotation;
			_airEffObj_1.transform.localRotation = tankArray_enemy [airSupportTarget [i]].transform.rotation;
			_airEffObj_2.transform.localRotation = tankArray_enemy [airSupportTarget [i]].transform.rotation;

			if (i == 0)
			{
				_airEffObj_0.transform.localPosition = new Vector3 (0, 0, 0);
				_airEffObj_1.transform.localPosition = new Vector3 (0, 0, -3);
				_airEffObj_2.transform.localPosition = new Vector3 (0, 0, -6);

				startDelay_0 = 0.0f;
				startDelay_1 = 0.15f;
				startDelay_2 = 0.3f;
			}
			else if (i == 1) 
			{
				_airEffObj_0.transform.localPosition = new Vector3 (0, 0, 0);
				_airEffObj_1.transform.localPosition = new Vector3 (0, 0, 3);
				_airEffObj_2.transform.localPosition = new Vector3 (0, 0, -3);

				startDelay_0 = 0.15f;
				startDelay_1 = 0.0f;
				startDelay_2 = 0.3f;
			}
			else if (i == 2) 
			{
				_airEffObj_0.transform.localPosition = new Vector3 (0, 0, 0);
				_airEffObj_1.transform.localPosition = new Vector3 (0, 0, 6);
				_airEffObj_2.transform.localPosition = new Vector3 (0, 0, 3);

				startDelay_0 = 0.3f;
				startDelay_1 = 0.0f;
				startDelay_2 = 0.15f;
			}

			_airEffObj_0.GetComponent<ParticleSystem> ().startDelay = startDelay_0;
			_airEffObj_0.transform.Find ("Spark").GetComponent<ParticleSystem> ().startDelay = startDelay_0;
			_airEffObj_0.transform.Find ("SmokeEffect").GetComponent<ParticleSystem> ().startDelay = startDelay_0;
			_airEffObj_0.transform.Find ("Sprak2").GetComponent<ParticleSystem> ().startDelay = startDelay_0;

			_airEffObj_1.GetComponent<ParticleSystem> ().startDelay = startDelay_1;
			_airEffObj_1.transform.Find ("Spark").GetComponent<ParticleSystem> ().startDelay = startDelay_1;
			_airEffObj_1.transform.Find ("SmokeEffect").GetComponent<ParticleSystem> ().startDelay = startDelay_1;
			_airEffObj_1.transform.Find ("Sprak2").GetComponent<ParticleSystem> ().startDelay = startDelay_1;

			_airEffObj_2.GetComponent<ParticleSystem> ().startDelay = startDelay_2;
			_airEffObj_2.transform.Find ("Spark").GetComponent<ParticleSystem> ().startDelay = startDelay_2;
			_airEffObj_2.transform.Find ("SmokeEffect").GetComponent<ParticleSystem> ().startDelay = startDelay_2;
			_airEffObj_2.transform.Find ("Sprak2").GetComponent<ParticleSystem> ().startDelay = startDelay_2;
			break;
		}

		airSupportPlane.SetActive (false);
		UI_Battle.instance.SetOtherSkillBtnEnable (true, -1);
		_airEffObj_0.SetActive (true);
		_airEffObj_1.SetActive (true);
		_airEffObj_2.SetActive (true);

		// Invoke times match the particle start delays, so each blast's damage lands as its
		// explosion starts.
		Invoke ("AirSupportDamage_1", startDelay_0);
		Invoke ("AirSupportDamage_2", startDelay_1);
		Invoke ("AirSupportDamage_3", startDelay_2);
	}

	void AirSupportDamage_1()
	{
		AirSupportDamage (0);
	}
	void AirSupportDamage_2()
	{
		AirSupportDamage (1);
	}
	void AirSupportDamage_3()
	{
		AirSupportDamage (2);
	}

	/// <summary>
	/// Deals airSupportAtkDamage with no defence. A target already empty or dead is skipped, so a
	/// tank is never hit after dying. A kill recomputes the line flag and checks for a win over the
	/// enemy team.
	/// </summary>
	void AirSupportDamage(int idx)
	{
		SoundManager.instance.PlayEffSound ("eff9");

		if (tankArray_enemy [airSupportTarget [idx]] == null || tankInfoArray_enemy [airSupportTarget [idx]].hp <= 0) {
			return;
		}

		float _hpRate = 0.0f;
		bool isDead = false;

		//데미지 계산
		tankInfoArray_enemy [airSupportTarget [idx]].hp -= airSupportAtkDamage;

		//데미지 결과 처리
		if (tankInfoArray_enemy [airSupportTarget [idx]].hp <= 0) {
			tankInfoArray_enemy [airSupportTarget [idx]].hp = 0;
			isDead = true;
		}

		_hpRate = (float)(tankInfoArray_enemy [airSupportTarget [idx]].hp) / (float)(maxHp_enemy [airSupportTarget [idx]]);
		UI_Battle.instance.SetStateLabel (airSupportTarget [idx], airSupportAtkDamage, ATTACK_SIDE._OUR, new Vector4 (1.0f, 0.17f, 0.16f, 1.0f));
		UI_Battle.instance.SetHpGaugeData (_hpRate, airSupportTarget [idx], ATTACK_SIDE._OUR);

		if (isDead) 
		{
			int _lineNum = airSupportTarget [idx] / 3;
			int _breakPos = _lineNum * 3;
			bool isLineAluve = false;
			for(int i = _breakPos; i < _breakPos + 3; i++)
			{
				if(tankInfoArray_enemy[i].hp > 0)
				{
					isLineAluve = true;
					break;
				}
			}
			attackLineEnable_enemy[_lineNum] = isLineAluve;

			DestroyEff (tankArray_enemy [airSupportTarget [idx]]);
			Camera.main.GetComponent<CameraController> ().Shake_Dead ();
			SoundManager.instance.PlayEffSound ("eff10");

			int _gameResult = 0;
			for (int i = 0; i < GameDefine.MaxBattleMember; i++) {
				if (Singleton<EntryManager>.instance.GetBattleMember_EnemyID () [i] == -1) {
					continue;
				}
				if (tankInfoArray_enemy [i].hp > 0) {
					_gameResult = 0;
					break;
				} else {
					_gameResult = 1;
				}
			}

			if (_gameResult == 1) {
				UI_Battle.instance.SetTimeScale (1.0f);
				UI_Battle.instance.SetEnabelSpeedBtn(false);
				curBattleState = BATTLE_STATE._USER_WIN;
			}
		} else {
			Camera.main.GetComponent<CameraController> ().Shake_Hit ();
			tankArray_enemy [airSupportTarget [idx]].GetComponent<MoveTank> ().SetRebound ();
		}
	}

	/// <summary>
	/// The button index is used as the index into the battle skill list. Air and cannon support
	/// copy eff_val into their damage before starting after 0.5 s, and repair starts after 1 s.
	/// </summary>
	void ActiveSkillReady(int skillBtnIndex)
	{
		isActiveSkillReadying = true;
		UI_Battle.instance.ActiveSkillReadyLabelOff();
		UI_Battle.instance.ActiveSkillStartLabel (skillBtnIndex);

		if (Singleton<EntryManager>.instance.GetBattleSkillInfoList () [skillBtnIndex].eff_type == SkillEffType._AIR_SUPPORT) {
			airSupportAtkDamage = Singleton<EntryManager>.instance.GetBattleSkillInfoList () [skillBtnIndex].eff_val;
			Invoke ("SkillPlayAirSupport", 0.5f);
		} else if (Singleton<EntryManager>.instance.GetBattleSkillInfoList () [skillBtnIndex].eff_type == SkillEffType._CANNON_SUPPORT) {
			cannonSupportTankInfo.atk = Singleton<EntryManager>.instance.GetBattleSkillInfoList () [skillBtnIndex].eff_val;
			Invoke ("SkillPlayCannonSupport", 0.5f);
		} else if (Singleton<EntryManager>.instance.GetBattleSkillInfoList () [skillBtnIndex].eff_type == SkillEffType._REPAIR_SUPPORT) {
			Invoke ("SkillPlayRepair", 1.0f);
		}
	}

	/// <summary>
	/// Returns at once after the battle has ended. Otherwise it fires at most one ready active
	/// skill, checking buttons 1 to 3 in order, then hands the attack to the other side.
	/// </summary>
	void TurnChange()
	{
		if (isBattleEnd) {
			return;
		}

		if (UI_Battle.instance.GetSkillReady1())
		{
			ActiveSkillReady (0); 	
		}
		else if (UI_Battle.instance.GetSkillReady2())
		{
			ActiveSkillReady (1);
		}
		else if (UI_Battle.instance.GetSkillReady3())
		{
			ActiveSkillReady (2);
		}


		UI_Battle.instance.TurnEndAni (curAttackSide);

		// Only the side about to attack has its index reset, and only when it has run past the
		// last slot.
		if (curAttackSide == ATTACK_SIDE._OUR) {
			if (curAttackPos_ENEMY >= GameDefine.MaxBattleMember) {
				curAttackPos_ENEMY = 0;
			}

			curAttackSide = ATTACK_SIDE._ENEMY;
		} else {
			if (curAttackPos_OUR >= GameDefine.MaxBattleMember) {
				curAttackPos_OUR = 0;
			}
			curAttackSide = ATTACK_SIDE._OUR;
		}

		if (firstAttackSide == curAttackSide) {
			curAttackLine++;
			if (curAttackLine == 4) {
				curAttackLine = 1;
				curTurnNum++;
				UI_Battle.instance.SetCurTurnLabel (curTurnNum);
			}
		}

		for (int i = 0; i < GameDefine.MaxBattleMember; i++) {
			if (attackLineEffArray [i] != null) {
				attackLineEffArray [i].SetActive (false);	
			}
			if (attackLineEffArray_enemy [i] != null) {
				attackLineEffArray_enemy [i].SetActive (false);
			}
		}

		int _setLine = (curAttackLine - 1) * 3;
		if (curAttackSide == ATTACK_SIDE._OUR) {
			for (int i = _setLine; i < _setLine + 3; i++) {
				if (attackLineEffArray [i] != null) {
					attackLineEffArray [i].SetActive (true);
				}
			}
		} else {
			for (int i = _setLine; i < _setLine + 3; i++) {
				if (attackLineEffArray_enemy [i] != null) {
					attackLineEffArray_enemy [i].SetActive (true);
				}
			}
		}

		curBattleState = BATTLE_STATE._CANNON_FIRE;

		UI_Battle.instance.TurnStartAni (curAttackSide);
	}

	/// <summary>
	/// The stage's firstAttack value is cast straight to ATTACK_SIDE.
	/// </summary>
	void SetBattlefield()
	{
		curStageInfo = Singleton<EntryManager>.instance.GetCurStageInfo ();
		curBgInfo = StaticDataManager.GetBgInfo (curStageInfo.bgID);

		battleBG = (GameObject)GameObject.Instantiate (Resources.Load (GameDefine.BattleBgPrefabPath + curBgInfo.prefabName));
		battleBG.transform.position = new Vector3 (0, 0, 0);
		SetBattleFieldDeco ();
		firstAttackSide = (ATTACK_SIDE)curStageInfo.firstAttack;
	}

	/// <summary>
	/// Decoration objects are parented to the battlefield at their stored local positions.
	/// </summary>
	void SetBattleFieldDeco()
	{
		for (int i = 0; i < curBgInfo.deco.Count; i++) 
		{
			GameObject _decoObj = (GameObject)GameObject.Instantiate (Resources.Load (GameDefine.BattleBgPrefabPath + curBgInfo.deco[i].prefabName));

			_decoObj.transform.parent = battleBG.transform;
			_decoObj.transform.localPosition = curBgInfo.deco[i].pos;
		}
	}

	/// <summary>
	/// Each effect is created inactive and stored at the tank's slot. Track smoke attaches to the
	/// right track for our tanks and the left track for the enemy's. Other effects sit 0.2 units
	/// above the parent's origin.
	/// </summary>
	void AddTankEff(string effName, GameObject[] parentArry, GameObject[] effObjArry, int tankIndex, bool isTrackEff, bool isEnemy)
	{
		GameObject _effObj = (GameObject)GameObject.Instantiate (Resources.Load (GameDefine.BattleEffPath + effName));
		effObjArry [tankIndex] = _effObj;
		effObjArry [tankIndex].SetActive (false);

		if (isTrackEff) {
			if (!isEnemy) {
				_effObj.transform.parent = parentArry [tankIndex].transform.Find ("RightTrack");
			} else {
				_effObj.transform.parent = parentArry [tankIndex].transform.Find ("LeftTrack");
			}
			_effObj.transform.localPosition = new Vector3 (0, 0, 0);
		} else {
			_effObj.transform.parent = parentArry [tankIndex].transform;
			_effObj.transform.localPosition = new Vector3 (0, 0.2f, 0);
		}

	}

	/// <summary>
	/// Placed at a fixed world position, facing the same way as our slot 7 marker, and hidden until
	/// the air skill runs.
	/// </summary>
	void SetAirSupportPlane()
	{
		GameObject targetPosition = battleBG.transform.Find ("TankPos/Pos7").gameObject;
		Vector3 _pos = new Vector3 (-19, 5, -10);
		airSupportPlane = (GameObject)GameObject.Instantiate (Resources.Load ("prefab/AirPlane_JU88_body")); 
		airSupportPlane.transform.parent = battleBG.transform;
		airSupportPlane.transform.position = _pos;
		airSupportPlane.transform.rotation = targetPosition.transform.rotation;
		airSupportPlane.SetActive (false);
	}

	/// <summary>
	/// Default atk 15 until ActiveSkillReady replaces it with the skill's value.
	/// </summary>
	void SetCannonSupportTank()
	{
		cannonSupportTankInfo.hp = 1;
		cannonSupportTankInfo.atk = 15;
		cannonSupportTankInfo.type = TANK_TYPE._DESTROYER;

		GameObject targetPosition = battleBG.transform.Find ("TankPos/Pos7").gameObject;
		Vector3 _pos = new Vector3 (-20, 0, -10);
		cannonSupportTank = (GameObject)GameObject.Instantiate (Resources.Load (GameDefine.TankPrefabPath + "Ferdinand_SD_Model_Track")); 
		cannonSupportTank.transform.parent = battleBG.transform;
		cannonSupportTank.transform.position = _pos;
		cannonSupportTank.transform.rotation = targetPosition.transform.rotation;
		cannonSupportTank.SetActive (false);
	}

	/// <summary>
	/// Spawns both teams slot by slot. Empty slots get hp 0 and a line highlight on their marker.
	/// Occupied slots move their marker by the spawn offset, load stats by ref, spawn the tank with
	/// its effects and gauge, record maxHp and mark the line as alive.
	/// </summary>
	void SetTankPosition()
	{
		for (int i = 0; i < GameDefine.MaxBattleMember; i++) 
		{
			int tankID = Singleton<EntryManager>.instance.GetBattleMember () [i];
			int nowLv = 0;
			if (tankID == -1) {
				tankInfoArray [i].hp = 0;
				tankSpawnPtArray [i] = battleBG.transform.Find ("TankPos/Pos" + i).gameObject;
				AddTankEff ("AttackLineEffect", tankSpawnPtArray, attackLineEffArray, i, false, false);
			} else {
				GameObject targetPosition = battleBG.transform.Find ("TankPos/Pos" + i).gameObject;
				// This moves the marker object itself, and the tank then spawns at the moved
				// position.
				targetPosition.transform.position += new Vector3 (startSpawnPosX_our, 0, 0);
				StaticDataManager.GetTankInfo (tankID, ref tankInfoArray [i], false, ref nowLv);

				tankArray [i] = (GameObject)GameObject.Instantiate (Resources.Load (GameDefine.TankPrefabPath + tankInfoArray [i].prefabName)); 
				tankArray [i].transform.parent = battleBG.transform;

				tankArray [i].transform.position = targetPosition.transform.position;
				tankArray [i].transform.rotation = targetPosition.transform.rotation;

				AddTankEff ("AttackPointEffect", tankArray, attackerEffArray, i, false, false);
				AddTankEff ("DamageEffect", tankArray, defenderEffArray, i, false, false);
				AddTankEff ("AttackLineEffect", tankArray, attackLineEffArray, i, false, false);
				AddTankEff ("TrackSmokeEffect", tankArray, trackSmokeEffArray, i, true, false);
				Immortal<UI_Eff>.instance.SetTankAuraEff(ref tankArray[i], tankInfoArray[i].startGrade);

				UI_Battle.instance.SetHpGauge (i, ATTACK_SIDE._OUR, tankInfoArray [i].startGrade, nowLv, tankInfoArray [i].type);
				maxHp [i] = tankInfoArray [i].hp;

				if (i >= 0 && i <= 2) {
					attackLineEnable [0] = true;
				} else if (i >= 3 && i <= 5) {
					attackLineEnable [1] = true;
				} else if (i >= 6 && i <= 8) {
					attackLineEnable [2] = true;
				}
			}
		}


		//적 데이터 세팅
		Singleton<EntryManager>.instance.SetBattleMember_Enemy (curStageInfo.enemy1_ID, curStageInfo.enemy1_POS, curStageInfo.enemy1_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy (curStageInfo.enemy2_ID, curStageInfo.enemy2_POS, curStageInfo.enemy2_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy (curStageInfo.enemy3_ID, curStageInfo.enemy3_POS, curStageInfo.enemy3_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy (curStageInfo.enemy4_ID, curStageInfo.enemy4_POS, curStageInfo.enemy4_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy (curStageInfo.enemy5_ID, curStageInfo.enemy5_POS, curStageInfo.enemy5_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy (curStageInfo.enemy6_ID, curStageInfo.enemy6_POS, curStageInfo.enemy6_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy (curStageInfo.enemy7_ID, curStageInfo.enemy7_POS, curStageInfo.enemy7_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy (curStageInfo.enemy8_ID, curStageInfo.enemy8_POS, curStageInfo.enemy8_LV);
		Singleton<EntryManager>.instance.SetBattleMember_Enemy (curStageInfo.enemy9_ID, curStageInfo.enemy9_POS, curStageInfo.enemy9_LV);

		for (int i = 0; i < GameDefine.MaxBattleMember; i++) 
		{
			int tankID = Singleton<EntryManager>.instance.GetBattleMember_EnemyID () [i];
			int tankLv = Singleton<EntryManager>.instance.GetBattleMember_EnemyLV () [i];
			if (tankID == -1) {
				tankInfoArray_enemy [i].hp = 0;
				tankSpawnPtArray_enemy [i] = battleBG.transform.Find ("TankPosEnemy/Pos" + i).gameObject;
				AddTankEff ("AttackLineEffect", tankSpawnPtArray_enemy, attackLineEffArray_enemy, i, false, true);
			} else {
				GameObject targetPosition = battleBG.transform.Find ("TankPosEnemy/Pos" + i).gameObject;
				targetPosition.transform.position += new Vector3 (startSpawnPosX_enemy, 0, 0);

				int nowLv = 0;
				StaticDataManager.GetTankInfo (tankID, ref tankInfoArray_enemy [i], true, ref nowLv);

				tankArray_enemy [i] = (GameObject)GameObject.Instantiate (Resources.Load (GameDefine.TankPrefabPath + tankInfoArray_enemy [i].prefabName)); 
				tankArray_enemy [i].transform.parent = battleBG.transform;

				tankArray_enemy [i].transform.position = targetPosition.transform.position;
				tankArray_enemy [i].transform.rotation = targetPosition.transform.rotation;
				Immortal<UI_Eff>.instance.SetTankAuraEff (ref tankArray_enemy [i], tankInfoArray_enemy [i].startGrade);

				// Levels above 3 add a difficulty bonus. At level 30: NORMAL adds 13 to atk, def
				// and hp; HARD adds 21 to atk and def and 16 to hp; HELL adds 39 to atk and def
				// and 21 to hp. The bonus comes before maxHp_enemy is recorded, so the gauge
				// starts full.
				if (tankLv > 3) {
					if (Singleton<EntryManager>.instance.GetStageLevelID () == STAGE_LEVEL._NORMAL) {
						tankInfoArray_enemy [i].atk += (int)(tankLv / 3.0f + tankLv * 0.1f);
						tankInfoArray_enemy [i].def += (int)(tankLv / 3.0f + tankLv * 0.1f);
						tankInfoArray_enemy [i].hp += (int)(tankLv / 3.0f + tankLv * 0.1f);
					} else if (Singleton<EntryManager>.instance.GetStageLevelID () == STAGE_LEVEL._HARD) {
						tankInfoArray_enemy [i].atk += (int)(tankLv / 2.0f + tankLv * 0.2f);
						tankInfoArray_enemy [i].def += (int)(tankLv / 2.0f + tankLv * 0.2f);
						tankInfoArray_enemy [i].hp += (int)(tankLv / 3.0f + tankLv * 0.2f);
					} else if (Singleton<EntryManager>.instance.GetStageLevelID () == STAGE_LEVEL._HELL) {
						tankInfoArray_enemy [i].atk += (int)(tankLv / 1.0f + tankLv * 0.3f);
						tankInfoArray_enemy [i].def += (int)(tankLv / 1.0f + tankLv * 0.3f);
						tankInfoArray_enemy [i].hp += (int)(tankLv / 2.0f + tankLv * 0.2f);
					}
				}

				AddTankEff ("AttackPointEffect", tankArray_enemy, attackerEffArray_enemy, i, false, true);
				AddTankEff ("DamageEffect", tankArray_enemy, defenderEffArray_enemy, i, false, true);
				AddTankEff ("AttackLineEffect", tankArray_enemy, attackLineEffArray_enemy, i, false, true);
				AddTankEff ("TrackSmokeEffect", tankArray_enemy, trackSmokeEffArray_enemy, i, true, true);


				// Example with startGrade 1: level 80 gives grade 1, level 150 gives 50 + 100 =
				// 150, which is grade 2, and level 200 gives grade 3.
				int overLevel = tankLv - tankInfoArray_enemy [i].startGrade * 100;
				if (overLevel <= 0) {
					overLevel = 0;
				} else {
					overLevel += 100;
				}
				int _grade = overLevel / 100 + tankInfoArray_enemy [i].startGrade;


				UI_Battle.instance.SetHpGauge (i, ATTACK_SIDE._ENEMY, _grade, tankLv, tankInfoArray_enemy [i].type);
				maxHp_enemy [i] = tankInfoArray_enemy [i].hp;

				if (i >= 0 && i <= 2) {
					attackLineEnable_enemy [0] = true;
				} else if (i >= 3 && i <= 5) {
					attackLineEnable_enemy [1] = true;
				} else if (i >= 6 && i <= 8) {
					attackLineEnable_enemy [2] = true;
				}
			}
		}
	}

	/// <summary>
	/// Damage is attack minus defence with a floor of 5. For example, atk 30 against def 40 still
	/// deals 5.
	/// </summary>
	int Damage_Calculator(int _atk, int _atkSkill, int _def, int _defSkill)
	{
		int _damage = (_atk + _atkSkill) - (_def + _defSkill);
		if (_damage < 5) {
			_damage = 5;
		}
		return _damage;
	}

	/// <summary>
	/// Handles only Msg events and dispatches on the reply's "cmd" value.
	/// </summary>
	public void handleNetworkEvent(NetworkEvent eType, string msg)
	{
		switch(eType)
		{
		case NetworkEvent.Msg:
			JSONNode jsonObject = JSONNode.Parse (msg);
			string _cmdID = jsonObject ["cmd"];
			switch (_cmdID) 
			{
			case "LIMIT_BREAK_REWARD_RPL":
				string _rewardCode = jsonObject ["code"];
				// On success, two reward tanks are added from their JSON nodes, currencies are
				// updated and the scenario plays. Otherwise a localized error popup is shown.
				// Input is unblocked in both cases.
				if (_rewardCode == "YES") {
					InstanceDataManager.userAccountData.scenarioStep = 11;
					InstanceDataManager.RewardTankAdd (jsonObject ["tankInfo1"].ToString ());
					InstanceDataManager.RewardTankAdd (jsonObject ["tankInfo2"].ToString ());
					InstanceDataManager.userAccountData.gold = jsonObject ["gold"].AsInt;
					InstanceDataManager.userAccountData.medal = jsonObject ["medal"].AsInt;
					UI_Battle.instance.ScenarioPlay ();
				} else {
					UI_Battle.instance.OpenPopupBridge (StaticDataManager.GetTxtLocalizeInfo ("TUTORIAL_ERR_1").txt);
				}
				UI_Battle.instance.SetUiInputBlock (false);
				break;

			case "STAGE_REWARD_RPL":
				// Currencies and experience are taken from the server reply. The nickname label is
				// refreshed only when the level changed.
				InstanceDataManager.userAccountData.gold = jsonObject ["gold"].AsInt;
				InstanceDataManager.userAccountData.medal = jsonObject ["medal"].AsInt;

				InstanceDataManager.userAccountData.core = jsonObject ["core"].AsInt;
				InstanceDataManager.userAccountData.fuel = jsonObject ["fuel"].AsInt;
				InstanceDataManager.userAccountData.fuelMax = jsonObject ["fuelMax"].AsInt;

				int levelData = jsonObject ["userLv"].AsInt;
				int expData = jsonObject ["userExp"].AsInt;

				InstanceDataManager.userAccountData.exp = expData;
				if (InstanceDataManager.userAccountData.lv != levelData) {
					InstanceDataManager.userAccountData.lv = levelData;
					UI_Battle.instance.SetNickLabel ();
				}

				UI_Battle.instance.SetUiInputBlock (false);
				Invoke("BattleEndWait", 2.5f);
				break;

			case "BATTLE_START_RPL":
				string _stateCode = jsonObject ["msg"];
				string _exceptCode = jsonObject ["code"];
				// On success the new fuel and gold are stored and the Battle scene loads, and a
				// code of Y restarts the fuel timer. Otherwise input is unblocked and the reply's
				// info field is shown.
				if (_stateCode == "OK") {
					//fuel 셋팅 및 화면 이동
					InstanceDataManager.userAccountData.fuel = jsonObject ["fuel"].AsInt;
					InstanceDataManager.userAccountData.gold = jsonObject ["gold"].AsInt;
					CrossCtl.instance.GoOtherScene ("Battle");
					if (_exceptCode == "Y") {
						cc.StartFuelTimer ();
					}
				} else {
					UI_Battle.instance.SetUiInputBlock (false);
					GameObject.Find ("UI_Battle").GetComponent<UI_Battle>().BattleStartRplError (jsonObject ["info"]);
				}
				break;
			}
			break;
		}
	}
}
