/// <summary>
/// The cut scene states, numbered 0 to 3 in the order listed.
/// </summary>
public enum CUT_SCENE_STATE
{
	_START,
	_PLAY,
	_WAIT,
	_PAUSE,
}
