/*
 * Shows the result of a normal stage and hands out its rewards. Init works out gold (a weapon
 * ability bonus, a time bonus on non-boss stages, doubled for a perfect clear), clamps gate stones
 * and team points, passes them to UserInfo, advances the stage on a win outside the tutorial,
 * saves, sends analytics, and then starts LoseDirection or WinDirection. Those coroutines count
 * values up and finish in ValueSetEnd. ValueSetEnd either starts Update's one-second time-gold
 * drain or goes straight to PerfectDirection or AllEnd. AllEnd shows the button, and ClosePopup
 * does nothing until that button is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class ResultPopup : BasePopup
{
	// Result
	public Text		_titleText;
	public TitleAnimation _titleAni;

	// Icon
	public tk2dSprite _iconSprite;
	public Animation _iconAnimation;
	public Animation _boxAnimation;

	public GameObject _goldBox;
	public GameObject _teamPointBox;
	public GameObject _chipBox;
	
	public GameObject _timeObj;
	public tk2dSlicedSprite _timeGageSprite;
	public Text _timeGageText;

	public Text _goldText;
	public Text _goldValueText;
	public Text _teamPointText;
	public Text _teamPointValueText;
	public Text _chipText;
	public Text	_chipValueText;	

	public GameObject _buttonObj;
	public Text		_buttonText;

	public Text _loseMsgText;

	public GameObject _perfectBox;
	public TextMesh _perfectText;


	/// <summary>
	/// Zero means Update is idle; a Time.time stamp starts the time-gold drain.
	/// </summary>
	float _timeGoldViewTime;
	/// <summary>
	/// Clamped to zero or more in Init.
	/// </summary>
	float _remainTime;
	int _teamPoint;		// 팀포인트
	int _playGold;		// 획득 재화
	/// <summary>
	/// Play gold with the weapon bonus only, without the time bonus or the perfect doubling; it is
	/// the first figure the gold counter shows.
	/// </summary>
	int _curGold;
	/// <summary>
	/// Stays 0 on boss stages or when no time is left.
	/// </summary>
	int _timeGold;
	bool _isPerfect;
	bool _isBoss;

	public void Init(int removedGate, float remainTime, bool isPerfect, DelegateHandler OnPopupClose)
	{
		// Stores the close callback through the base SetInfo before anything else runs.
		SetInfo(OnPopupClose);

		_isPerfect = isPerfect;

		_remainTime = remainTime;
		if (_remainTime <= 0)
		{
			_remainTime = 0;
		}

		BgmAudio.I.Stop();

		gameObject.SetActive(true);

		TextManager.I.SetText(_buttonText, 907);

		TextManager.I.SetText(_teamPointText, 902);
		TextManager.I.SetText(_goldText, 910);
		TextManager.I.SetText(_chipText, 26);
		TextManager.I.SetText(_perfectText, 911);

		TextManager.I.SetText(_goldValueText, string.Format(TextInfo.I.GetText(906), 0));
		TextManager.I.SetText(_teamPointValueText, string.Format(TextInfo.I.GetText(906), 0));
		TextManager.I.SetText(_chipValueText, string.Format(TextInfo.I.GetText(906), 0));

		// Every tenth stage is a boss: zero-based stage 9, 19 and so on, because the index plus
		// one must divide by 10.
		_isBoss = (UserInfo.I._stage.Get() + 1) % 10 == 0;

		int gold = GoldManager.I.GetGold();
		// Example: 200 gold with a 15% ability gives 200 + 30 = 230, truncated to an int.
		_curGold = (int)(gold + gold * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.PLAY_GOLD) / 100.0f);

		if (_remainTime != 0 && !_isBoss)
		{
			// 보스 아닐 경우만
			float exValue = _remainTime * GameInfo.I._baseValueInfo.timeGold.Get();
			// Remaining seconds times the base time-gold value, plus the same ability percentage;
			// the time gauge is moved into view only in this case.
			_timeGold = (int)(exValue + exValue * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.PLAY_GOLD) / 100.0f);
			_timeObj.transform.localPosition = new Vector3(-360, 628, -17);
		}
		
		_playGold = _curGold + _timeGold;
		// Example: 230 play gold plus 50 time gold makes 280, and a perfect clear doubles it to
		// 560.
		_playGold = _isPerfect ? _playGold * 2 : _playGold;		// 퍼펙트 보상

		UserInfo.I.SetMoney(_playGold, MONEY_TYPE.GOLD, false);

		UserInfo.I.SetRecord(_playGold, RECORD_TYPE.GOLD_GAIN);
		UserInfo.I.SetRecord(removedGate, RECORD_TYPE.GATE_COUNT);

		// 강화석
		int _strengthStone = removedGate;

		// 강화석 최대치 초과 체크
		int exceedValue = UserInfo.I._money[(int) MONEY_TYPE.GATE].Get() + _strengthStone;
		// Caps the stone gain so that stones held plus the gain stay at 20: holding 17 with 5
		// gates removed gives exceedValue 22, so only 3 are given.
		if (exceedValue > 20)
		{
			_strengthStone -= (exceedValue - 20);
		}

		UserInfo.I.SetMoney(_strengthStone, MONEY_TYPE.GATE, false);

		// 패배
		if (!GameSetting.I.isGameClear)
		{
			SfxAudio.I.Play(13);

			GetComponent<tk2dSlicedSprite>().color = new Color(105 / 255.0f, 0, 0, 255 / 255.0f);
			
			// Set only on the lose path.
			GameSetting.I.isGameLose = true;

			StartCoroutine(LoseDirection());
		}
		// 승리
		else
		{
			SfxAudio.I.Play(14);

			GetComponent<tk2dSlicedSprite>().color = new Color(28 / 255.0f, 94 / 255.0f, 176 / 255.0f, 255 / 255.0f);
			
			// 튜토리얼 제외
			if (UserInfo.I._tutorialState != TUTORIAL_STATE.GAME)
			{
				// Tutorial game wins skip the win count, team points, the stage advance and the
				// boss chip.
				UserInfo.I.SetRecord(1, RECORD_TYPE.WIN_COUNT);

				// TEAM POINT
				_teamPoint = GameInfo.I.GetTeamPoint(removedGate);
				float ability = GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.TEAMPOINT_GAIN);
				// The ability percentage is truncated: 40 points with 25% gives 50.
				_teamPoint += (int)(_teamPoint * ability / 100);

				// 팀포인트 최대치 체크
				int maxValue = GameInfo.I.GetMaxTP(UserInfo.I._teamPointLevel.Get());
				int remainder = (maxValue - UserInfo.I._money[(int)MONEY_TYPE.TEAM_POINT].Get());
				// Clamps the gain to the room left under the cap for the current team point level.
				_teamPoint = (_teamPoint > remainder) ? remainder : _teamPoint;

				UserInfo.I.SetMoney(_teamPoint, MONEY_TYPE.TEAM_POINT, false);
				UserInfo.I.SetRecord(_teamPoint, RECORD_TYPE.TEAMPOINT_GAIN);

				// The stage advances here, so the analytics check below already sees the new
				// stage.
				UserInfo.I.SetStage(UserInfo.I._stage.Get() + 1);

				if (_isBoss)
				{
					UserInfo.I.SetMoney(GameInfo.I._baseValueInfo.bossChip.Get(), MONEY_TYPE.CHIP, false);
				}
			}

			StartCoroutine(WinDirection());
		}

		// Saves once, after every money change, and then requests the cloud save.
		UserInfo.Save();
		NGameCenterManager.Instance.CloudSaveGameData();

		// 애널리틱스
		// 스테이지 클리어
		if (UserInfo.I._stage.Get() == 0 || UserInfo.I._stage.Get() > UserInfo.I._bestStage.Get())
		{
			// Events fire only when the stage (already advanced on a win) is 0 or past the best
			// stage, and never in the tutorial; the reported number is the stage index plus one.
			if (UserInfo.I._tutorialState != TUTORIAL_STATE.GAME)
			{
				NAnalyticsManager.Instance.Event((GameSetting.I.isGameClear) ? "Stage_Clear" : "Stage_Fail", "Stage" + (UserInfo.I._stage.Get() + 1));
				NAnalyticsManager.Instance.Event((GameSetting.I.isGameClear) ? "Stage_Clear_Hero" : "Stage_Fail_Hero", "Stage" + (UserInfo.I._stage.Get() + 1) + "_Hero" + GetEquipHeroName());
			}
		}
	}

	/// <summary>
	/// Sorts the equipped hero ids in ascending order and joins their lowercase HERO_TYPE names
	/// with commas; it returns null when no hero is equipped, because list starts as null.
	/// </summary>
	string GetEquipHeroName()
	{
		List<int> heroList = new List<int>();
		for (int i = 0; i < UserInfo.I._equipedHero.Count; i++)
		{
			heroList.Add(UserInfo.I._equipedHero[i].Get());
		}

		heroList.Sort(
		(a, b) =>
		{
			return a.CompareTo(b);
		}
		);

		string list = null;
		for (int i = 0; i < heroList.Count; i++)
		{
			list += ((HERO_TYPE)heroList[i]).ToString().ToLower();

			if (i != heroList.Count - 1)
			{
				list += ",";
			}
		}

		heroList.Clear();

		return list;
	}

	/// <summary>
	/// Hides the team point and chip boxes and centres the gold box, because a loss shows only
	/// gold.
	/// </summary>
	IEnumerator LoseDirection()
	{
		_iconSprite.SetSprite("loser_text");
		_iconAnimation.gameObject.SetActive(true);
		_teamPointBox.gameObject.SetActive(false);
		_chipBox.gameObject.SetActive(false);
		_boxAnimation.gameObject.SetActive(true);
		_goldBox.transform.localPosition = new Vector3(0, -163, -1);

		_iconAnimation.Play();
		_boxAnimation.Play();

		yield return new WaitForSeconds(_iconAnimation.clip.length);

		// With zero gold the counter is skipped, but ValueSetEnd is still called so the chain
		// reaches AllEnd.
		if (_curGold == 0)
		{
			ValueSetEnd();
		}
		else
		{
			SfxAudio.I.Play(SFX_TYPE.SFX_COUNT_EFFECT);
			TextManager.I.AddTextCallback(_goldValueText, 0, _curGold, 0.5f, ValueSetEnd, TextInfo.I.GetText(906));
		}

		_loseMsgText.gameObject.SetActive(true);
		TextManager.I.SetText(_loseMsgText, 909);
	}

	IEnumerator WinDirection()
	{
		TextManager.I.SetText(_titleText, 901);
		_titleAni.View();

		// The one-second wait matches the view time that TitleAnimation uses to open the banner.
		yield return new WaitForSeconds(1.0f);

		_iconSprite.SetSprite("winner_text");
		_iconAnimation.gameObject.SetActive(true);
		_boxAnimation.gameObject.SetActive(true);
		_teamPointBox.gameObject.SetActive(true);


		if (_isBoss)
		{
			_chipBox.gameObject.SetActive(true);
		}
		else
		{
			_chipBox.gameObject.SetActive(false);
			// Without a boss the chip box is hidden and the two remaining boxes are moved side by
			// side.
			_teamPointBox.transform.localPosition = new Vector3(-103, -163, -1);
			_goldBox.transform.localPosition = new Vector3(137, -163, -1);
		}

		_iconAnimation.Play();
		_boxAnimation.Play();

		yield return new WaitForSeconds(_iconAnimation.clip.length);

		if (_isBoss)
		{
			// The chip counter has no callback; the gold counter's ValueSetEnd is what continues
			// the chain.
			TextManager.I.AddTextCallback(_chipValueText, 0, GameInfo.I._baseValueInfo.bossChip.Get(), 0.1f, null, TextInfo.I.GetText(906));
		}

		// Skips the counters only when both values are zero; the team point counter has no
		// callback, so continuing depends on the gold counter finishing.
		if (_teamPoint == 0 && _curGold == 0)
		{
			ValueSetEnd();
		}
		else
		{
			SfxAudio.I.Play(SFX_TYPE.SFX_COUNT_EFFECT);
			TextManager.I.AddTextCallback(_teamPointValueText, 0, _teamPoint, 0.5f, null, TextInfo.I.GetText(906));
			TextManager.I.AddTextCallback(_goldValueText, 0, _curGold, 0.5f, ValueSetEnd, TextInfo.I.GetText(906));
		}
	}

	/// <summary>
	/// Uses the same condition under which Init computed _timeGold, so the drain runs only when
	/// there is time gold to show.
	/// </summary>
	void ValueSetEnd()
	{
		// 보스 스테이지는 시간 보상 없음
		if (_remainTime != 0 && !_isBoss)
		{
			SfxAudio.I.Play(SFX_TYPE.SFX_COUNT_EFFECT);
			_timeGoldViewTime = Time.time;
		}
		else
		{
			if (_isPerfect)
			{
				StartCoroutine(PerfectDirection());
			}
			else
			{
				AllEnd();
			}
		}
	}

	void Update()
	{
		if (_timeGoldViewTime == 0)
		{
			return;
		}

		// incTime rises from 0 to 1 over one second.
		float incTime = Mathf.Min((Time.time - _timeGoldViewTime) / 1.0f, 1.0f);
		float remainTime = (_remainTime * (1 - incTime));
		// Example: 30 seconds left with a gameTime of 60 gives 15 seconds halfway through, and the
		// bar is 720 * 0.25 = 180 wide.
		float remainRate = remainTime / GameInfo.I._baseValueInfo.gameTime.Get();

		// Clearing the stamp puts Update back to idle, but this frame still draws the final values
		// below.
		if (incTime >= 1)
		{
			_timeGoldViewTime = 0;

			if (_isPerfect)
			{
				StartCoroutine(PerfectDirection());
			}
			else
			{
				AllEnd();
			}

		}

		if (remainTime < 0)
		{
			remainTime = 0;
		}


		// The gold text climbs from _curGold to _curGold + _timeGold as the time drains.
		int gold = (int)(_curGold + _timeGold * incTime);
		TextManager.I.SetText(_goldValueText, string.Format(TextInfo.I.GetText(906), gold));
		TextManager.I.SetText(_timeGageText, GameSetting.I.GetTimeText(remainTime, true));
		_timeGageSprite.dimensions = new Vector2(720 * remainRate, 24);
	}

	/// <summary>
	/// Counts the gold text from the pre-perfect total up to the doubled _playGold in green, then
	/// ends through AllEnd.
	/// </summary>
	IEnumerator PerfectDirection()
	{
		yield return new WaitForSeconds(0.5f);

		_perfectBox.gameObject.SetActive(true);
		_perfectBox.GetComponent<Animation>().Play();


		// With zero gold there is nothing to count, so it finishes at once.
		if (_playGold == 0)
		{
			AllEnd();
		}
		else
		{
			_goldValueText.color = new Color(148 / 255.0f, 1, 29 / 255.0f, 255 / 255.0f);
			TextManager.I.AddTextCallback(_goldValueText, _curGold + _timeGold, _playGold, 0.5f, AllEnd, TextInfo.I.GetText(906));
			SfxAudio.I.Play(SFX_TYPE.SFX_COUNT_EFFECT);
		}	

	}

	/// <summary>
	/// Stops the perfect animation, restores the text colour, moves the tutorial state from GAME to
	/// HOME with its own save, and shows the button that unlocks closing.
	/// </summary>
	void AllEnd()
	{
		_perfectBox.GetComponent<Animation>().Stop();
		_goldValueText.color = Color.white;

		if (UserInfo.I._tutorialState == TUTORIAL_STATE.GAME)
		{
			UserInfo.I._tutorialState = TUTORIAL_STATE.HOME;
			UserInfo.Save();
		}

		_buttonObj.SetActive(true);
	}

	protected override void OnClose()
	{
		PopupManager.I.RemovePopup(this);

		if (_OnPopupClose != null)
		{
			_OnPopupClose();
		}
	}

	public override void ClosePopup()
	{

		// Close requests are ignored until AllEnd has shown the button.
		if (!_buttonObj.activeInHierarchy)
		{
			return;
		}

		base.ClosePopup();
	}
}
