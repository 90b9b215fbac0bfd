/// <summary>
/// Kinds of tank draw, valued 0 to 2 in declaration order.
/// </summary>
public enum TankLotteryType
{
	_TYPE_GOLD,
	_TYPE_MEDAL,
	_TYPE_CORE,
}
