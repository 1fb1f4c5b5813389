// Sound numbers for SfxAudio.Play; names of one sound share its number.
public static class SFX_TYPE
{
	/// <summary>
	/// Names that share a number are separate constants, so changing one value moves only that name
	/// to another sound and leaves the rest of its group where it was.
	/// </summary>
	public const int OK_CANCEL = 0;
	public const int BASIC_OTUCH = 0;
	public const int TOUCH09_POP = 0;
	public const int BUTTON = 0;
	public const int UI_SCROLL = 1;
	public const int POPUP = 2;
	/// <summary>
	/// BASIC_TOUCH is sound 2, while the similarly spelled BASIC_OTUCH above is sound 0.
	/// </summary>
	public const int BASIC_TOUCH = 2;
	public const int POPUP_CALL = 2;
	public const int TOUCH03_WINDOW = 2;
	public const int CLOSE = 3;
	public const int POPUP_CLOSE = 3;
	public const int TOUCH08_CANCLE = 3;
	public const int COMMON_CLICK4 = 3;
	public const int UI_CLICK = 4;
	public const int COMMON_CLICK1 = 5;
	public const int ATTACK_ARROW = 7;
	public const int ATTACK_MAGIC = 8;
	/// <summary>
	/// The numbers skip values: 6, 9 to 15, 19 to 21, 23, 25 to 27, 30 to 32 and 38 to 40 have no
	/// name here.
	/// </summary>
	public const int COMMON_CLICK3 = 16;
	public const int CARD_COIN = 17;
	public const int SFX_COUNT_EFFECT = 18;
	public const int CARD_JEWEL = 22;
	public const int CARD_SHOW = 24;
	public const int CARD_UP = 28;
	public const int BATTLE_BATTLE_SELECT_CHIZI = 29;
	public const int COMMON_ADD_ITEM = 33;
	/// <summary>
	/// Sounds 34 to 36 each carry several effect, upgrade and reward names.
	/// </summary>
	public const int EFFECT_HERO_SKILL_UP = 34;
	public const int UPGRADE_SUCCESS_2 = 34;
	public const int EFFECT_LEVEL_UP_LIGHT = 35;
	public const int APPEAR = 35;
	public const int WEAPON_UPGRADE_5 = 35;
	public const int REWARD = 35;
	public const int EFFECT_POWER_UP = 36;
	public const int UPGRADE_SUCCESS = 36;
	public const int EFFECT_LEVEL_UP_SUCCESS = 37;
	public const int HIT = 41;
	public const int START_GAME = 42;
	public const int OTHER_EQUIP_UPGRADE_FINISH = 43;
	public const int NEW = 44;
	public const int MO = 45;
	public const int CARD_REMOVE = 46;
	public const int REFUND = 47;
	public const int REACTIVE = 48;
}
