/*
 * Displays one hero shop slot: slot 0 prices from the gold table and slot 1 from the ruby table.
 * SetProduct fills the texts and records the whole seconds left until refresh. Update recomputes
 * that countdown every frame and replays the needle animation on each whole-second change.
 * SetPrice sets the buy button's enabled look, then shows MAX, sold out or the current price.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopHeroBox : ProductBox
{
	public Text _titleText;
	public Text _nextHeroText;

	public tk2dSprite _buttonSprite;
	public Text _buttonText;
	public TextMesh _timeText;
	public Animation _needleAni;
	public GameObject _moneyObj;

	private int _curTime;

	protected override void SetProduct(int index) 
	{
		_index = index;
		_needleAni.Stop();
		_needleAni.transform.localEulerAngles = new Vector3(0, 0, 0);
		int heroIndex = UserInfo.I._shopInfo[_index].heroIndex.Get();
		TextManager.I.SetText(_nameText, TEXT.HERO_NAME_1001+heroIndex);
		int num = GameInfo.I._heroShopInfo[index].value.Get() - UserInfo.I._shopInfo[_index].buyCount.Get();
		TextManager.I.SetText(_numText, string.Format(TextInfo.I.GetText(_index == 0 ? 404 : 405), num));

		TextManager.I.SetText(_titleText, _index == 0 ? 419 : 415);
		TextManager.I.SetText(_nextHeroText, 439);
		TextManager.I.SetText(_buttonText, 406);

		_iconSprite.GetComponent<HeroRostrum>().SetInfo(heroIndex);

		float time = GameInfo.I._heroShopInfo[_index].time.Get()-UserInfo.I.GetDateSecond(UserInfo.I._shopInfo[_index].refreshTime);
		// Negative remaining time is clamped to 0 before it is stored.
		_curTime = time < 0 ? 0 : (int)time;
	}

	void Update() 
	{
		float time = GameInfo.I._heroShopInfo[_index].time.Get()-UserInfo.I.GetDateSecond(UserInfo.I._shopInfo[_index].refreshTime);
		if(time < 0) 
		{
			time = 0;
		}
		if(_curTime != (int)time) 
		{
			_curTime = (int)time;
			if(!_needleAni.isPlaying) 
			{
				_needleAni.Play();
			}
		}
		TextManager.I.SetText(_timeText, GameSetting.I.GetTimeText(time, false));
	}

	protected override void SetPrice()
	{
		int count = UserInfo.I._shopInfo[_index].buyCount.Get();
		// Slot 1's button turns grey when GetMaxHeroCount equals the total hero count. It also
		// turns grey when the count is one short and the slot's hero equals GetShortHero.
		if(_index == 1 && (UserInfo.I.GetMaxHeroCount() == GameInfo.I._heroInfo.Count || 
			(UserInfo.I.GetMaxHeroCount() == GameInfo.I._heroInfo.Count-1 && UserInfo.I._shopInfo[_index].heroIndex.Get() == UserInfo.I.GetShortHero()))) 
		{

			_buttonSprite.SetSprite("btn_2_off");
			_buttonText.color = new Color(217.0f/255.0f, 217.0f/255.0f, 217.0f/255.0f, 1.0f);
		} 
		else 
		{
			_buttonSprite.SetSprite("btn_2_yellow");
			_buttonText.color = Color.white;
		}

		// The max-level check comes before the sold-out check. Unlike the popup, MAX shows in red
		// here.
		if(_index == 1 && UserInfo.I.GetHeroInfo(UserInfo.I._shopInfo[_index].heroIndex.Get()).level.Get() >= GameInfo.I._cardPriceInfo.Count) 
		{
			_priceText.transform.localPosition = new Vector3(0, -150, -1);
			TextManager.I.SetText(_priceText, "MAX");
			_priceText.color = Color.red;
			_moneyObj.SetActive(false);
		} 
		else if(count == GameInfo.I._heroShopInfo[_index].value.Get()) 
		{
			_priceText.transform.localPosition = new Vector3(0, -150, -1);
			TextManager.I.SetText(_priceText, 412);
			_priceText.color = Color.red;
			_moneyObj.SetActive(false);
		} 
		else 
		{
			ProductInfo productInfo;
			if (_index == 0) 
			{
				// Gold price entries are indexed by purchase count; after 2 purchases, entry 2 is
				// used.
				productInfo = GameInfo.I._heroShopGoldInfo[count];
			} 
			else 
			{
				productInfo = GameInfo.I._heroShopRubyInfo[UserInfo.I.GetHeroInfo(UserInfo.I._shopInfo[_index].heroIndex.Get()).level.Get()];
			}

			TextManager.I.SetText(_priceText, productInfo.price.Get());
			_priceText.transform.localPosition = new Vector3(-21, -150, -1);

			_moneyObj.GetComponent<tk2dSprite>().SetSprite("icon_"+productInfo.moneyType.ToString().ToLower());

			if(UserInfo.I.CheckMoney(int.Parse(productInfo.price.Get()), productInfo.moneyType)) 
			{
				_priceText.color = Color.white;
			} 
			else 
			{
				_priceText.color = Color.red;
			}

			_moneyObj.SetActive(true);
			// The currency icon sits right of the price, at half its width plus 5.
			_moneyObj.transform.localPosition = new Vector3(5+_priceText.preferredWidth/2.0f, -150, -1);
		}
	}

}
