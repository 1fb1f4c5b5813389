/*
 * Fills the refund confirm popup for one owned weapon, looked up by its position in the item list.
 * It shows the weapon's sprite and grade, the chips returned, and the ruby cost, which turns red
 * when the player cannot pay. The button's messageIndex is set to that list position so the
 * button's message carries which item to refund.
 */
using UnityEngine;
using UnityEngine.UI;

public class RefundPopup : BasePopup
{
    public Text _titleText;
    public Text _selectText;
    public Text _refundText;
    public tk2dSprite _weaponSprite;
    public tk2dSprite _rankSprite;
    public GameObject _effectObj;
    public Text _nameText;
    public Text _chipText;
    public Text _chipNumText;
    public TextMesh _msgText;
    public Text _priceText;
    public GameObject _rubyObj;
    public Text[] _buttonText;
    public tk2dButton _button;

    public void SetInfo(int index, DelegateHandler OnPopupClose)
    {
        SetInfo(OnPopupClose);
        _button.messageIndex = index;

        TextManager.I.SetText(_titleText, 23);
        TextManager.I.SetText(_selectText, 24);
        TextManager.I.SetText(_refundText, 25);

        ItemInfo itemInfo = UserInfo.I._itemList[index];
        GRADE_TYPE grade = itemInfo.gradeType;
        if(grade == GRADE_TYPE.S)
        {
            // Grade S uses the "_s" sprite variant and turns on the extra effect object.
            _weaponSprite.SetSprite("item_" + itemInfo.index.Get() + "_s");
            _effectObj.SetActive(true);
        }
        else
        {
            _weaponSprite.SetSprite("item_" + itemInfo.index.Get());
            _effectObj.SetActive(false);
        }
        _rankSprite.SetSprite("item_rank_" + grade.ToString().ToLower());
        
        TextManager.I.SetText(_nameText, 1501 + itemInfo.index.Get());

        TextManager.I.SetText(_chipText, 26);

        // Chips returned are the purchase price at the item's order plus every upgrade step paid
        // so far; e.g. level 2 adds _wpUpPriceInfo[0] and [1].
        PriceInfo info = GameInfo.I._wpPriceInfo[itemInfo.order.Get()];
        int chipNum = info.needMoney.Get();
        for (int i = 0; i < itemInfo.level.Get(); i++)
        {
            chipNum += GameInfo.I._wpUpPriceInfo[i].needMoney.Get();
        }
        TextManager.I.SetText(_chipNumText, chipNum.ToString());

        TextManager.I.SetText(_msgText, 27);

        TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
        TextManager.I.SetText(_buttonText[1], 15);

        // Ruby cost is order × refundOrderPrice + level × refundLevelPrice, raised to 1 when it
        // comes out 0 (e.g. order 0 at level 0). WarehouseScene.OnRefund and WeaponBox compute the
        // same value, so all three must stay in step.
        int price = itemInfo.order.Get() * GameInfo.I._baseValueInfo.refundOrderPrice.Get() + 
            itemInfo.level.Get() * GameInfo.I._baseValueInfo.refundLevelPrice.Get();
        price = price == 0 ? 1 : price;
        TextManager.I.SetText(_priceText, price.ToString());
        // Places the ruby icon to the right of the centered price text, at half its width plus 10.
        _rubyObj.transform.localPosition = new Vector3(10f + _priceText.preferredWidth / 2f, -11f, -1f);

        if (UserInfo.I.CheckMoney(price, MONEY_TYPE.RUBY))
            _priceText.color = Color.white;
        else
            _priceText.color = Color.red;
       
    }
}
