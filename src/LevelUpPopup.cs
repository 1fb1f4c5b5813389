/*
 * Plays a hero level-up reveal and applies the level-up as soon as the popup opens. SetInfo
 * computes the card and gold costs and the current HP and damage. It then raises the level,
 * charges the costs and saves, all before any animation plays. The reveal runs as a chain:
 * PlayAnimation starts the gauge timer, and GageReduce drains the gauge and triggers the rostrum
 * level animation. Its callback starts ViewHealth, whose count-up callback starts ViewDamage,
 * whose callback finally shows the button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelUpPopup : BasePopup
{
	public Text						_titleText;
	public Animation				_titleAnimation;
	public Animation				_gageAnimation;

	public tk2dSprite				_arrowSprite;
	public tk2dClippedSprite		_gageSprite;
	public Text						_gageText;

	public Animation				_rostrumAnimation;
	public HeroRostrum				_heroRostrum;
	public Animation				_lightAnimation;

	public GameObject				_hpObj;
	public Text						_hpText;
	public Text						_hpValueText;

	public GameObject				_damageObj;
	public Text						_damageText;
	public Text						_damageValueText;

	public GameObject				_buttonObj;
	public Text						_buttonText;

	public GameObject				_upgradeEffect;

	int								_heroIndex;
	/// <summary>
	/// The card cost is cached so the gauge can count down from it.
	/// </summary>
	int								_needCard;
	/// <summary>
	/// Zero means the gauge is not draining. PlayAnimation sets it once the title appears.
	/// </summary>
	float							_startTime;

	/// <summary>
	/// Holds the level before the raise until SetInfo increments it. Later steps read the raised
	/// value.
	/// </summary>
	int								_level;
	int								_hp;
	int								_damage;

	const float						_delayTime = 1f;

	public void SetInfo(int heroIndex, DelegateHandler OnPopupClose)
	{
		SetInfo(OnPopupClose);

		_heroIndex = heroIndex;

		_upgradeEffect.gameObject.SetActive(false);

		_gageAnimation.gameObject.SetActive(false);
		_titleAnimation.gameObject.SetActive(false);
		_lightAnimation.gameObject.SetActive(false);
		_hpObj.SetActive(false);
		_damageObj.SetActive(false);
		_buttonObj.SetActive(false);

		// The rostrum starts at zero scale so its animation can grow it in.
		_rostrumAnimation.transform.localScale = new Vector3(0f, 0f, 1f);
		_heroRostrum.SetInfo(_heroIndex);
		_arrowSprite.SetSprite("icon_lv_up");
		_gageSprite.SetSprite("gage_lv_up");
		_gageSprite.ClipRect = new Rect(0f, 0f, 1f, 1f);
		TextManager.I.SetText(_buttonText, TEXT.RESULT_OK);
		TextManager.I.SetText(_titleText, TEXT.HERO_NAME_1001 + _heroIndex);
		TextManager.I.SetText(_damageText, TEXT.HERO_DAMAGE);
		TextManager.I.SetText(_hpText, TEXT.HERO_HP);
		_hpValueText.color = new Color(1f, 1f, 1f, 1f);
		_damageValueText.color = new Color(1f, 1f, 1f, 1f);

		HeroInfo heroInfo = UserInfo.I.GetHeroInfo(_heroIndex);
		_level = heroInfo.level.Get();

		// Displayed levels are one above the stored value, so this shows the level before the
		// raise.
		_heroRostrum.SetLevelText(TextInfo.I.GetText(TEXT.COMMON_LEVEL) + "." + (_level + 1), Color.white);

		CardPriceInfo cardInfo = GameInfo.I._cardPriceInfo[_level];
		// The cost is scaled by a weapon ability percentage. A base of 10 cards with an ability of
		// -20 gives 10 + 10 * -20 / 100 = 8.
		_needCard = (int)(cardInfo.needCard.Get() + cardInfo.needCard.Get() * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_LEVEL_UP_CARD_COST) / 100f);
		TextManager.I.SetText(_gageText, _needCard + "/" + _needCard);

		// HP and damage are read at the level before the raise, giving the starting values for the
		// count-ups in ViewHealth and ViewDamage.
		float baseValue = GameInfo.I.GetBaseAbility(OBJECT_TYPE.HERO, _heroIndex, _level, ABILITY_TYPE.HEALTH);
		float addRate = GameInfo.I.GetAddAbility(OBJECT_TYPE.HERO, heroIndex, ABILITY_TYPE.HEALTH);
		_hp = (int)(baseValue + baseValue * addRate / 100f);

		baseValue = GameInfo.I.GetBaseAbility(OBJECT_TYPE.HERO, _heroIndex, _level, ABILITY_TYPE.DAMAGE);
		addRate = GameInfo.I.GetAddAbility(OBJECT_TYPE.HERO, heroIndex, ABILITY_TYPE.DAMAGE);
		_damage = (int)(baseValue + baseValue * addRate / 100f);

		TextManager.I.SetText(_hpValueText, _hp.ToString());
		TextManager.I.SetText(_damageValueText, _damage.ToString());

		int needMoney = (int)(cardInfo.needMoney.Get() + cardInfo.needMoney.Get() * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_LEVEL_UP_GOLD_COST) / 100f);

		// The new level, the card and gold deduction and the injury reset are committed and saved
		// here, before any animation plays.
		_level++;
		heroInfo.level.Set(_level);
		heroInfo.injuryTime = string.Empty;
		heroInfo.cardNum -= _needCard;
		UserInfo.I.SetMoney(-needMoney, cardInfo.moneyType, false);

		UserInfo.Save();
		StartCoroutine(PlayAnimation());
	}

	IEnumerator PlayAnimation()
	{
		_rostrumAnimation.Play();
		// The light starts at 80% of the rostrum clip, and the gauge starts after the remaining
		// 20%.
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
		_gageSprite.SetSprite("gage_lv");
		_arrowSprite.SetSprite("icon_lv");
	}

	void Update()
	{
		GageReduce();
	}

	void GageReduce()
	{
		if (_startTime == 0f)
			return;

		// The gauge drains from full to empty over _delayTime. With 8 cards, 0.5 s in the text
		// reads 4/8 and the clip covers half the width.
		float timeRate = (Time.time - _startTime) / _delayTime;

		if (timeRate >= 1f)
		{
			timeRate = 1f;
			_startTime = 0f;
			// Clearing _startTime stops further draining. The lines below still draw the empty
			// gauge on this final frame.
			_heroRostrum.PlayLevelAni(OnLevelAniEnd);
		}

		int gauge = (int)((1f - timeRate) * _needCard);
		_gageSprite.ClipRect = new Rect(0f, 0f, 1f - timeRate, 1f);
		TextManager.I.SetText(_gageText, gauge + "/" + _needCard);
	}

	void OnLevelAniEnd()
	{
		SfxAudio.I.Play(SFX_TYPE.EFFECT_POWER_UP);
		SfxAudio.I.Play(SFX_TYPE.EFFECT_HERO_SKILL_UP);
		_upgradeEffect.gameObject.SetActive(true);
		// Once the rostrum animation ends, the new level is shown in green.
		_heroRostrum.SetLevelText(TextInfo.I.GetText(TEXT.COMMON_LEVEL) + "." + (_level + 1).ToString(), new Color(0.5803f, 1f, 0.1137f, 1f));
		StartCoroutine(ViewHealth());
	}

	IEnumerator ViewHealth()
	{
		_hpObj.SetActive(true);
		yield return new WaitForSeconds(0.6f);
		_hpValueText.color = new Color(0.5803f, 1f, 0.1137f, 1f);
		float additionRate = GameInfo.I.GetAddAbility(OBJECT_TYPE.HERO, _heroIndex, ABILITY_TYPE.HEALTH);
		// Uses the raised _level, so the count runs from the old HP in _hp to the new value over
		// 0.5 s.
		float nextBasevalue = GameInfo.I.GetBaseAbility(OBJECT_TYPE.HERO, _heroIndex, _level, ABILITY_TYPE.HEALTH);
		int nextHp = (int)(nextBasevalue + nextBasevalue * additionRate / 100f);
		TextManager.I.AddTextCallback(_hpValueText, _hp, nextHp, 0.5f, OnHealthEnd);
		SfxAudio.I.Play(SFX_TYPE.SFX_COUNT_EFFECT);
	}

	void OnHealthEnd()
	{
		StartCoroutine(ViewDamage());
	}

	IEnumerator ViewDamage()
	{
		_damageObj.SetActive(true);
		yield return new WaitForSeconds(0.6f);
		_damageValueText.color = new Color(0.5803f, 1f, 0.1137f, 1f);
		float additionRate = GameInfo.I.GetAddAbility(OBJECT_TYPE.HERO, _heroIndex, ABILITY_TYPE.DAMAGE);
		float nextBasevalue = GameInfo.I.GetBaseAbility(OBJECT_TYPE.HERO, _heroIndex, _level, ABILITY_TYPE.DAMAGE);
		int nextDamage = (int)(nextBasevalue + nextBasevalue * additionRate / 100f);
		TextManager.I.AddTextCallback(_damageValueText, _damage, nextDamage, 0.5f, OnDamageEnd);
		SfxAudio.I.Play(SFX_TYPE.SFX_COUNT_EFFECT);
	}

	void OnDamageEnd()
	{
		_buttonObj.SetActive(true);
	}

	public override void ClosePopup()
	{
		// Close requests are ignored until OnDamageEnd shows the button.
		if (!_buttonObj.activeInHierarchy)
			return;

		base.ClosePopup();
	}
}
