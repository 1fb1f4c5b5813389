/*
 * Runs one round of the endless mode scene. Start resets flags and game time, picks a stage,
 * labels level and area, and sets the background and landmark. It then starts the gate manager,
 * whose OnGateInitEnd callback starts the heroes and the stage intro. GameTimeMgr only advances
 * while neither paused nor over. A round ends either with all lines cleared, which leads to a win
 * animation and the result popup, or with the landmark's destroy callback, which leads to a loss.
 * The result handlers then charge gold, keep or drop carried-over state in
 * GameSetting.infiniteInfo, and reload this scene or load Home.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InfiniteGame : MonoBehaviour, PREFAB, GateMgrDelegate, HeroMgrDelegate
{
    public InfiniteRewardPopup _rewardPopup;
    public MsgText _msgText;
    public TalkBox _talkBox;
    public Animation _stageAnimation;
    public Text _stageText;
    public Text _areaText;
    public InfinitePausePopup _pausePopup;
    public BGManager _bgMaqnager;
    public InfiniteResultPopup _resultPopup;
    public HeroManager _heroManager;
    public GateManager _gateManager;
    public LandMark _landMark;
    public tk2dSlicedSprite _timeGageSprite;
    public Text _timeText;
    public GameObject _pauseButton;
    public tk2dSprite _bossSprite;
    public SkillDirection _skillDirection;
    public Animation _winIconAni;

    float _gameStartTime;
    int _stage;
    
    void Start()
    {
        PopupManager.I.SetPrefab(this);
        // Setting
        GameTimeMgr.I.Init();
        GameSetting.I.isGamePause = false;
        GameSetting.I.isGameClear = false;
        GameSetting.I.isGameOver = false;
        BgmAudio.I.Play(BGM_TYPE.GAME);
        _timeGageSprite.gameObject.SetActive(true);
        // The gauge is set to a fixed full size and the timer text to an infinity sign, with no
        // countdown here.
        _timeGageSprite.dimensions = new Vector2(720, 24);
        TextManager.I.SetText(_timeText, "<size=50>∞</size>");

        NAnalyticsManager.Instance.SetScreen(SCREEN_TYPE.INFINITY_GAME + "_" + (GameSetting.I.infiniteLevel.Get() + 1));

        // -1 means no stage was carried over. OnRetry stores the current stage so the same map is
        // replayed.
        if (GameSetting.I.infiniteStage == -1)
        {
            _stage = GetRandomStage();
        }
        else
        {
            _stage = GameSetting.I.infiniteStage;
        }
        CityInfo cityInfo = GameInfo.I._cityInfo[_stage];

        TextManager.I.SetText(_stageText, "LEVEL " + (GameSetting.I.infiniteLevel.Get() + 1));
        TextManager.I.SetText(_areaText, TextInfo.I.GetText(TEXT.AREA_TYPE + (int)cityInfo.areaType) + " " + TextInfo.I.GetText(TEXT.SKY_TYPE + (int)cityInfo.skyType));

        _stageAnimation.gameObject.SetActive(true);
        _stageAnimation.Play();

        _bgMaqnager.SetBG(_stage);
        
        _landMark.SetDelegate(OnLandMarkHpStep);

        _landMark.SetInfo(new LandMarkValue(GameInfo.I._landmarkInfo, OBJECT_TYPE.LANDMARK, 0, -1, -1));
        _landMark.SetDestroyDelegate(OnCenterDestroy);
        _landMark.SetCity(_stage);
        // The gate manager receives the stage number plus one, while _stage itself indexes
        // _cityInfo.
        _gateManager.Init(this, _stage + 1);
    }

    int GetRandomStage()
    {
        // Random.Range with ints excludes the upper bound, so picks run from 0 to bestStage-1. Any
        // index whose stage number (index+1) is a multiple of STAGE_GATE.FIRST or STAGE_GATE.BOSS2
        // is rerolled.
        int rand = Random.Range(0, UserInfo.I._bestStage.Get()); 
        while ((rand + 1) % STAGE_GATE.FIRST == 0 || (rand + 1) % STAGE_GATE.BOSS2 == 0)
        {
            rand = Random.Range(0, UserInfo.I._bestStage.Get());
        }

        return rand;
    }

    public void OnGateInitEnd()
    {
        Init();
    }

    void OnStageAniEnd()
    {
        _talkBox.Init();
    }
    
    public void Init()
    {
        _gateManager.SetCurTime();
        _msgText.Init();

        _heroManager.Init(this);
        
        // Queued on game time, so the talk box starts when the intro clip would finish.
        AniManager.I.AddCallback(_stageAnimation.clip.length, OnStageAniEnd, TIME_TYPE.GAME);
    }

    public void IconMoveEnd()
    {
        // Records when play began and drops any carried-over info.
        _gameStartTime = GameTimeMgr.I.time;
        DeleteInfiniteInfo();
    }

    // Update is called once per frame
    void Update()
    {
        // Game time freezes while paused or over. Effects and missiles measure their timing on
        // GameTimeMgr, so they stop as well.
        if (GameSetting.I.isGamePause || GameSetting.I.isGameOver)
        {
            return;
        }

        GameTimeMgr.I.Update();
    }

    public void OnHeroStandBy()
    {
        _msgText.View(TEXT.HERO_MOVE, null);
    }

    public bool CheckSkill(int index)
    {
        return _gateManager.CheckSkill(index);
    }

    public bool CheckLine(int index)
    {
        return _gateManager.CheckLine(index);
    }

    public void OnGateDestroy(int index)
    {
    }

    public void SetLineHide(int index)
    {
        _bgMaqnager.HideLine(index);
        _heroManager.SetHideLayer(index);
    }

    public void OnLineClaer(int index)
    {
        // The count is read after the clear. Zero lines left means a win unless the round is
        // already lost. Otherwise the talk index is 3 - count, so 2 lines left gives talk 1.
        int count = _gateManager.GetLineCount();

        _heroManager.SetHideLayer(index);

        if(count == 0 && GameSetting.I.isGameOver == false)
        {
            ViewClearText();
        }
        else
        {
            _talkBox.SetLineTalk(3 - count);
        }        
    }

    void ViewClearText()
    {
        if (_pausePopup.gameObject.activeInHierarchy)
        {
            _pausePopup.ClosePopup();
        }
        _skillDirection.Hide();
        CameraZoom.I.SetDefault();

        // Setting the over flag stops the game clock in Update and blocks the pause popup while
        // the message plays.
        GameSetting.I.isGameOver = true;
        _msgText.View(TEXT.MISSION_COMPLETE, ViewWinAni);
    }   

    void ViewWinAni()
    {
        _winIconAni.gameObject.SetActive(true);
        _winIconAni.Play();

        // Game time no longer advances at this point, so this callback is queued on the other time
        // type.
        AniManager.I.AddCallback(_winIconAni.clip.length, GameClear, TIME_TYPE.NORAML);
    }

    void GameClear()
    {
        _talkBox.gameObject.SetActive(false);

        _heroManager.SelectCancel();
        GameSetting.I.isGameClear = true;

        EffectManager.I.Hide();
        _resultPopup.SetInfo();
    }

    void SaveInfiniteInfo()
    {
        GameSetting.I.infiniteInfo = null;
        // A fresh InfiniteInfo replaces any previous one and carries the landmark's health. The
        // hero manager then stores its own values into it.
        GameSetting.I.infiniteInfo = new InfiniteInfo();

        GameSetting.I.infiniteInfo.landMarkHealth = _landMark.GetValue(BASE_VALUE_TYPE.HEALTH);

        _heroManager.SaveInfiniteInfo();
    }

    void DeleteInfiniteInfo()
    {
        if (GameSetting.I.infiniteInfo != null)
        {
            // The hero health list is emptied before the info object is dropped.
            GameSetting.I.infiniteInfo.heroHealth.Clear();
            GameSetting.I.infiniteInfo.heroHealth = null;
            GameSetting.I.infiniteInfo = null;
        }
    }

    void OnLandMarkHpStep(int state)
    {
        _talkBox.SetState(state);
    }

    void OnCenterDestroy(GameObject obj)
    {
        GameLose();
    }

    public void OnHeroDie(int dieCount)
    {
        // A full-team death gets no talk line.
        if(dieCount == INFINITE_GAME_RESULT.FULL_HERO_DEAD)
        {
            return;
        }

        _talkBox.SetHeroTalk(dieCount);
    }

    void GameLose()
    {
        if (_pausePopup.gameObject.activeInHierarchy)
        {
            _pausePopup.ClosePopup();
        }

        _talkBox.gameObject.SetActive(false);

        _skillDirection.Hide();
        CameraZoom.I.SetDefault();

        GameSetting.I.isGameOver = true;

        Pause();
        _heroManager.SelectCancel();
        EffectManager.I.Hide();

        Vector3 pos = _landMark.transform.localPosition;
        // Moves the landmark to z = -20, nearer than the depths used for effects (-3) and missiles
        // (-4).
        pos.z = -20;
        _landMark.transform.localPosition = pos;

        _resultPopup.SetInfo();
    }

    void Pause()
    {
        GameSetting.I.isGamePause = true;

        AniManager.I.PauseAllAni();
    }

    void Resume()
    {
        GameSetting.I.isGamePause = false;

        AniManager.I.ResumeAllAni();
    }

    public void Release()
    {
        _landMark.Release();
        _gateManager.Release();

        PointManager.I.Release();
        EffectManager.I.Release();
        AniManager.I.Release();
    }

    void OnNextGame(int index)
    {
        SfxAudio.I.Play(SFX_TYPE.OK_CANCEL);
        CITY_TYPE cityType = GameInfo.I._cityInfo[UserInfo.I._bestStage.Get()].cityType;

        // Cost scales with the next level number and the recovery rate of the city at the best
        // stage. For example, level 2 (shown as LEVEL 3) with rate 10 costs 30 gold.
        int gold = (GameSetting.I.infiniteLevel.Get() + 1) * GameInfo.I.GetInfiniteRecoveryRate(cityType);

        // Index 0 carries current health into the next level for free. Index 1 pays gold for a
        // fresh start and must pass the gold check first.
        if (index == 1 && !UserInfo.I.CheckMoney(gold, MONEY_TYPE.GOLD))
        {
            ToastManager.I.ViewToast(string.Format(TextInfo.I.GetText(TEXT.CHECK_CURRENCY), TextInfo.I.GetText(TEXT.GOLD)),
                                     new Vector3(0, 0, -50), 1);
            return;
        }

        if (index == 0)
        {
            SaveInfiniteInfo();
        }
        else
        {
            DeleteInfiniteInfo();

            for (int i = 0; i < UserInfo.I._equipedHero.Count; i++)
            {
                HeroInfo heroInfo = UserInfo.I.GetHeroInfo(UserInfo.I._equipedHero[i].Get());
                // Any equipped hero for which GetDateSecond of its injury time is nonzero has
                // injuryTime emptied.
                if (UserInfo.I.GetDateSecond(heroInfo.injuryTime) != 0)
                {
                    heroInfo.injuryTime = string.Empty;
                }
            }

            UserInfo.I.SetMoney(-gold, MONEY_TYPE.GOLD, false);
            UserInfo.Save();
        }

        // Both branches advance the level and ask for a random stage on the next load.
        GameSetting.I.infiniteLevel++;
        GameSetting.I.infiniteStage = -1;

        Release();
        PopupManager.I.Clear();
        SceneManager.LoadScene("InfiniteGame");
    }

    void OnGetRuby()
    {
        _rewardPopup.SetInfo(OnMain);
    }

    void OnRetry()
    {
        SfxAudio.I.Play(SFX_TYPE.OK_CANCEL);
        CITY_TYPE cityType = GameInfo.I._cityInfo[UserInfo.I._bestStage.Get()].cityType;

        // Retry costs three times the next-level price, so 90 gold with the numbers above. It
        // keeps the level and replays the same stage.
        int gold = (GameSetting.I.infiniteLevel.Get() + 1) * GameInfo.I.GetInfiniteRecoveryRate(cityType) * 3;

        if (!UserInfo.I.CheckMoney(gold, MONEY_TYPE.GOLD))
        {
            ToastManager.I.ViewToast(string.Format(TextInfo.I.GetText(TEXT.CHECK_CURRENCY), TextInfo.I.GetText(TEXT.GOLD)),
                                     new Vector3(0, 0, -50), 1);
            return;
        }

        DeleteInfiniteInfo();

        for (int i = 0; i < UserInfo.I._equipedHero.Count; i++)
        {
            HeroInfo heroInfo = UserInfo.I.GetHeroInfo(UserInfo.I._equipedHero[i].Get());
            if (UserInfo.I.GetDateSecond(heroInfo.injuryTime) != 0)
            {
                heroInfo.injuryTime = string.Empty;
            }
        }

        GameSetting.I.infiniteStage = _stage;
        UserInfo.I.SetMoney(-gold, MONEY_TYPE.GOLD, false);
        UserInfo.Save();

        Release();
        PopupManager.I.Clear();
        SceneManager.LoadScene("InfiniteGame");
    }

    void OnGiveUp()
    {
        int ruby = GameInfo.I.GetInfiniteRubyRate(GameInfo.I._cityInfo[UserInfo.I._bestStage.Get()].cityType);
        // Pays 20% of level × rate in rubies, truncated. Level 3 at rate 10 gives 6, the same
        // figure the pause popup shows.
        int getRuby = (int)(GameSetting.I.infiniteLevel.Get() * ruby * 0.2f);
        UserInfo.I.SetMoney(getRuby, MONEY_TYPE.RUBY, false);
        UserInfo.Save();

        OnMain();
    }

    void OnMain()
    {
        // Scene objects and managers are released before the scene changes.
        Release();
        DeleteInfiniteInfo();

        SfxAudio.I.Play(SFX_TYPE.OK_CANCEL);
        PopupManager.I.Clear();
        SceneManager.LoadScene("Home");
    }

    void OnPausePopup()
    {
        // No pause popup once the round is over.
        if (GameSetting.I.isGameOver)
        {
            return;
        }

        SfxAudio.I.Play(SFX_TYPE.POPUP);

        Pause();
        _pausePopup.SetInfo(PausePopupClose);
    }

    void PausePopupClose()
    {
        SfxAudio.I.Play(SFX_TYPE.CLOSE);
        Resume();
    }

    public void Escape()
    {
        // The escape key is ignored while a skill direction is being chosen.
        if (_skillDirection.IsActive())
        {
            return;
        }

        OnPausePopup();
    }
}
