/// <summary>
/// Kinds of skill effect, valued 0 to 5 in declaration order.
/// </summary>
public enum SkillEffType
{
	_ATK_UP,
	_DEF_UP,
	_HP_UP,
	_AIR_SUPPORT,
	_CANNON_SUPPORT,
	_REPAIR_SUPPORT,
}
