/*
 * Fills a hero detail popup for one hero index, using the player's HeroInfo or game defaults when
 * UserInfo returns null because the hero is not owned. SetInfo stores the index, sets the title
 * and story text, then calls Refresh. Refresh redraws the rostrum, skill panel, medal gauge,
 * ability boxes and buttons in that order, and it can be called again to redraw everything. Costs
 * come from the GameInfo price tables, adjusted by weapon ability percentages. SetButton writes
 * the label, price, colors, message and sprite onto the _buttons slot picked by BUTTON_TYPE.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroInfoPopup : BasePopup
{
    /// <summary>
    /// The enum values are used as indexes into _buttons, so the inspector order must be LEVEL_UP,
    /// SKILL_UP, EQUIP.
    /// </summary>
    private enum BUTTON_TYPE
    {
        LEVEL_UP,
        SKILL_UP,
        EQUIP
    }

	public Text _titleText;
	public TextMesh _storyText;
	public HeroRostrum _heroRostrum;

	public Text _skillLevelText;
	public Text _skillNameText;
	public Text _skillExplainText;
    public Text _mpText;

	public tk2dSprite _medalSprite;
	public TextMesh _medalNameText;
    public Text _medalNumText;
    public tk2dClippedSprite _medalgageSprite;

	/// <summary>
	/// SetButton expects each entry to have a ButtonText child, a BoxCollider and a
	/// tk2dSlicedSprite. The level and skill entries also need MoneySprite and PriceText children.
	/// </summary>
	public tk2dButton[] _buttons;

	public TextMesh _locationText;
	public Text _stageText;

	/// <summary>
	/// Entry i is treated as ABILITY_TYPE i. Each entry needs AbilityText, ValueText and
	/// UpValueText children.
	/// </summary>
	public GameObject[] _ability;

	/// <summary>
	/// Only SetInfo assigns this, and Refresh reads it, so SetInfo must run before Refresh.
	/// </summary>
	private int _heroIndex;

	public void SetInfo(int heroIndex, DelegateHandler OnPopupClose)
	{
		// Passes the close handler to the base-class SetInfo before any hero data is shown.
		SetInfo(OnPopupClose);
		_heroIndex = heroIndex;
        // Both text ids are a base id plus the hero index. For example, index 3 gives
        // HERO_NAME_1001 + 3 for the title and 1304 for the story.
        TextManager.I.SetText(_titleText, TEXT.HERO_NAME_1001 + _heroIndex);
        TextManager.I.SetText(_storyText, 1301 + _heroIndex);
		Refresh();
	}

	public void Refresh()
	{
		// A null result means the hero is not owned, and every Set call below branches on that.
		HeroInfo heroInfo = UserInfo.I.GetHeroInfo(_heroIndex);
		_heroRostrum.SetInfo(_heroIndex);
		SetSkill(heroInfo, _heroIndex);
		SetMedal(heroInfo, _heroIndex);
		SetAbility(heroInfo, _heroIndex);
		SetButton(heroInfo, _heroIndex);
	}

	private void SetSkill(HeroInfo info, int heroIndex)
	{
        TextManager.I.SetText(_skillNameText, TextInfo.I.GetText(TEXT.SKILL_NAME_1101 + heroIndex));
		// The mana cost is shown whether or not the hero is owned.
		TextManager.I.SetText(_mpText, GameInfo.I._skillInfo[_heroIndex].needMana.Get().ToString());

		if(info == null)
		{
			// An unowned hero shows level 1 and the explanation for level 0.
			TextManager.I.SetText(_skillLevelText, TextInfo.I.GetText(TEXT.LEVEL) + ".1 ");
			TextManager.I.SetText(_skillExplainText, GameInfo.I.GetSkillExplain(_heroIndex, 0));
		}
		else
		{
			// skillLevel is zero-based, so a stored 2 displays as ".3" while the explanation
			// lookup uses the stored 2.
			TextManager.I.SetText(_skillLevelText, TextInfo.I.GetText(TEXT.LEVEL) + "." + (info.skillLevel.Get() + 1));
			TextManager.I.SetText(_skillExplainText, GameInfo.I.GetSkillExplain(_heroIndex, info.skillLevel.Get()));
		}
	}



	private void SetMedal(HeroInfo info, int heroIndex)
	{
		_medalSprite.SetSprite("icon_medal_" + heroIndex);
		TextManager.I.SetText(_medalNameText, string.Format(TextInfo.I.GetText(TEXT.NEED_HERO_MEDAL), TextInfo.I.GetText(TEXT.HERO_NAME_1001 + heroIndex)));

		int medal;
		int needMedal;
		float clip;

		// An unowned hero gets an empty gauge measured against the medal count of the first skill
		// price entry.
		if(info == null)
		{
			medal = 0;
			clip = 0;
			needMedal = GameInfo.I._skillPriceInfo[0].needMedal.Get();
			TextManager.I.SetText(_medalNumText, medal + "/" + needMedal);
		}
		else
		{
			medal = info.medalNum.Get();
			// A skillLevel at or past the end of _skillPriceInfo has no next price, so the gauge
			// is full and text 116 replaces the target number.
			if(info.skillLevel.Get() >= GameInfo.I._skillPriceInfo.Count)
			{
				clip = 1f;
				TextManager.I.SetText(_medalNumText, medal + "/" + TextInfo.I.GetText(116));
			}
			else
			{
				needMedal = GameInfo.I._skillPriceInfo[info.skillLevel.Get()].needMedal.Get();
				TextManager.I.SetText(_medalNumText, medal + "/" + needMedal);
				// This is the ratio of held to needed medals. For example, 15 of 10 gives 1.5,
				// which is clamped to 1 below.
				clip = (float)medal / needMedal;
			}
		}

        clip = (clip > 1f ? 1f : clip);

        // The ClipRect width is the fill fraction, so 0.5 shows half the gauge.
        this._medalgageSprite.ClipRect = new Rect(0f, 0f, clip, 1f);

        Animation medalAni = _medalSprite.GetComponent<Animation>();

        // Only a full gauge switches to the up sprite and loops the medal animation. Max level
        // counts as full. The isPlaying checks stop repeated Refresh calls from restarting or
        // re-stopping the animation.
        if (clip == 1f) {
            this._medalgageSprite.SetSprite("gage_skillmedal_up");

            if(!medalAni.isPlaying) {
                medalAni.Play();
            }
        }
        else {
            this._medalgageSprite.SetSprite("gage_skillmedal");

            if(medalAni.isPlaying) {
                medalAni.Stop();
            }
        }
	}

	private void SetAbility(HeroInfo info, int heroIndex)
	{
		for(int i = 0; i < _ability.Length; ++i)
		{
			SetAbilityBox((ABILITY_TYPE)i, info, heroIndex);
		}
	}

    private void SetAbilityBox(ABILITY_TYPE type, HeroInfo info, int heroIndex) {
        TextMesh abilityText = _ability[(int)type].transform.FindChild("AbilityText").GetComponent<TextMesh>();
        // The label id is 121 plus the ability type.
        TextManager.I.SetText(abilityText, 121 + (int)type);

        Text valueText = _ability[(int)type].transform.FindChild("ValueText").GetComponent<Text>();

        float baseValue;

        if (info == null) {
            // An unowned hero uses level 0 stats keyed by heroIndex. An owned hero uses its stored
            // index and level.
            baseValue = GameInfo.I.GetBaseAbility(OBJECT_TYPE.HERO, heroIndex, 0, type);
        }
        else {
            baseValue = GameInfo.I.GetBaseAbility(OBJECT_TYPE.HERO, info.index.Get(), info.level.Get(), type);
        }

        float buffPercent = GameInfo.I.GetAddAbility(OBJECT_TYPE.HERO, heroIndex, type);
        // The buff is a percentage added to the base. For example, base 200 with a buff of 15
        // gives 230.
        float currentAbility = baseValue + (baseValue * buffPercent / 100f);

        if (type == ABILITY_TYPE.DANAGE_RANGE) {
            // A range-type ability shows text 113 when its base is zero and text 114 otherwise,
            // never a number.
            TextManager.I.SetText(valueText, 113 + (baseValue == 0 ? 0 : 1));
        }
        else {
            if(info == null) {
                // Move speed, attack speed and attack range keep one decimal through N1. Other
                // stats are truncated, so 230.9 shows as 230.
                if (type == ABILITY_TYPE.MOVE_SPEED || type == ABILITY_TYPE.ATTACK_SPEED || type == ABILITY_TYPE.ATTACK_RANGE) {
                    TextManager.I.SetText(valueText, currentAbility.ToString("N1"));
                }
                else {
                    TextManager.I.SetText(valueText, ((int)currentAbility).ToString());
                }
            }
            else {
                if(type == ABILITY_TYPE.MOVE_SPEED || type == ABILITY_TYPE.ATTACK_SPEED || type == ABILITY_TYPE.ATTACK_RANGE) {
                    TextManager.I.SetText(valueText, currentAbility.ToString("N1"));
                }
                else {
                    TextManager.I.SetText(valueText, ((int)currentAbility).ToString());
                }
            }

            Text upValueText = _ability[(int)type].transform.FindChild("UpValueText").GetComponent<Text>();
            // The gain label starts hidden. It is shown only when the hero has enough cards for
            // the next level and the stat would change.
            upValueText.gameObject.SetActive(false);

            if (info != null)
            {
                if (info.level.Get() < GameInfo.I._cardPriceInfo.Count)
                {
                    CardPriceInfo cardPrice = GameInfo.I._cardPriceInfo[info.level.Get()];
                    // The card cost is the table value adjusted by the HERO_LEVEL_UP_CARD_COST
                    // percentage, then truncated. For example, 20 cards with -10 gives 18.
                    int cardLevelPrice = (int)(cardPrice.needCard.Get() + (cardPrice.needCard.Get() * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_LEVEL_UP_CARD_COST)) / 100f);

                    if (info.level.Get() < GameInfo.I._cardPriceInfo.Count && info.cardNum.Get() >= cardLevelPrice)
                    {

                        float addBaseValue = GameInfo.I.GetBaseAbility(OBJECT_TYPE.HERO, info.index.Get(), info.level.Get() + 1, type);
                        float addNextValue = addBaseValue + (addBaseValue * buffPercent / 100f);

                        // The next-level value gets the same buff percentage, so the shown gain
                        // includes the buff.
                        float increaseValue = addNextValue - currentAbility;

                        if (increaseValue != 0)
                        {
                            upValueText.gameObject.SetActive(true);
                            if (type == ABILITY_TYPE.MOVE_SPEED || type == ABILITY_TYPE.ATTACK_SPEED)
                            {
                                // Speeds are fractional, so the gain shows one decimal as the value does.
                                TextManager.I.SetText(upValueText, "+" + increaseValue.ToString("N1"));
                            }
                            else
                            {
                                // Stats other than the two speeds show their gain truncated to a
                                // whole number.
                                TextManager.I.SetText(upValueText, "+" + ((int)increaseValue).ToString());
                            }
                        }
                    }
                }
            }
        }
    }

    private void SetButton(HeroInfo info, int heroIndex)
	{
		if(info == null)
		{
			// For an unowned hero, all buttons are hidden. The location text shows the city from
			// GetHeroCity (text 601 plus the city type) and its one-based stage number.
			_locationText.gameObject.SetActive(true);
			for(int i = 0; i < _buttons.Length; ++i)
			{
				_buttons[i].gameObject.SetActive(false);
			}
			CityInfo cityInfo = GameInfo.I.GetHeroCity(heroIndex);
            TextManager.I.SetText(_locationText, string.Format(TextInfo.I.GetText(119), TextInfo.I.GetText(601 + (int)cityInfo.cityType)));
			TextManager.I.SetText(_stageText, string.Format(TextInfo.I.GetText(120), cityInfo.index + 1));
			return;
		}

		for(int i = 0; i < _buttons.Length; ++i)
		{
			// Each button carries the hero index along with its message.
			_buttons[i].messageIndex = heroIndex;
			_buttons[i].gameObject.SetActive(true);
		}
		_locationText.gameObject.SetActive(false);
		SetLevelUpButton(info);
		SetSkillUpButton(info);
		SetEquipButton(info);
		
	}

	private void SetLevelUpButton(HeroInfo info)
	{
		// At max level the off sprite is used with price 0, which SetButton renders as the
		// no-price text.
		if(info.level.Get() >= GameInfo.I._cardPriceInfo.Count)
		{
			SetButton(BUTTON_TYPE.LEVEL_UP, TextInfo.I.GetText(117), "OnLevelUp", "btn_2_off", Color.white, 0);
			return;
		}

		CardPriceInfo cardPriceInfo = GameInfo.I._cardPriceInfo[info.level.Get()];

        // Gold and card costs each get their own weapon percentage, using the same formula as
        // SetAbilityBox.
        int needMoney = (int)(cardPriceInfo.needMoney.Get() + (cardPriceInfo.needMoney.Get() * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_LEVEL_UP_GOLD_COST)) / 100f);
        int cardLevelPrice = (int)(cardPriceInfo.needCard.Get() + (cardPriceInfo.needCard.Get() * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_LEVEL_UP_CARD_COST)) / 100f);

        // Affordability only sets the price color to white or red. The green or gray sprite
        // depends only on whether enough cards are held, and the message is OnLevelUp in every
        // case.
        if (UserInfo.I.CheckMoney(needMoney, cardPriceInfo.moneyType))
		{
			SetButton(BUTTON_TYPE.LEVEL_UP, TextInfo.I.GetText(117), "OnLevelUp", info.cardNum.Get() >= cardLevelPrice ? "btn_2_green" : "btn_2_gray", Color.white, needMoney);
		}
		else
		{
			SetButton(BUTTON_TYPE.LEVEL_UP, TextInfo.I.GetText(117), "OnLevelUp", info.cardNum.Get() >= cardLevelPrice ? "btn_2_green" : "btn_2_gray", Color.red, needMoney);
		}
	}

	private void SetSkillUpButton(HeroInfo info)
	{
		if(info.skillLevel.Get() >= GameInfo.I._skillPriceInfo.Count)
		{
			SetButton(BUTTON_TYPE.SKILL_UP, TextInfo.I.GetText(149), "OnSkillUpgradePopup", "btn_2_off", Color.white, 0);
			return;
		}

		SkillPriceInfo skillPriceInfo = GameInfo.I._skillPriceInfo[info.skillLevel.Get()];
        int needMoney = (int)(skillPriceInfo.needMoney.Get() + (skillPriceInfo.needMoney.Get() * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_SKILL_UP_GOLD_COST)) / 100f);
        // The medal cost is taken as-is, with no weapon adjustment, unlike the gold cost.
        int needMedal = skillPriceInfo.needMedal.Get();
        if (UserInfo.I.CheckMoney(needMoney, skillPriceInfo.moneyType))
		{
			SetButton(BUTTON_TYPE.SKILL_UP, TextInfo.I.GetText(149), "OnSkillUpgradePopup", info.medalNum.Get() >= needMedal ? "btn_2_green" : "btn_2_gray", Color.white, needMoney);
		}
		else
		{
            SetButton(BUTTON_TYPE.SKILL_UP, TextInfo.I.GetText(149), "OnSkillUpgradePopup", info.medalNum.Get() >= needMedal ? "btn_2_green" : "btn_2_gray", Color.red, needMoney);
        }
	}

	private void SetEquipButton(HeroInfo info)
	{
		// The checks run in order: patrol, then injury, then equipped. A patrolling hero gets the
		// off sprite even if it is also injured or equipped.
		if(info.patrolCity != CITY_TYPE.NONE)
		{
			SetButton(BUTTON_TYPE.EQUIP, TextInfo.I.GetText(109), "OnEquip", "btn_2_off", Color.white);
			return;
		}

		// A non-empty injuryTime sends the button to OnRecoveryPopup instead of OnEquip.
		if(string.IsNullOrEmpty(info.injuryTime)==false)
		{
			SetButton(BUTTON_TYPE.EQUIP, TextInfo.I.GetText(110), "OnRecoveryPopup", "btn_2_yellow", Color.white);
			return;
		}

		// An equipped hero gets text 111 and any other hero gets text 109. Both call OnEquip with
		// the blue sprite.
		if(UserInfo.I.CheckEquip(info.index.Get()))
		{
			SetButton(BUTTON_TYPE.EQUIP, TextInfo.I.GetText(111), "OnEquip", "btn_2_blue", Color.white);
			return;
		}

		SetButton(BUTTON_TYPE.EQUIP, TextInfo.I.GetText(109), "OnEquip", "btn_2_blue", Color.white);
	}


	private void SetButton(BUTTON_TYPE type, string text, string messageName, string spriteName, Color priceColor, int price = 0)
	{
        Text textF = _buttons[(int)type].transform.FindChild("ButtonText").GetComponent<Text>();
		TextManager.I.SetText(textF, text);

		// The equip slot has no price children, so only LEVEL_UP and SKILL_UP touch MoneySprite
		// and PriceText.
		if(type != BUTTON_TYPE.EQUIP){
            GameObject moneySprite = _buttons[(int)type].transform.FindChild("MoneySprite").gameObject;
            Text priceText = _buttons[(int)type].transform.FindChild("PriceText").GetComponent<Text>();

			// A price of 0 centers the price text, grays it along with the label, and hides the
			// money sprite.
			if(price == 0)
			{
				priceText.transform.localPosition = new Vector3(0f, -10.5f, -2f);
				priceText.color = textF.color = new Color(0.847f, 0.847f, 0.847f, 1f);
				TextManager.I.SetText(priceText, 116);
				moneySprite.SetActive(false);
			}
			else
			{
                textF.color = Color.white;

				priceText.transform.localPosition = new Vector3(-15f, -10.5f, -2f);
				moneySprite.SetActive(true);
				TextManager.I.SetText(priceText, price.ToString());
				priceText.color = priceColor;

                // The money sprite is placed just right of the price text, at half the text's
                // preferred width plus 10.
                moneySprite.transform.localPosition = new Vector3(priceText.preferredWidth / 2f + 10f, -11.5f, -1f);
            }
		}
		else
		{
			// The equip label is grayed only when the sprite name is the off sprite.
			if(spriteName == "btn_2_off")
			{
               textF.color = new Color(0.847f, 0.847f, 0.847f, 1f);
            }
			else
			{
                textF.color = Color.white;
			}

		}

		_buttons[(int)type].messageName = messageName;
		// An empty message name turns the collider off, so the button cannot be clicked.
		if(messageName == string.Empty)
		{
			_buttons[(int)type].GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			_buttons[(int)type].GetComponent<BoxCollider>().enabled = true;
		}
		_buttons[(int)type].GetComponent<tk2dSlicedSprite>().SetSprite(spriteName);
	}
}
