using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

// Issue 14: the heroes' skills (J36) and the chiz's own behaviours in a fight (J37), in the Game scene.
public class SkillJobTests
{
	const int MAY = 0, BOOMBOX = 1, ROBERT = 2, DRGOBLIN = 9;

	// Stage 4 set up as BattleScene.GoGame does (from Title, a save past the tutorials) with three heroes
	// equipped; when lanes are given, lane k's gate sends lanes[k] in turn (1 s apart, then 30 s; no entry:
	// the lane is closed), at the stage's chiz level (3) or the one given. The attribute rates are off
	// (attributeProb 0) and, when quiet, the landmark does not shoot, so the numbers are the rules' own. Runs
	// until the hero icons are in.
	static MainGame Stage(int[] heroes, bool quiet, params int[][] lanes)
	{
		return Stage(heroes, quiet, 3, lanes);
	}

	static MainGame Stage(int[] heroes, bool quiet, int level, params int[][] lanes)
	{
		PastTutorial(u =>
		{
			for (int i = 0; i < 3; i++)
			{
				if (u.GetHeroInfo(heroes[i]) == null)
					u.AddNewHero(heroes[i]);
				u._equipedHero[i].Set(heroes[i]);
			}
			u._stage.Set(3);
		});
		GameSetting.I.infiniteLevel.Set(-1);
		GameSetting.I.infiniteStage = -1;
		GameInfo.I._baseValueInfo.attributeProb.Set(0);
		if (quiet)
			GameInfo.I._landmarkInfo.attackSpeed.Set(0f);
		if (lanes.Length > 0)
		{
			var row = GameInfo.I._chizGenInfo[4];
			row.chizIndex = lanes.SelectMany(l => l).Distinct().ToList();
			row.chizLevel = row.chizIndex.Select(c => level).ToList();
			for (int k = 0; k < 4; k++)
			{
				List<int> pattern = GameInfo.I.GetStagePattern(4, k);
				List<float> delay = GameInfo.I.GetStageDelay(4, k);
				pattern.Clear();
				pattern.AddRange(k < lanes.Length ? lanes[k] : new[] { -1 });
				delay.Clear();
				delay.AddRange(pattern.Select((c, i) => i == pattern.Count - 1 ? 30f : 1f));
			}
		}
		TestGame.Open("Game");
		Engine.Run(3f);
		return Object.FindObjectOfType<MainGame>();
	}

	// Drags hero icon i onto lane k's drop zone (screen points; HeroManager.CheckTouch), then lets it appear.
	static void Place(int i, int lane)
	{
		TestGame.Place(i, lane);
		Engine.Run(0.6f);
	}

	// A tap on hero i's skill button (tk2dButton to HeroManager.OnSkill(i)).
	static void Cast(MainGame game, int i)
	{
		Send(game._heroManager._heroIcons[i]._skillButton);
	}

