/// <summary>
/// Two reference-data kinds by position: Shop = 0 and ShopItem = 1.
/// </summary>
public enum RefType
{
	Shop,
	ShopItem
}
