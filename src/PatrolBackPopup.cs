/*
 * Shows a patrolling hero's remaining time and the live price for calling the hero back early.
 * Both are recomputed every frame from the start time captured in SetInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class PatrolBackPopup : BasePopup 
{
	public Text			_titleText;
	public tk2dSprite 	_landMarkSprite;
	public tk2dSpriteAnimator _heroAnimator;
	public TextMesh 	_timeText;
	public TextMesh 	_msgText;
	public Text[]		_buttonText;
	public Text			_priceText;
	public tk2dButton	_button;
	public GameObject	_moneyObj;

	int		 			_heroIndex;
	float				_patrolTime;

	public void SetInfo(int index, int heroIndex, DelegateHandler OnPopupClose)
	{
		SetInfo(OnPopupClose);

		_heroIndex = heroIndex;
		_button.messageIndex = index;

		HeroInfo heroInfo = UserInfo.I.GetHeroInfo(_heroIndex);
		_patrolTime = heroInfo.patrolTime.Get();

		_landMarkSprite.SetSprite(heroInfo.patrolCity.ToString().ToLower() + "_landmark_map");

		TextManager.I.SetText(_titleText, TEXT.PATROL_BACK);
		_heroAnimator.Play(((HERO_TYPE)_heroIndex).ToString().ToLower() + "_move");
		TextManager.I.SetText(_msgText, TEXT.CANCEL_PATROL_MSG);
		TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
		TextManager.I.SetText(_buttonText[1], TEXT.PATROL_BACK);
	}

	void Update()
	{
		ViewPatrolTime();
	}

	void ViewPatrolTime()
	{
		// Zero marks a finished patrol, so nothing is updated.
		if(_patrolTime == 0.0f)
			return;
		
		HeroInfo heroInfo = UserInfo.I.GetHeroInfo(_heroIndex);
		TimePriceInfo timePriceInfo = GameInfo.I._patrolInfo[(int)heroInfo.patrolCity];
		float time = timePriceInfo.time.Get() * (1.0f + GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.PATROL_TIME) / 100.0f) - (TimeInfo.I._playTime - _patrolTime);

		if(time < 0.0f)
		{
			time = 0.0f;
		}

		// The price grows with each refresh interval left, where the interval is the unscaled
		// patrol time divided by refreshCount. For time 600, refreshCount 6 and 250 seconds left,
		// (int)(1 + 2.5) = 3 gives three times the price; with 0 left it still costs one price.
		int value = (int)(1.0f + (time / (timePriceInfo.time.Get() / timePriceInfo.refreshCount.Get()))) * (int)timePriceInfo.price.Get();

		TextManager.I.SetText(_priceText, value.ToString());
		// Keeps the money icon beside the number as the number's width changes.
		_moneyObj.transform.localPosition = new Vector3(5.0f + (_priceText.preferredWidth / 2.0f), -11.0f, -1.0f);

		// Red marks a price the player can't afford.
		if(UserInfo.I.CheckMoney(value, timePriceInfo.moneyType))
		{
			_priceText.color = Color.white;
		}
		else
		{
			_priceText.color = Color.red;
		}

		TextManager.I.SetText(_timeText, GameSetting.I.GetTimeText(time, true));
	}

	public int GetHeroIndex()
	{
		return _heroIndex;
	}

}
