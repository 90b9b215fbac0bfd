/// <summary>
/// TankDB type.
/// </summary>
public enum TANK_TYPE
{
	_ATTACKER = 0,
	_HUNTER = 1,
	_DESTROYER = 2,
	COMMANDER = 3,
}
