/*
 * Shows the end screen of the infinite mode and handles its rubies. InfiniteResultPopup switches
 * itself on, stops the background music, tints its sliced sprite blue or dark red depending on
 * GameSetting.I.isGameClear, and passes control to the win view or to InfiniteLoseResult. The lose
 * view works out a ruby amount and a recovery price from infiniteLevel and the city of the best
 * stage, then runs icon, box, counter and button animations one after another in a coroutine.
 * InfiniteRewardPopup passes a ruby amount for the next level to UserInfo.SetMoney, saves, and
 * chains ruby, light, title, background and stage animations, refusing to close until its button
 * object is active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class InfiniteLoseResult : BasePopup
{
	public Animation _iconAnimation;
	public Animation _boxAnimation;//보상 박스

	public Text _rubyText;		//레드루비 획득량 텍스트
	public Text _rubyNumText;

	public Text _loseMsgText;
	public Animation[] _buttonAnimation;
	public Text[] _explainText;
	public Text[] _buttonText;

	public Text _priceText;
	public GameObject _moneyObj;


	public Text _goldText;
	public Text _goldNumText;

	/// <summary>
	/// Set in SetInfo and read again by LoseDirection after the icon clip ends, so SetInfo must run
	/// before the coroutine reaches the counter.
	/// </summary>
	int _curRuby;
	public override void SetInfo(DelegateHandler OnPopupClose = null)
	{
		base.SetInfo(OnPopupClose);

		TextManager.I.SetText(_rubyText, 74);
		TextManager.I.SetText(_explainText[0], 68);
		TextManager.I.SetText(_explainText[1], 69);
		TextManager.I.SetText(_buttonText[0], 85);
		TextManager.I.SetText(_buttonText[1], 72);
		TextManager.I.SetText(_goldText, 83);
		TextManager.I.SetText(_goldNumText, GameSetting.I.GetCommaNum(UserInfo.I._money[(int)MONEY_TYPE.GOLD].Get()));

		//게임 횟수에 따른 보상 
		CITY_TYPE cityType = GameInfo.I._cityInfo[UserInfo.I._bestStage.Get()].cityType;
		// The rate comes from the city of the player's best stage, so the same infinite level can
		// pay a different amount as the best stage moves forward.
		int rubyRate = GameInfo.I.GetInfiniteRubyRate(cityType);

		//게임을 한 횟수만큼 루비 지급
		_curRuby = GameSetting.I.infiniteLevel.Get() * rubyRate;

		// Example: infiniteLevel 4 with rubyRate 10 gives _curRuby 40.
		TextManager.I.SetText(_rubyNumText, _curRuby.ToString());

		//복구금
		int recoveryRate = GameInfo.I.GetInfiniteRecoveryRate(cityType);
		// The price uses the next level and a factor of three: level 4 with recoveryRate 10 gives
		// (4 + 1) * 10 * 3 = 150.
		int price = (GameSetting.I.infiniteLevel.Get() + 1) * recoveryRate * 3;

		TextManager.I.SetText(_priceText, price.ToString());
		// White when the gold check passes, red when the player cannot cover the price.
		if (UserInfo.I.CheckMoney(price, MONEY_TYPE.GOLD))
		{
			_priceText.color = Color.white;
		}
		else
		{
			_priceText.color = Color.red;
		}
		// Puts the currency icon 5 units past half the price text's preferred width, so a longer
		// price pushes the icon further right.
		_moneyObj.transform.localPosition = new Vector3(5 + _priceText.preferredWidth / 2, -10, -1);

		StartCoroutine(LoseDirection());

	}

	IEnumerator LoseDirection()
	{
		_iconAnimation.gameObject.SetActive(true);
		_boxAnimation.gameObject.SetActive(true);

		_iconAnimation.Play();
		_boxAnimation.Play();

		// Only the icon clip's length is waited on; the box animation runs alongside it.
		yield return new WaitForSeconds(_iconAnimation.clip.length);

		SfxAudio.I.Play(SFX_TYPE.SFX_COUNT_EFFECT);

		_rubyNumText.color = Color.red;
		// Passes _curRuby and a fifth of it, truncated (40 gives 8), with a 0.5 second time; the
		// text stays red until ValueSetEnd turns it white again.
		TextManager.I.AddTextCallback(_rubyNumText, _curRuby, (int)(_curRuby * 0.2f), 0.5f, ValueSetEnd, null);

		_loseMsgText.gameObject.SetActive(true);
		TextManager.I.SetText(_loseMsgText, 73);

		//보상 버튼
		_buttonAnimation[0].gameObject.SetActive(true);
		_buttonAnimation[0].Play();
		// The second button starts 0.1 seconds after the first so they enter staggered.
		yield return new WaitForSeconds(0.1f);

		_buttonAnimation[1].gameObject.SetActive(true);
		_buttonAnimation[1].Play();

	}


	void ValueSetEnd()
	{
		_rubyNumText.color = Color.white;
	}


	/// <summary>
	/// Empty override, so calling ClosePopup on this view never runs the base close logic.
	/// </summary>
	public override void ClosePopup()
	{

	}
}

public class InfiniteResultPopup : MonoBehaviour
{
	public InfiniteWinResult _winResult;
	public InfiniteLoseResult _loseResult;


	public void SetInfo()
	{
		gameObject.SetActive(true);

		BgmAudio.I.Stop();
		// The sound ids and colours here match the win and lose branches in ResultPopup.Init.
		if (GameSetting.I.isGameClear)
		{
			SfxAudio.I.Play(14);
			GetComponent<tk2dSlicedSprite>().color = new Color(28 / 255.0f, 94 / 255.0f, 176 / 255.0f, 255 / 255.0f);
			_winResult.SetInfo();
		}
		else
		{
			SfxAudio.I.Play(13);
			GetComponent<tk2dSlicedSprite>().color = new Color(105 / 255.0f, 0, 0, 255 / 255.0f);
			_loseResult.SetInfo();
		}
	}
}

public class InfiniteRewardPopup : BasePopup
{
	public Text _titleText;
	public Animation _titleAnimation;

	public Animation _rubyAnimation;
	public Text _rubyNumText;

	public Animation _lightAnimation;

	public Animation _bgAnimation;
	public Text _stageText;
	public Animation _stageAnimation;
	public Text _stageNumText;

	public Text _msgText;
	public Text _buttonText;

	public GameObject _buttonObj;

	int _ruby;

	public override void SetInfo(DelegateHandler OnPopupClose = null)
	{
		base.SetInfo(OnPopupClose);

		TextManager.I.SetText(_titleText, 79);
		TextManager.I.SetText(_stageText, 80);
		TextManager.I.SetText(_msgText, 81);
		TextManager.I.SetText(_stageNumText, string.Format(TextInfo.I.GetText(205), GameSetting.I.infiniteLevel.Get() + 1));
		TextManager.I.SetText(_buttonText, TEXT.RESULT_OK);

		//루비 계산
		CITY_TYPE cityType = GameInfo.I._cityInfo[UserInfo.I._bestStage.Get()].cityType;
		int rubyRate = GameInfo.I.GetInfiniteRubyRate(cityType);
		// Unlike the lose view, this uses the next level: level 4 with rate 10 gives 50.
		_ruby = (GameSetting.I.infiniteLevel.Get() + 1) * rubyRate;
		UserInfo.I.SetMoney(_ruby, MONEY_TYPE.RUBY, false);

		// Saves straight after the money call, before any animation starts.
		UserInfo.Save();

		StartCoroutine(PlayAnimation());
	}


	IEnumerator PlayAnimation()
	{

		_rubyAnimation.gameObject.SetActive(true);
		_rubyAnimation.Play();

		// The light starts at 80% of the ruby clip so the two overlap.
		yield return new WaitForSeconds(_rubyAnimation.clip.length * 0.8f);

		_lightAnimation.gameObject.SetActive(true);
		_lightAnimation.Play("Light");
		SfxAudio.I.Play(SFX_TYPE.EFFECT_LEVEL_UP_LIGHT);

		yield return new WaitForSeconds(_lightAnimation.clip.length * 0.1f);
		// After a tenth of the default clip's length, switches to the looping rotation clip.
		_lightAnimation.Play("LightRotation");

		_rubyNumText.gameObject.SetActive(true);
		_titleAnimation.gameObject.SetActive(true);
		_titleAnimation.Play();
		SfxAudio.I.Play(SFX_TYPE.EFFECT_LEVEL_UP_SUCCESS);

		// OnRubyEnd runs after this counter finishes and continues the chain.
		TextManager.I.AddTextCallback(_rubyNumText, 0, _ruby, 0.5f, OnRubyEnd, TextInfo.I.GetText(906));
	}

	void OnRubyEnd()
	{
		SfxAudio.I.Play(SFX_TYPE.EFFECT_HERO_SKILL_UP);
		StartCoroutine(ViewStage());
	}

	IEnumerator ViewStage()
	{
		_bgAnimation.gameObject.SetActive(true);
		_bgAnimation.Play();

		yield return new WaitForSeconds(_bgAnimation.clip.length);

		_stageAnimation.gameObject.SetActive(true);
		_stageAnimation.Play();

		yield return new WaitForSeconds(_stageAnimation.clip.length);

		_msgText.gameObject.SetActive(true);

		// The button appears last; ClosePopup checks this object to decide whether closing is
		// allowed.
		_buttonObj.SetActive(true);
	}

	/// <summary>
	/// Removes the popup from PopupManager before calling the stored close callback.
	/// </summary>
	protected override void OnClose()
	{
		PopupManager.I.RemovePopup(this);

		if (_OnPopupClose != null)
		{
			_OnPopupClose();
		}
	}

	public override void ClosePopup()
	{

		// Ignores close requests until ViewStage has shown the button, so the animation chain
		// can't be cut short.
		if (!_buttonObj.activeInHierarchy)
		{
			return;
		}

		base.ClosePopup();
	}
}
