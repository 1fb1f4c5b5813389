/*
 * Shows the skill-upgrade offer for one hero. It lists the current and next skill texts, medals
 * held against medals needed, and the gold price coloured by affordability. It changes no data.
 * The button carries the hero index.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillUpgradePopup : BasePopup
{
	public Text						_titleText;

	public Text						_nameText;
	public Text[]					_levelText;
	public TextMesh[]				_abilityText;

	public tk2dSprite				_medalSprite;
	public TextMesh					_medalNameText;
	public Text						_medalNumText;
	public Animation				_medalAnimation;

	public Text						_priceText;
	public GameObject				_goldObj;
	public Text[]					_buttonText;
	public tk2dButton				_button;

	int								_heroIndex;

	public void SetInfo(int heroIndex)
	{
		SetInfo(null);

		_heroIndex = heroIndex;
		_button.messageIndex = heroIndex;
		_medalAnimation.Play();

		HeroInfo heroInfo = UserInfo.I.GetHeroInfo(_heroIndex);

		TextManager.I.SetText(_titleText, TEXT.HERO_SKILL_UP);
		TextManager.I.SetText(_nameText, TEXT.SKILL_NAME_1101 + heroInfo.index.Get());

		// Entry i shows display level skillLevel + 1 + i with the explanation for stored level
		// skillLevel + i. _abilityText needs at least as many entries as _levelText.
		for (int i = 0; i < _levelText.Length; i++)
		{
			TextManager.I.SetText(_levelText[i], string.Format(TextInfo.I.GetText(TEXT.LEVEL_RANK), heroInfo.skillLevel.Get() + 1 + i));
			TextManager.I.SetText(_abilityText[i], GameInfo.I.GetSkillExplain(heroInfo.index.Get(), heroInfo.skillLevel.Get() + i));
		}

		SkillPriceInfo skillInfo = GameInfo.I._skillPriceInfo[heroInfo.skillLevel.Get()];
		_medalSprite.SetSprite("icon_medal_" + _heroIndex);
		TextManager.I.SetText(_medalNameText, string.Format(TextInfo.I.GetText(TEXT.NEED_HERO_MEDAL), TextInfo.I.GetText(TEXT.HERO_NAME_1001 + _heroIndex)));
		TextManager.I.SetText(_medalNumText, heroInfo.medalNum.Get() + "/" + skillInfo.needMedal.Get());

		// Uses the same weapon-ability-scaled formula that SkillUpPopup charges, so the shown
		// price matches the deduction.
		int needMoney = (int)(skillInfo.needMoney.Get() + skillInfo.needMoney.Get() * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_SKILL_UP_GOLD_COST) / 100f);
		TextManager.I.SetText(_priceText, needMoney.ToString());

		if (UserInfo.I.CheckMoney(needMoney, skillInfo.moneyType))
			_priceText.color = Color.white;
		else
			_priceText.color = Color.red;

		TextManager.I.SetText(_buttonText[0], TEXT.POPUP_CHARGE_CONFIRM);
		TextManager.I.SetText(_buttonText[1], 149);

		// The gold icon sits to the right of the price text, offset by half the text's preferred
		// width.
		_goldObj.transform.localPosition = new Vector3(10f + _priceText.preferredWidth / 2f, -10.5f, -1f);
	}

	protected override void OnClose()
	{
		base.OnClose();
	}
}
