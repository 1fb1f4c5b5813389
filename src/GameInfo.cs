using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

public class GameInfo {

	/// <summary>
	/// Set only by Create or by the first access to I; once it is non-null, Load does nothing.
	/// </summary>
	static GameInfo _instance = null;
	
	public BaseValueInfo _baseValueInfo;

	public UnitInfo _landmarkInfo;
	public List<UnitInfo> _heroInfo;
	public List<BaseInfo> _gateInfo;
	public List<UnitInfo> _chizInfo;
	public List<AttributeInfo> _attributeInfo;
	public List<SkillInfo> _skillInfo;
	public List<TeamInfo> _teamInfo;
	public List<CityInfo> _cityInfo;
    public List<HeroCityInfo> _heroCityInfo;
    public List<ChizStageInfo> _chizStageInfo;
	public List<RewardInfo> _rewardInfo;
	public List<WeaponInfo> _weaponInfo;
	
	public List<CardPriceInfo> _cardPriceInfo;
	public List<SkillPriceInfo> _skillPriceInfo;
	public List<PriceInfo> _wpPriceInfo;
	public List<PriceInfo> _wpUpPriceInfo;
	public List<PriceInfo> _landMarkPriceInfo;
	public List<PriceInfo> _infinitePriceInfo;

	public List<ProductInfo> _potionInfo;
	public List<ProductInfo> _rubyInfo;
	public List<ProductInfo> _goldInfo;
	public List<ProductInfo> _ticketInfo;
	public List<ProductInfo> _heroShopGoldInfo;
	public List<ProductInfo> _heroShopRubyInfo;
	public List<ProductInfo> _packageInfo;
	
	public List<ChizGenInfo> _chizGenInfo;

	public List<TimePriceInfo> _teamPointInfo;
	public List<TimePriceInfo> _recoveryInfo;
	public List<TimePriceInfo> _patrolInfo;
	public List<TimePriceInfo> _heroShopInfo;
	
	public List<IdInfo> _productInfo;
	public List<GameCenterInfo> _rankingInfo;
	public List<GameCenterInfo> _achievementInfo;
	
	public List<LanguageInfo> _languageInfo;

	public static void Load() {
		if( _instance != null )
			return;
		var asset = (TextAsset)Resources.Load("GameData/GameInfo");
		Create(O2Util.Decrypt("GAMEDATA", asset.text, 0));
	}
	
	public static void Create(string text) {
		// Create replaces any existing instance, so it can also reload the tables from text
		// obtained elsewhere.
		_instance = MomoJson.ParseJSONObject<GameInfo>(Json.Deserialize(text));
	}
	
	public static GameInfo I {
		get {
			if (_instance == null) _instance = new GameInfo();
			return _instance;
		}
	}
	
	/// <summary>
	/// Finds the base value whose slot in valueTypes matches type, then adds the per-level
	/// increment from the matching addValueTypes slot times level. A later duplicate slot overrides
	/// an earlier one, and a missing type contributes 0. Example: valueTypes [3,5], values [10,20],
	/// addValueTypes [5], addValues [2], type 5 and level 4 give 20 + 2*4 = 28.
	/// </summary>
	public float GetSkillValue(SKILL_VALUE_TYPE type, int index, int level) {
		float baseValue = 0, addValue = 0;
		for(int i=0; i<_skillInfo[index].valueTypes.Count; i++) {
			if( _skillInfo[index].valueTypes[i].Get() == (int)type )
				baseValue = _skillInfo[index].values[i].Get();
		}

		for(int i=0; i<_skillInfo[index].addValueTypes.Count; i++) {
			if( _skillInfo[index].addValueTypes[i].Get() == (int)type )
				addValue = _skillInfo[index].addValues[i].Get() * level;
		}
		return baseValue + addValue;
	}
	
	/// <summary>
	/// Formats text 1201+index with the current values of the skill's first explainCount value
	/// types. Counts other than 1 to 3 return the text unformatted, and the template's placeholders
	/// must match the count.
	/// </summary>
	public string GetSkillExplain(int index, int level) {
		int explainCount = _skillInfo[index].explainCount.Get();
		string text = TextInfo.I.GetText(1201+index);
		switch(explainCount) {
		case 1:
			return string.Format(text, 
			                     GetSkillValue((SKILL_VALUE_TYPE)_skillInfo[index].valueTypes[0].Get(), index, level) 
			                     );
		case 2:
			return string.Format(text, 
			                     GetSkillValue((SKILL_VALUE_TYPE)_skillInfo[index].valueTypes[0].Get(), index, level),
			                     GetSkillValue((SKILL_VALUE_TYPE)_skillInfo[index].valueTypes[1].Get(), index, level)
			                     );
		case 3:
			return string.Format(text, 
			                     GetSkillValue((SKILL_VALUE_TYPE)_skillInfo[index].valueTypes[0].Get(), index, level),
			                     GetSkillValue((SKILL_VALUE_TYPE)_skillInfo[index].valueTypes[1].Get(), index, level),
			                     GetSkillValue((SKILL_VALUE_TYPE)_skillInfo[index].valueTypes[2].Get(), index, level)
			                     );
		}
		return text;
	}
	
