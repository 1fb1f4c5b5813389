/*
 * Shows the upgrade offer for one owned weapon, chosen by list position: current and next level,
 * both abilities at each level, and the next level's price, red when unaffordable. SetInfo stores
 * the index and wires the button. Refresh redraws from the item's current level, so it can run
 * again after an upgrade. This popup takes no money itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponUpgradePopup : BasePopup
{
    public Text _titleText;
    public Text _nameText;
    public tk2dSprite _weaponSprite;
    public tk2dSprite _rankSprite;
    public GameObject _effectObj;
    public Text[] _levelText;
    public Text[] _abilityText;
    public Text _priceText;
    public GameObject _chipObj;
    public Text[] _buttonText;
    public tk2dButton _button;

    /// <summary>
    /// Position in UserInfo.I._itemList; it is also sent as the upgrade button's message.
    /// </summary>
    int _index;

    public void SetInfo(int index, DelegateHandler OnPopupClose)
    {
        SetInfo(OnPopupClose);
        _index = index;
        _button.messageIndex = _index;
        TextManager.I.SetText(_titleText, 12);

        Refresh();
    }

    public void Refresh() 
    {
        ItemInfo info = UserInfo.I._itemList[_index];
        GRADE_TYPE grade = info.gradeType;
        if (grade == GRADE_TYPE.S)
        {
            _weaponSprite.SetSprite("item_" + info.index.Get() + "_s");
            _effectObj.SetActive(true);
        }
        else
        {
            _weaponSprite.SetSprite("item_" + info.index.Get());
            _effectObj.SetActive(false);
        }
        _rankSprite.SetSprite("item_rank_" + grade.ToString().ToLower());
        TextManager.I.SetText(_nameText, 1501 + info.index.Get());

        // Levels show one-based, so stored level 1 reads as 2 going to 3.
        TextManager.I.SetText(_levelText[0], string.Format(TextInfo.I.GetText(TEXT.LEVEL_RANK), (info.level.Get() + 1).ToString()));
        TextManager.I.SetText(_levelText[1], string.Format(TextInfo.I.GetText(TEXT.LEVEL_RANK), (info.level.Get() + 2).ToString()));
        // Ability lines pair old and new values: slots 0 and 1 are ability 0 at the current and
        // next level, and slots 2 and 3 are ability 1.
        TextManager.I.SetText(_abilityText[0], GameInfo.I.GetWeaponExplain(info.index.Get(), 0, info.level.Get()));
        TextManager.I.SetText(_abilityText[1], GameInfo.I.GetWeaponExplain(info.index.Get(), 0, info.level.Get() + 1));
        TextManager.I.SetText(_abilityText[2], GameInfo.I.GetWeaponExplain(info.index.Get(), 1, info.level.Get()));
        TextManager.I.SetText(_abilityText[3], GameInfo.I.GetWeaponExplain(info.index.Get(), 1, info.level.Get() + 1));

        TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
        TextManager.I.SetText(_buttonText[1], 12);


        // Indexed by the current level. WarehouseScene checks the level before opening or
        // refreshing this popup, because this index needs a level below the table length.
        PriceInfo upInfo = GameInfo.I._wpUpPriceInfo[info.level.Get()];
        int price = upInfo.needMoney.Get();
        TextManager.I.SetText(_priceText, price.ToString());
        _chipObj.transform.localPosition = new Vector3(10f + _priceText.preferredWidth / 2f, -10.5f, -1f);

        if (UserInfo.I.CheckMoney(price, upInfo.moneyType))
            _priceText.color = Color.white;
        else
            _priceText.color = Color.red;
    }
}
