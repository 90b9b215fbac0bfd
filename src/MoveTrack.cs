using UnityEngine;

/// <summary>
/// A tank's track ("LeftTrack"/"RightTrack"): scrolls at speed units a second while in gear.
/// GearStatus 1 runs it forward, 2 backward, 0 stops it (the guide's turntable runs the left
/// track back and the right one forward; MoveTank puts both in gear while the tank drives).
/// </summary>
public class MoveTrack : MonoBehaviour
{
	public float speed;
	public int GearStatus;

	/// <summary>Scroll of the track texture, 0..1.</summary>
	public float offset;

	void Update()
	{
		int dir = GearStatus == 1 ? 1 : GearStatus == 2 ? -1 : 0;
		offset = (offset + dir * speed * Time.deltaTime + 1.0f) % 1.0f;
	}
}
