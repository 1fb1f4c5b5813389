/*
 * Reuses RubyBox's product loading as a purchase confirmation popup. Its Init skips the base call,
 * so no grid placement happens; it registers with PopupManager and tags the button with the index.
 */
using UnityEngine;
using UnityEngine.UI;

public class RubyBuyPopup : RubyBox, POPUP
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

    protected override void SetProduct(int index)
    {
        base.SetProduct(index);

        // The message shows the total of _num plus _bonus.
        TextManager.I.SetText(_msgText, string.Format(TextInfo.I.GetText(323), TextInfo.I.GetText(905), _num + _bonus));

        TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
        TextManager.I.SetText(_buttonText[1], 322);
    }

    protected override void SetPrice()
    {
        TextManager.I.SetText(_priceText, _price);
    }

    void OnClose()
    {
        gameObject.SetActive(false);

        PopupManager.I.RemovePopup(this);

        if(_OnPopupClose != null)
        {
            _OnPopupClose();
        }

        // The callback is cleared after it runs, so each opening fires it at most once.
        _OnPopupClose = null;
    }

    public void ClosePopup()
    {
        OnClose();
    }
}
