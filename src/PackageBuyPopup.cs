/*
 * Shows the purchase confirmation for a package. base.SetProduct loads the price, bonus and money
 * type, then this class lists the contents parsed from the package's comma-separated type and num
 * strings. Init replaces the grid placement with showing the popup and registering it with
 * PopupManager. Closing unregisters it and fires the close callback once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackageBuyPopup : PackageBox, POPUP 
{
	public GameObject _gradeUpObj;
	public TextMesh[] _contentsText;
	public TextMesh[] _contentsNumText;
	public TextMesh _msgText;
	public Text[] _buttonText;
	public tk2dButton _button;

	/// <summary>
	/// Init does not call PackageBox.Init, so the popup keeps its own position instead of a grid
	/// slot.
	/// </summary>
	protected override void Init(int index) 
	{
		base.gameObject.SetActive(true);
		PopupManager.I.AddPopup(this);
		_button.messageIndex = index;
	}

	protected override void SetProduct(int index) 
	{
		base.SetProduct(index);
		ProductInfo info = GameInfo.I._packageInfo[index];

		TextManager.I.SetText(_contentsText[0], string.Format(TextInfo.I.GetText(432), GetProductTypeNum(info, PRODUCT_TYPE.HERO_LEVEL)));
		TextManager.I.SetText(_contentsText[1], string.Format(TextInfo.I.GetText(433), GetProductTypeNum(info, PRODUCT_TYPE.HERO_NEW)));
		TextManager.I.SetText(_contentsText[2], TEXT.GOLD);
		TextManager.I.SetText(_contentsText[3], 905);

		TextManager.I.SetText(_contentsNumText[0], string.Format(TextInfo.I.GetText(434), GetProductNum(info, PRODUCT_TYPE.HERO_LEVEL)));
		TextManager.I.SetText(_contentsNumText[1], string.Format(TextInfo.I.GetText(308), GetProductNum(info, PRODUCT_TYPE.HERO_NEW)));
		TextManager.I.SetText(_contentsNumText[2], GameSetting.I.GetCommaNum(GetProductNum(info, PRODUCT_TYPE.GOLD)));
		TextManager.I.SetText(_contentsNumText[3], string.Format(TextInfo.I.GetText(434), GetProductNum(info, PRODUCT_TYPE.RUBY)));

		// _bonus was filled by base.SetProduct. A zero bonus hides the grade-up block.
		if(_bonus == 0) 
		{
			_gradeUpObj.gameObject.SetActive(false);
		} 
		else 
		{
			_gradeUpObj.gameObject.SetActive(true);
			TextMesh gradeText = _gradeUpObj.transform.FindChild("ContentsText").GetComponent<TextMesh>();
			TextManager.I.SetText(gradeText, string.Format(TextInfo.I.GetText(435), info.bonus.Get()));
		}

		string productName = TextInfo.I.GetText(427+index) + " " + TextInfo.I.GetText(430);
		TextManager.I.SetText(_msgText, string.Format(TextInfo.I.GetText(436), productName));

		TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
		TextManager.I.SetText(_buttonText[1], 322);
	}

	int GetProductTypeNum(ProductInfo productInfo, PRODUCT_TYPE type) 
	{
		// The type string is a comma-separated list of PRODUCT_TYPE values, and this counts how
		// many entries match. For example, "1,1,3" with type 1 gives 2.
		string[] typeArray = productInfo.type.Get().Split(',');
		int typeNum = 0;
		for (int i=0; i<typeArray.Length; i++) 
		{
			if(int.Parse(typeArray[i]) == (int)type) 
			{
				typeNum++;
			}
		}

		return typeNum;
	}

	int GetProductNum(ProductInfo productInfo, PRODUCT_TYPE type) 
	{
		// The type and num strings are parallel lists, and this returns the num at the first
		// matching position. With type "2,3" and num "500,10", type 3 gives 10. No match gives 0.
		string[] typeArray = productInfo.type.Get().Split(',');

		for (int i=0; i<typeArray.Length; i++) 
		{
			if(int.Parse(typeArray[i]) == (int)type) 
			{
				return int.Parse(productInfo.num.Get().Split(',')[i]);
			}
		}
		return 0;
	}

	protected override void SetPrice()
	{
		TextManager.I.SetText(_priceText, _price);
		_moneySprite.SetSprite("icon_"+_moneyType.ToString().ToLower());
		// Same layout as the tile, except the currency icon sits at y -11.
		_moneySprite.transform.localPosition = new Vector3(10+_priceText.preferredWidth/2.0f, -11, -1);
		if(UserInfo.I.CheckMoney(int.Parse(_price), _moneyType)) 
		{
			_priceText.color = Color.white;
		} 
		else 
		{
			_priceText.color = Color.red;
		}
	}

	void OnClose() 
	{
		base.gameObject.SetActive(false);
		PopupManager.I.RemovePopup(this);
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
