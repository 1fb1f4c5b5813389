/*
 * Draws one row of the warehouse list: either an empty slot, or an owned weapon with its level,
 * name, abilities, upgrade price and refund price. SetInfo places the row by slot and maps the
 * slot to an item in reverse order, so the top row shows the last item in the list. Both buttons
 * carry that item index as their message.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponBox : MonoBehaviour
{
    public GameObject _noneObj;
    public GameObject _weaponObj;
    public TextMesh _noneText;
    public tk2dSprite _weaponSprite;
    public tk2dSprite _rankSprite;
    public tk2dSlicedSprite _upgradeButtonSprite;
    public GameObject _effectObj;
    public Text _nameText;
    public Text[] _abilityText;
    public Text[] _buttonText;
    public Text[] _costText;
    public tk2dButton[] _button;
    public GameObject[] _moneyObj;

    /// <summary>
    /// Index into UserInfo.I._itemList, not the slot number.
    /// </summary>
    int _index;

	public void SetInfo(int index, BOX_TYPE type)
    {
        // Reverse mapping: with 5 items, slot 0 shows item 4 and slot 4 shows item 0. Empty slots
        // get a negative value, which the NONE branch never reads.
        _index = UserInfo.I._itemList.Count- index - 1;

        // Rows are spaced 160 apart, going down from y = 190; e.g. slot 2 sits at 190 − 320 =
        // −130.
        transform.localPosition = new Vector3(0f, 190 - 160 * index, -1f);

        if (type == BOX_TYPE.NONE)
        {
            GetComponent<tk2dSlicedSprite>().SetSprite("list_off");
            _noneObj.SetActive(true);
            _weaponObj.SetActive(false);
            TextManager.I.SetText(_noneText, 13);
        }
        else
        {
            GetComponent<tk2dSlicedSprite>().SetSprite("list_on");
            _noneObj.SetActive(false);
            _weaponObj.SetActive(true);

            _button[0].messageIndex = _index;
            _button[1].messageIndex = _index;

            TextManager.I.SetText(_buttonText[0], 43);
            TextManager.I.SetText(_buttonText[1], 15);

            ItemInfo info = UserInfo.I._itemList[_index];

            GRADE_TYPE grade = info.gradeType;
            if(grade == GRADE_TYPE.S)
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

            // The level is shown one-based, so stored level 0 reads as level 1.
            TextManager.I.SetText(_nameText, 
                TextInfo.I.GetText(TEXT.LEVEL) + "." + (info.level.Get() + 1) + " " + 
                TextInfo.I.GetText(1501 + info.index.Get()));
            for (int i = 0; i < _abilityText.Length; i++)
            {
                TextManager.I.SetText(_abilityText[i], 
                    GameInfo.I.GetWeaponExplain(info.index.Get(), i, info.level.Get()));
            }

            int price;

            // At the last level the cost shows text 116, the money icon hides and the button dims.
            // Otherwise it shows the next level's price, in red if the player cannot afford it.
            if (info.level.Get() >= GameInfo.I._wpUpPriceInfo.Count)
            {
                _costText[0].color = Color.white;
                TextManager.I.SetText(_costText[0], 116);
                _upgradeButtonSprite.SetSprite("btn_2_off");
                _costText[0].transform.localPosition = new Vector3(0f, -10f, -1f);
                _costText[0].color = _buttonText[0].color = Color.white * 0.847f;
                _moneyObj[0].SetActive(false);
            }
            else
            {
                _upgradeButtonSprite.SetSprite("btn_2_blue");
                PriceInfo upInfo = GameInfo.I._wpUpPriceInfo[info.level.Get()];
                price = upInfo.needMoney.Get();
                if (UserInfo.I.CheckMoney(price, upInfo.moneyType))
                    _costText[0].color = Color.white;
                else
                    _costText[0].color = Color.red;
                
                TextManager.I.SetText(_costText[0], price.ToString());
                _costText[0].transform.localPosition = new Vector3(-15f, -10f, -1f);
                _buttonText[0].color = Color.white;

                _moneyObj[0].SetActive(true);
            }
            // Places the icon right of the cost text in both branches, measured from its centered
            // width.
            _moneyObj[0].transform.localPosition = new Vector3(_costText[0].preferredWidth / 2f + 10f, -10.5f, -1f);

            // Same ruby refund formula as RefundPopup and WarehouseScene.OnRefund, raised to 1
            // when it comes out 0.
            price = info.order.Get() * GameInfo.I._baseValueInfo.refundOrderPrice.Get() +
                info.level.Get() * GameInfo.I._baseValueInfo.refundLevelPrice.Get();
            price = price == 0 ? 1 : price;
            if (UserInfo.I.CheckMoney(price, MONEY_TYPE.RUBY))
                _costText[1].color = Color.white;
            else
                _costText[1].color = Color.red;
            
            TextManager.I.SetText(_costText[1], price.ToString());
            _moneyObj[1].transform.localPosition = new Vector3(_costText[1].preferredWidth /2f + 5f, -10.5f, -1f);
        }
    }

}
