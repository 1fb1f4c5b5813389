/*
 * Runs the popup for refreshing a hero shop slot early, either by paying or by watching an ad.
 * SetInfo stores the slot index, pushes it to every button, sets the fixed texts and records the
 * whole seconds left, then Refresh sets the ad button state. Update runs every frame and
 * recomputes the countdown, the payment price and the ad cooldown.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroChangePopup : BasePopup 
{

	public Text _titleText;
	public TextMesh _nextHeroText;
	public TextMesh _timeText;
	public TextMesh _msgText;
	public Text[] _buttonText;

	public Text _adTimeText;
	public Text _priceText;
	public tk2dSlicedSprite _adButtonSprite;
	public Animation _needleAni;
	public GameObject _moneyObj;
	public tk2dButton[] _button;

	private int _index;
	private float _curViewTime;

	public void SetInfo(int index, DelegateHandler OnPopupClose) 
	{
		SetInfo(OnPopupClose);
		_needleAni.Stop();
		// The needle is reset to zero rotation so its animation starts from rest.
		_needleAni.transform.localEulerAngles = new Vector3(0, 0, 0);

		_index = index;
		for(int i=0; i<_button.Length; i++) 
		{
			_button[i].messageIndex = _index;
		}

		TextManager.I.SetText(_titleText, 407);
		TextManager.I.SetText(_nextHeroText, 403);
		TextManager.I.SetText(_msgText, 408);
		TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
		TextManager.I.SetText(_buttonText[1], 410);
		TextManager.I.SetText(_buttonText[2], 411);

		TimePriceInfo info = GameInfo.I._heroShopInfo[_index];
		float time = info.time.Get()-UserInfo.I.GetDateSecond(UserInfo.I._shopInfo[_index].refreshTime);
		_curViewTime = (int)time;
		
		Refresh();
	}

	public void Refresh() 
	{
		// Ad cooldowns live at _adTime[1 + slot]. An empty entry means no cooldown is running, so
		// the ad button shows as available.
		if(string.IsNullOrEmpty(UserInfo.I._adTime[1+_index])) 
		{
			_adButtonSprite.SetSprite("btn_2_yellow");
			TextManager.I.SetText(_adTimeText, string.Format(TextInfo.I.GetText(420), GameInfo.I._baseValueInfo.adViewCount.Get()));
		} 
		else 
		{
			_adButtonSprite.SetSprite("btn_2_off");
		}
	}

	void Update() 
	{
		ViewRefreshTime();
		ViewAdTime();
	}

	void ViewRefreshTime() 
	{
		TimePriceInfo info = GameInfo.I._heroShopInfo[_index];
		float time = info.time.Get()-UserInfo.I.GetDateSecond(UserInfo.I._shopInfo[_index].refreshTime);
		if(time < 0) 
		{
			time = 0;
		}

		// The needle animation is restarted whenever the displayed whole second changes.
		if(_curViewTime != (int)time) 
		{
			if(!_needleAni.isPlaying) 
			{
				_needleAni.Play();
			}
			_curViewTime = (int)time;
		}

		// Price is (1 + remaining / (total / refreshCount)), truncated, times the base price. With
		// total 3600, refreshCount 4 and 2000 s left, 2000 / 900 = 2.22, giving 3 × price. At 0 s
		// left it costs 1 × price.
		int count = (int)(1+(float)time/(info.time.Get()/info.refreshCount.Get())) * (int)info.price.Get();
		TextManager.I.SetText(_priceText, count.ToString());
		_moneyObj.transform.localPosition = new Vector3(5+_priceText.preferredWidth/2.0f, -10, -1);

		if(UserInfo.I.CheckMoney(count, info.moneyType)) 
		{
			_priceText.color = Color.white;
		} 
		else 
		{
			_priceText.color = Color.red;
		}

		TextManager.I.SetText(_timeText, GameSetting.I.GetTimeText(time, false));
	}

	void ViewAdTime() 
	{
		if(string.IsNullOrEmpty(UserInfo.I._adTime[1+_index])) 
		{
			return;
		}
		// When the cooldown has expired, the timestamp is cleared and saved, and Refresh
		// re-enables the ad button. Later frames then return early.
		float time = GameInfo.I.GetAdDelay((AD_TIME_TYPE)(1+_index)) - UserInfo.I.GetDateSecond(UserInfo.I._adTime[1+_index]);
		if(time < 0) 
		{
			UserInfo.I._adTime[1+_index] = string.Empty;
			time = 0;
			UserInfo.Save();
			Refresh();
			return;
		} 
		else 
		{
			TextManager.I.SetText(_adTimeText, GameSetting.I.GetTimeText(time, true));
		}
	}
}
