/*
 * Fills the patrol-choice popup for the current stage's city. The normal option shows the patrol
 * duration after the weapon ability's percentage is added, and the potion option shows the table's
 * value as its price.
 */
using UnityEngine;
using UnityEngine.UI;

public class PatrolPopup : BasePopup 
{
	public Text			_titleText;
	public TextMesh 	_tipText;
	public Text[]		_nameText;
	public Text[]		_boxText;
	public Text[]		_buttonText;
	public Text[]		_numText;
	public tk2dSprite	_moneySprite;

	public override void SetInfo(DelegateHandler OnPopupClose)
	{
		base.SetInfo(OnPopupClose);

		TextManager.I.SetText(_titleText, 312);
		TextManager.I.SetText(_tipText, TEXT.TUTORIAL_Q);

		for(int i = 0 ; i < _nameText.Length ; ++i)		
		{
			TextManager.I.SetText(_nameText[i], 313 + i);	
		}

		TextManager.I.SetText(_boxText[0], TEXT.NORMAL);
		TextManager.I.SetText(_boxText[1], TEXT.NORMAL);
		TextManager.I.SetText(_buttonText[0], TEXT.PATROL_MOVE);
		TextManager.I.SetText(_buttonText[1], TEXT.STIMULANT_POTION);

		CITY_TYPE cityType = GameInfo.I._cityInfo[UserInfo.I._stage.Get()].cityType;
		float oriTime = GameInfo.I._patrolInfo[(int)cityType].time.Get();
		// An ability of 20 turns a 600-second patrol into 720 seconds.
		float time = oriTime + (oriTime * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.PATROL_TIME) / 100.0f);

		TextManager.I.SetText(_numText[0], GameSetting.I.GetTimeText(time, true));

		TimePriceInfo timePriceInfo = GameInfo.I._patrolInfo[(int)cityType];
		int price = timePriceInfo.value.Get();

		// The price turns red when the potion balance can't cover it.
		if(UserInfo.I.CheckMoney(price, MONEY_TYPE.POTION))
		{
			_numText[1].color = Color.white;
		}
		else
		{
			_numText[1].color = Color.red;
		}
		
		TextManager.I.SetText(_numText[1], price.ToString());
		// The icon sprite name is "icon_" plus the lowercased moneyType, and the icon is offset by
		// half the number's width.
		_moneySprite.SetSprite("icon_" + timePriceInfo.moneyType.ToString().ToLower());
		_moneySprite.transform.localPosition = new Vector3(10.0f + (_numText[1].preferredWidth / 2.0f), -11.0f, -1.0f);
	}
}
