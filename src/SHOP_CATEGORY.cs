// Shop screen sections (the index of OnViewScene).
public static class SHOP_CATEGORY
{
	public const int PRODUCTS = 1;
}
