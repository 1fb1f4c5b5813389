/*
 * Runs the patrol screen, which lists the owned heroes that are not equipped and not injured. The
 * player selects a tile to send that hero out, recall an ongoing patrol early for potions, or
 * collect a finished one. Potions can also be bought with rubies or granted by watching an ad.
 * Every frame eases the list scroll, counts down the ad cooldown and polls tiles for ended
 * patrols. After each state change, OnRefresh rebuilds the list, status text and notice badge.
 * Popups opened here disable home scrolling, and their close, cancel or completion paths enable it
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PatrolScene : BaseScene
{
    public PatrolBackPopup _patrolBackPopup;
    public PatrolPopup _patrolPopup;
    public PotionPopup _potionPopup;
    public PatrolRewardPopup _patrolRewardPopup;
    public GameObject _patrolBoxPrefab;
    public tk2dUIScrollableArea _scrollArea;
    public Text _titleText;
    public Text _tipText;
    public Text _timeText;
    public Text _timeValueText;
    public tk2dSprite _citySprite;
    public Text _cityText;
    public ChangeAbleText _changeAbleText;
    public Text[] _buttonText;
    public tk2dSlicedSprite _adButtonSprite;
    public Text _adTimeText;
    public Text _patrolText;
    public Text _msgText;

    bool _isScrollMove = false;                    //스크롤 이동여부
    Vector3 _startPos;                             //시작위치
    Vector3 _targetPos;                            //타겟위치
    /// <summary>
    /// Progress runs from 0 toward 1 in steps of 0.1 per frame, so one scroll ease lasts about ten
    /// frames.
    /// </summary>
    float _moveProgress = 0;                       //움직임 진행률

    /// <summary>
    /// Tiles are reused across refreshes; tiles beyond the current hero count stay hidden rather
    /// than destroyed.
    /// </summary>
    List<PatrolBox> _patrolBoxList = new List<PatrolBox>();

    /// <summary>
    /// This is a slot in the tile list, not a hero index, and -1 means nothing has been touched
    /// since start or release.
    /// </summary>
    int _curSelectIndex = -1;

    //--------------------------------------------------------------------------------------------------------------------
    //기본 설정
    //--------------------------------------------------------------------------------------------------------------------

    //시작
	void Start () 
    {
        // Both components are initialized here before OnRefresh calls into the text component.
        _patrolRewardPopup.Init();
        _changeAbleText.Init();

        TextManager.I.SetText(_titleText, 301);
        TextManager.I.SetText(_tipText, 302);
        TextManager.I.SetText(_timeText, 303);
        TextManager.I.SetText(_buttonText[0], 315);
        TextManager.I.SetText(_buttonText[1], 307);
        TextManager.I.SetText(_msgText, 52);

        OnRefresh();

        SetCity();
	}

    //갱신
    void Update()
    {
        // Per-frame order: the scroll ease, then the ad countdown (which can trigger a full
        // refresh when it expires), then the patrol timers.
        ScrollCorrection();
        ViewAdTime();
        SetPatrolTime();
    }

    //출병 시간 확인
    void SetPatrolTime()
    {
        for (int i = 0; i < _patrolBoxList.Count; i++)
        {
            // When a tile returns true, any open recall popup for that same hero is closed so it
            // is not left acting on that hero, the badge is recounted and the hero scene is
            // refreshed.
            if(_patrolBoxList[i].SetPatrolTime())
            {
                if (_patrolBackPopup.gameObject.activeInHierarchy && _patrolBackPopup.GetHeroIndex() == _patrolBoxList[i].GetHeroIndex())
                {
                    _patrolBackPopup.ClosePopup();
                }

                CheckNotice();

                _homeDelegate.OnRefreshScene(SCENE_TYPE.HERO);
            }
        }
    }

    //광고 제한 시간 확인
    void ViewAdTime()
    {
        // An empty stored time means the free potion is available, so there is nothing to count
        // down.
        if (string.IsNullOrEmpty(UserInfo.I._adTime[(int)AD_TIME_TYPE.FREE_POTION]))
        {
            return;
        }

        // The remaining time is the ad delay minus the seconds since the stored time. For example,
        // a 600 s delay with 610 s elapsed gives -10, which ends the wait.
        float time = GameInfo.I.GetAdDelay(AD_TIME_TYPE.FREE_POTION) - UserInfo.I.GetDateSecond(UserInfo.I._adTime[(int)AD_TIME_TYPE.FREE_POTION]);

        if (time < 0)
        {
            // Clearing the stored time makes the reward available again. It is saved, and
            // OnRefresh switches the button back, so this branch runs once per expiry.
            UserInfo.I._adTime[(int)AD_TIME_TYPE.FREE_POTION] = string.Empty;
            time = 0;
            UserInfo.Save();
            OnRefresh();
        }
        else
        {
            TextManager.I.SetText(_adTimeText, GameSetting.I.GetTimeText(time));
        }

    }

    //--------------------------------------------------------------------------------------------------------------------
    //스크롤 관련
    //--------------------------------------------------------------------------------------------------------------------

    //스크롤 정렬
    void ScrollCorrection()
    {
        if (!_isScrollMove)
        {
            return;
        }

        _moveProgress += 0.1f;
        // The eased object is the template's parent, the container holding every tile.
        _patrolBoxPrefab.transform.parent.transform.localPosition = Vector3.Lerp(_startPos, _targetPos, _moveProgress);

        if (_moveProgress >= 1.0f)
        {
            // Once progress reaches 1, the container ends exactly on the target and progress
            // resets for the next selection.
            _patrolBoxPrefab.transform.parent.transform.localPosition = Vector3.Lerp(_startPos, _targetPos, 1);
            _isScrollMove = false;
            _moveProgress = 0;
        }
    }

    //--------------------------------------------------------------------------------------------------------------------
    //영웅 리스트 설정
    //--------------------------------------------------------------------------------------------------------------------

    //출병 리스트 설정
    void SetPatrolList()
    {
        // All tiles are hidden first, and only as many as there are eligible heroes are shown
        // again below.
        for (int i = 0; i < _patrolBoxList.Count; i++)
        {
            _patrolBoxList[i].gameObject.SetActive(false);
        }

        List<int> list = new List<int>();

        for (int i = 0; i < GameInfo.I._heroInfo.Count; i++)
        {
            HeroInfo heroInfo = UserInfo.I.GetHeroInfo(i);

            // An eligible hero is owned (non-null info), not equipped and has no injury time.
            // Because i walks the game's hero table, the list holds hero indices.
            if (heroInfo != null && !UserInfo.I.CheckEquip(i) && string.IsNullOrEmpty(heroInfo.injuryTime))
            {
                list.Add(i);
            }
        }

        for (int i = 0; i < list.Count; i++)
        {
            PatrolBox box;
            if (_patrolBoxList.Count > i)
            {
                box = _patrolBoxList[i];
                box.gameObject.SetActive(true);
            }
            else
            {
                GameObject boxObj = Instantiate(_patrolBoxPrefab);
                boxObj.transform.parent = _patrolBoxPrefab.transform.parent;
                boxObj.gameObject.SetActive(true);
                box = boxObj.GetComponent<PatrolBox>();
                _patrolBoxList.Add(box);
            }
            // Each tile receives its slot and its hero index. Selection and scrolling use the
            // slot, while UserInfo lookups use GetHeroIndex.
            box.SetInfo(i, list[i]);
        }

        // This counts rows beyond the first, at 283 units each. For example, 7 heroes give (7 - 1)
        // / 3 = 2, a content length of 566. Up to 3 heroes give 0, and so does an empty list,
        // because -1 / 3 truncates to 0.
        int height = (list.Count - 1) / 3;

        // The container position is read before ContentLength is set and written back after it,
        // which keeps the list where it was across the resize.
        Vector3 pos = _patrolBoxPrefab.transform.parent.localPosition;
        _scrollArea.ContentLength = height <= 0 ? 0 : height * 283;
        // The message sits 200 units below the end of the content.
        _msgText.transform.localPosition = new Vector3(0, -_scrollArea.ContentLength - 200, -1);
        _patrolBoxPrefab.transform.parent.localPosition = pos;
        list.Clear();
    }

    //출병 개수 설정
    void SetPatrolNumText()
    {
        int patrol = 0;
        int complete = 0;

        for (int i = 0; i < _patrolBoxList.Count; i++)
        {
            // Boxes left hidden by a shorter list keep the state of the hero they showed last.
            if (!_patrolBoxList[i].gameObject.activeSelf)
            {
                continue;
            }
            if (_patrolBoxList[i].GetState() == PATROL_STATE.PATROL)
            {
                patrol++;
            }
            else if (_patrolBoxList[i].GetState() == PATROL_STATE.COMPLETE)
            {
                complete++;
            }
        }

        // Finished patrols take priority: any complete tile shows text 306. Otherwise, zero on
        // patrol shows 304, and, say, 2 on patrol formats 2 into 305.
        if (complete != 0)
        {
            TextManager.I.SetText(_patrolText, 306);
        }
        else
        {
            if (patrol == 0)
            {
                TextManager.I.SetText(_patrolText, 304);
            }
            else
            {
                TextManager.I.SetText(_patrolText, string.Format(TextInfo.I.GetText(305), patrol));
            }
        }
    }
    
    //--------------------------------------------------------------------------------------------------------------------
    //
    //--------------------------------------------------------------------------------------------------------------------

    //갱신
    public override void OnRefresh()
    {
        SetCity();
        _changeAbleText.SetText();

        // An empty ad time gives the yellow button labeled with the free amount. Otherwise the
        // button is off and ViewAdTime writes the countdown into its label every frame.
        if (string.IsNullOrEmpty(UserInfo.I._adTime[(int)AD_TIME_TYPE.FREE_POTION]))
        {
            _adButtonSprite.SetSprite("btn_2_yellow");
            TextManager.I.SetText(_adTimeText, string.Format(TextInfo.I.GetText(308), GameInfo.I._baseValueInfo.freePotion.Get()));
        }
        else
        {
            _adButtonSprite.SetSprite("btn_2_off");
        }

        // The list must be rebuilt before counting, because SetPatrolNumText reads the states of
        // the active tiles.
        SetPatrolList();
        SetPatrolNumText();

        // The rebuild may place a different hero in the remembered slot, so that slot is
        // deselected; _curSelectIndex keeps its value.
        if (_curSelectIndex >= 0)
        {
            _patrolBoxList[_curSelectIndex].SetSelect(false);
        }

        CheckNotice();
    }

    void CheckNotice()
    {
        int coolTime = 0;
        int complete = 0;

        // This counts every owned hero, not just the listed ones. A hero with a patrol city counts
        // as cooling down when patrolTime is nonzero, and as complete when it is zero.
        for (int i = 0; i < UserInfo.I._heroList.Count; i++)
        {
            if (UserInfo.I._heroList[i].patrolCity != CITY_TYPE.NONE)
            {
                if (UserInfo.I._heroList[i].patrolTime.Get() != 0)
                {
                    coolTime++;
                }
                else
                {
                    complete++;
                }
            }
        }

        // No hero out at all shows "!". Any complete heroes show their count, so 2 complete and 1
        // cooling show "2". Only cooling heroes hide the badge.
        if (coolTime == 0 && complete == 0)
        {
            _homeDelegate.SetNotice(SCENE_TYPE.PATROL, true, "!");
        }
        else
        {
            if (complete != 0)
            {
                _homeDelegate.SetNotice(SCENE_TYPE.PATROL, true, complete.ToString());
            }
            else
            {
                _homeDelegate.SetNotice(SCENE_TYPE.PATROL, false, null);
            }
        }
    }

    //도시 설정
    void SetCity()
    {
        CITY_TYPE cityType = GameInfo.I._cityInfo[UserInfo.I._stage.Get()].cityType;
        TextManager.I.SetText(_cityText, (int)cityType + 601);
        _citySprite.SetSprite(cityType.ToString().ToLower() + "_landmark_map");

        //출병 정보 설정
        float defaultTimeValue = GameInfo.I._patrolInfo[(int)cityType].time.Get();
        // The weapon ability is a percentage change. For example, a 600 s base with ability -20
        // gives 600 + 600 * -20 / 100 = 480 s.
        float timeValue = defaultTimeValue + (defaultTimeValue * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.PATROL_TIME) / 100);
        TextManager.I.SetText(_timeValueText, GameSetting.I.GetTimeText(timeValue));
    }

    //장군 선택
    void OnSelect(int index)
    {
        if (!InputManager.I.Check())
        {
            return;
        }

        SfxAudio.I.Play(SFX_TYPE.TOUCH09_POP);    //버튼 선택

        // Only touching an unselected tile starts a scroll, to y = row * 283, the same row height
        // SetPatrolList uses. For example, slot 7 is row 2, so the target is y = 566.
        if (!_patrolBoxList[index].IsSelect())
        {
            int line = index / 3;
            _targetPos = new Vector3(0, line * 283, _patrolBoxPrefab.transform.parent.transform.localPosition.z);     //타겟 위치 설정
            _isScrollMove = true;
            _startPos = _patrolBoxPrefab.transform.parent.transform.localPosition;
        }

        // A tile on patrol opens the recall popup instead of toggling; complete and idle tiles
        // toggle their selection.
        if (_patrolBoxList[index].GetState() != PATROL_STATE.COMPLETE)
        {
            if (_patrolBoxList[index].GetState() == PATROL_STATE.PATROL)
            {
                _patrolBackPopup.SetInfo(index, _patrolBoxList[index].GetHeroIndex(), OnPopupClose);
                _homeDelegate.ScrollDisable();
            }
            else
            {
                _patrolBoxList[index].SetSelect(!_patrolBoxList[index].IsSelect());
            }
        }
        else
        {
            _patrolBoxList[index].SetSelect(!_patrolBoxList[index].IsSelect());
        }

        // The previous tile is deselected so it does not stay selected beside this one; touching
        // the same tile again simply toggles it.
        if (_curSelectIndex >= 0 && _curSelectIndex != index)
        {
            _patrolBoxList[_curSelectIndex].SetSelect(false);
        }

        _curSelectIndex = index;
    }

    //출병 팝업
    void OnPatrolPopup(int index)
    {
        if (!InputManager.I.Check())
        {
            return;
        }

        HomeTutorial.I.Action();
        SfxAudio.I.Play(SFX_TYPE.TOUCH03_WINDOW);

        // The slot is remembered here because the popup's choice arrives later in OnPatrol, which
        // sends the tile at _curSelectIndex.
        _curSelectIndex = index;

        _patrolPopup.SetInfo(OnPopupClose);
        _homeDelegate.ScrollDisable();
    }

    //출병
    void OnPatrol(int index)
    {
        _patrolPopup.ClosePopup();

        CITY_TYPE cityType = GameInfo.I._cityInfo[UserInfo.I._stage.Get()].cityType;
        int price = GameInfo.I._patrolInfo[(int)cityType].value.Get();

        // Choice 1 costs the city's potion value. Without enough potions, a dialog offers the
        // potion shop and the method returns before anything is sent.
        if (index == 1)
        {
            if (!UserInfo.I.CheckMoney(price, MONEY_TYPE.POTION))
            {
                // Scrolling stays disabled while the dialog is up; OnPotionShop keeps it disabled,
                // and OnCancel enables it again.
                _homeDelegate.ScrollDisable();
                GameObject popup = PopupManager.I.LoadPopup();
                string title = string.Format(TextInfo.I.GetText(324), TextInfo.I.GetText(904));
                string msg = string.Format(TextInfo.I.GetText(325), TextInfo.I.GetText(904));
                popup.GetComponent<Popup>().Init(title, msg, TEXT.CANCEL, 326, OnPotionShop, OnCancel, 40);
                return;
            }
            else
            {
                UserInfo.I.SetMoney(-price, MONEY_TYPE.POTION, false);
                HomeTutorial.I.Action();
            }
        }

        _homeDelegate.ScrollEnable();
        // The tile at the remembered slot starts a patrol of the chosen type, and then the whole
        // scene refreshes.
        _patrolBoxList[_curSelectIndex].Patrol((PATROL_TYPE)index);
        OnRefresh();
    }

    //장군 귀환
    void OnBack(int index)
    {
        _patrolBackPopup.ClosePopup();
        HeroInfo heroInfo = UserInfo.I.GetHeroInfo(_patrolBoxList[index].GetHeroIndex());
        TimePriceInfo patrolInfo = GameInfo.I._patrolInfo[(int)heroInfo.patrolCity];
        // The remaining time is the boosted duration minus the play time elapsed since patrolTime.
        // For example, base 600, ability 0, patrolTime 100 and play time 400 give 600 - 300 = 300.
        float leftTime = patrolInfo.time.Get() * (1 + GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.PATROL_TIME) / 100) - (TimeInfo.I._playTime - heroInfo.patrolTime.Get());

        if (leftTime < 0)
        {
            leftTime = 0;
        }

        // The price is one unit plus one per refresh interval left. For example, time 600 with
        // refreshCount 6 gives an interval of 100, so 250 s left costs (1 + 2) * price. With 0
        // left it is still 1 * price.
        int price = (1 + (int)(leftTime / (patrolInfo.time.Get() / patrolInfo.refreshCount.Get()))) * (int)patrolInfo.price.Get();

        if (!UserInfo.I.CheckMoney(price, MONEY_TYPE.POTION))
        {
            _homeDelegate.ScrollDisable();
            GameObject popup = PopupManager.I.LoadPopup();
            string title = string.Format(TextInfo.I.GetText(324), TextInfo.I.GetText(904));
            string msg = string.Format(TextInfo.I.GetText(325), TextInfo.I.GetText(904));
            popup.GetComponent<Popup>().Init(title, msg, TEXT.CANCEL, 326, OnPotionShop, OnCancel, 40);
        }
        else
        {
            UserInfo.I.SetMoney(-price, MONEY_TYPE.POTION, false);
            // On payment the tile's patrol completes immediately. When potions are short, the same
            // shop dialog as in OnPatrol appears, and the recall popup stays closed.
            _patrolBoxList[index].PatrolComplete();
            _homeDelegate.ScrollEnable();
            OnRefresh();
        }
    }

    //비약 상점
    void OnPotionShop()
    {
        // Reached from the shortage dialogs and from OnPotionPopup. Closing the potion list runs
        // OnPopupClose, which enables scrolling again.
        _potionPopup.SetInfo(OnPopupClose);
        _homeDelegate.ScrollDisable();
    }

    //비약 팝업
    void OnPotionPopup()
    {
        if (!InputManager.I.Check())
        {
            return;
        }

        SfxAudio.I.Play(SFX_TYPE.TOUCH03_WINDOW);
        OnPotionShop();
    }

    //취소
    void OnCancel()
    {
        _homeDelegate.ScrollEnable();
    }

    //땅값 귀환
    void OnReturn(int index)
    {
        HomeTutorial.I.Action();
        SfxAudio.I.Play(SFX_TYPE.TOUCH09_POP);    //버튼 선택

        // The hero index is read and handed to the reward popup before Return and OnRefresh run,
        // because the rebuild can put a different hero in this slot.
        _patrolRewardPopup.SetInfo(_patrolBoxList[index].GetHeroIndex(), RewardPopupClose);
        _homeDelegate.ScrollDisable();

        _patrolBoxList[index].Return();
        OnRefresh();
    }

    void RewardPopupClose()
    {
        OnPopupClose();
        _homeDelegate.OnRefreshScene(SCENE_TYPE.HERO);
    }

    void OnPopupClose()
    {
        // This is the shared close handler passed to the recall, patrol and potion popups.
        SfxAudio.I.Play(SFX_TYPE.TOUCH08_CANCLE);
        _homeDelegate.ScrollEnable();
        _homeDelegate.OnChangeTop();
    }

    void OnBuyPotioin(int index)
    {
        ProductInfo productInfo = GameInfo.I._potionInfo[index];
        int price = int.Parse(productInfo.price.Get());
        string buyMsg = null;

        // The price is in rubies. When rubies are short, a dialog offers the shop and nothing is
        // charged.
        if (!UserInfo.I.CheckMoney(price, MONEY_TYPE.RUBY))
        {
            SfxAudio.I.Play(SFX_TYPE.TOUCH09_POP);
            GameObject popup = PopupManager.I.LoadPopup();
            string title = string.Format(TextInfo.I.GetText(324), TextInfo.I.GetText(905));
            buyMsg = string.Format(TextInfo.I.GetText(325), TextInfo.I.GetText(905));
            // No cancel handler is passed, so cancelling leaves home scrolling as it was.
            popup.GetComponent<Popup>().Init(title, buyMsg, TEXT.CANCEL, 326, OnShop, null, 70);

            return;
        }

        UserInfo.I.SetMoney(-price, MONEY_TYPE.RUBY, false);
        // The amount granted is count plus bonus, for example 10 + 2 = 12.
        int num = int.Parse(productInfo.num.Get()) + productInfo.bonus.Get();

        // Only product type 1 adds potions and sets the toast message.
        if (int.Parse(productInfo.type.Get()) == 1)
        {
            UserInfo.I.SetMoney(num, MONEY_TYPE.POTION, false);
            buyMsg = string.Format(TextInfo.I.GetText(417), TextInfo.I.GetText(904), num);
        }

        UserInfo.Save();
        ToastManager.I.ViewToast(buyMsg, new Vector3(0, 150, -50), 1);
        SfxAudio.I.Play(SFX_TYPE.COMMON_ADD_ITEM);
        NAnalyticsManager.Instance.Event("Cash", "Stimulant" + num);

        _homeDelegate.ScrollEnable();
        // Both the confirmation and the potion list are closed, then the scene and top bar are
        // refreshed with the new balances.
        _potionPopup.BuyPopupClose();
        _potionPopup.ClosePopup();
        OnRefresh();
        _homeDelegate.OnChangeTop();
    }

    void OnShop()
    {
        _homeDelegate.ScrollEnable();
        _potionPopup.BuyPopupClose();
        // The potion list is closed only if it is showing, and then the shop scene opens on its
        // products category.
        if (_potionPopup.gameObject.activeInHierarchy)
        {
            _potionPopup.ClosePopup();
        }
        _homeDelegate.OnViewScene(SCENE_TYPE.SHOP, SHOP_CATEGORY.PRODUCTS);
    }

    void OnFreePotion()
    {
        if (!InputManager.I.Check())
        {
            return;
        }

        SfxAudio.I.Play(SFX_TYPE.TOUCH09_POP);

        // A stored ad time means the cooldown is still running, so the touch only shows a toast.
        if (!string.IsNullOrEmpty(UserInfo.I._adTime[(int)AD_TIME_TYPE.FREE_POTION]))
        {
            ToastManager.I.ViewToast(TextInfo.I.GetText(421), new Vector3(0, 0, -60), 1);
        }
        else
        {
            if (NVungleManager.Instance.IsReady())
            {
                // The result arrives in the callback. Only ONEND grants potions: it stamps the
                // time first so ViewAdTime begins counting down, then refreshes and saves.
                NVungleManager.Instance.ShowAD((action) =>
                {
                    switch (action)
                    {
                        case NVungleManager.VUNGLE_ACTION.ONEND:
                            UserInfo.I._adTime[(int)AD_TIME_TYPE.FREE_POTION] = UserInfo.I.GetDateString();
                            UserInfo.I.SetMoney(GameInfo.I._baseValueInfo.freePotion.Get(), MONEY_TYPE.POTION, false);
                            OnRefresh();
                            UserInfo.Save();

                            NAnalyticsManager.Instance.Event("Advertisement", "Stimulant");
                            break;

                        case NVungleManager.VUNGLE_ACTION.ONADUNAVAILABLE:
                            ToastManager.I.ViewToast(TextInfo.I.GetText(37), new Vector3(0, 0, -60), 1);
                            break;
                    }
                });
            }
            else
            {
                ToastManager.I.ViewToast(TextInfo.I.GetText(37), new Vector3(0, 0, -60), 1);
            }
        }
    }

    public override void OnChange(int index = 0)
    {
        base.OnChange(index);
        // Every change into this scene ends with a full rebuild through OnRefresh.
        OnRefresh();
    }

    public override void OnRelease()
    {
        for (int i = 0; i < _patrolBoxList.Count; i++)
        {
            Destroy(_patrolBoxList[i].gameObject);
        }

        _patrolBoxList.Clear();
        // The selection is reset because the tiles it indexed are destroyed and the emptied list
        // would no longer hold that slot.
        _curSelectIndex = -1;
        _potionPopup.Release();
    }
}