	static Chiz[] Chiz(CHIZ_TYPE type, int lane)
	{
		return Object.FindObjectsOfType<Chiz>().Where(c => c.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX) == (int)type && c.GetValue(BASE_VALUE_TYPE.LINE) == lane).ToArray();
	}

	static int Hp(Base b) { return b.GetValue(BASE_VALUE_TYPE.HEALTH); }

	// Runs frames until the condition holds (at most the seconds given).
	static void Until(System.Func<bool> done, float seconds)
	{
		Assert.True(RunUntil(done, seconds));
	}

	[Fact]
	public void J36_TheSkillButtonPlaysTheCutInWithTheFieldPausedThenRobertsTowerStands()
	{
		var game = Stage(new[] { MAY, BOOMBOX, ROBERT }, true);
		Place(2, 0);
		var robert = game._heroManager._hero[2];
		var club = Object.FindObjectsOfType<Chiz>().First();
		UserInfo.I.GetHeroInfo(ROBERT).skillLevel.Set(2);

		Cast(game, 2);
		Vector3 clubAt = club.transform.localPosition, robertAt = robert.transform.localPosition;
		Assert.True(GameSetting.I.isGamePause);
		Assert.True(game._skillDirection.IsActive());
		Assert.Equal("robert_skill", game._skillDirection._heroAnimator.CurrentClip.name);
		Assert.Equal(50, game._heroManager._manaManager.GetMana());
		Engine.Run(0.3f);
		Assert.Equal(new Vector3(robertAt.x * 0.3f, robertAt.y * 0.3f, -500f), Camera.main.transform.localPosition);
		Assert.Equal(clubAt, club.transform.localPosition);
		Assert.Empty(Object.FindObjectsOfType<Tower>());

		// At the end of the 0.5 s clip: play on, the cut-in gone, a tower at Robert's place with the skill's share of
		// his health (50% and 5% a skill level, his level 0: 300 * 60%).
		Engine.Run(0.3f);
		Assert.False(GameSetting.I.isGamePause);
		Assert.False(game._skillDirection.IsActive());
		var tower = Assert.Single(Object.FindObjectsOfType<Tower>());
		Assert.Equal(0, tower.GetValue(BASE_VALUE_TYPE.LINE));
		Assert.Equal(180, tower.GetValue(BASE_VALUE_TYPE.MAX_HEALTH));
		Assert.Equal(robertAt.x, tower.transform.localPosition.x, 3);
		Engine.Run(0.3f);
		Assert.Equal(new Vector3(0f, 0f, -500f), Camera.main.transform.localPosition);

		// A skill name whose letters fill the cut-in's sprites may end in a space.
		var letters = game._skillDirection._imageString;
		letters.SetValue(new string('a', letters.spriteArray.Length) + " ");
		Assert.All(letters.spriteArray, l => Assert.True(l.gameObject.activeSelf && l.spriteName == letters._imageName + "a"));
		NoErrors();
	}

	[Fact]
	public void ASkillNeedsItsHeroOnALaneAndTheManaItCosts()
	{
		var game = Stage(new[] { MAY, BOOMBOX, ROBERT }, true);
		Engine.Frame(() => game._heroManager.gameObject.SendMessage("OnSkill", 1));
		Assert.True(game._msgText.gameObject.activeSelf);
		Assert.Equal(TextInfo.I.GetText(943), game._msgText.GetComponent<UnityEngine.UI.Text>().text);
		Assert.False(GameSetting.I.isGamePause);
		Assert.Equal(100, game._heroManager._manaManager.GetMana());

		// Two kisses (40 each) leave 20 and some seconds' charge (5 a second): no skill button can be tapped.
		Place(0, 0);
		Cast(game, 0);
		Engine.Run(0.6f);
		Cast(game, 0);
		Engine.Run(0.6f);
		int mana = game._heroManager._manaManager.GetMana();
		Assert.InRange(mana, 20, 39);
		Assert.All(game._heroManager._heroIcons, icon => Assert.False(icon._skillButton.enabled));
		Cast(game, 0);
		Assert.False(GameSetting.I.isGamePause);
		Assert.Equal(mana, game._heroManager._manaManager.GetMana());
		NoErrors();
	}

	[Fact]
	public void KissTakesAFifthOfTheHealthOfEachChizOnItsLaneWhenItsEffectEnds()
	{
		var game = Stage(new[] { MAY, BOOMBOX, ROBERT }, true, new[] { 0 }, new[] { 0 });
		Place(0, 0);
		Cast(game, 0);
		Engine.Run(0.6f);
		var target = Chiz(CHIZ_TYPE.CLUBCHIZ, 0).Single();
		var other = Chiz(CHIZ_TYPE.CLUBCHIZ, 1).Single();
		Assert.NotNull(target.GetComponent<Kiss>());
		Assert.Equal(52, Hp(target));

		Engine.Run(0.5f);
		Assert.Equal(52 - 10, Hp(target));
		Assert.Null(target.GetComponent<Kiss>());
		Assert.Equal(52, Hp(other));
		NoErrors();
	}

	[Fact]
	public void ShieldGuardsTheHeroesNearTheCasterForThreeHitsOrFiveSeconds()
	{
		// Medics never leave their gate, so nothing hits the heroes on its own.
		var game = Stage(new[] { DRGOBLIN, MAY, BOOMBOX }, true, new[] { (int)CHIZ_TYPE.MEDICCHIZ }, new[] { (int)CHIZ_TYPE.MEDICCHIZ });
		Place(0, 0);
		Place(1, 0);
		Place(2, 1);
		Hero goblin = game._heroManager._hero[0], may = game._heroManager._hero[1], boombox = game._heroManager._hero[2];
		Cast(game, 0);
		Engine.Run(0.6f);
		Assert.True(goblin.CheckState(STATE_TYPE.SHIELD));
		Assert.True(may.CheckState(STATE_TYPE.SHIELD));
		Assert.False(boombox.CheckState(STATE_TYPE.SHIELD));
		// (the game clock stood still during the 0.5 s cut-in)
		Engine.Run(4.8f);
		Assert.True(may.CheckState(STATE_TYPE.SHIELD));
		Engine.Run(0.2f);
		Assert.False(may.CheckState(STATE_TYPE.SHIELD));

		// Each hit on a shielded hero is taken off a count of 3 and half of it goes back to the attacker.
		Cast(game, 0);
		Engine.Run(0.6f);
		var medic = Chiz(CHIZ_TYPE.MEDICCHIZ, 0).Single();
		int mayHp = Hp(may), medicHp = Hp(medic);
		for (int i = 0; i < 3; i++)
			may.PerformDamage(10, -1, medic, ATTACK_TYPE.NORMAL);
		Assert.Equal(mayHp, Hp(may));
		Assert.Equal(medicHp - 15, Hp(medic));
		Engine.Frame();
		Assert.False(may.CheckState(STATE_TYPE.SHIELD));
		may.PerformDamage(10, -1, medic, ATTACK_TYPE.NORMAL);
		Assert.Equal(mayHp - 10, Hp(may));
		NoErrors();
	}

	[Fact]
	public void AMedicHealsTheOtherChizOfItsLaneByItsDamageOnceItsSyringeEnds()
	{
		var game = Stage(new[] { MAY, BOOMBOX, ROBERT }, true, new[] { (int)CHIZ_TYPE.MEDICCHIZ, 0 }, new[] { 0 });
		Until(() => Chiz(CHIZ_TYPE.CLUBCHIZ, 0).Length == 1, 2f);
		Chiz medic = Chiz(CHIZ_TYPE.MEDICCHIZ, 0).Single(), club = Chiz(CHIZ_TYPE.CLUBCHIZ, 0).Single(), other = Chiz(CHIZ_TYPE.CLUBCHIZ, 1).Single();
		foreach (var c in new[] { medic, club, other })
			c.SetDamage(30);

		Until(() => club.GetComponent<Syringe>() != null, 2f);
		Assert.Null(medic.GetComponent<Syringe>());
		Assert.Null(other.GetComponent<Syringe>());
		Until(() => club.GetComponent<Syringe>() == null, 1f);
		Assert.Equal(10.4f, medic.GetValue(UNIT_VALUE_TYPE.DAMAGE), 3);
		Assert.Equal(52 - 30 + 10, Hp(club));
		Assert.Equal(52 - 30, Hp(medic));
		Assert.Equal(52 - 30, Hp(other));
		NoErrors();
	}

	[Fact]
	public void ATeleportChizAppearsTwoPointsBeforeTheLandmarkAndFightsFromThere()
	{
		var game = Stage(new[] { MAY, BOOMBOX, ROBERT }, true, new[] { (int)CHIZ_TYPE.TELEPORTCHIZ }, new[] { 0 });
		var teleport = Chiz(CHIZ_TYPE.TELEPORTCHIZ, 0).Single();
		var club = Chiz(CHIZ_TYPE.CLUBCHIZ, 1).Single();
		Assert.Equal(3, teleport.GetCurPoint());
		Assert.Equal(1, club.GetCurPoint());
		var point3 = PointManager.I.GetUnitPos(OBJECT_TYPE.CHIZ, 0, 3);
		Assert.InRange((teleport.transform.localPosition - point3).magnitude, 0f, 15f);

		Engine.Run(2f);
		Assert.InRange((teleport.transform.localPosition - point3).magnitude, 0f, 15f);
		Assert.Same(game._landMark, teleport.GetTarget());
		Assert.True(Hp(game._landMark) < game._landMark.GetValue(BASE_VALUE_TYPE.MAX_HEALTH));
		NoErrors();
	}

	[Fact]
	public void ACannonsSplashHitsOnlyBuildingsAndABomberFallsWithItsStrike()
	{
		var game = Stage(new[] { ROBERT, MAY, BOOMBOX }, true, 10, new[] { (int)CHIZ_TYPE.CANNONCHIZ }, new[] { (int)CHIZ_TYPE.BOMBERCHIZ });
		Place(0, 0);
		var robert = game._heroManager._hero[0];
		var cannon = Chiz(CHIZ_TYPE.CANNONCHIZ, 0).Single();
		Until(() => robert.GetTarget() == cannon, 5f);

		// The tower stands where Robert fights: the cannon strikes it, its 50-unit splash leaves Robert.
		Cast(game, 0);
		Engine.Run(0.6f);
		var tower = Object.FindObjectsOfType<Tower>().Single();
		Until(() => cannon.GetTarget() == tower, 1f);
		Until(() => Hp(tower) < 150 - 10, 2f);
		Assert.Equal(300, Hp(robert));

		var bomber = Chiz(CHIZ_TYPE.BOMBERCHIZ, 1).Single();
		Until(() => Hp(bomber) == 0, 6f);
		Assert.Equal(game._landMark.GetValue(BASE_VALUE_TYPE.MAX_HEALTH) - 16, Hp(game._landMark));
		NoErrors();
	}

	[Fact]
	public void AGhostTakesOnlySkillDamageAndASaberOneAHit()
	{
		var game = Stage(new[] { BOOMBOX, MAY, ROBERT }, false, 9, new[] { (int)CHIZ_TYPE.GHOSTCHIZ }, new[] { (int)CHIZ_TYPE.SABERCHIZ });
		Place(0, 0);
		Chiz ghost = Chiz(CHIZ_TYPE.GHOSTCHIZ, 0).Single(), saber = Chiz(CHIZ_TYPE.SABERCHIZ, 1).Single();
		// A saber's health is its three bar segments at any level, and each hit takes one.
		var seen = new List<int> { Hp(saber) };
		Until(() => { if (Hp(saber) != seen.Last()) seen.Add(Hp(saber)); return Hp(saber) == 0; }, 4f);
		Assert.Equal(new[] { 3, 2, 1, 0 }, seen);
		Assert.Equal(76, Hp(ghost));

		// Boombox's rockets are skill attacks.
		Cast(game, 0);
		Engine.Run(2f);
		Assert.True(Hp(ghost) < 52);
		NoErrors();
	}
}
