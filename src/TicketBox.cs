/*
 * A shop box for one ticket product. It places itself in a three-column grid and fills its count,
 * name, icon and price from the ticket table, colouring the price by whether the user can afford
 * it.
 */
using UnityEngine;
using System;

public class TicketBox : ProductBox
{   
    public tk2dSprite _moneySprite;

    protected override void Init(int index)
    {
        base.Init(index);

        // Boxes fill rows of three, left to right. E.g. index 4 gives x 1 and y 1, so the position
        // is (0, -540).
        int x = index % 3;
        int y = index / 3;

        transform.localPosition = new Vector3(-234 + 234 * x, -207 - 333 * y, -2);
    }

    protected override void SetProduct(int index)
    {
        ProductInfo info = GameInfo.I._ticketInfo[index];
        _index = info.index.Get();
        _price = info.price.Get();
        _num = int.Parse(info.num.Get());
        _bonus = info.bonus.Get();
        TextManager.I.SetText(_numText, string.Format(TextInfo.I.GetText(308), _num));
		_type = (REWARD_TYPE)int.Parse(info.type.Get());
        _moneyType = info.moneyType;
        TextManager.I.SetText(_nameText, 257);
        // The icon name joins the lower-cased reward type and the product's own index, not the
        // grid index.
        _iconSprite.SetSprite("shop_" + _type.ToString().ToLower() + "_" + _index);
    }

    protected override void SetPrice()
    {
        TextManager.I.SetText(_priceText, _price);
        _moneySprite.SetSprite("icon_" + _moneyType.ToString().ToLower());
        _moneySprite.transform.localPosition = new UnityEngine.Vector3(10 + _priceText.preferredWidth / 2, -102, -1);

        if (UserInfo.I.CheckMoney(int.Parse(_price), _moneyType))
            _priceText.color = UnityEngine.Color.white;
        else
            _priceText.color = UnityEngine.Color.red;
    }
}
