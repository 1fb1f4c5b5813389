/*
 * Grants the tutorial's potion amount and saves as soon as it starts. It then plays the same
 * light, title and name sequence as the other tutorial rewards before the close button appears;
 * closing calls HomeTutorial.Action.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialPotionReward : BasePopup 
{
	public Text	_titleText;
	public Text		_nameText;

	public Animation	_titleAnimation;
	public Animation	_potionAnimation;
	public Animation	_nameAnimation;
	public Animation	_lightAnimation;

	public GameObject	_buttonObj;
	public Text			_buttonText;

	void Start()
	{
		SetInfo(null);

		_titleAnimation.gameObject.SetActive(false);
		_lightAnimation.gameObject.SetActive(false);

		_buttonObj.SetActive(false);

		_potionAnimation.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);

		TextManager.I.SetText(_buttonText, TEXT.TOUCH);
		TextManager.I.SetText(_titleText, 523);
		// The name line fills a format text with an item name and the granted amount.
		TextManager.I.SetText(_nameText, string.Format(TextInfo.I.GetText(524), TextInfo.I.GetText(904), GameInfo.I._baseValueInfo.tutorialPotion.Get()));

		// Granted in Start, so the potions are kept even if the popup is never closed.
		UserInfo.I.SetMoney(GameInfo.I._baseValueInfo.tutorialPotion.Get(), MONEY_TYPE.POTION, false);
		UserInfo.Save();

		StartCoroutine(PlayAnimation());
	}

	IEnumerator PlayAnimation()
	{
		_potionAnimation.Play();
		// The light starts 80% into the potion clip, and the title follows after the other 20%.
		yield return new WaitForSeconds(_potionAnimation.clip.length * 0.8f);

		_lightAnimation.gameObject.SetActive(true);
		_lightAnimation.Play();
		SfxAudio.I.Play(SFX_TYPE.APPEAR);

		yield return new WaitForSeconds(_potionAnimation.clip.length * 0.2f);

		_titleAnimation.gameObject.SetActive(true);
		_titleAnimation.Play();
		yield return new WaitForSeconds(_titleAnimation.clip.length);
		
		_nameAnimation.gameObject.SetActive(true);
		_nameAnimation.Play();
		yield return new WaitForSeconds(_nameAnimation.clip.length);
		SfxAudio.I.Play(SFX_TYPE.NEW);
		_buttonObj.SetActive(true);
	}

	protected override void OnClose()
	{
		base.OnClose();
		HomeTutorial.I.Action();
	}

	public override void ClosePopup()
	{
		// Ignored until the button appears.
		if(_buttonObj.activeInHierarchy == false)
			return;
		
		base.ClosePopup();
	}
}
