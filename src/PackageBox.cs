/*
 * Displays one package tile. SetProduct copies price, bonus and money type from
 * GameInfo._packageInfo into the base fields, which SetPrice and SetBonus then read.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackageBox : ProductBox 
{
	public tk2dSprite _moneySprite;

	protected override void Init(int index) 
	{
		base.Init(index);
		// Tiles are laid out three per row. Index 4 gives column 1 and row 1, which places the
		// tile at (0, -540).
		int column = index%3;
		int row = index/3;
		transform.localPosition = new Vector3(-234+(234*column), -207-(333*row), -2);
	}

	protected override void SetProduct(int index) 
	{
		ProductInfo info = GameInfo.I._packageInfo[index];
		// _index takes the package's own index value, while the name text and icon use the array
		// position passed in.
		_index = info.index.Get();
		_price = info.price.Get();
		_bonus = info.bonus.Get();
		_moneyType = info.moneyType;

		TextManager.I.SetText(_nameText, 427+index);
		TextManager.I.SetText(_numText, 430);
		_iconSprite.SetSprite("shop_package_"+index);
	}

	protected override void SetPrice()
	{
		TextManager.I.SetText(_priceText, _price);
		_moneySprite.SetSprite("icon_"+_moneyType.ToString().ToLower());
		// The currency icon sits right of the price, at 10 plus half the text's width.
		_moneySprite.transform.localPosition = new Vector3(10+_priceText.preferredWidth/2.0f, -102, -1);
		if(UserInfo.I.CheckMoney(int.Parse(_price), _moneyType)) 
		{
			_priceText.color = Color.white;
		} 
		else 
		{
			_priceText.color = Color.red;
		}
	}

	protected override void SetBonus(Transform bonusTr) 
	{
		Text bonusText = bonusTr.FindChild("BonusText").GetComponent<Text>();
		TextManager.I.SetText(bonusText, 431);
	}
}
