/*
 * Reuses the ticket box as a purchase popup. Instead of taking a grid position, it activates
 * itself, registers with PopupManager and gives the product index to its confirm button. It then
 * adds a message with the total count and the cancel and confirm labels. Closing deactivates it,
 * unregisters it and calls the close callback once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TicketBuyPopup : TicketBox, POPUP
{
    public TextMesh _msgText;
    public Text[] _buttonText;
    public tk2dButton _button;

    protected override void Init(int index)
    {
        gameObject.SetActive(true);
        PopupManager.I.AddPopup(this);
        _button.messageIndex = index;
    }

    // detail
    protected override void SetProduct(int index)
    {
        base.SetProduct(index);
        // The message shows num plus bonus, e.g. 10 with a bonus of 2 reads as 12.
        TextManager.I.SetText(_msgText, string.Format(TextInfo.I.GetText(323), TextInfo.I.GetText(219), _num + _bonus));
        TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
        TextManager.I.SetText(_buttonText[1], 322);
    }

    protected override void SetPrice()
    {
        TextManager.I.SetText(_priceText, _price);
        _moneySprite.SetSprite("icon_" + _moneyType.ToString().ToLower());
        // Matches the box's SetPrice, except that the icon sits at y -11 to suit the popup layout.
        _moneySprite.transform.localPosition = new UnityEngine.Vector3(10 + _priceText.preferredWidth / 2, -11, -1);

        if (UserInfo.I.CheckMoney(int.Parse(_price), _moneyType))
            _priceText.color = UnityEngine.Color.white;
        else
            _priceText.color = UnityEngine.Color.red;
    }

    void OnClose()
    {
        gameObject.SetActive(false);
        PopupManager.I.RemovePopup(this);
        // callback
        if (_OnPopupClose != null)
            _OnPopupClose();
        // Cleared after the call, so a second close does not repeat the callback.
        _OnPopupClose = null;
    }

    public void ClosePopup()
    {
        OnClose();
    }
}
