/*
 * Shows the landmark upgrade choices for the current stage's city: a health row at index 0 and a
 * damage row at index 1. SetInfo fills the fixed labels and then calls Refresh. Refresh is public
 * and redraws each row's level, gain, price and button from UserInfo and GameInfo, so it can be
 * called again after a level changes. A row switches to a max-level layout once its level reaches
 * the entry count of the landmark price table, which is indexed by level.
 */
using UnityEngine;

/// <summary>
/// @project Android : ///myPizza
/// @date 제작 날짜 : 2015-06-04
/// @brief 랜드마크 업그레이드 팝업
/// </summary>
public class LandMarkUpgradePopup : BasePopup
{
    public UnityEngine.UI.Text _titleText;
    public tk2dSprite _landMarkSprite;
    public UnityEngine.UI.Text _cityText;
    /// <summary>
    /// 레벨 - 체력, 데미지 순
    /// </summary>
    public TextMesh[] _levelText;
    /// <summary>
    /// 현재 수치 - 체력, 데미지 순
    /// </summary>
    public UnityEngine.UI.Text[] _valueText;
    /// <summary>
    /// 업그레이드될 수치 - 체력, 데미지 순
    /// </summary>
    public UnityEngine.UI.Text[] _upValueText;
    public UnityEngine.UI.Text[] _buttonText;
    public UnityEngine.UI.Text[] _priceText;
    public GameObject[] _goldObj;
    public TextMesh _msgText;
    public tk2dSlicedSprite[] _buttonSprite;

    /// <summary>
    /// 정보 셋팅
    /// </summary>
    public override void SetInfo(DelegateHandler OnPopupClose = null)
    {
        base.SetInfo(OnPopupClose);

        TextManager.I.SetText(_titleText, 214);

        CityInfo cityInfo = GameInfo.I._cityInfo[UserInfo.I._stage.Get()];
        // City names are consecutive text ids starting at 601, indexed by city type.
        TextManager.I.SetText(_cityText, 601 + (int)cityInfo.cityType);
        _landMarkSprite.SetSprite(cityInfo.cityType.ToString().ToLower() + "_landmark");

        TextManager.I.SetText(_msgText, 216);
        TextManager.I.SetText(_buttonText[0], 215);
        TextManager.I.SetText(_buttonText[1], 215);
        TextManager.I.SetText(_buttonText[2], TEXT.CANCEL);

        Refresh();
    }



