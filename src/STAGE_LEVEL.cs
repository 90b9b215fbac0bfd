/// <summary>
/// Difficulty, sent to the server as stageLv. _EASY is the spelling BattleCtl uses for _NORMAL.
/// </summary>
public enum STAGE_LEVEL
{
	_NORMAL = 0,
	_HARD = 1,
	_HELL = 2,
	_EASY = _NORMAL,
}
