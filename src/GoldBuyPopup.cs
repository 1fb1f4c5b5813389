/*
 * Reuses the gold tile as a purchase confirmation popup. Instead of positioning itself, it
 * registers with the popup manager, then adds a message with the total amount and labels both
 * buttons. On close it hides, unregisters, fires the stored close callback and clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldBuyPopup : GoldBox, POPUP
{
    public TextMesh _msgText;
    public Text[] _buttonText;
    public tk2dButton _button;

    public void ClosePopup()
    {
        OnClose();
    }

    protected override void Init(int index)
    {
        // Base Init is not called, so no grid position is set, and the index goes on the confirm
        // button instead of this object's own button.
        gameObject.SetActive(true);
        PopupManager.I.AddPopup(this);
        _button.messageIndex = index;
    }

    protected override void SetProduct(int index)
    {
        base.SetProduct(index);
        // The message shows count plus bonus, so a count of 100 with a bonus of 20 reads 120.
        TextManager.I.SetText(_msgText, string.Format(TextInfo.I.GetText(323), TextInfo.I.GetText(TEXT.GOLD), _num + _bonus));
        TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
        TextManager.I.SetText(_buttonText[1], 322);
    }

    protected override void SetPrice()
    {
        TextManager.I.SetText(_priceText, _price);
        _moneySprite.SetSprite("icon_" + _moneyType.ToString().ToLower());
        _moneySprite.transform.localPosition = new Vector3(10 + _priceText.preferredWidth / 2, -11, -1);

        if (UserInfo.I.CheckMoney(int.Parse(_price), _moneyType))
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
        gameObject.SetActive(false);
        PopupManager.I.RemovePopup(this);
        if (_OnPopupClose != null)
        {
            _OnPopupClose();
        }

        // The callback is cleared after firing so that a later close does not run it a second
        // time.
        _OnPopupClose = null;
    }
}
