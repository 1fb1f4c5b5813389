/*
 * Shows the reward cards given before the gate boss. SetInfo draws and grants one gold-card reward
 * per card and saves, then title, icon and OK button appear in sequence. ClosePopup is ignored
 * until that button appears.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// @project Android : ///myPizza
/// @date 제작 날짜 : 2015-09-14
/// @brief 게이트 보스 전 보상 카드 팝업
/// </summary>
public class GateRewardPopup : BasePopup
{
    public UnityEngine.UI.Text _titleText;
	public TitleAnimation _titleAni;
    public Animation _iconAnimation;
    public RewardCard[] _rewardCard;
    public GameObject   _buttonObj;
	public UnityEngine.UI.Text _buttonText;

    public void Init()
    {
        // Gives each card its array index and a null first argument.
        for (int i = 0; i < _rewardCard.Length; i++)
        {
            _rewardCard[i].Init(null, i);
        }
    }

    public override void SetInfo(DelegateHandler OnPopupClose)
    {
        base.SetInfo(OnPopupClose);

		_titleAni.gameObject.SetActive(false);
        _iconAnimation.gameObject.SetActive(false);
        _buttonObj.SetActive(false);

        TextManager.I.SetText(_titleText, 423);
		TextManager.I.SetText(_buttonText,TEXT.OK);

        for(int i = 0; i < _rewardCard.Length; i++)
        {
            // Every card reads the same GATE reward table for the city type of the best stage.
            // Each card calls GetRewardIndex separately, so the cards can show different rewards.
            RewardInfo info = GameInfo.I.GetRewardInfo(REWARD_INFO_TYPE.GATE, CARD_TYPE.CARD_GOLD, GameInfo.I._cityInfo[UserInfo.I._bestStage.Get()].cityType);
            int index = GameInfo.I.GetRewardIndex(info);
            REWARD_TYPE rewardType = (REWARD_TYPE)info.rewardType[index];
            int rewardValue = GameInfo.I.GetRewardNum(info, index);
            // Each reward is granted as its card is filled, before any animation plays, and
            // UserInfo.Save persists them all once after the loop.
            UserInfo.I.SetRewardData(rewardType, rewardValue, -1);
            _rewardCard[i].SetCardType(CARD_TYPE.CARD_GOLD);
            _rewardCard[i].SetRewardInfo(rewardType, rewardValue, 0, PATROL_TYPE.NORMAL);
        }

        UserInfo.Save();

        StartCoroutine(PlayAnimation());
    }

    private IEnumerator PlayAnimation()
    {
		_titleAni.View ();
        yield return new WaitForSeconds(1f);

        _iconAnimation.gameObject.SetActive(true);
        _iconAnimation.Play();
        yield return new WaitForSeconds(_iconAnimation.clip.length);

        _buttonObj.SetActive(true);
    }


    public override void ClosePopup()
    {
        if(_buttonObj.activeInHierarchy == false)
            return;

        base.ClosePopup();
    }
}
