/*
 * Displays one hero card with up to two buttons, info and equip, stacked below it. Taps are routed
 * through tk2dButton message names that carry the card's index. SetInfo resets the card, then
 * either sets it up for a hero with no info, with taps going to OnInfo, or fills in the name and
 * builds buttons whose text, sprite and handler depend on level, cost, injury, patrol and equip
 * state. SetSelect and SetCancel toggle the highlight, and SetScared and StopScared swap the tap
 * target; the owning list drives both.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroBox : MonoBehaviour {

    /// <summary>
    /// The values index _buttons, so the array must hold the equip button first and the info button
    /// second.
    /// </summary>
    enum BUTTON_TYPE
    {
        EQUIP,
        INFO
    }

    public HeroRostrum _heroRostrum;
    public tk2dSlicedSprite _selectSprite;
    public tk2dButton[] _buttons;
    public Text _nameText;
    public GameObject _recoveryEffect;

    int _heroIndex;
    /// <summary>
    /// Counts the buttons placed since the last SetInfo; it sets each new button's vertical offset
    /// and the highlight height.
    /// </summary>
    int _buttonCount;

    public void SetInfo(int index,int heroIndex)
    {
        _selectSprite.gameObject.SetActive(false);
        _buttonCount = 0;
        _heroIndex = heroIndex;
        // The same index goes on the card and on its buttons, so every handler learns which slot
        // was tapped.
        GetComponent<tk2dButton>().messageIndex = index;
        for (int i = 0; i < _buttons.Length; i++)
        {
            _buttons[i].messageIndex = index;
        }
        HeroInfo info = UserInfo.I.GetHeroInfo(_heroIndex);
        _heroRostrum.SetInfo(_heroIndex);
        // When UserInfo has no info for this hero index, the card opens info on tap and shows no
        // buttons.
        if (info == null)
        {
            GetComponent<tk2dButton>().messageName = "OnInfo";
            for (int i = 0; i < _buttons.Length; i++)
                _buttons[i].gameObject.SetActive(false);
        }
        else
        {
            GetComponent<tk2dButton>().messageName = "OnSelect";
            TextManager.I.SetText(_nameText, TEXT.HERO_NAME_1001 + info.index.Get());
            SetInfoButton(info);
            SetEquipButton(info);
            // One button needs a highlight 367 high and two need 457. The info button is placed in
            // every branch, so the height depends only on whether the equip button was shown.
            _selectSprite.dimensions = new Vector2(210, _buttonCount == 1 ? 367 : 457);
        }
    }

    void SetButton(BUTTON_TYPE type,string text,string messageName,string spriteName,Color color)
    {
        _buttons[(int)type].gameObject.SetActive(true);
        // Buttons stack downward 90 units apart in call order: the info button lands at -309.5 and
        // the equip button, if shown, at -399.5.
        _buttons[(int)type].transform.localPosition = new Vector3(0, -309.5f - 90 * _buttonCount, -1);
        Text button_text = _buttons[(int)type].transform.FindChild("ButtonText").GetComponent<Text>();
        TextManager.I.SetText(button_text, text);
        button_text.color = color;
        _buttons[(int)type].messageName = messageName;
        _buttons[(int)type].GetComponent<tk2dSlicedSprite>().SetSprite(spriteName);
        _buttonCount++;
    }

    void SetEquipButton(HeroInfo info)
    {
        // Checks run in priority order. A hero on patrol gets no equip button and an injured one
        // gets a recovery button. Equipped and unequipped heroes get different labels but the same
        // OnEquip handler.
        if (info.patrolCity != CITY_TYPE.NONE)
        {
            _buttons[(int)BUTTON_TYPE.EQUIP].gameObject.SetActive(false);
        }
        else if (!string.IsNullOrEmpty(info.injuryTime))
        {
            SetButton(BUTTON_TYPE.EQUIP, TextInfo.I.GetText(110), "OnRecovery", "btn_2_yellow", Color.white);
        }
        else if (UserInfo.I.CheckEquip(info.index.Get()))
        {
            SetButton(BUTTON_TYPE.EQUIP, TextInfo.I.GetText(111), "OnEquip", "btn_2_blue", Color.white);
        }
        else
        {
            SetButton(BUTTON_TYPE.EQUIP, TextInfo.I.GetText(109), "OnEquip", "btn_2_blue", Color.white);
        }
    }

    void SetInfoButton(HeroInfo info)
    {
        //최고 레벨일 때
        if (info.level.Get() >= GameInfo.I._cardPriceInfo.Count && info.skillLevel.Get() >= GameInfo.I._skillPriceInfo.Count)
        {
            SetButton(BUTTON_TYPE.INFO, TextInfo.I.GetText(107), "OnInfo", "btn_2_yellow", Color.white);
        }
        else
        {
            CardPriceInfo cPrice = null;
            SkillPriceInfo sPrice = null;
            int needCard = 0;
            int needMedal = 0;
            if (info.level.Get() < GameInfo.I._cardPriceInfo.Count)
            {
                cPrice = GameInfo.I._cardPriceInfo[info.level.Get()];
                // The base cost is raised by a percent from weapon abilities; for example, 10
                // cards with a 20 percent ability need 12.
                needCard = (int)(cPrice.needCard.Get() + cPrice.needCard.Get() * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_LEVEL_UP_CARD_COST) / 100);
            }
            if (info.skillLevel.Get() < GameInfo.I._skillPriceInfo.Count)
            {
                sPrice = GameInfo.I._skillPriceInfo[info.skillLevel.Get()];
                needMedal = sPrice.needMedal.Get();
            }

            // Level-up is offered before skill-up. The green upgrade button gets red text when the
            // gold cost can't be paid. Yellow text 107 is shown when neither upgrade has enough
            // cards or medals.
            if (info.level.Get() < GameInfo.I._cardPriceInfo.Count && info.cardNum.Get() >= needCard)
            {
                int money = cPrice.needMoney.Get();
                int shear_money = (int)(money + money * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_LEVEL_UP_GOLD_COST) / 100);
                if (UserInfo.I.CheckMoney(shear_money, cPrice.moneyType))
                {
                    SetButton(BUTTON_TYPE.INFO, TextInfo.I.GetText(108), "OnInfo", "btn_2_green", Color.white);
                }
                else
                {
                    SetButton(BUTTON_TYPE.INFO, TextInfo.I.GetText(108), "OnInfo", "btn_2_green", Color.red);
                }
                
            }
            else if (info.skillLevel.Get() < GameInfo.I._skillPriceInfo.Count && info.medalNum.Get() >= needMedal)
            {
                int money = sPrice.needMoney.Get();
                int shear_money = (int)(money + money * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_SKILL_UP_GOLD_COST) / 100);
                if (UserInfo.I.CheckMoney(shear_money, sPrice.moneyType))
                {
                    SetButton(BUTTON_TYPE.INFO, TextInfo.I.GetText(108), "OnInfo", "btn_2_green", Color.white);
                }
                else
                {
                    SetButton(BUTTON_TYPE.INFO, TextInfo.I.GetText(108), "OnInfo", "btn_2_green", Color.red);
                }
            }
            else
            {
                SetButton(BUTTON_TYPE.INFO, TextInfo.I.GetText(107), "OnInfo", "btn_2_yellow", Color.white);
            }
        }
    }

    /** 회복 이펙트 다시재생 함 (같은 카드를 장착할시 갱신 안됨) */
    public void ViewRecoveryEffect()
    {
        _recoveryEffect.SetActive(false);
        _recoveryEffect.SetActive(true);
    }

    public void SetSelect()
    {
        Vector3 pos = transform.localPosition;
        // The selected box moves to z -5, apart from the -1 that SetCancel restores, while the
        // gauge is hidden and the highlight is shown.
        pos.z = -5;
        transform.localPosition = pos;

        _heroRostrum.GageHide();

        _selectSprite.gameObject.SetActive(true);
    }

    public void SetCancel()
    {
        Vector3 pos = transform.localPosition;
        pos.z = -1;
        transform.localPosition = pos;

        _heroRostrum.GageView();


        _selectSprite.gameObject.SetActive(false);

    }

    public int GetHeroIndex()
    {
        return _heroIndex;
    }

    public void SetScared(string msgName)
    {
        // The given message name replaces OnSelect as the tap handler until StopScared restores
        // it.
        GetComponent<tk2dButton>().messageName = msgName;
        _heroRostrum.GetComponent<Animation>().Play();

    }

    public void StopScared()
    {
        GetComponent<tk2dButton>().messageName = "OnSelect";
        _heroRostrum.GetComponent<Animation>().Stop();
    }

    public void PlayApear()
    {
        _heroRostrum.PlayAnimation(MOTION_TYPE.APPEAR);
    }
}
