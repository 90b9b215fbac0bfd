/// <summary>
/// TankDB type. _DESTROY is the spelling UI_Eff uses for _DESTROYER.
/// </summary>
public enum TANK_TYPE
{
	_ATTACKER = 0,
	_HUNTER = 1,
	_DESTROYER = 2,
	COMMANDER = 3,
	_DESTROY = _DESTROYER,
}
