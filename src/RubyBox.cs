/*
 * Shop entry for a ruby product. It places itself on a three-column grid and loads its number,
 * bonus, type, icon and price from ruby info.
 */
using UnityEngine;
using UnityEngine.UI;

public class RubyBox : ProductBox
{
    protected override void Init(int index)
    {
        base.Init(index);

        // For index 4, the column is 1 and the row is 1, giving x 0 and y -621.
        int xIndex = index % 3;
        int yIndex = index / 3;

        transform.localPosition = new Vector3(-234f + (234f * xIndex), -288f + (-333f * yIndex), -2f);
    }

    protected override void SetProduct(int index)
    {
        _index = GameInfo.I._rubyInfo[index].index.Get();

        // A non-empty exchanged price from GameSetting takes precedence over the price in ruby
        // info.
        if(string.IsNullOrEmpty(GameSetting.I.exchangedPrice[index]))
        {
            _price = GameInfo.I._rubyInfo[index].price.Get();
        }
        else
        {
            _price = GameSetting.I.exchangedPrice[index];
        }

        _num = int.Parse(GameInfo.I._rubyInfo[index].num.Get());
        _bonus = GameInfo.I._rubyInfo[index].bonus.Get();

        TextManager.I.SetText(_numText, string.Format(TextInfo.I.GetText(308), _num));

        _type = (REWARD_TYPE)(int.Parse(GameInfo.I._rubyInfo[index].type.Get()));

        TextManager.I.SetText(_nameText, 905);

        _iconSprite.SetSprite("shop_" + _type.ToString().ToLower() + "_" + _index);
    }

    protected override void SetPrice()
    {
        TextManager.I.SetText(_priceText, _price);
    }
}