    public void Refresh()
    {
        //체력 강화
        if(UserInfo.I._landMarkHpLevel.Get() >= GameInfo.I._landMarkPriceInfo.Count)
        {
            //최대 레벨
            TextManager.I.SetText(_levelText[0], string.Format(TextInfo.I.GetText(TEXT.LEVEL_RANK), TextInfo.I.GetText(116) + " " + TextInfo.I.GetText(121)));
            // Health counts as maxed when its level is at or past the price table's count. The
            // gain text is hidden, and the price slot shows a fixed text in grey at a larger size,
            // placed higher. The button sprite is set to its off state, and the label and gold
            // icon are hidden.
            _upValueText[0].gameObject.SetActive(false);
            TextManager.I.SetText(_priceText[0], 116);
            _priceText[0].transform.localPosition = new Vector3(0, 4.5f, -1f);
            _priceText[0].fontSize = 30;
            _priceText[0].color = new Color(216f / 255f, 216f / 255f, 216f / 255f, 1f);
            _buttonSprite[0].SetSprite("btn_2_off");
            _buttonText[0].gameObject.SetActive(false);
            _goldObj[0].SetActive(false);
        }
        else
        {
            // Resets the size, colour and label that the max-level branch changes, since Refresh
            // can run again on the same popup.
            _priceText[0].fontSize = 26;
            _priceText[0].color = Color.white;
            _buttonText[0].gameObject.SetActive(true);
            TextManager.I.SetText(_levelText[0], string.Format(TextInfo.I.GetText(TEXT.LEVEL_RANK), (UserInfo.I._landMarkHpLevel.Get() + 1) + " " + TextInfo.I.GetText(121)));
            _upValueText[0].gameObject.SetActive(true);
            // The gain shown is the next level's total minus the current total, bonus included,
            // truncated; e.g. totals 120 and 181.5 give "+61".
            float baseAbility = GameInfo.I.GetBaseAbility(OBJECT_TYPE.LANDMARK, -1, UserInfo.I._landMarkHpLevel.Get(), ABILITY_TYPE.HEALTH);
            float bonus = GameInfo.I.GetAddAbility(OBJECT_TYPE.LANDMARK, -1, ABILITY_TYPE.HEALTH);

            float value = baseAbility + (baseAbility * (bonus / 100));

            baseAbility = GameInfo.I.GetBaseAbility(OBJECT_TYPE.LANDMARK, -1, UserInfo.I._landMarkHpLevel.Get() + 1, ABILITY_TYPE.HEALTH);
            float upValue = baseAbility + (baseAbility * (bonus / 100));

            int tempValue = (int)(upValue - value);
            TextManager.I.SetText(_upValueText[0], "+" + tempValue.ToString());
            _priceText[0].transform.localPosition = new Vector3(-19f, -12f, -1f);
            // The price for going up from level L is table entry L, which exists only because this
            // branch runs below the table's count.
            PriceInfo tempPriceInfo = GameInfo.I._landMarkPriceInfo[UserInfo.I._landMarkHpLevel.Get()];
            TextManager.I.SetText(_priceText[0], tempPriceInfo.needMoney.Get().ToString());
            _goldObj[0].SetActive(true);

            // The gold icon sits 5 units right of half the price text's width, e.g. x 35 for a
            // price 60 wide.
            _goldObj[0].transform.localPosition = new Vector3(5f + (_priceText[0].preferredWidth / 2f), -10.5f, -1f);

            // White when CheckMoney accepts the price in its money type, red otherwise.
            if(UserInfo.I.CheckMoney(tempPriceInfo.needMoney.Get(), tempPriceInfo.moneyType))
            {
                _priceText[0].color = Color.white;
            }
            else
            {
                _priceText[0].color = Color.red;
            }
        }

        //데미지 강화
        if(GameInfo.I._landMarkPriceInfo.Count == UserInfo.I._landMarkDmgLevel.Get())
        {
            //최대 레벨
            TextManager.I.SetText(_levelText[1], string.Format(TextInfo.I.GetText(TEXT.LEVEL_RANK), TextInfo.I.GetText(116) + " " + TextInfo.I.GetText(123)));
            // Damage takes the max-level layout only when its level equals the price table's
            // count, with the same changes as the health row.
            _upValueText[1].gameObject.SetActive(false);
            TextManager.I.SetText(_priceText[1], 116);
            _priceText[1].transform.localPosition = new Vector3(0, 4.5f, -1f);
            _priceText[1].fontSize = 30;
            _priceText[1].color = new Color(216f / 255f, 216f / 255f, 216f / 255f, 1f);
            _buttonSprite[1].SetSprite("btn_2_off");
            _buttonText[1].gameObject.SetActive(false);
            _goldObj[1].SetActive(false);
        }
        else
        {
            // Same steps as the health row, using index 1 and the damage level.
            _priceText[1].fontSize = 26;
            _priceText[1].color = Color.white;
            _buttonText[1].gameObject.SetActive(true);
            TextManager.I.SetText(_levelText[1], string.Format(TextInfo.I.GetText(TEXT.LEVEL_RANK), (UserInfo.I._landMarkDmgLevel.Get() + 1) + " " + TextInfo.I.GetText(123)));
            _upValueText[1].gameObject.SetActive(true);
            float baseAbility = GameInfo.I.GetBaseAbility(OBJECT_TYPE.LANDMARK, -1, UserInfo.I._landMarkDmgLevel.Get(), ABILITY_TYPE.DAMAGE);
            float bonus = GameInfo.I.GetAddAbility(OBJECT_TYPE.LANDMARK, -1, ABILITY_TYPE.DAMAGE);

            float value = baseAbility + (baseAbility * (bonus / 100));

            baseAbility = GameInfo.I.GetBaseAbility(OBJECT_TYPE.LANDMARK, -1, UserInfo.I._landMarkDmgLevel.Get() + 1, ABILITY_TYPE.DAMAGE);
            float upValue = baseAbility + (baseAbility * (bonus / 100));

            int tempValue = (int)(upValue - value);
            TextManager.I.SetText(_upValueText[1], "+" + tempValue.ToString());
            _priceText[1].transform.localPosition = new Vector3(-19f, -12f, -1f);
            // As for health, the price entry is indexed by the current damage level.
            PriceInfo tempPriceInfo = GameInfo.I._landMarkPriceInfo[UserInfo.I._landMarkDmgLevel.Get()];
            TextManager.I.SetText(_priceText[1], tempPriceInfo.needMoney.Get().ToString());
            _goldObj[1].SetActive(true);

            _goldObj[1].transform.localPosition = new Vector3(5f + (_priceText[1].preferredWidth / 2f), -10.5f, -1f);

            if(UserInfo.I.CheckMoney(tempPriceInfo.needMoney.Get(), tempPriceInfo.moneyType))
            {
                _priceText[1].color = Color.white;
            }
            else
            {
                _priceText[1].color = Color.red;
            }
        }

        //랜드마크 능력치
        //체력
        float ability = GameInfo.I.GetBaseAbility(OBJECT_TYPE.LANDMARK, -1, UserInfo.I._landMarkHpLevel.Get(), ABILITY_TYPE.HEALTH);
        // The current totals under each row use the same base-plus-percent formula at the stored
        // level, truncated to whole numbers. They are drawn for both maxed and normal rows.
        float tempBonus = GameInfo.I.GetAddAbility(OBJECT_TYPE.LANDMARK, -1, ABILITY_TYPE.HEALTH);
        float tempAbility = ability + (ability * (tempBonus / 100));
        TextManager.I.SetText(_valueText[0], ((int)tempAbility).ToString());

        //데미지
        ability = GameInfo.I.GetBaseAbility(OBJECT_TYPE.LANDMARK, -1, UserInfo.I._landMarkDmgLevel.Get(), ABILITY_TYPE.DAMAGE);
        tempBonus = GameInfo.I.GetAddAbility(OBJECT_TYPE.LANDMARK, -1, ABILITY_TYPE.DAMAGE);
        tempAbility = ability + (ability * (tempBonus / 100));
        TextManager.I.SetText(_valueText[1], ((int)tempAbility).ToString());
    }
}
