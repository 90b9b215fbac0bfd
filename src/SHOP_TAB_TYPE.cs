/// <summary>
/// The shop tab of a goods; _CORE goods are sold as cash products through the billing store.
/// </summary>
public enum SHOP_TAB_TYPE
{
	_COIN,
	_FUEL,
	_CORE,
	_MEDAL,
	_BOOSTER,
}
