using Xunit;

public class GameInfoTests
{
	// A few rows in the data file's own shape: wrapped values are {"value": …}.
	const string Json = @"{
		""_baseValueInfo"": { ""baseMaxTP"": {""value"": 10} },
		""_teamPointInfo"": [ {""value"": {""value"": 2}}, {""value"": {""value"": 3}}, {""value"": {""value"": 4}} ],
		""_skillInfo"": [ {
			""valueTypes"": [ {""value"": 0}, {""value"": 1} ],
			""values"": [ {""value"": 10}, {""value"": 2.5} ],
			""addValueTypes"": [ {""value"": 0} ],
			""addValues"": [ {""value"": 2} ] } ],
		""_chizGenInfo"": [ {
			""gatePattern0"": [0, 1], ""gatePattern1"": [-1], ""gatePattern2"": [2], ""gatePattern3"": [-1] } ],
		""_heroInfo"": [ { ""hp"": {""value"": 100}, ""hpRate"": {""value"": 10}, ""damage"": {""value"": 20}, ""damageRate"": {""value"": 50} } ],
		""_gateInfo"": [ { ""hp"": {""value"": 300}, ""hpRate"": {""value"": 20} } ]
	}";

	[Fact]
	public void CreateFillsTheTablesTheLookupsRead()
	{
		GameInfo.Create(Json);

		Assert.Equal(16f, GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ABILITY, 0, 3));	// 10 + 2 * 3
		Assert.Equal(2.5f, GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.OBJECT_TIME, 0, 3));	// no per-level row
		Assert.Equal(0f, GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.RANGE, 0, 3));	// in neither list
		Assert.Equal(15, GameInfo.I.GetMaxTP(2));	// 10 + 2 + 3
		Assert.Equal(2, GameInfo.I.GetStageGateCount(0));	// lanes starting with -1 are unused
	}

	[Fact]
	public void AbilitiesGrowByTheirRatePerLevel()
	{
		GameInfo.Create(Json);

		// A hero row is a UnitInfo: hp comes from its BaseInfo fields, damage from its own.
		Assert.Equal(120f, GameInfo.I.GetBaseAbility(OBJECT_TYPE.HERO, 0, 2, ABILITY_TYPE.HEALTH));
		Assert.Equal(40f, GameInfo.I.GetBaseAbility(OBJECT_TYPE.HERO, 0, 2, ABILITY_TYPE.DAMAGE));
		// A gate row is a plain BaseInfo and has health only.
		Assert.Equal(360f, GameInfo.I.GetBaseAbility(OBJECT_TYPE.GATE, 0, 1, ABILITY_TYPE.HEALTH));
		Assert.Equal(0f, GameInfo.I.GetBaseAbility(OBJECT_TYPE.GATE, 0, 1, ABILITY_TYPE.DAMAGE));
	}
}
