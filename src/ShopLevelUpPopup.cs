/*
 * Plays the level-up presentation for one hero and commits the level increase. SetInfo hides every
 * stage, records the hero's health and damage at the current level, then raises the stored level
 * and clears injuryTime before any animation. A chain follows: rostrum, light, title and level
 * animation, then OnLevelAniEnd, a health count-up, a damage count-up, and finally the OK button.
 * ClosePopup does nothing until that button appears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ShopLevelUpPopup : BasePopup 
{
	public Text _titleText;

	public Animation _titleAnimation;
	public Animation _rostrumAnimation;
	public HeroRostrum _heroRostrum;
	public Animation _lightAnimation;

	public GameObject _hpObj;
	public Text _hpText;
	public Text _hpValueText;

	public GameObject _damageObj;
	public Text _damageText;
	public Text _damageValueText;

	public GameObject _buttonObj;
	public Text _buttonText;

	public GameObject _upgradeEffect;

	private int _heroIndex;
	private int _level;
	private int _hp;
	private int _damage;

	public void SetInfo(int heroIndex, DelegateHandler OnPopupClose) 
	{
		SetInfo(OnPopupClose);
		_heroIndex = heroIndex;
		_upgradeEffect.gameObject.SetActive(false);

		_titleAnimation.gameObject.SetActive(false);
		_lightAnimation.gameObject.SetActive(false);
		_hpObj.SetActive(false);
		_damageObj.SetActive(false);
		_buttonObj.SetActive(false);

		// The rostrum starts at zero x and y scale before its animation plays.
		_rostrumAnimation.transform.localScale = new Vector3(0, 0, 1);
		_heroRostrum.SetInfo(_heroIndex);

		TextManager.I.SetText(_buttonText, TEXT.OK);

		TextManager.I.SetText(_titleText, TEXT.HERO_NAME_1001+_heroIndex);

		TextManager.I.SetText(_damageText, TEXT.HERO_DAMAGE);
		TextManager.I.SetText(_hpText, TEXT.HERO_HP);

		_hpValueText.color = new Color(1, 1, 1, 1);
		_damageValueText.color = new Color(1, 1, 1, 1);

		HeroInfo info = UserInfo.I.GetHeroInfo(_heroIndex);
		_level = info.level.Get();

		// The displayed level is the stored level plus one, so a stored 2 reads as 3 before the
		// increase.
		_heroRostrum.SetLevelText(TextInfo.I.GetText(TEXT.LEVEL)+"."+(_level+1), Color.white);

		// Old stats are taken at the pre-increase level so the count-up later starts from them.
		_hp = (int)GameInfo.I.GetBaseAbility(OBJECT_TYPE.HERO, _heroIndex, _level, ABILITY_TYPE.HEALTH);
		_damage = (int)GameInfo.I.GetBaseAbility(OBJECT_TYPE.HERO, _heroIndex, _level, ABILITY_TYPE.DAMAGE);

		TextManager.I.SetText(_hpValueText, _hp.ToString());
		TextManager.I.SetText(_damageValueText, _damage.ToString());

		// The new level is written to the hero info here, before any animation runs.
		_level++;
		info.level.Set(_level);
		info.injuryTime = string.Empty;

		NAnalyticsManager.Instance.Event("Shop_Hero_LevelUp", ((HERO_TYPE)heroIndex).ToString());

		StartCoroutine(PlayAnimation());
	}

	IEnumerator PlayAnimation() 
	{
		_rostrumAnimation.Play();
		// The light starts at 80% of the rostrum clip length, and the title starts after the
		// remaining 20%.
		yield return new WaitForSeconds(_rostrumAnimation.clip.length*0.8f);

		_lightAnimation.gameObject.SetActive(true);
		_lightAnimation.Play();
		SfxAudio.I.Play(SFX_TYPE.EFFECT_LEVEL_UP_LIGHT);

		yield return new WaitForSeconds(_rostrumAnimation.clip.length*0.2f);
		_titleAnimation.gameObject.SetActive(true);
		_titleAnimation.Play();
		_heroRostrum.PlayLevelAni(OnLevelAniEnd);
	}

	void OnLevelAniEnd() 
	{
		SfxAudio.I.Play(SFX_TYPE.EFFECT_POWER_UP);
		SfxAudio.I.Play(SFX_TYPE.EFFECT_HERO_SKILL_UP);
		_upgradeEffect.gameObject.SetActive(true);
		// _level has already been increased, so this shows the new level in green.
		_heroRostrum.SetLevelText(TextInfo.I.GetText(TEXT.LEVEL)+"."+(_level+1).ToString(), new Color(148.0f/255.0f, 255.0f/255.0f, 29.0f/255.0f, 1.0f));
		StartCoroutine(ViewHealth());
	}

	IEnumerator ViewHealth() 
	{
		_hpObj.SetActive(true);
		yield return new WaitForSeconds(0.6f);
		_hpValueText.color = new Color(148.0f/255.0f, 255.0f/255.0f, 29.0f/255.0f, 1.0f);
		// The new health is read at the increased level. The old and new values go to
		// AddTextCallback with 0.5, and OnHealthEnd continues the chain.
		int nextHp = (int)GameInfo.I.GetBaseAbility(OBJECT_TYPE.HERO, _heroIndex, _level, ABILITY_TYPE.HEALTH);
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
		_damageValueText.color = new Color(148.0f/255.0f, 255.0f/255.0f, 29.0f/255.0f, 1.0f);
		// Same step for damage; OnDamageEnd then reveals the button.
		int nextDamage = (int)GameInfo.I.GetBaseAbility(OBJECT_TYPE.HERO, _heroIndex, _level, ABILITY_TYPE.DAMAGE);
		TextManager.I.AddTextCallback(_damageValueText, _damage, nextDamage, 0.5f, OnDamageEnd);
		SfxAudio.I.Play(SFX_TYPE.SFX_COUNT_EFFECT);
	}

	void OnDamageEnd() 
	{
		_buttonObj.SetActive(true);
	}

	public override void ClosePopup() 
	{
		// Closing is ignored until OnDamageEnd has activated the button.
		if(!_buttonObj.activeInHierarchy) 
		{
			return;
		}
		base.ClosePopup();
	}

}
