/// <summary>
/// The currency of a goods price; ShopItemSlot labels it GOLD, MEDAL or CORE.
/// </summary>
public enum SHOP_PRICE_TYPE
{
	_GOLD,
	_MEDAL,
	_CORE,
}
