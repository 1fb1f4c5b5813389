/*
 * Turns the potion tile into a purchase confirmation. Instead of being positioned, it registers
 * with the popup manager, states the amount with its type name and labels both buttons. On close
 * it plays the cancel sound, hides and unregisters.
 */
using UnityEngine;
using UnityEngine.UI;

public class PotionBuyPopup : PotionBox, POPUP
{
    public TextMesh _messageText;
    public Text[] _buttonText;
    public tk2dButton _button;

    public void ClosePopup()
    {
        OnClose();
    }

    protected override void Init(int index)
    {
        gameObject.SetActive(true);
        PopupManager.I.AddPopup(this);
        // Base Init is not called, so the index goes on the confirm button rather than on this
        // object's own button, and no row position is applied.
        _button.messageIndex = index;
    }

    protected override void SetProduct(int index)
    {
        base.SetProduct(index);
        // Potion rewards use one name text, and every other reward type uses another.
        TextManager.I.SetText(_messageText, string.Format(TextInfo.I.GetText(323), TextInfo.I.GetText(_type == REWARD_TYPE.POTION ? 904 : 906), _num + _bonus));
    }

    protected override void SetPrice()
    {
        TextManager.I.SetText(_priceText, _price);
        TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
        TextManager.I.SetText(_buttonText[1], 322);
        _rubyObj.transform.localPosition = new Vector3(10 + _priceText.preferredWidth / 2, -11, -1);

        if (UserInfo.I.CheckMoney(int.Parse(_price), MONEY_TYPE.RUBY))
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
        SfxAudio.I.Play(SFX_TYPE.TOUCH08_CANCLE);
        gameObject.SetActive(false);
        PopupManager.I.RemovePopup(this);
    }
}
