using System;
using UnityEngine;

/// <summary>
/// A cannon shell (prefab/Ball): flies in an arc from the fire point to its target over game time,
/// explodes there and hands the hit on: to BattleCtl's hit rules in a battle, to the stage's
/// TankBome_ step in a cut scene. Then it is gone.
/// </summary>
public class Ball : MonoBehaviour
{
	const float Speed = 30.0f;		// units a second over the ground
	const float MaxFlight = 1.0f;	// seconds; BattleCtl ends each attack 1.8 s after the shot
	const float Gravity = 9.8f;

	Vector3 from;
	Vector3 to;
	Transform target;
	float flightTime;
	float time;
	bool isCutScene;
	bool isCannonSupport;

	TankDB.TankInfo attackerInfo;
	TankDB.TankInfo defenderInfo;
	GameObject defenderObj;
	float damageRate;
	int defenderPos;

	static float FlightTime(float distance)
	{
		return Math.Min(distance / Speed, MaxFlight);
	}

	/// <summary>
	/// Degrees a gun is raised for a shell that lands distance away.
	/// </summary>
	public static float Elevation(float distance)
	{
		if (distance <= 0) {
			return 0;
		}
		float t = FlightTime(distance);
		return (float)(Math.Atan(Gravity * t * t / (2 * distance)) * 180 / Math.PI);
	}

	public void SetShotPosition(Transform firePoint, float distance, Transform target, TANK_TYPE shooterType, bool isCutScene, bool isCannonSupport)
	{
		from = firePoint.position;
		to = target.position;
		this.target = target;
		flightTime = FlightTime(distance);
		this.isCutScene = isCutScene;
		this.isCannonSupport = isCannonSupport;
		transform.position = from;
	}

	/// <summary>
	/// Who hits whom: the caller's own infos (BattleCtl's, so the damage lands on its tanks).
	/// </summary>
	public void SetHitEffObjInfo(ref TankDB.TankInfo attacker, ref TankDB.TankInfo defender, ref GameObject defenderObj, float damageRate, int defenderPos)
	{
		attackerInfo = attacker;
		defenderInfo = defender;
		this.defenderObj = defenderObj;
		this.damageRate = damageRate;
		this.defenderPos = defenderPos;
	}

	void Update()
	{
		if (target != null) {
			to = target.position;
		}
		time += Time.deltaTime;
		float k = flightTime > 0 ? Math.Min(time / flightTime, 1) : 1;
		float arc = Gravity / 2 * flightTime * flightTime * k * (1 - k);
		transform.position = new Vector3(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k + arc, from.z + (to.z - from.z) * k);
		if (k >= 1) {
			Hit();
		}
	}

	void Hit()
	{
		GameObject eff = (GameObject)Instantiate(Resources.Load(GameDefine.BattleEffPath + "ExplosionEffect"));
		eff.transform.position = transform.position;

		if (!isCutScene) {
			if (isCannonSupport) {
				BattleCtl.instance.HitAndDead_battleEnd_cannon(ref attackerInfo, ref defenderInfo, ref defenderObj, damageRate, defenderPos);
			} else {
				BattleCtl.instance.HitAndDead_battleEnd(ref attackerInfo, ref defenderInfo, ref defenderObj, damageRate, defenderPos);
			}
		} else {
			switch (Singleton<EntryManager>.instance.GetStageID()) {
			case 2015:
				CutSceneCtl.instance.TankBome_2015();
				break;
			case 2030:
				CutSceneCtl.instance.TankBome_2030();
				break;
			case 2050:
				CutSceneCtl.instance.TankBome_2050();
				break;
			case 3035:
				CutSceneCtl.instance.TankBome_3035();
				break;
			case 4050:
				CutSceneCtl.instance.TankBome_4050();
				break;
			}
		}
		Destroy(gameObject);
	}
}
