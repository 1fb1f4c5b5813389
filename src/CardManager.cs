/*
 * Runs the end-of-stage card reward sequence. GetCard flies each collected card on a curve into
 * one of four top slots. ShowReward, or a landing card once the game is clear, pads the list with
 * empty cards and starts a background slide that Update drives. When the slide ends, the cards
 * move straight into the large reward row. In that phase, the landing of the card with index 3
 * grants the rewards and calls the callback given to Init. _isShowReward splits OnMoveEnd between
 * the collecting phase and the reveal phase.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardManager : MonoBehaviour {

    private const float _moveTime = 0.5f;
    private const int totalReward = 4;
    

    public GameObject   _cardBG;
    public GameObject   _cardBack;
    public RewardCard[] _rewardCards;
    
    private DelegateHandler _OnRewardEnd;

    private List<RewardCard> _cardList = new List<RewardCard>();
    /// <summary>
    /// Slot positions for the four small cards while collecting; a card's position in _cardList
    /// picks its slot.
    /// </summary>
    Vector3	[] topPos = new Vector3[] {
                                        new Vector3(-93 , 554 , -5),
                                        new Vector3(-31 , 554 , -5),
                                        new Vector3(31 , 554 , -5),
                                        new Vector3(93 , 554 , -5) };
    /// <summary>
    /// Final positions of the four cards in the reveal row, also chosen by list position.
    /// </summary>
    Vector3[] rewardPos = new Vector3[] { 
                                        new Vector3(-255 , 38 , -17) ,
                                        new Vector3(-85,38,-17),
                                        new Vector3(85,38,-17),
                                        new Vector3(255,38,-17) };


    private float _curTime;
    private bool _isMoveCardBG = false;
    private bool _isShowReward = false;

    private int _stage;

    public void Init(DelegateHandler OnRewardEnd)
    {
        _OnRewardEnd = OnRewardEnd;
    }

    public void GetCard(Vector3 startPos)
    {
        // 토탈 보상 4개
        if (_cardList.Count > 3)
            return;

        // The card object, its Init index and its slot all come from the current list count, so
        // the first call uses _rewardCards[0] and topPos[0] and later calls fill the slots in
        // order.
        RewardCard card = _rewardCards[_cardList.Count];
        card.gameObject.SetActive(true);
        card.Init(OnMoveEnd, _cardList.Count);
        card.SetCardType(GameInfo.I.GetCardType());
        card.SetInfo(startPos, topPos[_cardList.Count], new Vector3(0.34f, 0.34f, 1f), new Vector3(0.34f, 0.34f, 1f), CARD_MOVE_TYPE.CURVE, 1.0f, 0.5f);

        // A basic card plays the coin sound, any other the jewel sound.
        SfxAudio.I.Play( card.GetCardType() == CARD_TYPE.CARD_BASIC ? SFX_TYPE.CARD_COIN : SFX_TYPE.CARD_JEWEL);
        _cardList.Add(card);
    }

    void Update()
    {
        MoveCardBG();
    }

    void MoveCardBG()
    {
        if (_isMoveCardBG == false)
            return;

        // Fraction of the half-second slide that has elapsed; 0.25 seconds after the start this is
        // 0.5, which places the background at y 307.5, halfway between 550 and 65.
        float time = (Time.time - _curTime) / _moveTime;

        // Clamping to 1 puts the background exactly on its end position on the last frame, and
        // clearing the flag makes the reveal start only once.
        if (time >= 1.0f)
        {
            _isMoveCardBG = false;
            time = 1.0f;
            _cardBack.gameObject.SetActive(false);
            SetRewardCard();
        }

        _cardBG.transform.localPosition = Vector3.Lerp(new Vector3(0, 550, -1), new Vector3(0, 65, -1), time);
        
    }


    void SetRewardCard()
    {
        _isShowReward = true;
        for (int i = 0; i < _cardList.Count; ++i)
        {
            // Cards move from where they are now and grow from 0.34 to full scale.
            _cardList[i].SetInfo(_cardList[i].transform.position, rewardPos[i], new Vector3(0.34f, 0.34f, 1f), new Vector3(1f, 1f, 1f), CARD_MOVE_TYPE.STRAIGHT, 0.3f);
        }
    }

    void MakeEmptyCard()
    {
        int cardCount = _cardList.Count;

        // Empty cards are taken from the end of _rewardCards so they skip the objects used by real
        // cards; with two real cards, _rewardCards[3] gets index 2 and slot 2, and _rewardCards[2]
        // gets index 3 and slot 3.
        for (int i = 0; i < totalReward - cardCount; ++i)
        {
            RewardCard card = _rewardCards[_rewardCards.Length - 1 - i];
            card.gameObject.SetActive(true);
            card.Init(OnMoveEnd, cardCount + i);
            card.SetCardType(CARD_TYPE.CARD_NONE);
			card.transform.position = topPos[cardCount + i];
            _cardList.Add(card);
        }
    }

    public void ShowReward(int stage)
    {
        _stage = stage;

		// Nothing starts while any card is still flying; the CARD_UP branch of OnMoveEnd starts
		// the same sequence once the game is clear.
		if(isMovingCard() == false)
		{
		  MakeEmptyCard();
		  _isMoveCardBG = true;
		  _curTime = Time.time;
	    }
    }
    
    private void OnMoveEnd(int index)
    {
        if (_isShowReward)
        {
            SfxAudio.I.Play(SFX_TYPE.CARD_SHOW);      

            // 다 움직였을 때
            if (index == totalReward - 1)
            {
                // The stage passed to ShowReward picks the city whose reward table is used for
                // every card.
                CITY_TYPE cityType = GameInfo.I._cityInfo[_stage].cityType;


                for (int i = 0; i < _cardList.Count; ++i)
                {
                    CARD_TYPE cardType = _cardList[i].GetCardType();


                    // Empty padding cards give no reward.
                    if (cardType != CARD_TYPE.CARD_NONE)
                    {
                        if (GameTutorial.I.Check())
                        {
                            // 튜토리얼중일 때
                            UserInfo.I.SetRewardData(REWARD_TYPE.GOLD, GameInfo.I._baseValueInfo.tutorialCardGold.Get(), -1);
                            _cardList[i].SetRewardInfo(REWARD_TYPE.GOLD,
                                GameInfo.I._baseValueInfo.tutorialCardGold.Get(), 0, PATROL_TYPE.NORMAL);
                        }
                        else
                        {
                            // 튜토리얼 x
                            RewardInfo rewardInfo = GameInfo.I.GetRewardInfo(REWARD_INFO_TYPE.INGAME, cardType, cityType);

                            // Reward type and amount both come from the same rewardIndex chosen
                            // for this card's type and city.
                            int rewardIndex = GameInfo.I.GetRewardIndex(rewardInfo);
                            REWARD_TYPE rewardType = (REWARD_TYPE)rewardInfo.rewardType[rewardIndex];

                            int rewardNum = GameInfo.I.GetRewardNum(rewardInfo, rewardIndex);

                            // Hero rewards take a hero index from UserInfo, which is both stored
                            // and shown on the card; other rewards pass -1 to storage and 0 to the
                            // card.
                            if (rewardType == REWARD_TYPE.HERO)
                            {
                                int rewardHeroIndex = UserInfo.I.GetRewardHeroIndex();
                                UserInfo.I.SetRewardData(rewardType, rewardNum, rewardHeroIndex);
                                _cardList[i].SetRewardInfo(rewardType, rewardNum, rewardHeroIndex, PATROL_TYPE.NORMAL);
                            }
                            else
                            {
                                UserInfo.I.SetRewardData(rewardType, rewardNum, -1);
                                _cardList[i].SetRewardInfo(rewardType, rewardNum, 0, PATROL_TYPE.NORMAL);
                            }
                        }
                    }
                }

                // Called only after every card's reward has been stored and shown.
                _OnRewardEnd();
            }
        }
        else
        {
            // Collecting phase: a card has landed in its top slot.
            SfxAudio.I.Play(SFX_TYPE.CARD_UP);
            if (GameSetting.I.isGameClear == true)
            {
                if(isMovingCard() == false)
				{
                    MakeEmptyCard();
                    _isMoveCardBG = true;
                    _curTime = Time.time;
				}
            }
        }
    }

	private bool isMovingCard()
	{
		for (int i = 0; i < _cardList.Count; ++i)
		{
			if(_cardList[i].CheckMoving() == true)
				return true;
		}
		
		return false;
	}

    public void Release()
    {
        // Only empties the list; the card objects stay active.
        _cardList.Clear();
    }
}
