/// <summary>
/// Mail box tab; any other number is the waiting tab.
/// </summary>
public enum POST_TYPE
{
	GIFT = 0,
	FUEL = 1,
	MEDAL = 2,
}
