/*
 * Shows the team point gauge and what exchanging the held points would give in chips and gold.
 * Both amounts are set to zero, with a gray button, below the required stage. A zero chip result
 * also zeroes gold and marks the button label red.
 */
using UnityEngine;

public class TeamPointExchangePopup : BasePopup {
	public UnityEngine.UI.Text	_titleText = null;
	public UnityEngine.UI.Text	_tpText = null;
	public tk2dClippedSprite	_gageSprite = null;
	public UnityEngine.UI.Text	_tpGageText = null;
	public UnityEngine.UI.Text	_exchangeText = null;
	public UnityEngine.UI.Text	_chipNumText = null;
	public UnityEngine.UI.Text	_goldNumText = null;
	public TextMesh		_msgText = null;
	public TextMesh		_tipText = null;

	public UnityEngine.UI.Text[] _buttonText = null;
	public tk2dSlicedSprite _buttonSprite = null;

	public override void SetInfo (DelegateHandler OnPopupClose = null)
	{
		base.SetInfo (OnPopupClose);

		TextManager.I.SetText(_titleText, 231);
		TextManager.I.SetText(_tpText, 232);

		int max = GameInfo.I.GetMaxTP( UserInfo.I._teamPointLevel.Get() );
		int cur = UserInfo.I._money[(int)MONEY_TYPE.TEAM_POINT].Get();

		float percent = (float)cur/max;
		// The clip width is the filled fraction: 300 of 1000 gives 0.3.
		_gageSprite.ClipRect = new Rect( 0, 0, percent, 1f );

		TextManager.I.SetText(_tpGageText, cur+"/"+max);
		TextManager.I.SetText(_exchangeText, 233);

		int cityNum = (int)GameInfo.I._cityInfo[UserInfo.I._stage.Get()].cityType;

		// Chips scale with held points, stage and city. 1000 points, stage 10 and cityNum 1 give
		// 1000*0.001*10*2 = 20, and a 10% bonus makes 22 after truncation.
		float baseChip = UserInfo.I._money[(int)MONEY_TYPE.TEAM_POINT].Get() * 0.001f * UserInfo.I._stage.Get() * (cityNum+1);
		float addPercent = GameInfo.I.GetWeaponAbility( ABILITY_TARGET_TYPE.CHIP_EXCHANGE );
		int chip = (int)(baseChip + baseChip*addPercent/100f);

		int gold = GameInfo.I.GetStageTotalGold( UserInfo.I._stage.Get()/2 );

		// The stage is 0-based, so the value is compared minus one while the tip shows it
		// unchanged.
		if( UserInfo.I._stage.Get() < GameInfo.I._baseValueInfo.exchangeableStage.Get()-1 ) 
		{
			chip = 0;
			gold = 0;
			TextManager.I.SetText(_tipText, string.Format( TextInfo.I.GetText(241), GameInfo.I._baseValueInfo.exchangeableStage.Get()) );
			_buttonSprite.SetSprite("btn_2_gray");
			_buttonText[1].color = Color.white;
		}
		else
		{
			// Two stages make one gate here; stage 7 shows gate 4.
			int curGate = UserInfo.I._stage.Get()/2;
			TextManager.I.SetText(_tipText, string.Format( TextInfo.I.GetText(235), (curGate+1) ) );
			_buttonSprite.SetSprite("btn_2_yellow");
			// When the points are too few to yield a chip, gold is not offered either.
			if( chip == 0 ) 
			{
				_buttonText[1].color = Color.red;
				gold = 0;
			}
			else 
			{
				_buttonText[1].color = Color.white;
			}
		}
		TextManager.I.SetText(_chipNumText, GameSetting.I.GetCommaNum(chip) );
		TextManager.I.SetText(_goldNumText, GameSetting.I.GetCommaNum(gold));

		TextManager.I.SetText(_msgText, 234);

		TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
		TextManager.I.SetText(_buttonText[1], 236);
	}   
}
