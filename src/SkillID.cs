/// <summary>
/// Skill ids come from JSON/skillDB; only the empty slot is named.
/// </summary>
public enum SkillID
{
	_NONE = 0,
}
