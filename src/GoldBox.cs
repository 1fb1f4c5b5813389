/*
 * Fills one gold product tile in a three-column grid from the gold entry at its index. It lays the
 * tile out, sets its count, name and icon, and colors the price by whether the player can pay it.
 */
using UnityEngine;
using UnityEngine.UI;
public class GoldBox : ProductBox
{
public tk2dSprite _moneySprite;

protected override void Init(int index)
{
    base.Init(index);

    int column = index % 3;
    int line = index / 3;
    // Columns sit 234 apart starting at x = -234, and rows sit 333 apart starting at y = -207. For
    // example, index 4 is column 1, row 1, so the tile lands at (0, -540).
    transform.localPosition = new Vector3(-234 + 234 * (float)column, -207 - 333 * (float)line, -2);
}

//상품 설정
protected override void SetProduct(int index)
{
    ProductInfo info = GameInfo.I._goldInfo[index];
    _index = info.index.Get();
    _price = info.price.Get();
    _num = int.Parse(info.num.Get());
    _bonus = info.bonus.Get();
    _type = (REWARD_TYPE)(int.Parse(info.type.Get()));
    _moneyType = info.moneyType;

    TextManager.I.SetText(_numText, string.Format(TextInfo.I.GetText(308), _num));
    TextManager.I.SetText(_nameText, TEXT.GOLD);
    _iconSprite.SetSprite("shop_" + _type.ToString().ToLower() + "_" + _index);
}

protected override void SetPrice()
{
    TextManager.I.SetText(_priceText, _price);
    _moneySprite.SetSprite("icon_" + _moneyType.ToString().ToLower());
    _moneySprite.transform.localPosition = new Vector3(10 + _priceText.preferredWidth / 2, -102, -1);

    if (UserInfo.I.CheckMoney(int.Parse(_price), _moneyType))
    {
        _priceText.color = Color.white;
    }
    else
    {
        _priceText.color = Color.red;
    }
}
}