	/// <summary>
	/// The grade comes from the player's item at the same index, so the weapon row and the owned
	/// item share one index. The value is baseValue plus the grade's per-level value times level.
	/// Slot 0 fills text 1601+index; other slots fill text 16 with the stat name from text 17 plus
	/// the slot's value type.
	/// </summary>
	public string GetWeaponExplain(int index, int valueIndex, int level) {
		var info = UserInfo.I.GetItemInfo(index);
		float value = _weaponInfo[index].baseValue[valueIndex].Get() + GetWeaponValue(index, valueIndex, info.gradeType) * level;
		if(valueIndex == 0) {
			string text = TextInfo.I.GetText(1601+index);
			return string.Format(text, value);
		} else {
			string text = TextInfo.I.GetText(16);
			return string.Format(text, TextInfo.I.GetText(17 + _weaponInfo[index].valueType[valueIndex].Get()), value);
		}
	}
	
	/// <summary>
	/// Picks the per-level increment list for the grade; any grade outside S to D yields 0.
	/// </summary>
	public float GetWeaponValue(int index, int valueIndex, GRADE_TYPE gradeType) {
		switch(gradeType) {
		case GRADE_TYPE.S:
			return _weaponInfo[index].valueS[valueIndex].Get();
		case GRADE_TYPE.A:
			return _weaponInfo[index].valueA[valueIndex].Get();
		case GRADE_TYPE.B:
			return _weaponInfo[index].valueB[valueIndex].Get();
		case GRADE_TYPE.C:
			return _weaponInfo[index].valueC[valueIndex].Get();
		case GRADE_TYPE.D:
			return _weaponInfo[index].valueD[valueIndex].Get();
		}
		return 0f;
	}
	
	//獲取別的數值信息
	public float GetBuffValue(int index) {
		// Each of these helpers splits a comma-separated string from _baseValueInfo and parses the
		// element at the given position. A position past the end, or a non-numeric element,
		// throws.
		return float.Parse(_baseValueInfo.buffValue.Get().Split(',')[index]);
	}
	
	public float GetSizeHeight(int size) {
		return float.Parse(_baseValueInfo.sizeHeight.Get().Split(',')[size]);
	}
	
	public int GetTeamPoint(int index) {
		return int.Parse(_baseValueInfo.teamPoint.Get().Split(',')[index]);
	}
	
	//================================================================能力獲取相關
	public float GetAddAbility(OBJECT_TYPE objType, int index, ABILITY_TYPE abilityType) {
		// This is the bonus on top of the base stat: team-set bonuses plus weapon bonuses for this
		// unit.
		return GetTeamAbility(objType, index, abilityType) + GetWeaponAbility(objType, index, abilityType);
	}
	
	/// <summary>
	/// HERO and CHIZ index their own lists, LANDMARK ignores index, and any other object type
	/// yields 0.
	/// </summary>
	public float GetBaseAbility(OBJECT_TYPE objType, int index, int level, ABILITY_TYPE abilityType) {		
		switch(objType) {
		case OBJECT_TYPE.HERO:
			return GetAbility(_heroInfo[index], level, abilityType);
		case OBJECT_TYPE.CHIZ:
			return GetAbility(_chizInfo[index], level, abilityType);
		case OBJECT_TYPE.LANDMARK:
			return GetAbility(_landmarkInfo, level, abilityType);
		case OBJECT_TYPE.GATE:
			return GetAbility(_gateInfo[index], level, abilityType);
		}
		return 0;		
	}		
	
	
	/// <summary>
	/// Gates only have health, and hp grows linearly by hpRate percent of the base per level.
	/// Example: hp 100, hpRate 10 and level 3 give 100 + 100*0.1*3 = 130.
	/// </summary>
	float GetAbility(BaseInfo info, int level, ABILITY_TYPE abilityType) {
		switch(abilityType) {
		case ABILITY_TYPE.HEALTH:
			return info.hp.Get() + info.hp.Get() * info.hpRate.Get()/100f * level;			
		}
		return 0;
	}
	
