/*
 * Applies a stage skip and then plays its result sequence. SetInfo hides the animated parts, works
 * out and grants the rewards, advances the stage, takes the ticket cost and saves, all before
 * anything animates. The reveal then runs as a chain: PlayAnimation counts up the team points,
 * whose callback ValueSetEnd starts StageAnimation, and that ends by showing the button.
 * ClosePopup is ignored until that button appears.
 */
using UnityEngine;
using System.Collections;

public class SkipResultPopup : BasePopup 
{
	public UnityEngine.UI.Text		_titleText = null;

	public RewardCard[] _rewardCard = null;
	public TitleAnimation  _titleAni = null;
	public Animation	_iconAnimation = null;
	public Animation	_boxAnimation = null;
	public Animation	_prevStageAnimation = null;
	public UnityEngine.UI.Text	_prevStageText = null;
	public Animation	_arrowAnimation = null;
	public Animation	_stageAnimation = null;
	public UnityEngine.UI.Text	_stageText = null;
	public UnityEngine.UI.Text _teamPointText = null;
	public UnityEngine.UI.Text _teamPointValueText = null;
	public GameObject		_buttonObj = null;
	public UnityEngine.UI.Text _buttonText = null;

	int	_teamPoint = 0;

	/// <summary>
	/// Set up each reward card with its slot index; this is needed before SetInfo assigns card
	/// types.
	/// </summary>
	public void Init()
	{
		for(int i = 0; i < _rewardCard.Length; i++) 
		{
			_rewardCard[i].Init(null, i);
		}
	}

	public override void SetInfo (DelegateHandler OnPopupClose = null)
	{
		base.SetInfo (OnPopupClose);

		SfxAudio.I.Play( 14 );

		_iconAnimation.gameObject.SetActive( false );	
		_boxAnimation.gameObject.SetActive( false );	
		_prevStageAnimation.gameObject.SetActive( false );
		_arrowAnimation.gameObject.SetActive( false );
		_stageAnimation.gameObject.SetActive( false );
		_titleAni.gameObject.SetActive( false );
		_buttonObj.SetActive( false );

		TextManager.I.SetText(_titleText, 901);
		TextManager.I.SetText(_buttonText, TEXT.OK);
		TextManager.I.SetText(_teamPointText, 902);
		TextManager.I.SetText(_teamPointValueText, string.Format(TextInfo.I.GetText(906), 0));
		// Both stage labels read _stage before SetStage below moves it forward, so they show the
		// old and new stage numbers.
		TextManager.I.SetText(_prevStageText, string.Format(TextInfo.I.GetText(205), UserInfo.I._stage.Get()+1));
		TextManager.I.SetText(_stageText, string.Format(TextInfo.I.GetText(205), UserInfo.I._stage.Get()+2));

		// Reward size follows the gate count of the stage being skipped.
		int gate = GameInfo.I.GetStageGateCount( UserInfo.I._stage.Get()+1 );

		_teamPoint = GameInfo.I.GetTeamPoint( gate );
		float percent = GameInfo.I.GetWeaponAbility( ABILITY_TARGET_TYPE.TEAMPOINT_GAIN );
		// Weapon bonus in percent, truncated: 100 points at 15% gives 115.
		_teamPoint += (int)(_teamPoint*percent/100f);

		int maxTP = GameInfo.I.GetMaxTP( UserInfo.I._teamPointLevel.Get() );
		int addTP = maxTP - UserInfo.I._money[(int)MONEY_TYPE.TEAM_POINT].Get();
		// Cap the gain at the room left under the max. With 950 of 1000 held, 115 becomes 50.
		_teamPoint = _teamPoint>addTP ? addTP:_teamPoint;

		CITY_TYPE curType = GameInfo.I._cityInfo[UserInfo.I._stage.Get()].cityType;

		for(int i = 0; i < _rewardCard.Length; i++) 
		{
			// Only the first gate cards get rewards; the rest are shown empty.
			if( i < gate )
			{
				CARD_TYPE cardType = GameInfo.I.GetCardType();
				_rewardCard[i].SetCardType( cardType );

				RewardInfo info = GameInfo.I.GetRewardInfo( REWARD_INFO_TYPE.INGAME, cardType, curType );
				int rewardIndex = GameInfo.I.GetRewardIndex( info );
				// info.rewardType is indexed by the slot GetRewardIndex returns, and num is read
				// for that same slot.
				REWARD_TYPE type = (REWARD_TYPE)info.rewardType[rewardIndex];
				int num = GameInfo.I.GetRewardNum( info, rewardIndex );
				if( type == REWARD_TYPE.HERO )
				{
					// Hero rewards also need a hero index, which is passed to both the saved data
					// and the card.
					int heroIndex = UserInfo.I.GetRewardHeroIndex();
					UserInfo.I.SetRewardData( type, num, heroIndex );
					_rewardCard[i].SetRewardInfo( type, num, heroIndex, PATROL_TYPE.NORMAL );
				}
				else
				{
					UserInfo.I.SetRewardData( type, num, -1 );
					_rewardCard[i].SetRewardInfo( type, num, 0, PATROL_TYPE.NORMAL );
				}
			}
			else 
			{
				_rewardCard[i].SetCardType( CARD_TYPE.CARD_NONE );
			}
		}

		UserInfo.I.SetMoney( _teamPoint, MONEY_TYPE.TEAM_POINT, false );
		UserInfo.I.SetRecord(_teamPoint, RECORD_TYPE.TEAMPOINT_GAIN);

		UserInfo.I.SetRecord(gate, RECORD_TYPE.GATE_COUNT);

		int addHeart = gate;
		int curHeart = UserInfo.I._money[(int)MONEY_TYPE.GATE].Get() + addHeart;

		// Gate money is capped at 20: holding 18 with gate 4 adds only 2.
		if(curHeart > 20) 
		{
			addHeart -= (curHeart - 20);
		}

		UserInfo.I.SetMoney( addHeart, MONEY_TYPE.GATE, false );

		// Advance the stage and charge the skip cost before saving, so the saved state already
		// includes the skip.
		UserInfo.I.SetStage( UserInfo.I._stage.Get()+1 );
		UserInfo.I.SetMoney( -GameInfo.I._baseValueInfo.stageSkipCost.Get(), MONEY_TYPE.TICKET, false );
		UserInfo.Save ();

		StartCoroutine( PlayAnimation() );
	}

