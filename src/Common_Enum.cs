/*
 * Shared enums, delegate signatures and callback interfaces. Many enums put NONE at -1 so the
 * first real member is 0, and end with COUNT, which then equals the number of real members; for
 * example, AREA_TYPE.COUNT is 17. GAME_TUTORIAL_TYPE and ATTRIBUTE_TYPE give COUNT the same value
 * as a real member. The interfaces let a caller raise callbacks on any implementer without knowing
 * its class.
 */
using UnityEngine;

public enum DIRECTION_TYPE
{
	FOWARD,
	REVERSE,
}
public enum GRADE_TYPE
{
	S,
	A,
	B,
	C,
	D,
}
/// <summary>
/// NONE = -1 shifts HERO to 0, so COUNT is 4, the number of real kinds.
/// </summary>
public enum OBJECT_TYPE
{
	NONE = -1,
	HERO,
	GATE,
	CHIZ,
	LANDMARK,
	COUNT
}
public enum SKY_TYPE
{
	DAY,
	NIGHT,
}
/// <summary>
/// QUITE through STATION take 0 to 16, which makes COUNT 17.
/// </summary>
public enum AREA_TYPE
{
	NONE = -1,
	QUITE,
	CHERRY,
	CAFE,
	CONSTRUCTION,
	SNOW,
	WASTE,
	GRAVEYARD,
	ROCK,
	STRANGER,
	SAND,
	FACTORY,
	LOGISTICS,
	MANAGEMENT,
	GAS,
	LAB,
	WAREHOUSE,
	STATION,
	COUNT,
}
public enum BGM_TYPE
{
	HOME,
	GAME,
}
public enum ATTACK_TYPE
{
	NORMAL,
	SKILL,
}
public enum DAMAGE_TYPE
{
	INCREASE,
	DECREASE,
	NORMAL,
	HEAL,
	COUNT,
}
public enum LANGUAGE
{
	KOREAN,
	ENGLISH,
	SPANISH,
	SCHINESE,
	TCHINESE,
	INDONESIAN,
	JAPANESE,
	COUNT,
}
public enum SETTING_TYPE
{
	LANGUAGE,
	SOUND,
	REPORT,
	DATA_RESET,
	TUTORIAL,
	MAKERS,
	FACEBOOK,
	GAMECENTER,
	CLOUD,
	COUNT,
}
/// <summary>
/// NONE is 0 here, so an unassigned BOX_TYPE field reads NONE.
/// </summary>
public enum BOX_TYPE
{
	NONE,
	EXIST,
}
/// <summary>
/// GOLD through TICKET hold 0 to 4 both here and in MONEY_TYPE, so a cast between the two enums
/// keeps the name for those five only; value 5 is HERO here but TEAM_POINT there.
/// </summary>
public enum REWARD_TYPE
{
	NONE = -1,
	GOLD,
	POTION,
	RUBY,
	CHIP,
	TICKET,
	HERO,
	MEDAL,
	COUNT,
}
public enum REWARD_INFO_TYPE
{
	INGAME,
	PATROL,
	GATE,
	COUNT,
}
public enum MONEY_TYPE
{
	NONE = -1,
	GOLD,
	POTION,
	RUBY,
	CHIP,
	TICKET,
	TEAM_POINT,
	GATE,
	COUNT,
}
public enum MOTION_TYPE
{
	NONE = -1,
	APPEAR,
	MOVE,
	IDLE,
	ATTACK,
	HIT,
	DESTROY,
	OPEN,
	SKILL,
	BACK,
}
public enum UNIT_VALUE_TYPE
{
	DAMAGE,
	MOVE_SPEED,
	ATTACK_SPEED,
	ATTACK_RANGE,
	DAMAGE_RANGE,
    TARGET_TYPE,
    ABILITY,
}
public enum BASE_VALUE_TYPE
{
    OBJECT_INDEX,
    LIST_INDEX,
    ATTRIBUTE,
    LINE,
    OBJECT_TYPE,// 종류
    LEVEL,
    HEALTH,
    MAX_HEALTH,
    SIZE,// 크기
}
/// <summary>
/// NONE is last here, with the value 2, so an unassigned TARGET_TYPE field reads ALL, not NONE.
/// </summary>
public enum TARGET_TYPE
{
    ALL,
    BUILDING,
    NONE,
}
public enum SKILL_VALUE_TYPE
{
    ABILITY,
    OBJECT_TIME,
    OBJECT_COUNT,
    STATE_TIME,
    STATE_COUNT,
    RANGE,
    ADDITION,
}
public enum ABILITY_TARGET_TYPE
{
    NONE = -1,
    PLAY_GOLD,
    CHIP_EXCHANGE,
    TEAMPOINT_GAIN,
    HERO_LEVEL_UP_GOLD_COST,
    HERO_LEVEL_UP_CARD_COST,
    HERO_SKILL_UP_GOLD_COST,
    LANDMARK,
    GATE,
    CHIZ,
    HERO,
    HERO_SHORT_ATTACK,
    HERO_LONG_ATTACK,
    MAX_MANA,
    HERO_SET_ABILITY,
    HERO_ATTRIBUTE_DAMAGE,
    PATROL_TIME,
    INFINITE_MANA_CHARGE,
}
public enum ABILITY_TYPE
{
    NONE = -1,
    HEALTH,
    MOVE_SPEED,
    DAMAGE,
    ATTACK_SPEED,
    ATTACK_RANGE,
    DANAGE_RANGE,
}
public enum SKILL_ACTIVE_TYPE
{
    GENERATE,
    STATE,
    APPLY,
    COUNT,
}
public enum SKILL_TARGET_TYPE
{
    NONE = -1,
    HERO,
    CHIZ,
    RANGE_HERO,
    RANGE_CHIZ,
    LINE_CHIZ,
    LINE_HERO,
    ALL_HERO,
    ALL_CHIZ,
    COUNT
}
public enum ATTRIBUTE_TYPE // 속성 값
{
    NONE=-1,
    FIRE,
    WATER,
    ELECTRIC,
    PLANT,
    /// <summary>
    /// PHYSICAL and COUNT both equal 4, so a switch cannot list both as cases, and ToString of 4
    /// may return either name.
    /// </summary>
    COUNT, PHYSICAL = COUNT // PHYSICAL: the _attributeInfo row whose bonus the hero screen shows
}
public enum CARD_TYPE
{
    CARD_NONE = -1,
    CARD_BASIC,
    CARD_GOLD
}
public enum STATE_TYPE
{
    NONE = -1,
    SHIELD,
    POISON,
    HEAL,
    TRAP,
    VAMPIRE,
    SNOW,
    COUNT,
}
/// <summary>
/// Each flag is one bit from 24 to 26, so the flags OR together, and bits 0 to 23 stay clear for
/// any value below 0x1000000.
/// </summary>
[System.FlagsAttribute]
public enum tk2dTileFlags
{
    None = 0,		
    FlipX = 0x1000000, // 1 << 24
    FlipY = 0x2000000, // 1 << 25
    Rot90 = 0x4000000 // 1 << 26
}
public enum FONT_TYPE
{
    NANUM_SQUARE,
    ARIAL,
    COUNT,
}
public enum GAME_TUTORIAL_TYPE
{
    WELCOME,
    LANDMARK,
    GATE,
    ATTRIBUTE,
    HERO_CENTER_1,
    HERO_MOVE,
    MANA,
    SKILL,
    HERO_CENTER_2,
    HERO_LEFT,
    HERO_RIGHT,
    WAIT,
    /// <summary>
    /// COUNT equals WAIT, 11, so a range bounded by COUNT stops before WAIT.
    /// </summary>
    COUNT = WAIT,
}
public enum MOVE_TYPE
{
    NORMAL,
    ACCELATOR,
    SLERP,
    COUNT,
}
public enum HOME_TUTORIAL_TYPE
{
    MOVE_HERO_SCENE,
    HERO_SET_MSG,
    HERO_GET_MSG,
    HERO_GET,
    POTION_GET,
    MOVE_PATROL_SCENE,
    SELECT_PATROL_HERO,
    SELECT_PATROL_TYPE,
    PATROL_RETURN,
    RUBY_GET,
    COUNT,
}
public enum TUTORIAL_STATE
{
    GAME,
    HOME,
    RECOVERY,
    EXCHANGE,
    LANDMARK,
    OVER,
}
public enum SCENE_TYPE
{
    WAREHOUSE,
    HERO,
    BATTLE,
    PATROL,
    SHOP,
}
public enum PATROL_STATE
{
    STANDBY,
    PATROL,
    COMPLETE,
}
public enum PATROL_TYPE
{
    NORMAL,
    POTION,
}
public enum NEW_STATE_TYPE
{
    NONE,
    NEW,
    VIEW,
}
public enum SHOP_TYPE
{
    NONE = -1,
    HERO,
    RUBY,
    GOLD,
    TICKET,
}
public enum AD_TIME_TYPE
{
    FREE_POTION,
    REFRESH_HERO_0,
    REFRESH_HERO_1,
    FREE_RUBY,
    COUNT
}
public enum RECORD_TYPE
{
    GOLD_GAIN,
    STAGE_CLEAR,
    WEAPON_NUM,
    CHIP_GAIN,
    TEAMPOINT_GAIN,
    CHIZ_KILL,
    WIN_COUNT,
    GATE_COUNT,
    PATROL_COUNT,
    HERO_NUM,
    INFINITE_STAGE,
    COUNT
}
public enum HERO_TYPE
{
    MAY,
    BOOMBOX,
    ROBERT,
    JACKOLANTERN,
    KITTEN,
    HESTIA,
    BOUNTYHUNTER,
    MAENADS,
    SNOWKIDS,
    DRGOBLIN,
    NACHOBRE,
    CALZONE,
}
public enum CHIZ_TYPE
{
    CLUBCHIZ,
    RIFLECHIZ,
    DEMOLITIONCHIZ,
    BOMBERCHIZ,
    CANNONCHIZ,
    HEAVYMACHINECHIZ,
    HAMMERCHIZ,
    TANKCHIZ,
    ASSASSINCHIZ,
    SABERCHIZ,
    TOMAHAWKCHIZ,
    GHOSTCHIZ,
    MEDICCHIZ,
    TELEPORTCHIZ,
}
/// <summary>
/// Members come in threes. The HP groups take 0 to 14. LINE_CLEAR_a_b is 15 + 3a + b, so
/// LINE_CLEAR_1_2 is 20. HERO_DIE_a_b is 24 + 3a + b, ending at 29. Inserting a member shifts every
/// later value.
/// </summary>
public enum TALK_TYPE
{
    HP_100_0,
    HP_100_1,
    HP_100_2,

