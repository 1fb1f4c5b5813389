/*
 * Offers to shorten the wait before the team point level goes up, with a price that falls as the
 * remaining time runs out. SetInfo fills in the labels and seeds _curViewTime; Refresh shows
 * current and next level capacity; Update recomputes the time, price, gauge and needle every
 * frame.
 */
using UnityEngine;

public class TeamPointExtendPopup : BasePopup {
	public UnityEngine.UI.Text	_titleText = null;
	public TextMesh		_extendTimeText = null;
	public TextMesh		_timeText = null;
	public Animation	_needleAni = null;

	public tk2dClippedSprite	_progressSprite = null;
	public TextMesh[]		_stateText = null;
	public UnityEngine.UI.Text[]	_valueText = null;
	public TextMesh		_msgText = null;
	public TextMesh		_tipText = null;

	public UnityEngine.UI.Text[] _buttonText = null;

	public UnityEngine.UI.Text	_priceText = null;
	public GameObject		_moneyObj = null;

	/// <summary>
	/// Remaining whole seconds last shown; when it changes, the needle animation plays.
	/// </summary>
	int _curViewTime = 0;

	public override void SetInfo (DelegateHandler OnPopupClose = null)
	{
		base.SetInfo (OnPopupClose);

		TextManager.I.SetText(_titleText, 221);
		TextManager.I.SetText(_extendTimeText, 222);
		TextManager.I.SetText(_stateText[0], 223);
		TextManager.I.SetText(_stateText[1], 224);
		TextManager.I.SetText(_tipText, 227);

		TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
		TextManager.I.SetText(_buttonText[1], 228);

		// Remaining time = level duration minus time played since _teamPointTime.
		float curTime = GameInfo.I._teamPointInfo[UserInfo.I._teamPointLevel.Get()].time.Get() - (TimeInfo.I._playTime - UserInfo.I._teamPointTime.Get());
		_curViewTime = (int)curTime;

		Refresh ();
	}

	public void Refresh()
	{
		// Levels are shown 1-based: the current one as level+1 and the next as level+2, each with
		// its max points.
		TextManager.I.SetText(_valueText[0], 
			string.Format(	TextInfo.I.GetText(225),
				UserInfo.I._teamPointLevel.Get()+1,
				GameInfo.I.GetMaxTP(UserInfo.I._teamPointLevel.Get() ) ) );

		TextManager.I.SetText(_valueText[1], 
			string.Format(	TextInfo.I.GetText(225),
				UserInfo.I._teamPointLevel.Get()+2,
				GameInfo.I.GetMaxTP(UserInfo.I._teamPointLevel.Get()+1 ) ) );

		TextManager.I.SetText(_msgText, 
			string.Format(	TextInfo.I.GetText(226),
				GameInfo.I._teamPointInfo[UserInfo.I._teamPointLevel.Get()].value.Get() ) );
	}

	void Update()
	{        
		TimePriceInfo info = GameInfo.I._teamPointInfo[UserInfo.I._teamPointLevel.Get()];
		float remainTime = info.time.Get() - (TimeInfo.I._playTime - UserInfo.I._teamPointTime.Get());
		if ( remainTime <= 0 ) 
		    remainTime = 0;    

		if( _curViewTime != (int)remainTime ) 
		{
			_curViewTime = (int)remainTime;
			// Only start the needle when it is idle, so a new second does not restart a running
			// swing.
			if(!_needleAni.isPlaying)
				_needleAni.Play();
		}

		_curViewTime = (int)remainTime;

		// Price steps down once per time slice. With time 3600 and refreshCount 6 each slice is
		// 600, so 1300 left gives (1+2)*price and 0 left gives 1*price.
		int price = ( 1 + (int)(remainTime/(info.time.Get()/info.refreshCount.Get())) ) * (int)info.price.Get();
		TextManager.I.SetText(_priceText, price.ToString());
		// Keep the money icon just right of the price text's center, offset by half the text's
		// width.
		_moneyObj.transform.localPosition = new Vector3( 5f+_priceText.preferredWidth/2, -10.5f, -1f);

		if( UserInfo.I.CheckMoney(price,info.moneyType) )
		{
			_priceText.color = Color.white;
		}
		else 
		{
			_priceText.color = Color.red;
		}

		TextManager.I.SetText(_timeText, GameSetting.I.GetTimeText((float)remainTime, false));
		// The clip starts at the elapsed fraction, so the bar empties from the top as time runs
		// out.
		float per = 1f - (remainTime/info.time.Get());
		_progressSprite.ClipRect = new Rect(0, per, 1f ,1f );
	}
}
