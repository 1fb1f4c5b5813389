/*
 * Shows a hero's injury recovery countdown and the price to finish it early. SetInfo fills the
 * texts and sprites and records the time already elapsed. Update then recomputes, every frame, the
 * remaining time, price, affordability colour and progress clip from the hero's level row in the
 * recovery table.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class RecoveryPopup : BasePopup
{
	public Text						_titleText;

	public TextMesh					_msgText;

	public TextMesh					_recoveryTimeText;
	public TextMesh					_timeText;
	public tk2dSprite				_heroSprite;
	public tk2dClippedSprite		_progressSprite;

	public Text[]					_buttonText;

	public tk2dSlicedSprite			_adButtonSprite;

	public Text						_priceText;
	public GameObject				_moneyObj;
	public tk2dButton[]				_buttons;

	public Animation				_needleAni;

	int 							_heroIndex;
	int								_curViewTime;
	/// <summary>
	/// Seconds elapsed since the injury. A value of zero or less stops the per-frame updates.
	/// </summary>
	float 							_injuryTime;

	public void SetInfo(int heroIndex, DelegateHandler OnPopupClose)
	{
		SetInfo(OnPopupClose);

		_heroIndex = heroIndex;

		_needleAni.Stop();
		_needleAni.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

		for (int i = 0; i < _buttons.Length; i++)
			_buttons[i].messageIndex = _heroIndex;

		_injuryTime = UserInfo.I.GetDateSecond(UserInfo.I.GetHeroInfo(heroIndex).injuryTime);

		string heroName 				= string.Format(TextInfo.I.GetText(TEXT.RECOVERY_TITLE), TextInfo.I.GetText(TEXT.HERO_NAME_1001 + _heroIndex));
		TextManager.I.SetText(_titleText, heroName);

		TextManager.I.SetText(_msgText, TEXT.RECOVERY_MSG);
		TextManager.I.SetText(_recoveryTimeText, TEXT.RECOVERY_TIME);
		TextManager.I.SetText(_buttonText[0], TEXT.POPUP_CHARGE_CONFIRM);
		TextManager.I.SetText(_buttonText[1], 135);
		TextManager.I.SetText(_buttonText[2], 136);

		_heroSprite.SetSprite(((HERO_TYPE)_heroIndex).ToString().ToLower() + "_idle_0");
		_progressSprite.SetSprite(((HERO_TYPE)_heroIndex).ToString().ToLower() + "_idle_0");

		TimePriceInfo recoveryInfo = GameInfo.I._recoveryInfo[UserInfo.I.GetHeroInfo(_heroIndex).level.Get()];

		float remainTime = recoveryInfo.time.Get() - _injuryTime;
		_curViewTime = (int)remainTime;
	}

	void Update()
	{
		ViewInjuryTime();
	}

	void ViewInjuryTime()
	{
		if (_injuryTime <= 0f)
			return;

		HeroInfo heroInfo = UserInfo.I.GetHeroInfo(_heroIndex);

		TimePriceInfo recoveryInfo = GameInfo.I._recoveryInfo[heroInfo.level.Get()];

		_injuryTime = UserInfo.I.GetDateSecond(heroInfo.injuryTime);
		float remainTime = recoveryInfo.time.Get() - _injuryTime;

		if (remainTime < 0f)
			remainTime = 0f;

		// The needle animation starts whenever the whole-second remaining value changes.
		if (_curViewTime != (int)remainTime)
		{
			if (!_needleAni.isPlaying)
				_needleAni.Play();

			_curViewTime = (int)remainTime;

		}

		// The price grows one step per remaining refresh interval. With time 600 and refreshCount
		// 6 the step is 100 s, so 250 s left gives (int)3.5 = 3 times the unit price, and 0 s left
		// gives 1 times.
		int price = (int)(1f + remainTime / (recoveryInfo.time.Get() / recoveryInfo.refreshCount.Get())) * (int)recoveryInfo.price.Get();
		TextManager.I.SetText(_priceText, price.ToString());
		_moneyObj.transform.localPosition = new Vector3(5f + _priceText.preferredWidth / 2f, -10f, -1f);

		if (UserInfo.I.CheckMoney(price, recoveryInfo.moneyType))
			_priceText.color = Color.white;
		else
			_priceText.color = Color.red;

		// Progress runs from 0 at the injury to 1 when recovered, and drives the sprite clip.
		float progress = 1f - remainTime /recoveryInfo.time.Get();

		if (progress >= 1f)
			progress = 1f;

		TextManager.I.SetText(_timeText, GameSetting.I.GetTimeText(remainTime, false));
		_progressSprite.ClipRect = new Rect(0f, progress, 1f, 1f);
	}

	public override void ClosePopup()
	{
		if (!gameObject.activeInHierarchy)
			return;

		base.ClosePopup();
	}
}
