/*
 * Fills one potion product tile in a single row from the potion entry at its index. It shows the
 * total including bonus, an icon chosen by product index, and the ruby price colored by whether
 * the player can pay it.
 */
using UnityEngine;
using UnityEngine.UI;
public class PotionBox : ProductBox
{
public GameObject _rubyObj;

protected override void Init(int index)
{
    base.Init(index);

    int column = index % 3;

    // Columns sit 218 apart starting at x = -218, so index 2 gives x = 218.
    transform.localPosition = new Vector3(-218 + 218 * (float)column, 0, -1);
}

protected override void SetProduct(int index)
{
    _index = GameInfo.I._potionInfo[index].index.Get();
    _price = GameInfo.I._potionInfo[index].price.Get();
    _num = int.Parse(GameInfo.I._potionInfo[index].num.Get());
    _bonus = GameInfo.I._potionInfo[index].bonus.Get();

    TextManager.I.SetText(_numText, string.Format(TextInfo.I.GetText(308), _num + _bonus));
    _type = (REWARD_TYPE)(int.Parse(GameInfo.I._potionInfo[index].type.Get()));
    TextManager.I.SetText(_nameText, 904);

    // Product index 0 uses the plain type icon, and any other index appends itself to the sprite
    // name.
    if (_index == 0)
    {
        _iconSprite.SetSprite("icon_" + _type.ToString().ToLower());
    }
    else
    {
        _iconSprite.SetSprite("icon_" + _type.ToString().ToLower() + "_" + _index);
    }
}

protected override void SetPrice()
{
    TextManager.I.SetText(_priceText, _price);
    _rubyObj.transform.localPosition = new Vector3(10 + _priceText.preferredWidth / 2, -102, -1);

    if (UserInfo.I.CheckMoney(int.Parse(_price), MONEY_TYPE.RUBY))
    {
        _priceText.color = Color.white;
    }
    else
    {
        _priceText.color = Color.red;
    }
}
}