	/// <summary>
	/// This overload is chosen whenever the argument's static type is UnitInfo. Damage and health
	/// scale per level as in the gate formula, while speed and range stats ignore level.
	/// </summary>
	float GetAbility(UnitInfo info, int level, ABILITY_TYPE abilityType) {
		switch(abilityType) {
		case ABILITY_TYPE.MOVE_SPEED:
			return info.moveSpeed.Get();
		case ABILITY_TYPE.DAMAGE:
			return info.damage.Get() + info.damage.Get() * info.damageRate.Get()/100f * level;
		case ABILITY_TYPE.ATTACK_SPEED:
			return info.attackSpeed.Get();			
		case ABILITY_TYPE.ATTACK_RANGE:
			return info.attackRange.Get();
		case ABILITY_TYPE.HEALTH:
			return info.hp.Get() + info.hp.Get() * info.hpRate.Get()/100f * level;			
		case ABILITY_TYPE.DANAGE_RANGE:
			return info.damageRange.Get();
		}
		return 0;
	}
	
	/// <summary>
	/// Walks the team sets in parallel with UserInfo.I._setLevel, so that list needs an entry for
	/// each team set. A negative set level means the set is inactive.
	/// </summary>
	public float GetTeamAbility(OBJECT_TYPE objectType, int index, ABILITY_TYPE abilityType) {
		float ret = 0;
		for(int i=0; i<_teamInfo.Count; i++) {
			if(UserInfo.I._setLevel[i].Get() >= 0 && 
			   _teamInfo[i].valueType.Get() == (int)abilityType &&
			   CheckTargetType(objectType, index, (ABILITY_TARGET_TYPE)_teamInfo[i].targetType.Get())) {
				// A set at level L adds value*(L+1), so level 0 already gives one step. Each
				// matching set also adds the full HERO_SET_ABILITY weapon bonus.
				ret += _teamInfo[i].value.Get() * (UserInfo.I._setLevel[i].Get()+1) + GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_SET_ABILITY);
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Each weapon row has two value slots. Each slot whose stat and target both match adds
	/// baseValue plus the grade increment times the item's level.
	/// </summary>
	public float GetWeaponAbility(OBJECT_TYPE objectType, int index, ABILITY_TYPE abilityType) {
		float ret = 0;
		var itemList = UserInfo.I._itemList;
		for(int i=0; i<itemList.Count; i++) {
			var itemInfo = itemList[i];
			for(int j=0; j<2; j++) {
				if(_weaponInfo[itemInfo.index.Get()].valueType[j].Get() == (int)abilityType &&
				   CheckTargetType(objectType, index, (ABILITY_TARGET_TYPE)_weaponInfo[itemInfo.index.Get()].targetType[j].Get())) {
					ret += _weaponInfo[itemInfo.index.Get()].baseValue[j].Get() + GetWeaponValue(itemInfo.index.Get(), j, itemInfo.gradeType) * itemInfo.level.Get();
				}
			}			
		}
		return ret;
	}
	
	/// <summary>
	/// Rolls 0 to 99 and walks the cumulative gradeProb percentages; the first index whose running
	/// sum exceeds the roll becomes the grade. Example: gradeProb [5,15,...] with a roll of 12
	/// gives sums 5 then 20, so index 1. If the running sum never exceeds the roll, D is returned.
	/// </summary>
	public GRADE_TYPE GetWeaponGrade(int index) {
		int sum = 0;
		int rand = UnityEngine.Random.Range(0,100);
		var prob = _weaponInfo[index].gradeProb;
		for(int i=0; i<prob.Count; i++) {
			sum += prob[i].Get();
			if(rand < sum) {
				return (GRADE_TYPE)i;
			}
		}
		return GRADE_TYPE.D;
	}
	
	/// <summary>
	/// Only slot 0 of each owned weapon is compared with the target type here.
	/// </summary>
	public float GetWeaponAbility(ABILITY_TARGET_TYPE targetType) {
		float ret = 0;
		var itemList = UserInfo.I._itemList;
		for(int i=0; i<itemList.Count; i++) {
			var itemInfo = itemList[i];
			if((int)targetType == _weaponInfo[itemInfo.index.Get()].targetType[0].Get()) {
				ret += _weaponInfo[itemInfo.index.Get()].baseValue[0].Get() + GetWeaponValue(itemInfo.index.Get(), 0, itemInfo.gradeType) * itemInfo.level.Get();
			}			
		}
		return ret;
	}
	
	/// <summary>
	/// Target types not listed here apply to every object. The hero checks read _heroInfo[index]
	/// only after the type test passes, so other object types never index that list.
	/// </summary>
	bool CheckTargetType(OBJECT_TYPE type, int index, ABILITY_TARGET_TYPE targetType) {
		switch(targetType) {
		case ABILITY_TARGET_TYPE.LANDMARK:
			return (type == OBJECT_TYPE.LANDMARK);
		case ABILITY_TARGET_TYPE.GATE:
			return (type == OBJECT_TYPE.GATE);
		case ABILITY_TARGET_TYPE.CHIZ:
			return (type == OBJECT_TYPE.CHIZ);
		case ABILITY_TARGET_TYPE.HERO:
			return (type == OBJECT_TYPE.HERO);
		case ABILITY_TARGET_TYPE.HERO_SHORT_ATTACK: // 히어로 근거리공격
			return (type == OBJECT_TYPE.HERO && _heroInfo[index].attackRange.Get() == 1);
		case ABILITY_TARGET_TYPE.HERO_LONG_ATTACK: // 히어로 원거리공격
			return (type == OBJECT_TYPE.HERO && _heroInfo[index].attackRange.Get() > 1);
		}
		return true;
	}
	
	//================================================================도시 얻어내는 함수
	
	CITY_TYPE GetHeroCityType(int heroIndex) {
		// Returns the city of the first group listing the hero; heroes in no group fall back to
		// METROPOLIS.
		for(int i=0; i<_heroCityInfo.Count; i++) {
			for(int j=0; j<_heroCityInfo[i].heroIndex.Count; j++) {
				if(_heroCityInfo[i].heroIndex[j] == heroIndex) {
					return (CITY_TYPE)_heroCityInfo[i].cityType;
				}
			}
		}
		return CITY_TYPE.METROPOLIS; // 수도는 기본이기 때문에 예외처리
	}
	
	/// <summary>
	/// Returns the first city row with the hero's city type, or null when no row has it.
	/// </summary>
	public CityInfo GetHeroCity(int heroIndex) {
		CITY_TYPE cityType = GetHeroCityType(heroIndex);
		for(int i=0; i<_cityInfo.Count; i++) {
			if(_cityInfo[i].cityType == cityType) {
				return _cityInfo[i];
			}
		}
		return null;
	}
	
	//========================================================================= 보상/랜덤관련 함수
	//필드에서 사용하는 카드희귀도 얻기
	public CARD_TYPE GetCardType() {
		// Gold cards never appear during the first game tutorial.
		int rand = UnityEngine.Random.Range(0, 100);
		// goldCardProb is a percentage: with 30, rolls 0 to 29 give gold, about 30 percent of
		// draws.
		if( _baseValueInfo.goldCardProb.Get() > rand && UserInfo.I._tutorialState != TUTORIAL_STATE.GAME )
			return CARD_TYPE.CARD_GOLD;
		
		return CARD_TYPE.CARD_BASIC;
	}
	
	//rewardInfo 얻기
	public RewardInfo GetRewardInfo(REWARD_INFO_TYPE infoType, CARD_TYPE cardType, CITY_TYPE cityType) {
		// Returns the first row matching all three keys, or null if none matches.
		for(int i=0; i<_rewardInfo.Count; i++) {
			if(_rewardInfo[i].infoType == infoType && 
			   _rewardInfo[i].cardType == cardType &&
			   _rewardInfo[i].cityType == cityType) {
				return _rewardInfo[i];
			}
		}
		return null;
	}
	
	//확률에 의한 리워드 넘버 얻기
	public int GetRewardIndex(RewardInfo rewardInfo) {
		// Uses the same cumulative roll as GetWeaponGrade, but falls back to reward 0 when the
		// percentages never exceed the roll.
		int rand = UnityEngine.Random.Range(0, 100);
		int sum = 0;
		for(int i=0; i<rewardInfo.rewardProb.Count; i++) {
			sum += rewardInfo.rewardProb[i];
			if(sum > rand) {
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Only reward indices 0 to 3 have ranges. Any other index keeps min 0 and max 1, and so always
	/// returns 0.
	/// </summary>
	public int GetRewardNum(RewardInfo rewardInfo, int rewardIndex) {
		int min=0, max=1;
		switch(rewardIndex) {
		case 0:
			min = rewardInfo.num0[0]; max = rewardInfo.num0[1]; break;
		case 1:
			min = rewardInfo.num1[0]; max = rewardInfo.num1[1]; break;
		case 2:
			min = rewardInfo.num2[0]; max = rewardInfo.num2[1]; break;
		case 3:
			min = rewardInfo.num3[0]; max = rewardInfo.num3[1]; break;
		}
		// Unity's integer Random.Range excludes its upper bound, so the result runs from min to
		// max-1. Example: a range of [5,10] yields 5 to 9, and when max equals min the result is
		// min.
		return min + UnityEngine.Random.Range(0, max - min);
	}
	
	//=================================================================================== 기타 함수
	
	public int GetHeroSet(int heroIndex) {
		// Returns the index of the first team set listing the hero, or -1 when none does.
		for(int i=0; i<_teamInfo.Count; i++) {
			for(int j=0; j<_teamInfo[i].heroIndex.Count; j++) {
				if(_teamInfo[i].heroIndex[j].Get() == heroIndex)
					return i;
			}
		}
		return -1;
	}
	
	public int GetMaxTP(int level) {
		// Returns the base capacity plus one increment per level from _teamPointInfo. Level 3 adds
		// entries 0, 1 and 2, and a level beyond the table throws.
		int ret = _baseValueInfo.baseMaxTP.Get();
		for(int i=0; i<level; i++) {
			ret += _teamPointInfo[i].value.Get();
		}
		return ret;
	}
	
	public int GetStageGateCount(int stage) {
		int count = 0;
		//0,1,2,3게이트중 유효한 갯수 카운팅
		for(int i=0; i<4; i++) {
			// 항상 첫번째 값은 해당 gate를 쓰지 않을 경우 -1이 들어가기에 구분자로 사용한다
			if(GetStagePattern(stage, i)[0] != -1)
				count++;
		}
		return count;
	}
	
	/// <summary>
	/// Indices outside 0 to 3 fall back to gate 0's pattern, as GetStageDelay does for delays.
	/// </summary>
	public List<int> GetStagePattern(int stage, int index) {
		switch(index) {
		case 0: return _chizGenInfo[stage].gatePattern0;
		case 1: return _chizGenInfo[stage].gatePattern1;
		case 2: return _chizGenInfo[stage].gatePattern2;
		case 3: return _chizGenInfo[stage].gatePattern3;
		}
		return _chizGenInfo[stage].gatePattern0;
	}
	
	public List<float> GetStageDelay(int stage, int index) {
		switch(index) {
		case 0: return _chizGenInfo[stage].gateDelay0;
		case 1: return _chizGenInfo[stage].gateDelay1;
		case 2: return _chizGenInfo[stage].gateDelay2;
		case 3: return _chizGenInfo[stage].gateDelay3;
		}
		return _chizGenInfo[stage].gateDelay0;
	}
	
	//몇몇 스테이지는 보스를 잡아야만 넘어가기에 총 먹은 금액의 차이를 계산하기 위한 함수
	public int GetStageTotalGold(int stage) {
		// Treats _cityInfo as one row per stage and adds num0[1], the upper bound of each earlier
		// stage's in-game basic-card reward for its city. A city with no such reward row throws.
		int totalGold = 0;
		for(int i=0; i<stage; i++) {
			totalGold += GetRewardInfo(REWARD_INFO_TYPE.INGAME, CARD_TYPE.CARD_BASIC, _cityInfo[i].cityType).num0[1];
		}
		return totalGold;
	}
	
	public float GetAdDelay(AD_TIME_TYPE type) {
		// Enum values index the comma-separated list, so the enum order and the list order must
		// match.
		var split = _baseValueInfo.adDelayTime.Get().Split(',');
		return float.Parse(split[(int)type]);
	}
	
	public int GetInfiniteRubyRate(CITY_TYPE cityType) {
		var split = _baseValueInfo.infiniteRubyRate.Get().Split(',');
		return int.Parse(split[(int)cityType]);
	}
	
	public int GetInfiniteRecoveryRate(CITY_TYPE cityType) {
		var split = _baseValueInfo.infiniteRecoveryPriceRate.Get().Split(',');
		return int.Parse(split[(int)cityType]);
	}
	
	/// <summary>
	/// Returns 0 both when the city's first row is row 0 and when no row matches.
	/// </summary>
	public int GetStartIndexOfCity(CITY_TYPE cityType) {
		for(int i=0; i<_cityInfo.Count; i++) {
			if(_cityInfo[i].cityType == cityType)
				return i;
		}
		return 0;
	}
	
	public int GetStageCountOfCity(CITY_TYPE cityType) {
		// Counts the rows for the city, which is its stage count under the one-row-per-stage
		// layout.
		int ret = 0;
		for(int i=0; i<_cityInfo.Count; i++) {
			if(_cityInfo[i].cityType == cityType)
				ret++;
		}
		return ret;
	}
}
