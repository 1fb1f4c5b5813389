/*
 * Sets up the popup for entering infinite mode. The price is chosen by the city type of the best
 * stage and tinted by whether the player can afford it.
 */
using UnityEngine;

/// <summary>
/// @project Android : ///myPizza
/// @date 제작 날짜 : 2015-06-29
/// @brief 무한 모드로 가기위한 팝업
/// </summary>
public class InfinitePopup : BasePopup
{
    public UnityEngine.UI.Text _titleText;
    public TextMesh _msgText;
    public UnityEngine.UI.Text[] _buttonText;
    public UnityEngine.UI.Text _priceText;
    public tk2dSprite _moneySprite;

    public override void SetInfo(DelegateHandler OnPopupClose)
    {
        base.SetInfo(OnPopupClose);

        TextManager.I.SetText(_titleText, 60);
        TextManager.I.SetText(_msgText, 61);

        TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
        TextManager.I.SetText(_buttonText[1], 62);

        int bossCity = (int)GameInfo.I._cityInfo[UserInfo.I._bestStage.Get()].cityType;
        PriceInfo priceInfo = GameInfo.I._infinitePriceInfo[bossCity];

        // The currency icon name is "icon_" plus the lowercased money type, so a sprite with that
        // name is expected for each money type in the price table.
        _moneySprite.SetSprite("icon_" + priceInfo.moneyType.ToString().ToLower());
        TextManager.I.SetText(_priceText, priceInfo.needMoney.Get().ToString());

        if(UserInfo.I.CheckMoney(priceInfo.needMoney.Get(), priceInfo.moneyType))
        {
            _priceText.color = Color.white;
        }
        else
        {
            _priceText.color = Color.red;
        }

        // Places the icon 5 units right of half the price text's width; a price 40 wide puts it at
        // x 25.
        _moneySprite.transform.localPosition = new Vector3(5f + (_priceText.preferredWidth / 2f), -10f, -1f);
    }
}