    HP_99_0,
    HP_99_1,
    HP_99_2,

    HP_75_0,
    HP_75_1,
    HP_75_2,

    HP_50_0,
    HP_50_1,
    HP_50_2,

    HP_25_0,
    HP_25_1,
    HP_25_2,

    LINE_CLEAR_0_0,
    LINE_CLEAR_0_1,
    LINE_CLEAR_0_2,
    LINE_CLEAR_1_0,
    LINE_CLEAR_1_1,
    LINE_CLEAR_1_2,
    LINE_CLEAR_2_0,
    LINE_CLEAR_2_1,
    LINE_CLEAR_2_2,

    HERO_DIE_0_0,
    HERO_DIE_0_1,
    HERO_DIE_0_2,
    HERO_DIE_1_0,
    HERO_DIE_1_1,
    HERO_DIE_1_2,
}
public enum CITY_TYPE
{
    NONE = -1,
    METROPOLIS,
    DESERT,
    PLANT,
    COUNT,
}
public enum CARD_MOVE_TYPE
{
    NONE = -1,
    STRAIGHT,
    CURVE,
}
public enum SCREEN_TYPE
{
    TUTORIAL,
    HOME,
    GAME,
    INFINITY_GAME,
}
public enum TIME_TYPE
{
    NORAML,
    GAME,
}
    public delegate void DelegateHandler();
    public delegate void IndexedDelegateHandler(int index);
    public delegate void ObjectDestroyDelegate(GameObject obj);
    /// <summary>
    /// The implementer returns a bool for CheckLine and CheckSkill per index and receives the other
    /// calls as notifications.
    /// </summary>
    public interface HeroMgrDelegate
    {
        bool CheckLine(int index);
        bool CheckSkill(int index);
        void OnHeroDie(int heroCount);
        void IconMoveEnd();
        void OnHeroStandBy();
    }
    public interface HeroSceneDelegate
    {
        void OnInfo(int index);
        void OnRefresh();
        void OnCancel();
        void OnEquip(int index);
        void OnEquipRelease();
        void OnRecoveryPopup(int index);
    }
    public interface GateMgrDelegate
    {
        void OnGateDestroy(int index);
        void OnLineClaer(int index);
        void OnGateInitEnd();
        void SetLineHide(int index);
    }
    /// <summary>
    /// With one method each, a caller can close or escape any implementer without knowing its
    /// class.
    /// </summary>
    public interface POPUP
    {
        void ClosePopup();
    }
    public interface PREFAB
    {
        void Escape();
    }
    public interface HomeDelegate
    {
        void OnChangeTop();
        void ScrollEnable();
        void ScrollDisable();
        /// <summary>
        /// When the call goes through a HomeDelegate reference, the defaults index = 0 and msg =
        /// null come from this declaration, whatever defaults the implementing class declares.
        /// </summary>
        void OnViewScene(SCENE_TYPE sceneType, int index = 0);
        void OnRefreshScene(SCENE_TYPE sceneType);
        void SetNotice(SCENE_TYPE sceneType, bool isActive, string msg = null);
        void Release();
    }