	IEnumerator PlayAnimation()
	{
		_titleAni.View ();
		yield return new WaitForSeconds (1f);

		_iconAnimation.gameObject.SetActive( true );   
		_boxAnimation.gameObject.SetActive( true );	

		_iconAnimation.Play();
		_boxAnimation.Play ();

		yield return new WaitForSeconds( _iconAnimation.clip.length );

		// With nothing to count, go straight to the stage sequence; otherwise the count-up calls
		// ValueSetEnd when it finishes.
		if( _teamPoint == 0 ) 
		{
			ValueSetEnd();
		}
		else
		{
			SfxAudio.I.Play(SFX_TYPE.SFX_COUNT_EFFECT);
			// Counts the label from 0 to _teamPoint over 0.5 seconds using text 906 as the format,
			// then calls ValueSetEnd.
			TextManager.I.AddTextCallback( _teamPointValueText, 0, _teamPoint, 0.5f, new DelegateHandler( ValueSetEnd ), TextInfo.I.GetText(906) );            
		}
	}

	void ValueSetEnd()
	{
		StartCoroutine( StageAnimation() );
	}

	/// <summary>
	/// Plays the old stage, the arrow and the new stage one after another, each waiting for the
	/// previous clip's length.
	/// </summary>
	IEnumerator StageAnimation()
	{
		_prevStageAnimation.gameObject.SetActive( true );
		_prevStageAnimation.Play();

		yield return new WaitForSeconds( _prevStageAnimation.clip.length );

		_arrowAnimation.gameObject.SetActive( true );
		_arrowAnimation.Play();

		yield return new WaitForSeconds( _arrowAnimation.clip.length );

		_stageAnimation.gameObject.SetActive( true );
		_stageAnimation.Play ();

		yield return new WaitForSeconds( _stageAnimation.clip.length );

		SfxAudio.I.Play(36);
		_buttonObj.SetActive (true);
	}

	public override void ClosePopup ()
	{
		// Blocks closing until StageAnimation has shown the button.
		if( !_buttonObj.activeInHierarchy )
			return;

		base.ClosePopup ();
	}
}
