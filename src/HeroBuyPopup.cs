/*
 * Shows the purchase confirmation for one hero shop slot, reusing the ProductBox flow through
 * overrides. Init shows and registers the popup with PopupManager and stamps the slot index on the
 * buy button. SetProduct fills the hero name, the remaining stock and the hero display from
 * UserInfo._shopInfo and GameInfo._heroShopInfo. SetPrice puts the buy button into one of three
 * states: max level, sold out, or priced. OnClose hides and unregisters the popup, then fires the
 * close callback once.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroBuyPopup : ProductBox, POPUP 
{
	public TextMesh _msgText;
	public Text[] _buttonText;
	public tk2dSlicedSprite _buttonSprite;
	public tk2dButton _button;
	public GameObject _moneyObj;

	protected override void Init(int index) 
	{
        base.gameObject.SetActive(true);
        PopupManager.I.AddPopup(this);
		_button.messageIndex = index;
	}

	protected override void SetProduct(int index) 
	{
		_index = index;
		int heroIndex = UserInfo.I._shopInfo[_index].heroIndex.Get();
		TextManager.I.SetText(_nameText, TEXT.HERO_NAME_1001+heroIndex);
		// Remaining stock is the slot's configured value minus purchases so far; for example, a
		// value of 5 with 2 bought shows 3.
		int num = GameInfo.I._heroShopInfo[index].value.Get() - UserInfo.I._shopInfo[_index].buyCount.Get();
		TextManager.I.SetText(_numText, string.Format(TextInfo.I.GetText(_index == 0 ? 404 : 405), num));
		_iconSprite.GetComponent<HeroRostrum>().SetInfo(heroIndex);

		// Only slot 0 fills its message with the hero name and the number 1. Other slots hide the
		// rostrum gauge and show a fixed message.
		if(index == 0) 
		{
			TextManager.I.SetText(_msgText, string.Format(TextInfo.I.GetText(413), TextInfo.I.GetText(TEXT.HERO_NAME_1001+heroIndex), 1));
		} 
		else
		{
			_iconSprite.GetComponent<HeroRostrum>().GageHide();
			TextManager.I.SetText(_msgText, string.Format(TextInfo.I.GetText(414)));
		}
	}

	protected override void SetPrice()
	{
		TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
		TextManager.I.SetText(_buttonText[1], 322);

		int count = UserInfo.I._shopInfo[_index].buyCount.Get();

		// For slot 1, the hero counts as maxed once its level reaches the number of _cardPriceInfo
		// entries. This check runs before the sold-out check, so MAX wins when both hold.
		if(_index == 1 && UserInfo.I.GetHeroInfo(UserInfo.I._shopInfo[_index].heroIndex.Get()).level.Get() >= GameInfo.I._cardPriceInfo.Count) 
		{
			_priceText.transform.localPosition = new Vector3(0, -11, -1);
			_buttonSprite.SetSprite("btn_2_off");
			TextManager.I.SetText(_priceText, "MAX");
			Text buttonText = _buttonText[1];
			Color color = new Color(217.0f/255.0f, 217.0f/255.0f, 217.0f/255.0f, 1.0f);
			_priceText.color = color;
			buttonText.color = color;
			_moneyObj.SetActive(false);
		} 
		else if(count == GameInfo.I._heroShopInfo[_index].value.Get()) 
		{
			// This branch is reached when buyCount equals the slot's stock value, meaning the slot
			// is sold out.
			_buttonSprite.SetSprite("btn_2_green");
			_priceText.transform.localPosition = new Vector3(0, -11, -1);
			TextManager.I.SetText(_priceText, 412);
			_buttonText[1].color = Color.white;
			_priceText.color = Color.red;
			_moneyObj.SetActive(false);
		} 
		else 
		{
			_buttonSprite.SetSprite("btn_2_green");
			_buttonText[1].color = Color.white;

			ProductInfo productInfo;
			if (_index == 0) 
			{
				// The gold slot's price tier is indexed by purchase count, so each purchase moves
				// to the next entry. The other slot is indexed by the hero's current level.
				productInfo = GameInfo.I._heroShopGoldInfo[count];
			} 
			else 
			{
				productInfo = GameInfo.I._heroShopRubyInfo[UserInfo.I.GetHeroInfo(UserInfo.I._shopInfo[_index].heroIndex.Get()).level.Get()];
			}

			TextManager.I.SetText(_priceText, productInfo.price.Get());
			_priceText.transform.localPosition = new Vector3(-21, -10.5f, -1);

			_moneyObj.GetComponent<tk2dSprite>().SetSprite("icon_" + productInfo.moneyType.ToString().ToLower());

			// The price is stored as a string and parsed here. It turns red when CheckMoney
			// reports the user cannot afford it.
			if(UserInfo.I.CheckMoney(int.Parse(productInfo.price.Get()), productInfo.moneyType)) 
			{
				_priceText.color = Color.white;
			} 
			else 
			{
				_priceText.color = Color.red;
			}
			_moneyObj.SetActive(true);
			// The currency icon sits right of the price text, at half the text's preferred width
			// plus 5; a width of 40 puts it at x = 25.
			_moneyObj.transform.localPosition = new Vector3(5+_priceText.preferredWidth/2.0f, -10.5f, -1);
		}
	}

	void OnClose() 
	{
        base.gameObject.SetActive(false);
        PopupManager.I.RemovePopup(this);
		// The callback is cleared after it runs, so a later close does not fire it again.
		if(_OnPopupClose != null) 
		{
			_OnPopupClose();
		}
		_OnPopupClose = null;
	}

	public void ClosePopup() 
	{
		OnClose();
	}
}
