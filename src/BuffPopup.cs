/*
 * Fills the buff popup's fixed labels, the bonus value for each buff and the ruby price. The price
 * is coloured by whether the player can currently afford it. The popup only displays these values
 * and spends nothing.
 */
using UnityEngine;

/// <summary>
/// @project Android : ///myPizza
/// @date 제작 날짜 : 2015-08-31
/// @brief 버프함께하기 팝업
/// </summary>
public class BuffPopup : BasePopup
{
    public UnityEngine.UI.Text _titleText;
    public UnityEngine.UI.Text _pizzaText;
    /// <summary>
    /// 데미지, 골드
    /// </summary>
    public TextMesh[] _buffText;
    /// <summary>
    /// 데미지, 골드 버프수치
    /// </summary>
    public UnityEngine.UI.Text[] _buffValueText;
    public TextMesh _msgText;
    public TextMesh _tipText;
    public UnityEngine.UI.Text[] _buttonText;
    public UnityEngine.UI.Text _priceText;

    public override void SetInfo(DelegateHandler OnPopupClose = null)
    {
        base.SetInfo(OnPopupClose);

        TextManager.I.SetText(_titleText, 250);
        TextManager.I.SetText(_pizzaText, 251);
        TextManager.I.SetText(_buffText[0], 1401);
        TextManager.I.SetText(_buffText[1], 1402);
        TextManager.I.SetText(_buffText[2], 252);

        // Slot i shows GameInfo's buff value for index i through one shared format string, so slot
        // order must match buff index order.
        for(int i = 0; i < _buffValueText.Length; i++)
        {
            TextManager.I.SetText(_buffValueText[i], string.Format(TextInfo.I.GetText(131), GameInfo.I.GetBuffValue(i)));
        }

        TextManager.I.SetText(_msgText, 253);
        TextManager.I.SetText(_tipText, 254);

        TextManager.I.SetText(_buttonText[0], 2);
        TextManager.I.SetText(_buttonText[1], 255);

        TextManager.I.SetText(_priceText, GameInfo.I._baseValueInfo.buffPrice.Get().ToString());

        // White means CheckMoney accepted the price in rubies, red means it did not.
        if(UserInfo.I.CheckMoney(GameInfo.I._baseValueInfo.buffPrice.Get(), MONEY_TYPE.RUBY))
        {
            _priceText.color = Color.white;
        }
        else
        {
            _priceText.color = Color.red;
        }
    }
}
