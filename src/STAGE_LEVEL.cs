/// <summary>
/// Difficulty, sent to the server as stageLv.
/// </summary>
public enum STAGE_LEVEL
{
	_NORMAL = 0,
	_HARD = 1,
	_HELL = 2,
}
