/*
 * Previews a stage skip: how many gates, cards and team points skipping the current stage would
 * give, whether the skip is offered, and whether the player has enough tickets. SetInfo fills in
 * the fixed labels and price, then Refresh computes the values that depend on the current stage.
 */
using UnityEngine;

public class StageSkipPopup : BasePopup
{
	public UnityEngine.UI.Text	_titleText = null;
	public TextMesh		_rewardText = null;
	public TextMesh			_stageText = null;
	public UnityEngine.UI.Text	_gateText = null;
	public UnityEngine.UI.Text	_gateNumText = null;
	public UnityEngine.UI.Text	_cardText = null;
	public UnityEngine.UI.Text	_cardNumText = null;
	public UnityEngine.UI.Text	_teamPointText = null;
	public UnityEngine.UI.Text _teamPointNumText = null;

	public UnityEngine.UI.Text[] _buttonText = null;


	public UnityEngine.UI.Text	_priceText = null;
	public tk2dSlicedSprite _buttonSprite = null;

	public override void SetInfo (DelegateHandler OnPopupClose = null)
	{
		base.SetInfo (OnPopupClose);

		TextManager.I.SetText(_titleText, 213);
		TextManager.I.SetText(_rewardText, 316);
		TextManager.I.SetText(_gateText, 243);
		TextManager.I.SetText(_cardText, 419);
		TextManager.I.SetText(_teamPointText, 902);

		TextManager.I.SetText(_buttonText[0], TEXT.CANCEL);
		TextManager.I.SetText(_buttonText[1], 213);
		TextManager.I.SetText(_priceText, GameInfo.I._baseValueInfo.stageSkipCost.Get().ToString() );

		Refresh ();
	}

	public void Refresh()
	{
		int curStage = UserInfo.I._stage.Get();

		// Gates come from the next stage (curStage+1), matching what SkipResultPopup grants. The
		// card count is shown equal to the gate count.
		int gateCount = GameInfo.I.GetStageGateCount( curStage+1 );
		TextManager.I.SetText(_gateNumText, string.Format(TextInfo.I.GetText(249), gateCount));
		TextManager.I.SetText(_cardNumText, string.Format(TextInfo.I.GetText(249), gateCount));

		int teamPoint = GameInfo.I.GetTeamPoint( gateCount );
		float percent = GameInfo.I.GetWeaponAbility( ABILITY_TARGET_TYPE.TEAMPOINT_GAIN );
		// Same percent bonus as SkipResultPopup, but with no cap here.
		teamPoint += (int)(teamPoint*percent/100f);
		TextManager.I.SetText(_teamPointNumText, string.Format(TextInfo.I.GetText(249), teamPoint) );

		// Every tenth stage cannot be skipped: curStage 9 gives 10 % 10 == 0.
		if( (curStage+1)%10 == 0 ) 
		{
			TextManager.I.SetText(_stageText, 45);
			_stageText.color = Color.red;
			_buttonSprite.SetSprite( "btn_2_off" );
		}
		else if( curStage == 0 || curStage >= UserInfo.I._bestStage.Get() ) 
		{
			TextManager.I.SetText(_stageText, 240);
			_stageText.color = Color.red;
			_buttonSprite.SetSprite( "btn_2_off" );
		}
		else 
		{
			TextManager.I.SetText(_stageText, string.Format(TextInfo.I.GetText(242), curStage+2));
			_stageText.color = new Color(0.0078f, 0.0078f, 0.1019f, 1f);
			_buttonSprite.SetSprite( "btn_2_green" );
		}

		// The price label turns red when the player cannot afford the ticket cost.
		if( UserInfo.I.CheckMoney(GameInfo.I._baseValueInfo.stageSkipCost.Get(), MONEY_TYPE.TICKET) ) 
		{
			_priceText.color = Color.white;
		}
		else 
		{
			_priceText.color = Color.red;
		}
	}
}
