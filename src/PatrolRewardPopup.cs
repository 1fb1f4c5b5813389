/*
 * Rolls and grants a finished patrol's rewards, one per card, then reveals them with a timed
 * animation. The close button stays hidden, and ClosePopup does nothing, until that animation
 * ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PatrolRewardPopup : BasePopup 
{
	public Text		_titleText;
	public TitleAnimation _titleAni;
	public Animation	_iconAnimation;
	public RewardCard[]	_rewardCard;
	public GameObject	_buttonObj;
	public Text			_buttonText;

	public void Init()
	{
		for(int i = 0 ; i < _rewardCard.Length ; ++i)
		{
			_rewardCard[i].Init(null, i);
		}
	}

	public void SetInfo(int heroIndex, DelegateHandler OnPopupClose)
	{
		SetInfo(OnPopupClose);

		_titleAni.gameObject.SetActive(false);
		_iconAnimation.gameObject.SetActive(false);
		_buttonObj.SetActive(false);

		TextManager.I.SetText(_titleText, 328);
		TextManager.I.SetText(_buttonText, TEXT.TOUCH);
		
		// Reads the hero's patrolCity and patrolType, so this must run while they still describe
		// the finished patrol.
		HeroInfo heroInfo = UserInfo.I.GetHeroInfo(heroIndex);
		CITY_TYPE cityType = heroInfo.patrolCity;
		PATROL_TYPE type = heroInfo.patrolType;

		CARD_TYPE cardType = CARD_TYPE.CARD_BASIC;

		for(int i = 0 ; i < _rewardCard.Length ; ++i)
		{
			// A potion patrol turns only the last card gold; with three cards, cards 0 and 1 stay
			// basic.
			if(type == PATROL_TYPE.POTION && i == (_rewardCard.Length - 1))
			{
				cardType = CARD_TYPE.CARD_GOLD;
			}

			RewardInfo rewardInfo = GameInfo.I.GetRewardInfo(REWARD_INFO_TYPE.PATROL, cardType, cityType);
			int randIndex = GameInfo.I.GetRewardIndex(rewardInfo);
			REWARD_TYPE rewardType = (REWARD_TYPE)rewardInfo.rewardType[randIndex];
			int value = GameInfo.I.GetRewardNum(rewardInfo, randIndex);

			_rewardCard[i].SetCardType(cardType);

			// Medal rewards need a medal index from UserInfo for both saving and display; other
			// rewards save with -1 and display 0.
			if(rewardType == REWARD_TYPE.MEDAL)
			{
				int medalIndex = UserInfo.I.GetRewardMedalIndex();
				UserInfo.I.SetRewardData(rewardType, value, medalIndex);
				_rewardCard[i].SetRewardInfo(rewardType, value, medalIndex, type);
			}
			else
			{
				UserInfo.I.SetRewardData(rewardType, value, -1);
				_rewardCard[i].SetRewardInfo(rewardType, value, 0, type);
			}
		}

		// Rewards are granted and saved here, before any animation plays.
		UserInfo.Save();

		UserInfo.I.SetRecord(1, RECORD_TYPE.PATROL_COUNT);
		// Any type other than NORMAL is logged as Stimulant.
		NAnalyticsManager.Instance.Event("Patrol", type == PATROL_TYPE.NORMAL ? "Normal" : "Stimulant");

		StartCoroutine(PlayAnimation());
	}

	/// <summary>
	/// The title plays for a fixed second and the icon for its clip's length; only then does the
	/// button appear.
	/// </summary>
	IEnumerator PlayAnimation()
	{
		_titleAni.View();
		yield return new WaitForSeconds(1.0f);

		_iconAnimation.gameObject.SetActive(true);
		_iconAnimation.Play();
		yield return new WaitForSeconds(_iconAnimation.clip.length);

		_buttonObj.SetActive(true);
	}

	protected override void OnClose()
	{
		// Next runs before base.OnClose and advances only the tutorial's PATROL_RETURN step;
		// outside the tutorial, Check makes it do nothing.
		if(UserInfo.I._homeTutorialType == HOME_TUTORIAL_TYPE.PATROL_RETURN)
			HomeTutorial.I.Next();
		base.OnClose();
	}

	public override void ClosePopup()
	{
		if(_buttonObj.activeInHierarchy == false)
			return;

		base.ClosePopup();
	}
}
