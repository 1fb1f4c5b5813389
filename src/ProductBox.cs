/*
 * Base for shop tiles. SetInfo stores an optional close callback, then calls the overridable Init,
 * SetProduct and SetPrice in that order. Between them it shows the bonus badge only when one
 * exists and the bonus is nonzero. Subclasses fill the protected fields in SetProduct, and later
 * steps read those fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductBox : MonoBehaviour
{
public Text _nameText;
public Text _numText;
public tk2dSprite _iconSprite;
public Text _priceText;
protected int _index;
protected string _price;
protected int _num;
protected int _bonus;
protected MONEY_TYPE _moneyType;
protected REWARD_TYPE _type;
protected DelegateHandler _OnPopupClose;

//--------------------------------------------------------------------------------------------------------------------
//기본 설정
//--------------------------------------------------------------------------------------------------------------------

//상자 설정
public void SetInfo(int index, DelegateHandler OnPopupClose = null)
{
    _OnPopupClose = OnPopupClose;
    Init(index);
    SetProduct(index);

    // The badge is optional, so tiles without a BonusBG child under the icon skip it.
    Transform bonusTr = _iconSprite.transform.FindChild("BonusBG");

    if (bonusTr != null)
    {
        if (_bonus == 0)
        {
            bonusTr.gameObject.SetActive(false);
        }
        else
        {
            bonusTr.gameObject.SetActive(true);
            SetBonus(bonusTr);
        }
    }

    // SetPrice runs last because it reads the _price that SetProduct stored.
    SetPrice();
}

//갱신
public void Refresh(int index)
{
    SetProduct(index);
    SetPrice();
}

protected virtual void Init(int index)
{
    GetComponent<tk2dButton>().messageIndex = index;
}

protected virtual void SetProduct(int index)
{

}

//비용 설정
protected virtual void SetPrice()
{

}

protected virtual void SetBonus(Transform bonusTr)
{
    Text bonusText = bonusTr.FindChild("BonusText").GetComponent<Text>();
    TextManager.I.SetText(bonusText, string.Format("+{0}", _bonus));
    // The badge sprite is placed left of the centered text, so a 40-wide text puts it at x = -25.
    bonusTr.FindChild("BonusSprite").localPosition = new Vector3(-5 - bonusText.preferredWidth / 2, 0, -1);
}
}
