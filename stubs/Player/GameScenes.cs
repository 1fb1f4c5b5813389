// Part of the Unity player's stand-in: the builders of the scenes GameLoad, Game and InfiniteGame.
// The rest comes from placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class GameScenes
{
	// The field: the landmark's point (AttackBehavior:165), then per lane its direction from there
	// (lanes 0 and 1 on the left, 2 and 3 on the right: ViewController:130-137) and the distance of
	// Point0 (gate end) .. Point4 (landmark end).
	static readonly Vector3 Mark = new Vector3(0f, 67f, -1f);
	static readonly float[] LaneAngle = { 135f, 225f, 315f, 45f };
	static readonly float[] PointDist = { 420f, 337f, 255f, 172f, 90f };

	static Vector3 LanePoint(int lane, int point)
	{
		double a = LaneAngle[lane] * Math.PI / 180.0;
		return new Vector3(Mark.x + (float)(Math.Cos(a) * PointDist[point]), Mark.y + (float)(Math.Sin(a) * PointDist[point]), 0f);
	}

	public static void BuildGameLoad()
	{
		MainCamera();
		var root = Obj("GameLoad");
		var normal = Off(New<NormalGameLoad>("NormalGameLoad", root));
		normal._chizAnimator.Library = Library(Units<CHIZ_TYPE>("move").Append("medicchiz_idle"));
		var infinite = Off(New<InfiniteGameLoad>("InfiniteGameLoad", root));
		Add<GameLoad>(root, "_normalGameLoad", normal, "_infiniteGameLoad", infinite);
	}

	public static void BuildGame() { Battle(false); }

	public static void BuildInfiniteGame() { Battle(true); }

	// Game and InfiniteGame: one root at the origin holding the managers.
	static void Battle(bool infinite)
	{
		Lengths(typeof(BGManager), "_lineObj", 4, "_fenceSideSprite", 2, "_fenceFrontSprite", 2, "_waySprite", 4, "_curveSprite", 4);
		Lengths(typeof(InfiniteWinResult), "_rubyText", 2, "_rubyNumText", 2, "_buttonAnimation", 3, "_explainText", 3, "_buttonText", 3);
		Lengths(typeof(InfiniteLoseResult), "_buttonAnimation", 2, "_explainText", 2, "_buttonText", 2);
		Lengths(typeof(InfinitePausePopup), "_rubyText", 2, "_rubyNumText", 3, "_msgText", 2, "_buttonText", 2);

		Add<CameraZoom>(MainCamera().gameObject);
		var root = Obj(infinite ? "InfiniteGame" : "MainGame");
		Points(root);
		// The tutorial's steps in GAME_TUTORIAL_TYPE order, each with its text (501 + step).
		var tutorial = Obj("GameTutorial", root, 0f, 0f, -60f);
		var steps = Enumerable.Range(0, (int)GAME_TUTORIAL_TYPE.COUNT).Select(i => Off(Obj(((GAME_TUTORIAL_TYPE)i).ToString(), tutorial))).ToArray();
		Off(Add<GameTutorial>(tutorial, "_tutorialObjs", steps, "_text", steps.Select(s => {
			var text = New<TextMesh>("Text", s);
			Add<Renderer>(text.gameObject);
			return text;
		}).ToArray()), "_maskObj");
		Golds(root);
		Effects(root);
		var skills = SkillObjects();
		var directionObj = Obj("SkillDirection", (Transform)null, 0f, 0f, -15f);
		var direction = Add<SkillDirection>(directionObj, "_imageString", Digits(Obj("SkillName", directionObj), 16));
		Off(direction, "bgObj", "maskObj");
		direction._heroAnimator.Library = Library(Units<HERO_TYPE>("skill"));
		Length(direction._nameAnimation, 1f, "SkillName");

		var msg = Off(Obj("MsgText", root, 0f, 200f, -30f));
		Add<Text>(msg);
		Add<Outline>(msg);
		var talk = New<TalkBox>("TalkBox", root, 0f, 300f, -30f);
		Off(talk._boxObj);
		Length(talk._animation, 0.5f);
		var stage = New<Animation>("StageAnimation", root, 0f, 400f, -30f);
		Length(stage, 2f);
		var pause = Obj("PauseButton", root, 310f, 590f, -10f);
		Button(pause, root, "OnPausePopup", 0, 80f, 80f);

		var sets = new List<object> {
			"_msgText", Add<MsgText>(msg), "_talkBox", talk, "_stageAnimation", stage, "_pauseButton", pause,
			"_heroManager", Heroes(root), "_gateManager", Gates(root), "_landMark", LandMark(root),
			"_skillDirection", direction, "_bgMaqnager", New<BGManager>("BGManager", root, 0f, 0f, 10f) };
		if (infinite)
			InfiniteParts(root, sets);
		else
			GameParts(root, sets);
		Finish(root);
		Finish(skills);
	}

	// MainGame's own parts: pause and result popups, reward cards and the cheese.
	static void GameParts(GameObject root, List<object> sets)
	{
		var pause = New<PausePopup>("PausePopup", root, 0f, 0f, -50f);
		Button(Obj("MainButton", pause, -100f, -150f, -1f), root, "OnMain", 0, 180f, 80f);
		Button(Obj("CancelButton", pause, 100f, -150f, -1f), pause.gameObject, "ClosePopup", 0, 180f, 80f);
		var result = Obj("ResultPopup", root, 0f, 0f, -50f);
		Add<tk2dSlicedSprite>(result);
		var ok = Off(Obj("OkButton", result, 0f, -450f, -1f));
		Button(ok, result, "ClosePopup", 0, 240f, 90f);

		var cards = New<CardManager>("CardManager", root, 0f, 0f, 0f, "_rewardCards", Enumerable.Range(0, 4).Select(i => {
			var card = Off(Obj("RewardCard" + i, root));
			Add<tk2dSprite>(card);
			Add<tk2dSpriteAnimator>(card).Library = Library(Lower<CARD_TYPE>().Select(n => n + "_rotation"));
			var reward = Add<RewardCard>(card);
			reward._heroRostrum._heroSprite.GetComponent<tk2dSpriteAnimator>().Library = Library(Units<HERO_TYPE>("idle", "appear", "move"));
			return reward;
		}).ToArray());

		// The parts the result reveals start hidden; the OK and perfect texts lie in their boxes.
		var perfect = Obj("PerfectBox", result);
		Length(Add<Animation>(perfect), 0.5f);
		var perfectText = New<TextMesh>("PerfectText", perfect);
		Add<Renderer>(perfectText.gameObject);
		var resultPopup = Add<ResultPopup>(result, "_buttonObj", ok, "_buttonText", New<Text>("ButtonText", ok), "_perfectBox", perfect, "_perfectText", perfectText);
		Off(resultPopup, "_perfectBox", "_loseMsgText", "_iconAnimation", "_boxAnimation");

		var cheese = Off(Obj("Cheese", root));
		Add<tk2dSprite>(cheese);
		Add<tk2dSpriteAnimator>(cheese).Library = Library(new[] { "cheese" });
		Length(Add<Animation>(cheese), 0.3f);
		Box(cheese, 60f, 60f);
		sets.AddRange(new object[] {
			"_pausePopup", pause, "_resultPopup", resultPopup, "_cardManager", cards,
			"_cheeseManager", New<CheeseManager>("CheeseManager", root, 0f, 0f, 0f, "_cheese", Add<Cheese>(cheese)) });
		Off(Add<MainGame>(root, sets.ToArray()), "_buffObj");
	}

	// InfiniteGame's own parts: the pause popup, the result screens and the reward popup.
	static void InfiniteParts(GameObject root, List<object> sets)
	{
		var pause = New<InfinitePausePopup>("InfinitePausePopup", root, 0f, 0f, -50f);
		Button(Obj("GiveUpButton", pause, -100f, -150f, -1f), root, "OnGiveUp", 0, 180f, 80f);
		Button(Obj("NextButton", pause, 100f, -150f, -1f), pause.gameObject, "ClosePopup", 0, 180f, 80f);

		var result = Off(Obj("InfiniteResultPopup", root, 0f, 0f, -50f));
		Add<tk2dSlicedSprite>(result);
		var win = New<InfiniteWinResult>("WinResult", result);
		// Buttons revealed by the code, to InfiniteGame: rubies, next level free (0) or healed for gold (1).
		string[] winButtons = { "OnGetRuby", "OnNextGame", "OnNextGame" };
		for (int i = 0; i < 3; i++)
			Place(Button(Off(win._buttonAnimation[i]), root, winButtons[i], i - 1, 200f, 90f), -220f + 220f * i, -400f);
		var lose = New<InfiniteLoseResult>("LoseResult", result);
		string[] loseButtons = { "OnGiveUp", "OnRetry" };
		for (int i = 0; i < 2; i++)
			Place(Button(Off(lose._buttonAnimation[i]), root, loseButtons[i], 0, 200f, 90f), -120f + 240f * i, -400f);

		var reward = New<InfiniteRewardPopup>("InfiniteRewardPopup", root, 0f, 0f, -60f);
		Off(reward._buttonObj);
		Button(reward._buttonObj, reward.gameObject, "ClosePopup", 0, 240f, 90f);
		var winIcon = New<Animation>("WinIcon", root, 0f, 200f, -30f);
		Length(Off(winIcon), 1f);
		sets.AddRange(new object[] {
			"_pausePopup", pause, "_resultPopup", Add<InfiniteResultPopup>(result, "_winResult", win, "_loseResult", lose),
			"_rewardPopup", reward, "_winIconAni", winIcon });
		Add<InfiniteGame>(root, sets.ToArray());
	}

	// PointManager: "Line<i>/Point<j>" along the lanes and "CheesePoint/Point<i>" across the bottom.
	static void Points(GameObject root)
	{
		var points = New<PointManager>("PointManager", root);
		for (int i = 0; i < 4; i++)
		{
			var line = Obj("Line" + i, points);
			for (int j = 0; j < 5; j++)
			{
				var p = LanePoint(i, j);
				Obj("Point" + j, line, p.x, p.y);
			}
		}
		var cheese = Obj("CheesePoint", points);
		for (int i = 0; i < 9; i++)
			Obj("Point" + i, cheese, -320f + 80f * i, -380f + (i % 2) * 20f, -6f);
	}

	// GateManager: lane i holds gate i at its Point0, the gate's body sprite and its chiz template.
	static GateManager Gates(GameObject root)
	{
		var manager = Obj("GateManager", root);
		var chizClips = Library(Units<CHIZ_TYPE>("appear", "move", "idle", "attack", "hit").Append("chiz_destroy"));
		var gateClips = Library(new[] { "gate_appear", "gate_idle", "gate_hit", "gate_destroy" });
		var gates = new Gate[4];
		for (int i = 0; i < 4; i++)
		{
			var lane = Obj("Lane" + i, manager);
			var chiz = Off(Unit("Villain", Obj("Chiz", lane), chizClips, typeof(UnitView)));
			var lines = Obj("Lines", chiz.transform.Find("HpBar"));
			for (int j = 0; j < 5; j++)
				Obj("Line" + j, lines);
			Add<Chiz>(chiz);
			var p = LanePoint(i, 0);
			var body = New<tk2dSprite>("GateBody", lane, p.x, p.y, 1f);
			var gate = Off(Unit("Gate", lane, gateClips, typeof(GateView), p.x, p.y, -1f, 120f));
			Length(Add<Animation>(gate), 1f);
			gates[i] = Add<Gate>(gate, "_chizPrefab", chiz, "_bodySprite", body);
		}
		return Add<GateManager>(manager, "_gates", gates);
	}

	// HeroManager: the three heroes (inactive units), their icons "HeroIcon_<i>" with a skill button,
	// and the touch layer with the lane drop zones "Layer_Line_<i>".
	static HeroManager Heroes(GameObject root)
	{
		var manager = Obj("HeroManager", root);
		var clips = Library(Units<HERO_TYPE>("appear", "move", "idle", "attack", "hit", "skill", "back").Append("hero_destroy"));
		var heroes = new Hero[3];
		var icons = new HeroIcon[3];
		for (int i = 0; i < 3; i++)
		{
			var hero = Off(Unit("Hero" + i, manager, clips, typeof(UnitView)));
			heroes[i] = Add<Hero>(hero, "_selectAnimation", Off(New<Animation>("Select", hero)));
			var icon = Obj("HeroIcon_" + i, Obj("IconSlot" + i, manager, -220f + 220f * i, -560f, -10f), 0f, 8f, -1f);
			Box(icon, 150f, 150f).enabled = false;
			var skill = Button(Obj("SkillButton", icon, 0f, 115f, -1f), manager, "OnSkill", i, 120f, 60f);
			skill.enabled = false;
			icons[i] = Add<HeroIcon>(icon, "_skillButton", skill);
		}

		// Lane i's drop zone: its quarter of the field, above the icons (lane 0 top left, 1 bottom left, 2 bottom right, 3 top right).
		var layer = Off(Obj("TouchLayer", manager, 0f, 0f, -30f));
		for (int i = 0; i < 4; i++)
		{
			bool left = i < 2, top = i == 0 || i == 3;
			Box(Obj("Layer_Line_" + i, layer, left ? -180f : 180f, top ? 353f : -202f), 360f, top ? 574f : 538f);
		}
		var heroManager = Add<HeroManager>(manager, "_hero", heroes, "_heroIcons", icons, "_touchLayer", Add<TouchLayer>(layer,
			"way1", Enumerable.Range(0, 4).Select(i => Obj("Way1_" + i, layer)).ToArray(),
			"way2", Enumerable.Range(0, 4).Select(i => Off(Obj("Way2_" + i, layer))).ToArray()));
		Length(heroManager._bgAnimation, 0.3f);
		Length(heroManager._iconAnimation, 0.5f);
		return heroManager;
	}

	// The landmark: "LandMark" for the enemies, "Center" for range skills; "HpBar", "HitAnimation", "Warning".
	static LandMark LandMark(GameObject root)
	{
		var mark = Unit("LandMarkCenter", root, null, typeof(LandMarkView), Mark.x, Mark.y, Mark.z, 160f);
		Length(New<Animation>("HitAnimation", mark), 0.3f);
		Length(New<Animation>("Warning", mark), 0.5f);
		return Add<LandMark>(mark);
	}

	// GoldManager: 100 coins from an inactive template under an identity parent; the counter at the coins' goal.
	static void Golds(GameObject root)
	{
		var manager = Obj("GoldManager", root);
		var gold = Off(Obj("Gold", Obj("Golds", manager)));
		Add<tk2dSprite>(gold);
		Add<tk2dSpriteAnimator>(gold).Library = Library(new[] { "gold" });
		Add<Gold>(gold);
		Add<GoldManager>(manager, "_goldPrefab", gold, "_goldText", New<Text>("GoldText", manager, -330f, 585f, -1f));
	}

	// EffectManager: templates of the damage numbers, missiles and effects (100 copies each).
	static void Effects(GameObject root)
	{
		var manager = Obj("EffectManager", root);
		var damage = Off(Obj("DamageText", Obj("Damages", manager)));
		Digits(damage, 8);
		Add<DamageText>(damage);

		var missile = Off(Obj("Missile", Obj("Missiles", manager)));
		var shooters = Lower<HERO_TYPE>().Concat(Lower<CHIZ_TYPE>()).Concat(Lower<CITY_TYPE>()).Concat(new[] { "log", "tower" });
		Add<tk2dSpriteAnimator>(missile).Library = Library(shooters.Select(n => n + "_missile"));
		Add<tk2dSprite>(missile);
		Add<Missile>(missile);

		var effect = Off(Obj("Effect", Obj("Effects", manager)));
		var sprite = Obj("EffectSprite", effect);
		Add<tk2dSprite>(sprite);
		Add<tk2dSpriteAnimator>(sprite).Library = Library(Lower<ATTRIBUTE_TYPE>().Select(n => "attack_effect_" + n)
			.Concat(Lower<STATE_TYPE>().Select(n => n + "_effect"))
			.Concat(new[] { "skill_effect", "kiss_effect", "syringe_effect", "hero_destroy" }));
		Length(Add<Animation>(sprite), 0.5f);
		Add<Effect>(effect);
		Add<EffectManager>(manager, "_damagePrefab", damage, "_missilePrefab", missile, "_effectPrefab", effect);
	}

	// "SkillObjects": a "<skill>Object" per GENERATE skill, each with an inactive template (GenerateSkill:14).
	static GameObject SkillObjects()
	{
		var root = Obj("SkillObjects");
		SkillUnit<LogObject, Log>(root);
		SkillUnit<TowerObject, Tower>(root);
		SkillObject<RocketObject, Rocket>(root, "rocket", false);
		SkillObject<TrapObject, Trap>(root, "default", false);
		SkillObject<PoisonObject, Poison>(root, "default", false);
		SkillObject<AnchorObject, Anchor>(root, "default", true);
		SkillObject<SnowBallObject, SnowBall>(root, "default", true);
		return root;
	}

	// A summoned unit (named "Log" / "Tower", clips "log_*" / "tower_*").
	static void SkillUnit<TObject, TUnit>(GameObject root) where TObject : SkillObject where TUnit : Component
	{
		var holder = Obj(typeof(TObject).Name, root);
		string name = typeof(TUnit).Name;
		var unit = Unit(name, holder, Library(Units(name.ToLower(), "appear", "move", "idle", "attack", "hit").Append("hero_destroy")), typeof(UnitView));
		Add<TUnit>(unit);
		Add<TObject>(holder, "_prefab", unit);
	}

	static void SkillObject<TObject, TItem>(GameObject root, string clip, bool collider) where TObject : SkillObject where TItem : Component
	{
		var holder = Obj(typeof(TObject).Name, root);
		var item = Obj(typeof(TItem).Name, holder);
		Add<tk2dSprite>(item);
		Add<tk2dSpriteAnimator>(item).Library = Library(new[] { clip });
		if (collider)
			Box(item, 60f, 60f);
		Add<TItem>(item);
		Add<TObject>(holder, "_prefab", item);
	}

	static void Place(Component c, float x, float y)
	{
		c.transform.localPosition = new Vector3(x, y, -1f);
	}

	// A unit's object: sprite, animator with its clips, a disabled collider (InitComplete enables it),
	// its view and an "HpBar" child; the game class is added by the caller.
	static GameObject Unit(string name, GameObject parent, tk2dSpriteAnimation clips, Type view, float x = 0f, float y = 0f, float z = 0f, float size = 60f)
	{
		var go = Obj(name, parent, x, y, z);
		Add<tk2dSprite>(go);
		if (clips != null)
			Add<tk2dSpriteAnimator>(go).Library = clips;
		Box(go, size, size).enabled = false;
		Add(go, view);
		New<tk2dClippedSprite>("HpBar", go);
		return go;
	}

	// An ImageString with n sprites (ImageString:38: at least the longest string it shows).
	static ImageString Digits(GameObject go, int n)
	{
		return Add<ImageString>(go, "spriteArray", Enumerable.Range(0, n).Select(i => New<tk2dSprite>("Sprite" + i, go)).ToArray());
	}

	// A default clip of a length (seconds) on an Animation.
	static T Length<T>(T animation, float seconds, string name = "Default") where T : Animation
	{
		animation.clip = new AnimationClip { name = name, length = seconds };
		return animation;
	}

	static IEnumerable<string> Lower<T>() where T : struct, Enum
	{
		return Enum.GetNames(typeof(T)).Select(n => n.ToLower());
	}

	static IEnumerable<string> Units<T>(params string[] motions) where T : struct, Enum
	{
		return Lower<T>().SelectMany(u => Units(u, motions));
	}

	static IEnumerable<string> Units(string unit, params string[] motions)
	{
		return motions.Select(m => unit + "_" + m);
	}
}
