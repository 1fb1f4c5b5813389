/*
 * A popup dialog with one or two buttons. Init registers the popup with PopupManager, places it at
 * z = -zDepth, and sets the title, message and first button. It then chooses one of three layouts:
 * a single centred close button when buttonIndex1 is -1, two plain buttons when no money type is
 * given, or two buttons where the second shows a price and currency icon. OnOk and OnCancel both
 * hide the popup, unregister it and play a sound, and only then invoke their stored handler if
 * there is one. ClosePopup goes through the cancel path.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour, POPUP
{
    public Text _titleText;
    public TextMesh _msgText;
    public Text[] _buttonText;

    public Text _priceText;
    public tk2dSprite _moneySprite;

    public tk2dSlicedSprite[] _buttonSprite;

    private DelegateHandler _OnOkHandler;
    private DelegateHandler _OnCancelHandler;

    public void Init(string title, string msg, int buttonIndex0, int buttonIndex1, DelegateHandler OnOkHandler, DelegateHandler OnCancelHandler, float zDepth, MONEY_TYPE moneyType = MONEY_TYPE.NONE, int moneyValue = 0)
    {
        PopupManager.I.AddPopup(this);
        transform.localPosition = new Vector3(0f, 0f, -zDepth);
        TextManager.I.SetText(_titleText, title);
        TextManager.I.SetText(_msgText, msg);
        TextManager.I.SetText(_buttonText[0], buttonIndex0);

        // Single-button layout: the second button, price and icon are hidden, and the first button
        // is centred at x 0 and turned yellow.
        if (buttonIndex1 == -1)//close button
        {
            _buttonSprite[1].gameObject.SetActive(false);
            _moneySprite.gameObject.SetActive(false);
            _priceText.gameObject.SetActive(false);
            _buttonSprite[0].transform.localPosition = new Vector3(0f, -150f, -1f);
            _buttonSprite[0].SetSprite("btn_2_yellow");
        }
        else
        {
            // Two plain buttons: the red first button sits left at x -99, the second is yellow,
            // and its text is centred at size 30.
            if (moneyType == MONEY_TYPE.NONE)
            {
                TextManager.I.SetText(_buttonText[1], buttonIndex1);
                _buttonSprite[1].gameObject.SetActive(true);
                _buttonSprite[0].SetSprite("btn_2_red");
                _buttonSprite[0].transform.localPosition = new Vector3(-99f, -150f, -1f);
                _buttonText[1].transform.localPosition = new Vector3(-1f, 4.5f, -1f);
                _buttonText[1].fontSize = 30;
                _moneySprite.gameObject.SetActive(false);
                _priceText.gameObject.SetActive(false);
                _buttonSprite[1].SetSprite("btn_2_yellow");
            }
            else
            {
                TextManager.I.SetText(_buttonText[1], buttonIndex1);
                _buttonSprite[1].gameObject.SetActive(true);
                _buttonSprite[0].SetSprite("btn_2_red");
                _buttonSprite[0].transform.localPosition = new Vector3(-99f, -150f, -1f);

                // For the priced layout, the second button's text is raised to y 23 and shrunk to
                // size 22, leaving room for the price below.
                _buttonText[1].transform.localPosition = new Vector3(0f, 23f, -1f);
                _buttonText[1].fontSize = 22;
                _moneySprite.gameObject.SetActive(true);
                // Button colour by currency: CHIP and POTION give blue, GOLD and RUBY give green,
                // and anything else gives yellow.
                if (moneyType == MONEY_TYPE.CHIP || moneyType == MONEY_TYPE.POTION)
                    _buttonSprite[1].SetSprite("btn_2_blue");
                else if (moneyType == MONEY_TYPE.GOLD || moneyType == MONEY_TYPE.RUBY)
                    _buttonSprite[1].SetSprite("btn_2_green");
                else
                    _buttonSprite[1].SetSprite("btn_2_yellow");
                _moneySprite.SetSprite("icon_" + moneyType.ToString().ToLower());
                _priceText.gameObject.SetActive(true);
                // The price turns red when UserInfo reports the user cannot pay moneyValue in that
                // currency.
                if (UserInfo.I.CheckMoney(moneyValue, moneyType))
                    _priceText.color = Color.white;
                else
                    _priceText.color = Color.red;
                TextManager.I.SetText(_priceText, moneyValue.ToString());
                // The icon sits to the right of the price centre: a preferredWidth of 40 gives x
                // 30.
                _moneySprite.transform.localPosition = new Vector3(10f + (_priceText.preferredWidth / 2f), -11f, -1f);
            }
        }
        // Handlers are replaced on every Init, so reusing a popup drops the previous callbacks.
        _OnOkHandler = OnOkHandler;
        _OnCancelHandler = OnCancelHandler;
    }
    private void OnCancel()
    {
        // The handler runs only after the popup is hidden and removed from PopupManager.
        gameObject.SetActive(false);
        PopupManager.I.RemovePopup(this);
        SfxAudio.I.Play(SFX_TYPE.POPUP_CLOSE);
        if (_OnCancelHandler != null)
            _OnCancelHandler();
    }
    private void OnOk()
    {
        gameObject.SetActive(false);
        PopupManager.I.RemovePopup(this);
        SfxAudio.I.Play(SFX_TYPE.OK_CANCEL);
        if (_OnOkHandler != null)
            _OnOkHandler();
    }
    public void ClosePopup()
    {
        OnCancel();
    }
}
