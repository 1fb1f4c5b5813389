/// <summary>
/// Codes in ProductInfo.type; PackageOpenPopup grants them as REWARD_TYPE, so each member carries
/// the REWARD_TYPE code of what it counts. Hero cards level a hero up, medals its skill.
/// </summary>
public enum PRODUCT_TYPE
{
	GOLD = 0,
	RUBY = 2,
	HERO_LEVEL = 5,
	HERO_NEW = 6,
}
