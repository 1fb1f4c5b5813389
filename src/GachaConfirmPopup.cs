/*
 * Fills a gacha confirmation popup with its labels and the price of the next draw. The price is
 * tinted white when the user can afford it and red when not.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaConfirmPopup : BasePopup
{
    public Text _titleText;
    public TextMesh _msgText;
    public Text[] _buttonText;
    public Text _priceText;
    public GameObject _chipObj;

    public override void SetInfo(DelegateHandler OnPopupClose)
    {
        base.SetInfo(OnPopupClose);

        TextManager.I.SetText(_titleText, 30);
        TextManager.I.SetText(_msgText, 31);

        // The price entry is picked by the user's current item count, so the price depends on how
        // many items are already owned.
        PriceInfo gachaPrice = GameInfo.I._wpPriceInfo[UserInfo.I._itemList.Count];
        int money = gachaPrice.needMoney.Get();

        TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
        TextManager.I.SetText(_buttonText[1], 41);

        TextManager.I.SetText(_priceText, money.ToString());

        if (UserInfo.I.CheckMoney(money, gachaPrice.moneyType))
            _priceText.color = Color.white;
        else
            _priceText.color = Color.red;

        // Offsets the chip by half the price text's preferred width plus 10, which keeps it beside
        // the number as the number's length changes.
        _chipObj.transform.localPosition = new Vector3(10 + _priceText.preferredWidth / 2, -11, -1);
    }
}
