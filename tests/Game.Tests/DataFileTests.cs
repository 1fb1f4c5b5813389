/*
 * Checks that start-up reads the data files and that they hold every text, sound, reward row and
 * format string the game code asks for. StartUp resets the game, builds a TextManager with two
 * fonts, then loads GameInfo, SoundInfo and a new UserInfo profile in that order. Each test calls
 * it first, because UsedTexts and the lookups read the GameInfo tables it fills. UsedTexts
 * collects text numbers from literal ranges, TEXT constants, enum values shifted by a base, and
 * one number per table row. Each language is then checked by setting the profile's language and
 * calling TextInfo.Load again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DataFileTests
{
	// Text numbers src passes as literals (GAPS §5.2); the base + index ranges are added from the enums and tables.
	static readonly int[][] LiteralTexts = {
		R(5, 5), R(9, 13), R(15, 16), R(23, 28), R(30, 32), R(34, 43), R(45, 45), R(51, 53), R(55, 74), R(79, 81), R(83, 85),
		R(101, 111), R(113, 114), R(116, 117), R(119, 120), R(127, 132), R(135, 137), R(141, 141), R(143, 147), R(149, 151),
		R(201, 201), R(204, 243), R(246, 246), R(249, 258),
		R(301, 308), R(312, 312), R(315, 316), R(318, 318), R(320, 326), R(328, 330), R(335, 335),
		R(402, 408), R(410, 417), R(419, 423), R(425, 426), R(430, 439),
		R(522, 525), R(575, 575), R(582, 588), R(801, 804), R(901, 911), R(942, 943),
	};

	// Sound numbers src passes as literals; 101 + hero index is added from the hero table.
	static readonly int[][] LiteralSounds = { R(0, 0), R(2, 3), R(6, 15), R(18, 21), R(23, 23), R(25, 27), R(30, 40) };

	/// <summary>
	/// Inclusive range: R(9, 13) gives 9, 10, 11, 12, 13 and R(5, 5) gives just 5; to below from -
	/// 1 makes a negative count, which Enumerable.Range rejects.
	/// </summary>
	static int[] R(int from, int to) { return Enumerable.Range(from, to - from + 1).ToArray(); }

	static IEnumerable<int> Constants(Type holder)
	{
		// Only const fields pass IsLiteral, so static readonly fields are skipped; the unboxing
		// cast to int needs each constant to hold an int.
		return holder.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral).Select(f => (int)f.GetRawConstantValue());
	}

	static IEnumerable<int> Offsets<T>(int baseIndex, int count = -1) where T : Enum
	{
		// Negative enum values are dropped, aliases that share a value collapse to one, and
		// sorting makes Take keep the lowest values.
		var values = Enum.GetValues(typeof(T)).Cast<int>().Where(v => v >= 0).Distinct().OrderBy(v => v).ToList();
		// A negative count keeps every value, including any COUNT member; with values 0..COUNT,
		// passing COUNT keeps 0..COUNT-1, so SETTING_TYPE at base 551 yields 551 up to 550 +
		// COUNT.
		return values.Take(count < 0 ? values.Count : count).Select(v => baseIndex + v);
	}

	/// <summary>
	/// One text number per table row, starting at the row-0 number.
	/// </summary>
	static IEnumerable<int> Rows(int baseIndex, int count) { return Enumerable.Range(baseIndex, count); }

	// Start-up as Load and Title run it: GameInfo and SoundInfo from their files, then the profile and the strings.
	static void StartUp()
	{
		// Reset comes first so that objects and singletons left by an earlier test do not carry
		// over.
		TestGame.Reset();
		new GameObject("TextManager").AddComponent<TextManager>().fonts = new[] { new Font(), new Font() };
		// GameInfo loads before UserInfo.Init because the new profile is sized and filled from its
		// tables, as the first test's assertions show.
		GameInfo.Load();
		SoundInfo.Load();
		UserInfo.I.Init();
	}

	static HashSet<int> UsedTexts()
	{
		var info = GameInfo.I;
		// Flattens every literal range into one set, so numbers shared by several sources count
		// once.
		var used = new HashSet<int>(LiteralTexts.SelectMany(r => r));
		used.UnionWith(Constants(typeof(TEXT)));
		used.UnionWith(Offsets<SCENE_TYPE>(0));
		// Ability names start at 17 and a second block starts at 121; both are keyed by the same
		// ABILITY_TYPE values.
		used.UnionWith(Offsets<ABILITY_TYPE>(17));
		used.UnionWith(Offsets<ABILITY_TYPE>(121));
		used.UnionWith(Offsets<SKY_TYPE>(202));
		used.UnionWith(Offsets<PATROL_TYPE>(313));
		// Only the tutorial values up to HERO_RIGHT are counted: HERO_RIGHT + 1 of the lowest
		// values are kept.
		used.UnionWith(Offsets<GAME_TUTORIAL_TYPE>(501, (int)GAME_TUTORIAL_TYPE.HERO_RIGHT + 1));
		used.UnionWith(Offsets<HOME_TUTORIAL_TYPE>(512, (int)HOME_TUTORIAL_TYPE.COUNT));
		used.UnionWith(Offsets<SETTING_TYPE>(551, (int)SETTING_TYPE.COUNT));
		used.UnionWith(Offsets<LANGUAGE>(591, (int)LANGUAGE.COUNT));
		used.UnionWith(Offsets<CITY_TYPE>(601, (int)CITY_TYPE.COUNT));
		used.UnionWith(Offsets<AREA_TYPE>(701, (int)AREA_TYPE.COUNT));
		used.UnionWith(Offsets<TALK_TYPE>(912));
		used.UnionWith(Rows(427, info._packageInfo.Count));
		// Four text blocks per hero; with the 12 heroes the first test asserts, they cover
		// 1001-1012, 1101-1112, 1201-1212 and 1301-1312.
		foreach (int b in new[] { 1001, 1101, 1201, 1301 })
			used.UnionWith(Rows(b, info._heroInfo.Count));
		used.UnionWith(Rows(1401, info._teamInfo.Count));
		used.UnionWith(Rows(1501, info._weaponInfo.Count));
		// Weapons have two blocks, at 1501 and 1601; the 1601 block is also checked below as
		// one-argument format strings.
		used.UnionWith(Rows(1601, info._weaponInfo.Count));
		used.UnionWith(Rows(1701, info._chizInfo.Count));
		used.UnionWith(Rows(1801, info._chizInfo.Count));
		return used;
	}

	[Fact]
	public void StartUpReadsTheDataFilesAndBuildsANewProfile()
	{
		StartUp();

		var info = GameInfo.I;
		Assert.Equal(12, info._heroInfo.Count);
		Assert.Equal(14, info._chizInfo.Count);
		Assert.Equal(info._rubyInfo.Count, info._productInfo.Count);
		// The chiz generation table has one more row than there are cities.
		Assert.Equal(info._cityInfo.Count + 1, info._chizGenInfo.Count);
		// Only BGM numbers 0 and 1 are expected, in that order.
		Assert.Equal(new[] { 0, 1 }, SoundInfo.I._bgmInfo.Select(b => b.number).ToArray());

		var user = UserInfo.I;
		// A new profile owns heroes 0, 1 and 2, in that order.
		Assert.Equal(new[] { 0, 1, 2 }, user._heroList.Select(h => h.index.Get()).ToArray());
		Assert.Equal(info._teamInfo.Count, user._setLevel.Count);
		Assert.Equal(info._achievementInfo.Count, user._achievementState.Count);
		// The first shop offer must be one of the heroes listed for city 0.
		Assert.Contains(user._shopInfo[0].heroIndex.Get(), info._heroCityInfo[0].heroIndex);
		Assert.Equal(info._baseValueInfo.version.Get(), user._version);

		// COUNT is a bound rather than a language, so it is skipped here and in the text test.
		foreach (LANGUAGE language in Enum.GetValues(typeof(LANGUAGE)))
		{
			if (language == LANGUAGE.COUNT) continue;
			user._language = language;
			// Load is called again after each language change; without it GetText would keep
			// returning the previous language's strings.
			TextInfo.I.Load();
			// Every language file must spell the English language entry, LANGUAGE_KR + ENGLISH, as
			// "English".
			Assert.Equal("English", TextInfo.I.GetText(TEXT.LANGUAGE_KR + (int)LANGUAGE.ENGLISH));
		}
	}

	[Fact]
	public void EveryTextAndSoundTheCodeUsesIsInTheFiles()
	{
		StartUp();
		// Called after StartUp, since the row-based ranges read table counts from the loaded
		// GameInfo.
		var used = UsedTexts();

		foreach (LANGUAGE language in Enum.GetValues(typeof(LANGUAGE)))
		{
			if (language == LANGUAGE.COUNT) continue;
			UserInfo.I._language = language;
			TextInfo.I.Load();
			// A null from GetText means that number has no entry; sorting keeps the failure
			// message readable.
			var missing = used.Where(i => TextInfo.I.GetText(i) == null).OrderBy(i => i).ToList();
			Assert.True(missing.Count == 0, language + " lacks " + string.Join(",", missing));
		}

		var sounds = new HashSet<int>(LiteralSounds.SelectMany(r => r));
		sounds.UnionWith(Constants(typeof(SFX_TYPE)));
		// Hero voice numbers are 101 plus the hero index, one per hero row.
		sounds.UnionWith(Rows(101, GameInfo.I._heroInfo.Count));
		var sfx = SoundInfo.I._sfxInfo;
		foreach (int number in sounds)
		{
			// SfxAudio plays _sfxClip[entry.index], loaded by position.
			var entry = sfx.Find(e => e.number == number);
			// Find returns the first entry with that number, so a duplicated number is checked
			// only through its first entry.
			Assert.True(entry != null, "no sound " + number);
			// Same fails unless the entry's index points back to that very entry's position in the
			// list.
			Assert.Same(entry, sfx[entry.index]);
		}
	}

	[Fact]
	public void RewardRowsHoldOnlyTypesTheirPopupsCanGrant()
	{
		StartUp();
		// In-game cards pick a hero only for HERO, patrol cards only for MEDAL, gate cards for neither (GAPS §7).
		var asked = new[] {
			(REWARD_INFO_TYPE.INGAME, CARD_TYPE.CARD_BASIC, REWARD_TYPE.MEDAL), (REWARD_INFO_TYPE.INGAME, CARD_TYPE.CARD_GOLD, REWARD_TYPE.MEDAL),
			(REWARD_INFO_TYPE.PATROL, CARD_TYPE.CARD_BASIC, REWARD_TYPE.HERO), (REWARD_INFO_TYPE.PATROL, CARD_TYPE.CARD_GOLD, REWARD_TYPE.HERO),
			(REWARD_INFO_TYPE.GATE, CARD_TYPE.CARD_GOLD, REWARD_TYPE.HERO), (REWARD_INFO_TYPE.GATE, CARD_TYPE.CARD_GOLD, REWARD_TYPE.MEDAL) };

		// Each city from METROPOLIS up to COUNT is checked against all six card kinds listed
		// above.
		for (var city = CITY_TYPE.METROPOLIS; city < CITY_TYPE.COUNT; city++)
			foreach (var (info, card, refused) in asked)
			{
				// A missing row comes back null, which the next assertion reports.
				RewardInfo row = GameInfo.I.GetRewardInfo(info, card, city);
				Assert.NotNull(row);
				Assert.DoesNotContain((int)refused, row.rewardType);
				// Every row allows at most four reward types, and its probabilities must add up to
				// exactly 100.
				Assert.True(row.rewardType.Count <= 4 && row.rewardProb.Sum() == 100, info + " " + card + " " + city);
			}
		// GetStageTotalGold pays num0 of these rows as gold.
		for (var city = CITY_TYPE.METROPOLIS; city < CITY_TYPE.COUNT; city++)
			Assert.Equal((int)REWARD_TYPE.GOLD, GameInfo.I.GetRewardInfo(REWARD_INFO_TYPE.INGAME, CARD_TYPE.CARD_BASIC, city).rewardType[0]);
		// PackageOpenPopup raises one weapon one grade for any bonus: the buy popup promises "x" + bonus.
		Assert.All(GameInfo.I._packageInfo, p => Assert.InRange(p.bonus.Get(), 0, 1));
	}

	[Fact]
	public void FormatTextsTakeTheArgumentsTheirCallersPass()
	{
		StartUp();
		// Keys are argument counts. string.Format throws when a placeholder index is not below the
		// number of arguments, or when a brace is stray, so an array of n nulls fails any text
		// that uses {n} or above. Unused arguments are not detected.
		var byCount = new Dictionary<int, int[]> {
			{ 0, new[] { 414 } },
			{ 1, new[] { 28, 34, 64, 119, 120, 131, 137, 141, 143, 144, 146, 147, 151, 205, 206, 209, 226, 235, 241, 242,
				249, 305, 308, 324, 325, 329, 404, 405, 420, 426, 432, 433, 434, 435, 436, 437, 438, 802, 906,
				TEXT.RECOVERY_TITLE, TEXT.SETTING_LANGUAGE2 }.Concat(Rows(1601, GameInfo.I._weaponInfo.Count)).ToArray() },
			{ 2, new[] { 16, 225, 323, 413, 417, 422, 524 } },
		};

		// Format strings are checked in Korean and English only.
		foreach (LANGUAGE language in new[] { LANGUAGE.KOREAN, LANGUAGE.ENGLISH })
		{
			UserInfo.I._language = language;
			TextInfo.I.Load();
			foreach (var pair in byCount)
				foreach (int index in pair.Value)
					string.Format(TextInfo.I.GetText(index), new object[pair.Key]);
			// At skill level 1, no explanation may keep an unfilled placeholder brace.
			for (int hero = 0; hero < GameInfo.I._heroInfo.Count; hero++)
				Assert.DoesNotContain("{", GameInfo.I.GetSkillExplain(hero, 1));
		}
	}
}
