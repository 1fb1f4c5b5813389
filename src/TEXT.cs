// Text numbers for TextInfo.GetText, TextManager.SetText and Popup.Init buttons; names of one text share its number.
public static class TEXT
{
	/// <summary>
	/// Names that share a number show the same text; changing one constant moves only that name,
	/// not the others of its number.
	/// </summary>
	public const int LEVEL_RANK = 28;
	public const int QUIT_MSG_1 = 35;
	public const int QUIT_MSG_2 = 36;
	public const int SUREN = 86;
	public const int ALLGET_RUBY = 87;
	public const int NEXTGET_RUBY = 88;
	public const int GIVEUP_MSG = 89;
	public const int NEXT_MSG = 90;
	public const int GIVE_UP = 91;
	public const int NEXT = 92;
	public const int COMMON_LEVEL = 106;
	/// <summary>
	/// LEVEL and COMMON_LEVEL are one text, number 106.
	/// </summary>
	public const int LEVEL = 106;
	public const int HERO_HP = 121;
	public const int HERO_DAMAGE = 123;
	/// <summary>
	/// RESULT_OK, OK and TOUCH all resolve to text 127.
	/// </summary>
	public const int RESULT_OK = 127;
	public const int OK = 127;
	public const int TOUCH = 127;
	public const int NEED_HERO_MEDAL = 146;
	public const int HERO_SKILL_UP = 152;
	public const int RECOVERY_TITLE = 153;	// format: {0} = hero name
	public const int RECOVERY_MSG = 154;
	public const int RECOVERY_TIME = 155;
	public const int SKY_TYPE = 202;
	public const int POPUP_CHARGE_CONFIRM = 320;
	/// <summary>
	/// CANCEL shares 320 with POPUP_CHARGE_CONFIRM, so both names show one text.
	/// </summary>
	public const int CANCEL = 320;
	public const int CHECK_CURRENCY = 329;
	public const int PATROL_MOVE = 336;
	public const int PATROL_BACK = 337;
	/// <summary>
	/// Texts 338 to 343 run without a gap.
	/// </summary>
	public const int NORMAL = 338;
	public const int TUTORIAL_Q = 339;
	public const int STIMULANT_POTION = 340;
	public const int COMPLETE = 341;
	public const int PATROL_COMPLETE = 342;
	public const int CANCEL_PATROL_MSG = 343;
	/// <summary>
	/// The settings texts run without a gap from 526 to 537.
	/// </summary>
	public const int UI_SETTING0 = 526;
	public const int SETTING_LANGUAGE = 527;
	public const int SETTING_LANGUAGE2 = 528;	// format: {0} = language name
	public const int SETTING_LANGUAGE3 = 529;
	public const int SETTING_LANGUAGE4 = 530;
	public const int SETTING_TUTORIAL = 531;
	public const int SETTING_TUTORIAL2 = 532;
	public const int SETTING_CLOUD = 533;
	public const int SETTING_CLOUD2 = 534;
	public const int DELETE = 535;
	public const int DELETE_SAVED_DATA = 536;
	public const int DELETE_SAVED_DATA2 = 537;
	public const int LANGUAGE_KR = 591;
	public const int AREA_TYPE = 701;
	public const int GOLD = 903;
	public const int MISSION_COMPLETE = 942;
	public const int HERO_MOVE = 943;
	/// <summary>
	/// In these two names the numeric suffix equals the value itself.
	/// </summary>
	public const int HERO_NAME_1001 = 1001;
	public const int SKILL_NAME_1101 = 1101;
	/// <summary>
	/// SKILL_NAME_0 is the same text as SKILL_NAME_1101, number 1101.
	/// </summary>
	public const int SKILL_NAME_0 = 1101;
}
