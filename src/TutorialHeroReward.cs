/*
 * Grants the tutorial hero when it starts, then animates the rostrum, light, title and name in
 * sequence before the close button appears. Closing calls HomeTutorial.Action after the base
 * close.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialHeroReward : BasePopup 
{
	public Text _titleText;
	public Text	_heroNameText;

	public Animation	_titleAnimation;
	public Animation	_rostrumAnimation;
	public Animation	_nameAnimation;
	public HeroRostrum	_heroRostrum;
	public Animation	_lightAnimation;

	public GameObject	_buttonObj;
	public Text			_buttonText;

	void Start()
	{
		int index = GameInfo.I._baseValueInfo.tutorialHero.Get();
		
		SetInfo(null);

		// The hero is granted (unless already owned) and saved as soon as the popup opens, before the player closes it.
		(UserInfo.I.GetHeroInfo(index) ?? UserInfo.I.AddNewHero(index)).newState = NEW_STATE_TYPE.VIEW;

		_titleAnimation.gameObject.SetActive(false);
		_lightAnimation.gameObject.SetActive(false);
		_buttonObj.SetActive(false);

		// The rostrum starts at zero scale, ahead of its animation.
		_rostrumAnimation.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		_heroRostrum.SetInfo(index);

		TextManager.I.SetText(_buttonText, TEXT.TOUCH);
		TextManager.I.SetText(_titleText, 522);
		TextManager.I.SetText(_heroNameText, TEXT.HERO_NAME_1001 + index);

		UserInfo.Save();

		StartCoroutine(PlayAnimation());
	}

	IEnumerator PlayAnimation()
	{
		_rostrumAnimation.Play();
		// The light starts at 80% of the rostrum clip and the title after the remaining 20%, so
		// the title begins as the rostrum clip ends.
		yield return new WaitForSeconds(_rostrumAnimation.clip.length * 0.8f);

		_lightAnimation.gameObject.SetActive(true);
		_lightAnimation.Play();
		SfxAudio.I.Play(SFX_TYPE.APPEAR);

		yield return new WaitForSeconds(_rostrumAnimation.clip.length * 0.2f);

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
		// Runs after base.OnClose, so HomeTutorial reacts once the popup has closed.
		HomeTutorial.I.Action();
	}

	public override void ClosePopup()
	{
		// Closing is ignored until the sequence has shown the button.
		if(_buttonObj.activeInHierarchy == false)
			return;
		
		base.ClosePopup();
	}
}
