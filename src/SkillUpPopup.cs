/*
 * Plays a skill-upgrade reveal and applies the upgrade as soon as the popup opens. SetInfo fills
 * the before and after skill texts, charges gold and medals, raises the skill level and saves, all
 * before any animation. PlayAnimation then starts the gauge timer, and GageReduce drains the medal
 * gauge over one second and starts ViewAbility. ViewAbility steps through the icon, ability,
 * arrow, name and upgraded-text animations and shows the button last. Close requests are refused
 * until then.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SkillUpPopup : BasePopup
{
	public Text						_titleText;

	public Text						_skillNameText;
	public Text						_abilityText;
	public Text						_upSkillNameText;
	public Text						_upAbilityText;

	public Text						_buttonText;

	public tk2dSprite				_iconSprite;

	public HeroRostrum				_heroRostrum;
	public Animation				_rostrumAnimation;

	public Animation				_gageAnimation;
	public tk2dClippedSprite		_gageSprite;
	public tk2dSprite				_medalSprite;
	public Text						_gageText;
	public Animation				_lightAnimation;
	public Animation				_iconAnimation;
	public Animation				_abilityAnimation;
	public Animation				_titleAnimation;
	public Animation				_arrowAnimation;
	public Animation				_nameAnimation;

	public GameObject				_buttonObj;
	public GameObject				_upgradeEffect;

	/// <summary>
	/// The medal cost is cached so the gauge can count down from it.
	/// </summary>
	int								_needMedal;

	/// <summary>
	/// Zero means the gauge is not draining.
	/// </summary>
	float							_startTime;
	const float						_delayTime = 1f;

	public void SetInfo(int heroIndex, DelegateHandler OnPopupClose)
	{
		SetInfo(OnPopupClose);

		_titleAnimation.gameObject.SetActive(false);
		_gageAnimation.gameObject.SetActive(false);
		_arrowAnimation.gameObject.SetActive(false);
		_lightAnimation.gameObject.SetActive(false);
		_iconAnimation.gameObject.SetActive(false);
		// The icon and ability panels start 100 units below and above so their animations can move
		// them in.
		_iconAnimation.transform.localPosition = new Vector3(0f, -100f, 0f);
		_abilityAnimation.gameObject.SetActive(false);
		_abilityAnimation.transform.localPosition = new Vector3(0f, 100f, 0f);
		_nameAnimation.gameObject.SetActive(false);
		_upgradeEffect.SetActive(false);
		_buttonObj.SetActive(false);
		_upAbilityText.gameObject.SetActive(false);

		_heroRostrum.SetInfo(heroIndex);
		_gageSprite.SetSprite("gage_skillmedal_up");
		_gageSprite.ClipRect = new Rect(0f, 0f, 1f, 1f);

		TextManager.I.SetText(_titleText, TEXT.HERO_SKILL_UP);

		HeroInfo heroInfo = UserInfo.I.GetHeroInfo(heroIndex);
		// Skill levels display one above the stored value. The first line shows the current level
		// and the second the next one.
		TextManager.I.SetText(_skillNameText, TextInfo.I.GetText(TEXT.COMMON_LEVEL) + "." + (heroInfo.skillLevel.Get() + 1) + " " + TextInfo.I.GetText(TEXT.SKILL_NAME_1101 + heroIndex));
		TextManager.I.SetText(_upSkillNameText, TextInfo.I.GetText(TEXT.COMMON_LEVEL) + "." + (heroInfo.skillLevel.Get() + 2) + " " + TextInfo.I.GetText(TEXT.SKILL_NAME_1101 + heroIndex));
		// Explanations are looked up by the stored level before the increment below.
		TextManager.I.SetText(_abilityText, GameInfo.I.GetSkillExplain(heroIndex, heroInfo.skillLevel.Get()));
		TextManager.I.SetText(_upAbilityText, GameInfo.I.GetSkillExplain(heroIndex, heroInfo.skillLevel.Get() + 1));
		TextManager.I.SetText(_buttonText, TEXT.RESULT_OK);

		_medalSprite.SetSprite("icon_medal_" + heroIndex);
		SkillPriceInfo skillInfo = GameInfo.I._skillPriceInfo[heroInfo.skillLevel.Get()];
		// Unlike the gold cost, the medal count comes straight from the table with no weapon
		// ability scaling.
		_needMedal = skillInfo.needMedal.Get();
		TextManager.I.SetText(_gageText, _needMedal + "/" + _needMedal);

		// The gold cost adds a weapon ability percentage: a base of 100 with an ability of 10
		// gives 110.
		int needMoney = (int)(skillInfo.needMoney.Get() + skillInfo.needMoney.Get() * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_SKILL_UP_GOLD_COST) / 100f);
		UserInfo.I.SetMoney(-needMoney, skillInfo.moneyType, false);

		// The costs and the level raise are saved before any animation plays.
		heroInfo.skillLevel++;
		heroInfo.injuryTime = string.Empty;
		heroInfo.medalNum -= _needMedal;
		UserInfo.Save();

		StartCoroutine(PlayAnimation());
	}

	IEnumerator PlayAnimation()
	{
		_rostrumAnimation.Play();
		yield return new WaitForSeconds(_rostrumAnimation.clip.length * 0.8f);

		_lightAnimation.gameObject.SetActive(true);
		_lightAnimation.Play();
		SfxAudio.I.Play(SFX_TYPE.EFFECT_LEVEL_UP_LIGHT);

		yield return new WaitForSeconds(_rostrumAnimation.clip.length * 0.2f);

		_gageAnimation.gameObject.SetActive(true);
		_gageAnimation.Play();

		yield return new WaitForSeconds(_gageAnimation.clip.length);

		_titleAnimation.gameObject.SetActive(true);
		_titleAnimation.Play();
		SfxAudio.I.Play(SFX_TYPE.EFFECT_LEVEL_UP_SUCCESS);

		_startTime = Time.time;
	}

	void Update()
	{
		GageReduce();
	}

	void GageReduce()
	{
		if (_startTime == 0f)
			return;

		// With 20 medals, 0.5 s in the text reads 10/20. At 1 s the drain stops and ViewAbility
		// starts once.
		float timeRate = (Time.time - _startTime) / _delayTime;

		if (timeRate >= 1f)
		{
			timeRate = 1f;
			_startTime = 0f;

			StartCoroutine(ViewAbility());
		}

		int gauge = (int)((1f - timeRate) * _needMedal);
		_gageSprite.ClipRect = new Rect(0f, 0f, 1f - timeRate, 1f);
		TextManager.I.SetText(_gageText, gauge + "/" + _needMedal);
	}

	IEnumerator ViewAbility()
	{
		_iconAnimation.gameObject.SetActive(true);
		_abilityAnimation.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);

		_iconAnimation.Play();
		_abilityAnimation.Play();
		yield return new WaitForSeconds(_abilityAnimation.clip.length);

		_arrowAnimation.gameObject.SetActive(true);
		_arrowAnimation.Play();
		yield return new WaitForSeconds(_arrowAnimation.clip.length);

		_nameAnimation.gameObject.SetActive(true);
		_nameAnimation.Play();
		yield return new WaitForSeconds(_nameAnimation.clip.length);

		SfxAudio.I.Play(SFX_TYPE.EFFECT_POWER_UP);
		_upAbilityText.gameObject.SetActive(true);
		_upAbilityText.GetComponent<Animation>().Play();
		// Short pauses stagger the upgraded text, the effect and the button.
		yield return new WaitForSeconds(0.1f);

		SfxAudio.I.Play(SFX_TYPE.EFFECT_HERO_SKILL_UP);
		_upgradeEffect.SetActive(true);
		yield return new WaitForSeconds(0.5f);

		_buttonObj.SetActive(true);
	}

	public override void ClosePopup()
	{
		if (!_buttonObj.activeInHierarchy)
			return;

		base.ClosePopup();
	}
}
