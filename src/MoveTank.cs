using System;
using UnityEngine;

/// <summary>
/// On every tank: drives it along x over game time (the callers give the enemy side negative
/// distances), aims its gun, rocks it when it fires or is hit, and tells a turret model
/// ("Turret/Cannon") from a turretless one ("Cannon" under the root).
/// </summary>
public class MoveTank : MonoBehaviour
{
	const float ReboundAngle = 5.0f;	// degrees the hull rocks back on a shot or a hit
	const float ReboundTime = 0.3f;		// seconds it takes to settle

	float moveSpeed;		// units a second along x
	float moveTime;			// seconds of driving left
	MonoBehaviour cbTarget;
	string cbMethod;
	float rebound;			// seconds of rocking left

	/// <summary>
	/// Drives distance along x over duration seconds, then calls cbMethod on cbTarget by name
	/// (nothing with a null target or an empty name).
	/// </summary>
	public void TankMove_Forward(float distance, float duration, MonoBehaviour cbTarget, string cbMethod)
	{
		TankMove_Only(distance, duration);
		this.cbTarget = cbTarget;
		this.cbMethod = cbMethod;
	}

	/// <summary>
	/// Drives distance along x over duration seconds, with no call at the end.
	/// </summary>
	public void TankMove_Only(float distance, float duration)
	{
		moveSpeed = distance / duration;
		moveTime = duration;
		cbTarget = null;
		SetTracks(Math.Abs(moveSpeed), 1);
	}

	/// <summary>
	/// Stops where it is; the pending callback is dropped.
	/// </summary>
	public void TankMove_Stop()
	{
		moveTime = 0;
		cbTarget = null;
		SetTracks(0, 0);
	}

	/// <summary>
	/// Turns the turret (a turretless gun itself) toward targetPos and raises the gun for a shell
	/// landing distance away.
	/// </summary>
	public void TankRotation(Vector3 targetPos, float distance)
	{
		Vector3 pos = transform.position;
		float yaw = (float)(Math.Atan2(targetPos.x - pos.x, targetPos.z - pos.z) * 180 / Math.PI) - transform.localEulerAngles.y;
		float pitch = -Ball.Elevation(distance);
		if (GetTankTypeIsTerret()) {
			transform.Find("Turret").localEulerAngles = new Vector3(0, yaw, 0);
			transform.Find("Turret/Cannon").localEulerAngles = new Vector3(pitch, 0, 0);
		} else {
			transform.Find("Cannon").localEulerAngles = new Vector3(pitch, yaw, 0);
		}
	}

	/// <summary>
	/// Aims at a destroyer's extra target, or the support tank's target, as TankRotation does.
	/// </summary>
	public void SetTankCannonAngleForAddTarget(Vector3 targetPos, float distance, bool isCannonSupport)
	{
		TankRotation(targetPos, distance);
	}

	/// <summary>
	/// Rocks the hull back (firing or being hit); it settles in ReboundTime.
	/// </summary>
	public void SetRebound()
	{
		if (enabled) {
			rebound = ReboundTime;
		}
	}

	/// <summary>
	/// Wreck: stops, settles at once and takes no more moves or rocking.
	/// </summary>
	public void TankDestroy()
	{
		TankMove_Stop();
		rebound = 0;
		SetPitch(0);
		enabled = false;
	}

	/// <summary>
	/// True when the model has "Turret/Cannon". Looks at the children without making any (Find
	/// would make a missing one).
	/// </summary>
	public bool GetTankTypeIsTerret()
	{
		Transform turret = Child(transform, "Turret");
		return turret != null && Child(turret, "Cannon") != null;
	}

	void Update()
	{
		if (moveTime > 0) {
			float dt = Math.Min(Time.deltaTime, moveTime);
			moveTime -= dt;
			transform.position = transform.position + new Vector3(moveSpeed * dt, 0, 0);
			if (moveTime <= 0) {
				MonoBehaviour target = cbTarget;
				string method = cbMethod;
				TankMove_Stop();
				if (target != null && !string.IsNullOrEmpty(method)) {
					// by name, after this frame's Updates, so every tank has arrived first
					target.Invoke(method, 0);
				}
			}
		}
		if (rebound > 0) {
			rebound = Math.Max(rebound - Time.deltaTime, 0);
			SetPitch(-ReboundAngle * rebound / ReboundTime);
		}
	}

	void SetPitch(float angle)
	{
		Vector3 e = transform.localEulerAngles;
		transform.localEulerAngles = new Vector3(angle, e.y, e.z);
	}

	void SetTracks(float speed, int gear)
	{
		foreach (string side in new string[] { "LeftTrack", "RightTrack" }) {
			Transform track = Child(transform, side);
			if (track != null) {
				track.GetComponent<MoveTrack>().speed = speed;
				track.GetComponent<MoveTrack>().GearStatus = gear;
			}
		}
	}

	static Transform Child(Transform parent, string name)
	{
		foreach (Transform child in parent) {
			if (child.name == name) {
				return child;
			}
		}
		return null;
	}
}
