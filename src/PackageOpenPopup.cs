/*
 * Shows the result of buying a package. SetInfo hides every element, lays out one reward card per
 * reward in the package and grants each reward through UserInfo. When the package has a bonus, it
 * also prepares an item grade-up preview. It then charges the price, saves, logs an analytics
 * event and starts PlayAnimation. SetInfo sets _isItemUp and the coroutine reads it to choose its
 * sequence. ClosePopup is refused until the coroutine shows the button, so the popup cannot close
 * mid-animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PackageOpenPopup : BasePopup
{
    /// <summary>
    /// Grid step between reward cards: 170 across each of the four columns and 253 down each row.
    /// </summary>
    const int _cardWidth = 170;
    const int _cardHeight = 253;

    public Text _titleText;
    public TitleAnimation _titleAni;
    public RewardCard[] _rewardCard;
    public tk2dSprite _iconSprite;
    public Animation _iconAnimation;
    public Animation _lightAnimation;
    public Animation _itemNameAnimation;
    public Text _itemNameText;
    public Animation _curItemAnimation;
    public tk2dSprite _curItemSprite;
    public tk2dSprite _curGradeSprite;
    public Animation _upItemAnimation;
    public tk2dSprite _upItemSprite;
    public tk2dSprite _upGradeSprite;
    public GameObject _effectObj;
    public Animation _arrowAnimation;
    public Text _buttonText;
    public GameObject _buttonObj;
    /// <summary>
    /// True only when SetInfo prepared a grade-up preview; PlayAnimation branches on it.
    /// </summary>
    bool _isItemUp = false;
    /// <summary>
    /// Count of rewards in the package; cards are indexed directly by it, so it must not exceed
    /// _rewardCard.Length.
    /// </summary>
    int _cardNum = 0;

    public void Init()
    {
        for(int i=0;i<_rewardCard.Length;i++)
        {
            // Each card gets null and its own position in the array.
            _rewardCard[i].Init(null, i);
        }
    }

    public void SetInfo(int index, DelegateHandler OnPopupClose)
    {
        base.SetInfo(OnPopupClose);

        // Everything is hidden and reset first, so reopening the popup shows nothing left over
        // from the previous purchase.
        _titleAni.gameObject.SetActive(false);

        for(int i=0;i<_rewardCard.Length;i++)
        {
            _rewardCard[i].SetCardType(CARD_TYPE.CARD_BASIC);
            _rewardCard[i].gameObject.SetActive(false);
        }

        _iconAnimation.gameObject.SetActive(false);
        _lightAnimation.gameObject.SetActive(false);
        _itemNameAnimation.gameObject.SetActive(false);
        _curItemAnimation.gameObject.SetActive(false);
        _upItemAnimation.gameObject.SetActive(false);
        _arrowAnimation.gameObject.SetActive(false);

        // Puts the current-item preview back at the origin so each showing starts from the same
        // place.
        _curItemAnimation.transform.localPosition = new Vector3(0f, 0f, 0f);
        _isItemUp = false;

        _buttonObj.SetActive(false);

        _iconSprite.SetSprite("shop_package_" + index);

        // Title text id is 427 plus the package index, so packages 0, 1 and 2 use texts 427, 428
        // and 429, followed by text 430.
        string title = TextInfo.I.GetText(427 + index) + " " + TextInfo.I.GetText(430);

        TextManager.I.SetText(_titleText, title);

        ProductInfo info = GameInfo.I._packageInfo[index];

        // type and num are parallel comma-separated lists, and entry i of each describes reward i.
        // For example, type "1,3" with num "100,2" gives two cards.
        string[] type = info.type.Get().Split(',');
        string[] num = info.num.Get().Split(',');

        _cardNum = type.Length;

        // The light rises 10 units per package index: index 0 sits at y -20 and index 2 at y 0.
        _lightAnimation.transform.localPosition = new Vector3(0f, -20f + (10f * index), 1f);

        // More than four cards need a second row, so the grid starts higher and the title, button
        // and icon move outward.
        Vector3 startPos = _cardNum > 4 ? new Vector3(-255f, 130f, -2f) : new Vector3(-255f, 38f, -2f);

        if(_cardNum > 4)
        {
            _titleAni.transform.localPosition = new Vector3(0f, 284f, -2f);
            _buttonObj.transform.localPosition = new Vector3(0f, -477f, -1f);
            _iconAnimation.transform.localPosition = index == 2 ? new Vector3(0f, 396.5f, -2f) : new Vector3(0f, 426.5f, -2f);
        }
        else
        {
            _titleAni.transform.localPosition = new Vector3(0f, 192f, -2f);
            _buttonObj.transform.localPosition = new Vector3(0f, -284f, -1f);
            _iconAnimation.transform.localPosition = new Vector3(0f, 330.5f, -2f);
        }

        for(int i=0;i<_cardNum;i++)
        {
            // Four cards per row. For i = 5, xIndex is 1 and yIndex is 1, so the card sits at
            // startPos + (170, -253).
            int xIndex = i % 4;
            int yIndex = i / 4;

            _rewardCard[i].transform.localPosition = startPos + new Vector3(xIndex * _cardWidth, -yIndex * _cardHeight, 0f);
            _rewardCard[i].gameObject.SetActive(true);

            REWARD_TYPE rewardType = (REWARD_TYPE)(int.Parse(type[i]));
            int rewardNum = int.Parse(num[i]);

            // Hero and medal rewards take an index from GetPackageHeroIndex and pass the same one
            // to UserInfo and the card. Other rewards pass -1 to UserInfo and 0 to the card.
            if(rewardType == REWARD_TYPE.HERO || rewardType == REWARD_TYPE.MEDAL)
            {
                int rewardIndex = UserInfo.I.GetPackageHeroIndex();

                UserInfo.I.SetRewardData(rewardType, rewardNum, rewardIndex);
                _rewardCard[i].SetRewardInfo(rewardType, rewardNum, rewardIndex, PATROL_TYPE.NORMAL);
            }
            else
            {
                UserInfo.I.SetRewardData(rewardType, rewardNum, -1);
                _rewardCard[i].SetRewardInfo(rewardType, rewardNum, 0, PATROL_TYPE.NORMAL);
            }
        }

        if(info.bonus.Get() > 0)
        {
            // The preview is offered only when the player owns items and CheckItemAllS reports
            // false.
            if(UserInfo.I._itemList.Count != 0 && !UserInfo.I.CheckItemAllS())
            {
                _isItemUp = true;

                ItemInfo curItemInfo = UserInfo.I.GetItemInfo(UserInfo.I.GetItemUpIndex());

                TextManager.I.SetText(_itemNameText, 1501 + curItemInfo.index.Get());
                _curItemSprite.SetSprite("item_" + curItemInfo.index.Get());
                _curGradeSprite.SetSprite("item_rank_" + curItemInfo.gradeType.ToString().ToLower());

                // The current-grade sprite is set before this line because the lowered grade is
                // written back into curItemInfo; that lowered value then picks the upgraded sprite
                // below.
                curItemInfo.gradeType = (GRADE_TYPE)((int)curItemInfo.gradeType - 1);

                _upGradeSprite.SetSprite("item_rank_" + curItemInfo.gradeType.ToString().ToLower());

                if(curItemInfo.gradeType == GRADE_TYPE.S)
                {
                    _upItemSprite.SetSprite("item_" + curItemInfo.index.Get() + "_s");
                    _effectObj.SetActive(true);
                }
                else
                {
                    _upItemSprite.SetSprite("item_" + curItemInfo.index.Get());
                    _effectObj.SetActive(false);
                }
            }
        }

        TextManager.I.SetText(_buttonText, TEXT.OK);

        // The price string is parsed and subtracted, then saved after the rewards have been
        // recorded.
        UserInfo.I.SetMoney(-int.Parse(info.price.Get()), info.moneyType, false);
        UserInfo.Save();

        string eventName;

        // Index 0 maps to Package_S and 1 to Package_L; any other index maps to Package_XL.
        if(index == 0)
        {
            eventName = "Package_S";
        }
        else if (index == 1)
        {
            eventName = "Package_L";
        }
        else
        {
            eventName = "Package_XL";
        }

        NAnalyticsManager.Instance.Event("Cash", eventName);

        StartCoroutine(PlayAnimation());
    }

    /// <summary>
    /// The title plays for 1 second, the light starts at 80% of the icon clip, and Light switches
    /// to LightRotation after 10% of its clip. In the grade-up branch the name, current item, arrow
    /// and upgraded item each wait their full clip, and the button appears last.
    /// </summary>
    IEnumerator PlayAnimation()
    {
        _titleAni.View();

        yield return new WaitForSeconds(1f);

        _iconAnimation.gameObject.SetActive(true);
        _iconAnimation.Play();

        yield return new WaitForSeconds(_iconAnimation.clip.length * 0.8f);

        _lightAnimation.gameObject.SetActive(true);
        _lightAnimation.Play("Light");

        SfxAudio.I.Play(SFX_TYPE.REWARD);

        yield return new WaitForSeconds(_lightAnimation.clip.length * 0.1f);

        _lightAnimation.Play("LightRotation");

        if(_isItemUp)
        {
            _itemNameAnimation.gameObject.SetActive(true);
            _itemNameAnimation.Play();

            _curItemAnimation.gameObject.SetActive(true);

            yield return new WaitForSeconds(_itemNameAnimation.clip.length);

            _curItemAnimation.Play();

            yield return new WaitForSeconds(_curItemAnimation.clip.length);

            _arrowAnimation.gameObject.SetActive(true);
            _arrowAnimation.Play();

            yield return new WaitForSeconds(_arrowAnimation.clip.length);

            _upItemAnimation.gameObject.SetActive(true);
            _upItemAnimation.Play();

            yield return new WaitForSeconds(_upItemAnimation.clip.length);
            _buttonObj.SetActive(true);
        }
        else
        {
            _buttonObj.SetActive(true);
        }
    }

    public override void ClosePopup()
    {
        // Close requests are ignored while the button is hidden, which keeps the popup open until
        // PlayAnimation finishes.
        if(!_buttonObj.activeInHierarchy)
        {
            return;
        }

        base.ClosePopup();
    }
}
