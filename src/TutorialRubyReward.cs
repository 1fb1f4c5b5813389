/*
 * Grants the tutorial's ruby amount and saves on start, then reveals it with the light, title and
 * name sequence before enabling the close button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialRubyReward : BasePopup 
{
	public Text	_titleText;
	public Text		_nameText;

	public Animation	_titleAnimation;
	public Animation	_rubyAnimation;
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

		_rubyAnimation.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);

		TextManager.I.SetText(_buttonText, TEXT.TOUCH);
		TextManager.I.SetText(_titleText, 525);
		// Uses the same format text as the potion reward, filled with a different item name and
		// the ruby amount.
		TextManager.I.SetText(_nameText, string.Format(TextInfo.I.GetText(524), TextInfo.I.GetText(905), GameInfo.I._baseValueInfo.tutorialRuby.Get()));

		UserInfo.I.SetMoney(GameInfo.I._baseValueInfo.tutorialRuby.Get(), MONEY_TYPE.RUBY, false);
		UserInfo.Save();

		StartCoroutine(PlayAnimation());
	}

	IEnumerator PlayAnimation()
	{
		_rubyAnimation.Play();
		// The light starts 80% into the ruby clip, and the title follows after the remaining 20%.
		yield return new WaitForSeconds(_rubyAnimation.clip.length * 0.8f);

		_lightAnimation.gameObject.SetActive(true);
		_lightAnimation.Play();
		SfxAudio.I.Play(SFX_TYPE.APPEAR);

		yield return new WaitForSeconds(_rubyAnimation.clip.length * 0.2f);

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
		// At the RUBY_GET step this Action call ends the tutorial and shows the battle scene.
		HomeTutorial.I.Action();
	}

	public override void ClosePopup()
	{
		// Closing waits until the sequence has shown the button.
		if(_buttonObj.activeInHierarchy == false)
			return;
		
		base.ClosePopup();
	}
}
