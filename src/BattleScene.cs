/*
 * Draws and drives the stage-select screen shown between battles: the current stage and its city,
 * the team-point gauge and its refill timer, the gate-reward gauge, and the landmark HP and damage
 * stats. Start fills every box once. After that, Update runs every frame to tick the team-point
 * timer and to animate gains (team points, gates, stage jumps) from their old values up to the
 * stored ones. Pending gains live in GameSetting.I.gainMoney and GameSetting.I.prevStage, and each
 * animation clears its marker when it finishes. Button handlers open popups around paired
 * ScrollDisable/ScrollEnable calls, spend currency through UserInfo and save, and leave for the
 * GameLoad scene to start a run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Popups and UI elements are assigned in the scene. Handler methods with no callers here (OnSally,
/// OnSkip, OnExchange and the others) are reached from outside, for example by UI message targets.
/// </summary>
public class BattleScene : BaseScene
{
    public InfinitePopup _infinitePopup;
    public BuffPopup _buffPopup;
    public ExchangeResultPopup _exchangeResultPopup;
    public SkipResultPopup _skipResultPopup;
    public StageSkipPopup _stageSkipPopup;
    public SettingPopup _settingPopup;
    public GateRewardPopup _gateRewardPopup;
    public LandMarkUpgradePopup _landMarkUpgradePopup;
    public LandMarkLevelUpPopup _landMarkLevelUpPopup;
    public TicketChargePopup _ticketChargePopup;
    public TeamPointExtendPopup _tpExtendPopup;
    public TeamPointExchangePopup _tpExchangePopup;
    
    public Text _tpLevelText;
    public Text _tpTimeText;
    public Text _tpGageText;
    public tk2dClippedSprite _tpGageSprite;
    public Text _extendText;
    public tk2dSprite _extandButtonSprite;
    public tk2dSprite _exchangeButtonSprite;
    public Text _exchangeText;

    public Text _gateText;
    public Text _gateNumText;
    public Text _gateGageText;
    public tk2dClippedSprite _gateGageSprite;
    public GameObject _rewardOffSprite;
    public GameObject _rewardOnSprite;
    public Animation _gateRewardAni;
    public Animation _gateAnimation;
    public tk2dSprite _gateSprite;


    public Text _cityText;
    public TextMesh _hpLevelText;
    public Text _hpValueText;
    public TextMesh _dmgLevelText;
    public Text _dmgValueText;
    public tk2dSprite _upgradeButtonSprite;
    public Text _upgradeText;
    public ChangeAbleText _changeAbleText;
    public tk2dSprite _landMarkSprite;
    public tk2dSprite _landMarkMapSprite;

    public Animation _stageChangeAni;
    public TextMesh _stageText;
    public Text _skipText;
    public Text _skipCostText;
    public Text _sallyText;
    public tk2dSprite _bossSprite;
    public tk2dClippedSprite _stageGageSprite;
    public TextMesh _nextStageText;
    public GameObject _gageArrowObj;
    public tk2dSprite _nextCitySprite;
    /// <summary>
    /// Indexed by the code below: 0 is shown during the EXCHANGE tutorial from stage index 9, 1
    /// after a loss during the LANDMARK tutorial, and 2 when the infinite mode is affordable but
    /// has never been played.
    /// </summary>
    public GameObject[] _noticeObj;

    /// <summary>
    /// Seconds the team-point and gate gauges take to count up from the old value to the stored
    /// value.
    /// </summary>
    const float _tpGageDelay = 0.5f;
    const float _gateGageDelay = 0.5f;
    /// <summary>
    /// Seconds between gate sprite changes in GateView.
    /// </summary>
    const float _gateViewDelay = 4f;
    /// <summary>
    /// Length of the stage count animation: set by SetStageBox to 0.5 s for jumps of more than one
    /// stage, otherwise 0.1 s.
    /// </summary>
    float _stageGageDelay;

    ATTRIBUTE_TYPE _gateAttribute;

    /// <summary>
    /// Each *Time field holds the Time.time at which its animation started; 0 means no animation is
    /// running, and the Direction methods return early in that case.
    /// </summary>
    float _tpGageTime;
    float _stageGageTime;
    float _gateGageTime;
    float _gateViewTime;
    /// <summary>
    /// Starts at -1 so that the first SetStage call counts as a change of stage for the final-stage
    /// popup check.
    /// </summary>
    int _shownStage = -1;


    /// <summary>
    /// Popups that need setup are initialised before any box is drawn, because the Set* methods
    /// below can reach them.
    /// </summary>
    void Start()
    {
        _gateRewardPopup.Init();
        _skipResultPopup.Init();
        _changeAbleText.Init();

        _rewardOffSprite.SetActive(true);
        _rewardOnSprite.SetActive(false);

        TextManager.I.SetText(_sallyText, 201);
        TextManager.I.SetText(_extendText, 207);
        TextManager.I.SetText(_exchangeText, 208);
        TextManager.I.SetText(_gateText, 210);
        TextManager.I.SetText(_gateNumText, 211);
        TextManager.I.SetText(_upgradeText, 212);
        TextManager.I.SetText(_skipText, 258);
        // The skip cost is written as a raw number rather than through a text id, so it always
        // matches the configured cost.
        TextManager.I.SetText(_skipCostText, GameInfo.I._baseValueInfo.stageSkipCost.Get().ToString());
        _changeAbleText.SetText();

        SetStageBox();
        SetTeamPointBox();
        SetGateBox();
        SetLandMark();
        SetSkipButton();


        // Both conditions are needed: the notice appears only when the player is in the LANDMARK
        // tutorial and the last run was lost.
        if(UserInfo.I._tutorialState == TUTORIAL_STATE.LANDMARK && GameSetting.I.isGameLose)
        {
            _noticeObj[1].SetActive(true);
        }

        if(!UserInfo.I._isInfinitePlay)
        {
            // The infinite-mode price depends on the city of the best stage reached, not the one
            // currently selected. For example, if the best stage falls in city type 1, then
            // _infinitePriceInfo[1] is the price checked.
            int cityType = (int)GameInfo.I._cityInfo[UserInfo.I._bestStage.Get()].cityType;
            PriceInfo price = GameInfo.I._infinitePriceInfo[cityType];
            if(UserInfo.I.CheckMoney(price.needMoney.Get(), price.moneyType))
            {
                _noticeObj[2].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Index 0 steps one stage back and index 1 one stage forward, clamped to the range 0 to
    /// _cityInfo.Count - 1. Any other index only redraws. prevStage is not touched here, so when no
    /// transition is pending the redraw is immediate.
    /// </summary>
    void OnStageChange(int index)
    {
        if(index == 0)
        {
            UserInfo.I._stage--;
            
            if(UserInfo.I._stage.Get() < 0)
                UserInfo.I._stage.Set(0);
        }


        if (index == 1)
        {
            UserInfo.I._stage++;
            if (UserInfo.I._stage.Get() >= GameInfo.I._cityInfo.Count)
            {
                UserInfo.I._stage.Set(GameInfo.I._cityInfo.Count - 1);
            }
        }

        SetStageBox();
    }



    /// <summary>
    /// Only tints the cost red or white. OnSkip repeats the ticket check before spending.
    /// </summary>
    void SetSkipButton()
    {
        if (UserInfo.I.CheckMoney(GameInfo.I._baseValueInfo.stageSkipCost.Get(), MONEY_TYPE.TICKET))
        {
            _skipCostText.color = Color.white;
        }
        else
        {
            _skipCostText.color = Color.red;
        }
    }



    /// <summary>
    /// prevStage is -1 when there is no pending move from an earlier stage, and the stage is then
    /// drawn straight away. Otherwise only the start time and length are recorded, and
    /// StageDirection animates over the next frames.
    /// </summary>
    void SetStageBox()
    {
        if (GameSetting.I.prevStage == -1)
        {
            SetStage(UserInfo.I._stage.Get());
        }
        else
        {
            // For example, prevStage 3 with current stage 7 gives 4, which is more than 1, so the
            // count sound plays and the animation lasts 0.5 s.
            int different = Mathf.Abs(UserInfo.I._stage.Get() - GameSetting.I.prevStage);

            if(different > 1)
            {
                SfxAudio.I.Play(SFX_TYPE.SFX_COUNT_EFFECT);
                _stageGageDelay = 0.5f;
            }
            else
            {
                _stageGageDelay = 0.1f;
            }

            _stageGageTime = Time.time;
        }
    }


    /// <summary>
    /// Can run every frame during the stage animation with intermediate stage numbers. The stage
    /// label is 1-based (index 14 reads as 15), while _cityInfo is indexed by the 0-based stage.
    /// </summary>
    void SetStage(int stage)
    {
        string str = string.Format(TextInfo.I.GetText(205), stage + 1);
        TextManager.I.SetText(_stageText, str);  

        CityInfo cityInfo = GameInfo.I._cityInfo[stage];

        TextManager.I.SetText(_cityText, 601 + (int)cityInfo.cityType);  
        // Sprite names are the lower-cased CITY_TYPE name plus a suffix, so the enum names must
        // match the sprite collection entries.
        _landMarkSprite.SetSprite(cityInfo.cityType.ToString().ToLower() + "_landmark");
        _landMarkMapSprite.SetSprite(cityInfo.cityType.ToString().ToLower() + "_landmark_map");

        // PLANT gets a lock icon as the next city. Every other city shows the landmark map of the
        // next CITY_TYPE value, so the enum order has to follow the order of the cities.
        if (cityInfo.cityType == CITY_TYPE.PLANT )
        {
            _nextCitySprite.transform.localPosition = new Vector3(0, 8, -1);
            _nextCitySprite.scale = new Vector3(0.44f, 0.44f, 1.0f);
            _nextCitySprite.SetSprite("icon_lock");
        }
        else
        {
            _nextCitySprite.transform.localPosition = new Vector3(0, 13, -1);
            _nextCitySprite.scale = new Vector3(0.2f, 0.2f, 1.0f);
            _nextCitySprite.SetSprite(((CITY_TYPE)((int)cityInfo.cityType + 1)).ToString().ToLower() + "_landmark_map");
        }


        int cityStartIndex = GameInfo.I.GetStartIndexOfCity(cityInfo.cityType);
        int cityStageCount = GameInfo.I.GetStageCountOfCity(cityInfo.cityType);

        // This is the fraction of the current city already covered. With a city starting at 10
        // that has 10 stages, stage 14 gives (14 - 10) / 9 ≈ 0.444. The arrow then sits at -161 +
        // 322 × 0.444 ≈ -18, and the bar is clipped to 44% of its width.
        float stageGage = (((float)stage - cityStartIndex) / (cityStageCount - 1));
        int nextCityStartStage = cityStartIndex + cityStageCount;
        _gageArrowObj.transform.localPosition = new Vector3(-161f + 322f * stageGage, 20f, -1);
        _stageGageSprite.ClipRect = new Rect(0, 0, stageGage, 1);

        // The next-city label formats cityStartIndex + cityStageCount as it is. In the example
        // above that is 20, with no +1 as used for the current stage label.
        TextManager.I.SetText(_nextStageText, string.Format(TextInfo.I.GetText(205), nextCityStartStage));
        
        // The boss marker reads the stored UserInfo stage, not the stage argument. Every fifth
        // stage gets a marker: index 4 shows the crazy icon, and index 9 (a multiple of ten when
        // 1-based) shows the boss icon.
        if((UserInfo.I._stage.Get() + 1) % 5 == 0)
        {
            _bossSprite.gameObject.SetActive(true);

            if ((UserInfo.I._stage.Get() + 1) % 10 == 0)
            {
                _bossSprite.SetSprite("stage_boss_icon");
            }
            else
            {
                _bossSprite.SetSprite("stage_crazy_icon");
            }
        }
        else
        {
            _bossSprite.gameObject.SetActive(false);
        }



        // The tutorial moves from RECOVERY to EXCHANGE on reaching stage index 9, which is the
        // tenth stage, and saves this change once.
        if(stage == 9 && UserInfo.I._tutorialState == TUTORIAL_STATE.RECOVERY)
        {
            GameObject obj = PopupManager.I.LoadPopup();
            obj.GetComponent<Popup>().Init(TextInfo.I.GetText(53), TextInfo.I.GetText(55), TEXT.OK, -1, null, null, 100);
            UserInfo.I._tutorialState = TUTORIAL_STATE.EXCHANGE;
            UserInfo.Save();
        }

        // Uses >= so the exchange notice stays visible for every later stage while the tutorial
        // state remains EXCHANGE.
        if(stage >= 9 && UserInfo.I._tutorialState == TUTORIAL_STATE.EXCHANGE)
        {
            _noticeObj[0].SetActive(true);
        }

        // This runs on every SetStage call, including each animation frame, so the final-stage
        // popup opens only when the stage shown changes to it.
        if (stage >= GameInfo.I._cityInfo.Count - 1 && stage != _shownStage)
        {
            GameObject obj = PopupManager.I.LoadPopup();
            obj.GetComponent<Popup>().Init(TextInfo.I.GetText(59), TextInfo.I.GetText(58), TEXT.OK, -1, null, null, 100);
        }
        _shownStage = stage;
    }


    /// <summary>
    /// Ends a stage transition. The animation is restarted from its beginning, and prevStage is
    /// reset to -1 so later SetStageBox calls draw the stage directly and StageDirection stops.
    /// </summary>
    void StageChanageAni()
    {
        SfxAudio.I.Play(31);
        _stageChangeAni.gameObject.SetActive(true);
        _stageChangeAni.Stop();
        _stageChangeAni.Play();

        GameSetting.I.prevStage = -1;
    }








    /// <summary>
    /// Level text is 1-based. The gauge is drawn directly only when no team-point gain is pending.
    /// Otherwise the start time is recorded and TPDirection animates the rise.
    /// </summary>
    void SetTeamPointBox()
    { 
        TextManager.I.SetText(_tpLevelText, string.Format(TextInfo.I.GetText(206), UserInfo.I._teamPointLevel.Get() + 1));

        // At or beyond the last TeamPointInfo level, the timer text is replaced with fixed text
        // 116 and the extend button is greyed (216/255 ≈ 0.85 grey). TPTime returns early at that
        // level, so it does not overwrite the text.
        if(UserInfo.I._teamPointLevel.Get() >= GameInfo.I._teamPointInfo.Count)
        {
            TextManager.I.SetText(_tpTimeText, 116);


            _extandButtonSprite.SetSprite("btn_2_off");
            _extendText.color = new Color(216.0f / 255.0f, 216.0f / 255.0f, 216.0f / 255.0f, 255.0f / 255.0f);
        }
        else
        {
            _extandButtonSprite.SetSprite("btn_2_yellow");
            _extendText.color = Color.white;
        }
        

        if(GameSetting.I.gainMoney[(int)MONEY_TYPE.TEAM_POINT] == 0)
        {
            SetTeamPoint(UserInfo.I._money[(int)MONEY_TYPE.TEAM_POINT].Get());
        }
        else
        {
            _tpGageTime = Time.time;
        }
    }


    /// <summary>
    /// Same pattern as the team-point box: draw now, or set the animation start when a gate gain is
    /// pending.
    /// </summary>
    void SetGateBox()
    {
        if (GameSetting.I.gainMoney[(int)MONEY_TYPE.GATE] == 0)
        {
            SetGate(UserInfo.I._money[(int)MONEY_TYPE.GATE].Get());
        }
        else
        {
            _gateGageTime = Time.time;
        }
    }

    void SetLandMark()
    {
        // The upgrade button is greyed only when both the HP and damage levels have reached the
        // number of price entries.
        if (UserInfo.I._landMarkDmgLevel.Get() >= GameInfo.I._landMarkPriceInfo.Count 
            && UserInfo.I._landMarkHpLevel.Get() >= GameInfo.I._landMarkPriceInfo.Count)
        {
            _upgradeButtonSprite.SetSprite("btn_2_off");
            _upgradeText.color = new Color(216.0f / 255.0f, 216.0f / 255.0f, 216.0f / 255.0f, 255.0f / 255.0f);
        }
        else
        {
            _upgradeButtonSprite.SetSprite("btn_2_yellow");
            _upgradeText.color = Color.white;
        }
            

        // A level equal to the price count shows text 116 in place of a number. Below that, the
        // level is shown 1-based.
        if (GameInfo.I._landMarkPriceInfo.Count == UserInfo.I._landMarkHpLevel.Get())
        {
            TextManager.I.SetText(_hpLevelText, string.Format(TextInfo.I.GetText(TEXT.LEVEL_RANK), TextInfo.I.GetText(116)));  
        }
        else
        {
            TextManager.I.SetText(_hpLevelText, string.Format(TextInfo.I.GetText(TEXT.LEVEL_RANK), UserInfo.I._landMarkHpLevel.Get() + 1));  
        }


        if (GameInfo.I._landMarkPriceInfo.Count == UserInfo.I._landMarkDmgLevel.Get())
        {
            TextManager.I.SetText(_dmgLevelText, string.Format(TextInfo.I.GetText(TEXT.LEVEL_RANK), TextInfo.I.GetText(116)));
        }
        else
        {
            TextManager.I.SetText(_dmgLevelText, string.Format(TextInfo.I.GetText(TEXT.LEVEL_RANK), UserInfo.I._landMarkDmgLevel.Get() + 1));
        }

                

        // The bonus is a percentage on top of the base: base HP 1000 with addHp 15 gives 1000 +
        // 150 = 1150. The result is truncated to int for display.
        float hp = GameInfo.I.GetBaseAbility(OBJECT_TYPE.LANDMARK, -1, UserInfo.I._landMarkHpLevel.Get(), ABILITY_TYPE.HEALTH);
        float addHp = GameInfo.I.GetAddAbility(OBJECT_TYPE.LANDMARK, -1, ABILITY_TYPE.HEALTH);
        float hpValue = hp + (hp * addHp / 100);
        TextManager.I.SetText(_hpValueText, ((int)hpValue).ToString());

        float dmg = GameInfo.I.GetBaseAbility(OBJECT_TYPE.LANDMARK, -1, UserInfo.I._landMarkDmgLevel.Get(), ABILITY_TYPE.DAMAGE);
        float addDmg = GameInfo.I.GetAddAbility(OBJECT_TYPE.LANDMARK, -1, ABILITY_TYPE.DAMAGE);
        float dmgValue = dmg + (dmg * addDmg / 100);
        TextManager.I.SetText(_dmgValueText, ((int)dmgValue).ToString());
    }

    /// <summary>
    /// Takes a float so TPDirection can pass fractional in-between values. 45 of max 100 shows
    /// "45/100" and clips the bar to 0.45 of its width.
    /// </summary>
    void SetTeamPoint(float teamPoint)
    {
        int max = GameInfo.I.GetMaxTP(UserInfo.I._teamPointLevel.Get());
        TextManager.I.SetText(_tpGageText, (int)teamPoint + "/" + max);

        float gage = teamPoint / max;
        _tpGageSprite.ClipRect = new Rect(0, 0, gage, 1);
    }

    /// <summary>
    /// The text and bar use the gateNum argument, which may be an animated in-between value. The
    /// reward on/off state and its looping animation follow the stored gate count, so they switch
    /// to their final state at the start of an animation.
    /// </summary>
    void SetGate(int gateNum)
    {
        int max = GameInfo.I._baseValueInfo.rewardNeedGate.Get();
        TextManager.I.SetText(_gateGageText, gateNum + "/" + max);

        float gage = (float)gateNum / max;
        _gateGageSprite.ClipRect = new Rect(0, 0, gage, 1);

        if (UserInfo.I._money[(int)MONEY_TYPE.GATE].Get() == GameInfo.I._baseValueInfo.rewardNeedGate.Get())
        {
            _gateText.color = Color.white;
            _rewardOnSprite.SetActive(true);
            _rewardOffSprite.SetActive(false);
            _gateRewardAni.Play();
        }
        else
        {
            // Stopping the animation can leave the object mid-scale, so its scale is reset to 1.
            _gateText.color = new Color(255.0f / 255.0f, 250.0f / 255.0f, 163.0f / 255.0f, 255.0f / 255.0f);
            _rewardOnSprite.SetActive(false);
            _rewardOffSprite.SetActive(true);
            _gateRewardAni.Stop();
            _gateRewardAni.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// Runs every frame. The timer runs first, so a level gained in TPTime already changes the
    /// maximum used by TPDirection in the same frame.
    /// </summary>
    void Update()
    {
        TPTime();
        TPDirection();
        GateDirection();
        StageDirection();
        GateView();
    }

    /// <summary>
    /// Remaining time is the level's period minus the play time elapsed since _teamPointTime. With
    /// a period of 600, _playTime 1000 and _teamPointTime 500, 100 seconds remain.
    /// </summary>
    void TPTime()
    {
        if (UserInfo.I._teamPointLevel.Get() == GameInfo.I._teamPointInfo.Count)
            return;

        TimePriceInfo info = GameInfo.I._teamPointInfo[UserInfo.I._teamPointLevel.Get()];

        float time = info.time.Get() - (TimeInfo.I._playTime - UserInfo.I._teamPointTime.Get());
        string remainTimeStr = string.Format(TextInfo.I.GetText(209), GameSetting.I.GetTimeText(time, false));

        // At or below zero the level rises. The overshoot carries over: with time -50 and
        // _playTime 1150, _teamPointTime becomes 1100, so the new countdown has already used 50
        // seconds.
        if (time <= 0)
        {
            UserInfo.I._teamPointTime.Set(TimeInfo.I._playTime + (time));
            UserInfo.I._teamPointLevel++;
            UserInfo.Save();

            // The remaining time is recomputed with the same info record that was read before the
            // level increase.
            time = info.time.Get() - (TimeInfo.I._playTime - UserInfo.I._teamPointTime.Get());
            remainTimeStr = string.Format(TextInfo.I.GetText(209), GameSetting.I.GetTimeText(time, false));

            TextManager.I.SetText(_tpTimeText, remainTimeStr);

            SetTeamPointBox();

            // Once the last level is reached the extend popup is closed. Otherwise it is refreshed
            // to show the next price.
            if (UserInfo.I._teamPointLevel.Get() == GameInfo.I._teamPointInfo.Count)
                _tpExtendPopup.ClosePopup();
            else
                _tpExtendPopup.Refresh();
        }
        else
        {
            TextManager.I.SetText(_tpTimeText, remainTimeStr);
        }
    }

    /// <summary>
    /// Does nothing while the gate reward is full. Otherwise it cycles the gate sprite through the
    /// ATTRIBUTE_TYPE values every 4 seconds and wraps from COUNT back to FIRE. Since _gateViewTime
    /// starts at 0, the first change comes on the first frame in which Time.time is at least 4.
    /// </summary>
    void GateView()
    {
        if (UserInfo.I._money[(int)MONEY_TYPE.GATE].Get() == GameInfo.I._baseValueInfo.rewardNeedGate.Get())
            return;

        if (Time.time - _gateViewTime >= _gateViewDelay)
        {
            _gateAttribute++;

            if(_gateAttribute == ATTRIBUTE_TYPE.COUNT)
            {
                _gateAttribute = ATTRIBUTE_TYPE.FIRE;
            }

            _gateViewTime = Time.time;

            _gateSprite.SetSprite("gate_" + _gateAttribute.ToString().ToLower());
        }
    }

    /// <summary>
    /// Counts the displayed stage from prevStage toward the stored stage. With prevStage 3, stage 7
    /// and different -4: at gage 0 it shows 7 + (int)(-4) = 3, at gage 0.5 it shows 7 + (int)(-2) =
    /// 5, and at gage 1 it shows 7. Finishing calls StageChanageAni, which clears prevStage.
    /// </summary>
    void StageDirection()
    {
        if (_stageGageTime == 0)
            return;

        if (GameSetting.I.prevStage == -1)
            return;

        float gage = (Time.time - _stageGageTime) / _stageGageDelay;
        int different = GameSetting.I.prevStage - UserInfo.I._stage.Get();

        // 최대치
        if (gage >= 1)
        {
            // Clamping gage to 1 makes the last frame show exactly the stored stage.
            _stageGageTime = 0;
            gage = 1;
            StageChanageAni();
        }

        int stage = UserInfo.I._stage.Get() + (int)((different) * (1f - gage));
        SetStage(stage);
    }


    /// <summary>
    /// The displayed count rises from stored minus gain to the stored value. For a gain of 30 on a
    /// stored 80, at gage 0.25 it shows 80 - (int)22.5 = 58. When done, the gain is zeroed in
    /// GameSetting so the animation will not run again.
    /// </summary>
    void GateDirection()
    {
        if (_gateGageTime == 0)
            return;

        if (GameSetting.I.gainMoney[(int)MONEY_TYPE.GATE] == 0)
            return;

        float gage = (Time.time - _gateGageTime) / _gateGageDelay;
        int gainGate = GameSetting.I.gainMoney[(int)MONEY_TYPE.GATE];

        // 최대치
        if (gage >= 1)
        {
            _gateGageTime = 0;
            gage = 1;
            GameSetting.I.gainMoney[(int)MONEY_TYPE.GATE] = 0;
        }

        int calGain = (int)(gainGate * (1f - gage));
        int gateNum = UserInfo.I._money[(int)MONEY_TYPE.GATE].Get() - calGain;
        SetGate(gateNum);
    }

    /// <summary>
    /// Same as GateDirection, but keeps the subtracted gain as a float, so the team-point text and
    /// bar move smoothly rather than in whole steps.
    /// </summary>
    void TPDirection()
    {
        if (_tpGageTime == 0)
            return;

        if (GameSetting.I.gainMoney[(int)MONEY_TYPE.TEAM_POINT] == 0)
            return;

        float gage = (Time.time - _tpGageTime) / _tpGageDelay;
        int gainTp = GameSetting.I.gainMoney[(int)MONEY_TYPE.TEAM_POINT];

        // 최대치
        if (gage >= 1)
        {
            _tpGageTime = 0;
            gage = 1;
            GameSetting.I.gainMoney[(int)MONEY_TYPE.TEAM_POINT] = 0;
        }

        float calGainTP = gainTp * (1f - gage);
        float currentTP = UserInfo.I._money[(int)MONEY_TYPE.TEAM_POINT].Get() - calGainTP;
        SetTeamPoint(currentTP);
    }




    /// <summary>
    /// At the last team-point level only a toast is shown. Otherwise the extend popup opens with
    /// scrolling disabled, and OnPopupClose enables scrolling again.
    /// </summary>
    void OnExtendPopup()
    {
        if (!InputManager.I.Check())
            return;

        SfxAudio.I.Play(SFX_TYPE.BASIC_TOUCH);

        if (UserInfo.I._teamPointLevel.Get() == GameInfo.I._teamPointInfo.Count)
        {
            ToastManager.I.ViewToast(TextInfo.I.GetText(237), new Vector3(0, 0, -40), 1);
        }
        else
        {
            _tpExtendPopup.SetInfo(OnPopupClose);
            _homeDelegate.ScrollDisable();
        }
    }


    void OnExchangePopup()
    {
        if (!InputManager.I.Check())
            return;

        SfxAudio.I.Play(SFX_TYPE.BASIC_TOUCH);
        _tpExchangePopup.SetInfo(OnPopupClose);
        _homeDelegate.ScrollDisable();
    }

    /// <summary>
    /// Closing the gate reward refreshes the top bar, the changeable text and the skip cost colour,
    /// because the reward can change currencies, including tickets.
    /// </summary>
    void OnGateRewardClose()
    {
        OnPopupClose();
        _homeDelegate.OnChangeTop();
        _changeAbleText.SetText();
        SetSkipButton();
    }

    /// <summary>
    /// After a landmark level-up, the upgrade popup is closed if both stats are now at maximum, and
    /// refreshed otherwise. The landmark box is then redrawn from the new levels.
    /// </summary>
    void OnLevelUpClose()
    {
        _noticeObj[1].SetActive(false);
        OnPopupClose();

        if (UserInfo.I._landMarkDmgLevel.Get() >= GameInfo.I._landMarkPriceInfo.Count
            && UserInfo.I._landMarkHpLevel.Get() >= GameInfo.I._landMarkPriceInfo.Count)
            _landMarkUpgradePopup.ClosePopup();
        else
            _landMarkUpgradePopup.Refresh();  

        SetLandMark();
        _homeDelegate.OnChangeTop();
    }

    /// <summary>
    /// Shared close callback. It must run after any popup opened with ScrollDisable, or the home
    /// scroll stays disabled.
    /// </summary>
    void OnPopupClose()
    {
        SfxAudio.I.Play(SFX_TYPE.POPUP_CLOSE);
        _homeDelegate.ScrollEnable();
    }


    void OnLandMarkUpgradePopup()
    {
        if (!InputManager.I.Check())
            return;

        if (UserInfo.I._landMarkDmgLevel.Get() >= GameInfo.I._landMarkPriceInfo.Count
            && UserInfo.I._landMarkHpLevel.Get() >= GameInfo.I._landMarkPriceInfo.Count)
        {
            SfxAudio.I.Play(SFX_TYPE.BASIC_OTUCH);
            ToastManager.I.ViewToast(string.Format(TextInfo.I.GetText(141), TextInfo.I.GetText(217)), new Vector3(0, 0, -50), 1);
        }
        else
        {
            SfxAudio.I.Play(SFX_TYPE.BASIC_TOUCH);
            _landMarkUpgradePopup.SetInfo(OnPopupClose);  
            _homeDelegate.ScrollDisable();
        }
    }

    /// <summary>
    /// The price scales with the time left. For a period of 600 split into 4 refreshes, each step
    /// is 150 s. With 300 s left, (int)(1 + 2) = 3 times the base price is charged. The earlier the
    /// extension, the more it costs.
    /// </summary>
    void OnExtend()
    {
        TimePriceInfo info = GameInfo.I._teamPointInfo[UserInfo.I._teamPointLevel.Get()];

        float time = info.time.Get() - (TimeInfo.I._playTime - UserInfo.I._teamPointTime.Get());
        int price = (int)(1 + time / (info.time.Get() / info.refreshCount.Get())) * (int)info.price.Get();

        if (!UserInfo.I.CheckMoney(price, info.moneyType))
        {
            SfxAudio.I.Play(SFX_TYPE.BASIC_TOUCH);

            GameObject obj = PopupManager.I.LoadPopup();
            string title = string.Format(TextInfo.I.GetText(324), TextInfo.I.GetText(905));
            string tall = string.Format(TextInfo.I.GetText(325), TextInfo.I.GetText(905));

            // Shown when funds are short. It offers a shop link whose callback, OnRubyShop, closes
            // the extend popup and opens the shop.
            obj.GetComponent<Popup>().Init(title, tall, TEXT.CANCEL, 326, OnRubyShop, null, 50);
            return;
        }

        NAnalyticsManager.Instance.Event("Expansion", "Level" + (UserInfo.I._teamPointLevel.Get() + 1).ToString());
        SfxAudio.I.Play(SFX_TYPE.OTHER_EQUIP_UPGRADE_FINISH);
        UserInfo.I.SetMoney(-price, info.moneyType);
        // Extending raises the level and restarts the countdown from now, so the timer progress
        // toward the next level is reset.
        UserInfo.I._teamPointLevel++;
        UserInfo.I._teamPointTime.Set(TimeInfo.I._playTime);
        UserInfo.Save();
        _homeDelegate.OnChangeTop();

        SetTeamPointBox();

        if (UserInfo.I._teamPointLevel.Get() == GameInfo.I._teamPointInfo.Count)
            _tpExtendPopup.ClosePopup();
        else
            _tpExtendPopup.Refresh();
    }


    /// <summary>
    /// Requires stage index of at least exchangeableStage - 1. For example, a value of 10 needs
    /// index 9 (the tenth stage).
    /// </summary>
    void OnExchange()
    {
        SfxAudio.I.Play(SFX_TYPE.BASIC_OTUCH);

        if (UserInfo.I._stage.Get() < GameInfo.I._baseValueInfo.exchangeableStage.Get() - 1)
        {
            ToastManager.I.ViewToast(string.Format(TextInfo.I.GetText(241), GameInfo.I._baseValueInfo.exchangeableStage.Get()), new Vector3(0, 0, -40), 1);
            return;
        }

        int cityType = (int)GameInfo.I._cityInfo[UserInfo.I._stage.Get()].cityType;
        // Preview of the gate yield: team points × 0.001 × stage index × (city type + 1). For 5000
        // TP at stage 19 in city type 1 this gives 190. A 10% chip-exchange ability adds 19, for
        // 209. The value serves only to refuse an exchange that would yield 0, which happens with
        // no team points or at stage 0.
        float expAdd = UserInfo.I._money[(int)MONEY_TYPE.TEAM_POINT].Get() * 0.001f * UserInfo.I._stage.Get() * (cityType + 1);
        float abilityAdd = GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.CHIP_EXCHANGE);
        int gateGain = (int)(expAdd + (expAdd * abilityAdd / 100));

        if (gateGain == 0)
        {
            ToastManager.I.ViewToast(TextInfo.I.GetText(239), new Vector3(0, 0, -40), 1);
            return;
        }

        _tpExchangePopup.ClosePopup();
        _homeDelegate.ScrollDisable();
        _exchangeResultPopup.SetInfo(OnExchangeResultClose);
    }

    /// <summary>
    /// An exchange changes team points and gates. The stage box, top bar and warehouse are
    /// refreshed, and _tpGageTime is restarted so any pending team-point change animates.
    /// </summary>
    void OnExchangeResultClose()
    {
        _noticeObj[0].SetActive(false);
        SetStageBox();
        _homeDelegate.OnChangeTop();
        _homeDelegate.OnRefreshScene(SCENE_TYPE.WAREHOUSE);
        _tpGageTime = Time.time;
        OnPopupClose();
    }

    /// <summary>
    /// When enough gates are held, all of them are removed (by subtracting the full count) and
    /// saved before the reward popup opens. SetGateBox then redraws the now-empty gauge, unless a
    /// gain is pending.
    /// </summary>
    void OnGateReward()
    {
        if (!InputManager.I.Check())
            return;

        SfxAudio.I.Play(SFX_TYPE.BASIC_OTUCH);

        if (UserInfo.I._money[(int)MONEY_TYPE.GATE].Get() < GameInfo.I._baseValueInfo.rewardNeedGate.Get())
        {
            ToastManager.I.ViewToast(TextInfo.I.GetText(238), new Vector3(0, 0, -40), 1);
        }
        else
        {
            _homeDelegate.ScrollDisable();
            UserInfo.I.SetMoney(-UserInfo.I._money[(int)MONEY_TYPE.GATE].Get(), MONEY_TYPE.GATE);
            UserInfo.Save(); 
            _gateRewardPopup.SetInfo(OnGateRewardClose);
            SetGateBox();
            
        }
        
    }

    void OnChargeTicket()
    {
        SfxAudio.I.Play(SFX_TYPE.BASIC_OTUCH);
        _homeDelegate.OnViewScene(SCENE_TYPE.SHOP, 3);
    }

    /// <summary>
    /// Index 0 upgrades HP and any other index upgrades damage. Each stat has its own level, and
    /// that level indexes the same price list. Only the money is taken and saved here, and the
    /// level-up popup is told which ability was bought.
    /// </summary>
    void OnLandMarkUpgrade(int index)
    {
        SfxAudio.I.Play(SFX_TYPE.BASIC_OTUCH);

        PriceInfo info = null;
        if (index == 0)
        {
            if (UserInfo.I._landMarkHpLevel.Get() >= GameInfo.I._landMarkPriceInfo.Count)
            {
                ToastManager.I.ViewToast(string.Format(TextInfo.I.GetText(141), TextInfo.I.GetText(217) + " " + TextInfo.I.GetText(17)), new Vector3(0, 0, -50), 1);
                return;
            }

            info = GameInfo.I._landMarkPriceInfo[UserInfo.I._landMarkHpLevel.Get()];
        }
        else
        {
            if (UserInfo.I._landMarkDmgLevel.Get() >= GameInfo.I._landMarkPriceInfo.Count)
            {
                ToastManager.I.ViewToast(string.Format(TextInfo.I.GetText(141), TextInfo.I.GetText(217) + " " + TextInfo.I.GetText(19)), new Vector3(0, 0, -50), 1);
                return;
            }

            info = GameInfo.I._landMarkPriceInfo[UserInfo.I._landMarkDmgLevel.Get()];
        }

        if (!UserInfo.I.CheckMoney(info.needMoney.Get(), info.moneyType))
        {
            GameObject obj = PopupManager.I.LoadPopup();
            string title = string.Format(TextInfo.I.GetText(324), TextInfo.I.GetText(TEXT.GOLD));
            string tall = string.Format(TextInfo.I.GetText(325), TextInfo.I.GetText(TEXT.GOLD));

            obj.GetComponent<Popup>().Init(title, tall, TEXT.CANCEL, 326, OnGoldShop, null, 50);
            return;
        }

        UserInfo.I.SetMoney(-info.needMoney.Get(), info.moneyType);
        UserInfo.Save(); 

        if (index == 0)
        {
            _landMarkLevelUpPopup.SetInfo(ABILITY_TYPE.HEALTH, OnLevelUpClose);
        }
        else
        {
            _landMarkLevelUpPopup.SetInfo(ABILITY_TYPE.DAMAGE, OnLevelUpClose);
        }  
    }

    void OnSkipPopup()
    {
        if (!InputManager.I.Check())
            return;

        SfxAudio.I.Play(SFX_TYPE.BASIC_TOUCH);
        _homeDelegate.ScrollDisable();
        _stageSkipPopup.SetInfo(OnPopupClose);

    }

    void OnSkipResultClose()
    {
        _tpGageTime = Time.time;
        _gateGageTime = Time.time;
        _stageSkipPopup.Refresh();
        _homeDelegate.OnRefreshScene(SCENE_TYPE.HERO);
        SetStageBox();
        SetSkipButton();
        _changeAbleText.SetText();
        _homeDelegate.OnChangeTop();
    }

    void OnSkip()
    {
        int stage = UserInfo.I._stage.Get();

        // Stages whose 1-based number is a multiple of ten (index 9, 19 and so on) cannot be
        // skipped.
        if((stage + 1) % 10 == 0)
        {
            SfxAudio.I.Play(SFX_TYPE.BASIC_OTUCH);
            ToastManager.I.ViewToast(TextInfo.I.GetText(45), new Vector3(0, 0, -60), 1);
            return;
        }
        
        // Stage 0 cannot be skipped, nor can any stage at or beyond the best stage reached.
        if (stage == 0 || UserInfo.I._bestStage.Get() <= stage)
        {
            SfxAudio.I.Play(SFX_TYPE.BASIC_OTUCH);
            ToastManager.I.ViewToast(TextInfo.I.GetText(240), new Vector3(0, 0, -60), 1);
            return;
        }

        if (!UserInfo.I.CheckMoney(GameInfo.I._baseValueInfo.stageSkipCost.Get(), MONEY_TYPE.TICKET))
        {
            SfxAudio.I.Play(SFX_TYPE.BASIC_TOUCH);
            // A ticket shortage opens the charge popup with no close callback.
            _ticketChargePopup.SetInfo(null);
            return;
        }
        else
        {
            SfxAudio.I.Play(SFX_TYPE.BASIC_TOUCH);
            // The result popup does the skip itself. OnSkipResultClose then restarts both gauge
            // animations and redraws the stage, skip and top boxes.
            _skipResultPopup.SetInfo(OnSkipResultClose);    
        }
    }

    /// <summary>
    /// Shop redirects close their popups directly instead of through OnPopupClose, so they
    /// re-enable scrolling themselves before switching scenes. Categories 3 and 2 are passed as
    /// given.
    /// </summary>
    void OnTicketShop()
    {
        _homeDelegate.ScrollEnable();
        _ticketChargePopup.ClosePopup();
        _stageSkipPopup.ClosePopup();
        _homeDelegate.OnViewScene(SCENE_TYPE.SHOP, 3);
    }

    void OnGoldShop()
    {
        _homeDelegate.ScrollEnable();
        _landMarkUpgradePopup.ClosePopup();
        _homeDelegate.OnViewScene(SCENE_TYPE.SHOP, 2);
    }

    void OnRubyShop()
    {
        _homeDelegate.ScrollEnable();
        _tpExtendPopup.ClosePopup();
        _homeDelegate.OnViewScene(SCENE_TYPE.SHOP, SHOP_CATEGORY.PRODUCTS);
    }

    /// <summary>
    /// Starting a run is refused while equipment is injured. When team points are exactly at
    /// maximum, a confirmation popup is shown first, with CheckBuff as its callback. Otherwise
    /// CheckBuff runs at once.
    /// </summary>
    void OnSally()
    {
        if (!InputManager.I.Check())
            return;


        if (UserInfo.I.CheckEquipInjury())
        {
            SfxAudio.I.Play(SFX_TYPE.BASIC_OTUCH);
            ToastManager.I.ViewToast(TextInfo.I.GetText(204), new Vector3(0, 0, -40), 1);
            return;
        }

        int maxTP = GameInfo.I.GetMaxTP(UserInfo.I._teamPointLevel.Get());
        int currTP = UserInfo.I._money[(int)MONEY_TYPE.TEAM_POINT].Get();

        if (currTP == maxTP)
        {
            SfxAudio.I.Play(SFX_TYPE.BASIC_TOUCH);
            GameObject obj = PopupManager.I.LoadPopup();
            obj.GetComponent<Popup>().Init(TextInfo.I.GetText(229), TextInfo.I.GetText(230), TEXT.CANCEL, TEXT.OK, CheckBuff, null, 30);
        }
        else
        {
            CheckBuff();
        }
    }

    /// <summary>
    /// Clears the re-tutorial flag and sets infiniteLevel to -1 for a normal run, in contrast to
    /// the 0 set by OnInfiniteGame. After a lost run the buff offer is shown; otherwise the game
    /// starts without a buff.
    /// </summary>
    void CheckBuff()
    {
        GameSetting.I.isReTutorial = false;
        GameSetting.I.infiniteLevel.Set(-1);

        if (GameSetting.I.isGameLose)
        {
            SfxAudio.I.Play(SFX_TYPE.BASIC_TOUCH);
            _homeDelegate.ScrollDisable();
            _buffPopup.SetInfo(OnPopupClose);  
        }
        else
        {
            GoGame();
        }
    }

    /// <summary>
    /// Teardown before the scene load: cancel new-hero state, clear popups, release animations and
    /// the home delegate. LoadSceneMode.Single then replaces the current scene.
    /// </summary>
    void GoGame()
    { 
        SfxAudio.I.Play(SFX_TYPE.START_GAME);
        GameSetting.I.isBuff = false;
        GameSetting.I.isGameLose = false;
        UserInfo.I.NewHeroCancel();
        PopupManager.I.Clear(); 
        AniManager.I.Release();
        _homeDelegate.Release();
        SceneManager.LoadScene("GameLoad", LoadSceneMode.Single);
    }

    /// <summary>
    /// Buff variant of GoGame: it charges buffPrice in rubies and saves before the same teardown,
    /// and sets isBuff to true instead of false. A ruby shortage offers the shop through OnShop
    /// instead.
    /// </summary>
    void GoBuffGame()
    {
        SfxAudio.I.Play(SFX_TYPE.START_GAME);
        SfxAudio.I.Play(SFX_TYPE.OTHER_EQUIP_UPGRADE_FINISH);

        int buffPrice = GameInfo.I._baseValueInfo.buffPrice.Get();
        if (!UserInfo.I.CheckMoney(buffPrice, MONEY_TYPE.RUBY))
        {
            GameObject obj = PopupManager.I.LoadPopup();
            string title = string.Format(TextInfo.I.GetText(324), TextInfo.I.GetText(905));
            string tall = string.Format(TextInfo.I.GetText(325), TextInfo.I.GetText(905));

            obj.GetComponent<Popup>().Init(title, tall, TEXT.CANCEL, 326, OnShop, null, 50);
            return;
        }

        NAnalyticsManager.Instance.Event("Cash", "Buff");
        UserInfo.I.SetMoney(-buffPrice, MONEY_TYPE.RUBY);
        UserInfo.Save();
        GameSetting.I.isBuff = true;
        GameSetting.I.isGameLose = false;
        UserInfo.I.NewHeroCancel();
        PopupManager.I.Clear(); 
        AniManager.I.Release();
        _homeDelegate.Release();
        SceneManager.LoadScene("GameLoad", LoadSceneMode.Single);
    }

    void OnShop()
    {
        _homeDelegate.ScrollEnable();
        // The buff popup is closed only if it is active, because OnShop can be reached when it is
        // not open.
        if(_buffPopup.gameObject.activeInHierarchy)
            _buffPopup.ClosePopup();
        _homeDelegate.OnViewScene(SCENE_TYPE.SHOP, SHOP_CATEGORY.PRODUCTS);
    }

    /// <summary>
    /// Does nothing until the game-center manager is initialised. If not logged in, it starts a
    /// login with GameSetting's handler and does not open the UI in the same call.
    /// </summary>
    void OnAchivement()
    {
        if (!NGameCenterManager.Instance.IsInit())
            return;

        if (NGameCenterManager.Instance.IsLogin())
        {
            NGameCenterManager.Instance.ShowAchievementUI();

        }
        else
        {
            NGameCenterManager.Instance.Login(GameSetting.I.LoginHandler);
        }
    }

    void OnRanking()
    {
        if (!NGameCenterManager.Instance.IsInit())
            return; 

        if (NGameCenterManager.Instance.IsLogin())
        {
            NGameCenterManager.Instance.ShowLeaderBoardUI();

        }
        else
        {
            NGameCenterManager.Instance.Login(GameSetting.I.LoginHandler);
        }
    }


    void OnInfinitePopup()
    {
        if (!InputManager.I.Check())
            return;

        SfxAudio.I.Play(SFX_TYPE.BASIC_TOUCH);
        _homeDelegate.ScrollDisable();
        _infinitePopup.SetInfo(OnPopupClose);
    }

    /// <summary>
    /// The price comes from the city of the best stage, as in Start. The first affordable entry
    /// sets _isInfinitePlay, which stops Start from showing notice 2 again.
    /// </summary>
    void OnInfiniteGame()
    {
        if (UserInfo.I.CheckEquipInjury())
        {
            SfxAudio.I.Play(SFX_TYPE.BASIC_OTUCH);
            ToastManager.I.ViewToast(TextInfo.I.GetText(204), new Vector3(0, 0, -40), 1);
            return;
        }

        int cityType = (int)GameInfo.I._cityInfo[UserInfo.I._bestStage.Get()].cityType;
        PriceInfo price = GameInfo.I._infinitePriceInfo[cityType];

        if (!UserInfo.I.CheckMoney(price.needMoney.Get(), price.moneyType))
        {
            SfxAudio.I.Play(SFX_TYPE.BASIC_TOUCH);

            GameObject obj = PopupManager.I.LoadPopup();
            string title = string.Format(TextInfo.I.GetText(324), TextInfo.I.GetText(26));

            // A shortage offers to open the exchange popup, through OnOpenExchange, to get the
            // needed currency.
            obj.GetComponent<Popup>().Init(title, TextInfo.I.GetText(5), TEXT.CANCEL, TEXT.OK, OnOpenExchange, null, 60);
            return;
        }
        else
        {
            if (!UserInfo.I._isInfinitePlay)
            {
                UserInfo.I._isInfinitePlay = true;
            }
        }

        SfxAudio.I.Play(SFX_TYPE.START_GAME);
        UserInfo.I.SetMoney(-price.needMoney.Get(), price.moneyType);
        UserInfo.Save();
        // infiniteLevel 0 and infiniteStage -1 mark the run as infinite mode. CheckBuff sets
        // infiniteLevel to -1 for normal runs.
        GameSetting.I.infiniteLevel.Set(0);
        GameSetting.I.infiniteStage = -1;
        SceneManager.LoadScene("GameLoad", LoadSceneMode.Single);
    }

    /// <summary>
    /// Swaps the infinite popup for the exchange popup. Scrolling stays disabled across the swap,
    /// and OnPopupClose enables it again later.
    /// </summary>
    void OnOpenExchange()
    {
        _infinitePopup.ClosePopup();
        _homeDelegate.ScrollDisable();
        _tpExchangePopup.SetInfo(OnPopupClose);
    }

    void OnSettingPopup()
    {
        if (!InputManager.I.Check())
            return;

        SfxAudio.I.Play(SFX_TYPE.BASIC_OTUCH);
        _homeDelegate.ScrollDisable();
        _settingPopup.SetInfo(OnPopupClose);
    }

    /// <summary>
    /// Called from outside when this scene is shown again or its data changes. Index 1 also opens
    /// the exchange popup. Every call refreshes the text, skip cost colour and landmark box, which
    /// may have changed elsewhere.
    /// </summary>
    public override void OnChange(int index = 0)
    {
        if(index == 1)
        {
            _homeDelegate.ScrollDisable();
            _tpExchangePopup.SetInfo(OnPopupClose);
        }

        _changeAbleText.SetText();
        SetSkipButton();
        SetLandMark();
    }

    public override void OnRelease()
    {
        _settingPopup.Release();
    }
}
