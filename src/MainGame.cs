/*
 * Drives one game scene from start to exit. Start resets the game flags, fills the timer and stage
 * labels, skins the background and sets up the landmark, then hands off to the welcome tutorial
 * check with OnGateInit as its continuation. Gate setup ends in OnGateInitEnd, which leads to Init
 * to start heroes, gold, cards and cheese. Update advances game time and the countdown. The game
 * is won when time runs out or every line is cleared, and lost when the landmark is destroyed, and
 * both outcomes lead to OnMain, which releases managers and loads Home.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class MainGame : MonoBehaviour, PREFAB, GateMgrDelegate, HeroMgrDelegate
{
    public GameObject _buffObj;

    public MsgText _msgText;
    public TalkBox _talkBox;
    public Animation _stageAnimation;
    public UnityEngine.UI.Text _stageText;
    public UnityEngine.UI.Text _areaText;
    public PausePopup _pausePopup;
    public BGManager _bgMaqnager;
    public ResultPopup _resultPopup;
    public CardManager _cardManager;

    public HeroManager _heroManager;
    public GateManager _gateManager;
    public LandMark _landMark;
    public tk2dSlicedSprite _timeGageSprite;
    public UnityEngine.UI.Text _timeText;

    public CheeseManager _cheeseManager;

    public GameObject _pauseButton;

    public tk2dSprite _bossSprite;

    public SkillDirection _skillDirection;

    private float _gameStartTime;
    private int _stage;
    private bool _isBoss;
    private void Start() 
	{
        // pre-fab setting
        PopupManager.I.SetPrefab(this);
        GameTimeMgr.I.Init();

        // init
        GameSetting.I.isGamePause = false;
        GameSetting.I.isGameClear = false;
        GameSetting.I.isGameOver = false;

        BgmAudio.I.Play(BGM_TYPE.GAME);

        _timeGageSprite.gameObject.SetActive(true);
        // The full gauge is 720 by 24. SetTime scales its width by the fraction of time left.
        _timeGageSprite.dimensions = new Vector2(720f, 24f);

        // pre setting
        if (GameTutorial.I.Check())
        {
            TextManager.I.SetText(_timeText, GameSetting.I.GetTimeText(GameInfo.I._baseValueInfo.gameTime.Get(), true));
            NAnalyticsManager.Instance.SetScreen(SCREEN_TYPE.TUTORIAL + "");
            // The tutorial uses stage 0 and hides the stage banner and pause button.
            _stage = 0;
            _stageAnimation.gameObject.SetActive(false);
            _pauseButton.SetActive(false);
        }
        else 
        {
            _stage = UserInfo.I._stage.Get();
            // Every tenth stage (index 9, 19, …) is a boss stage with no time limit. It shows an
            // infinity sign, and SetTime returns early for it.
            _isBoss = (_stage + 1) % 10 == 0;
            if (_isBoss) TextManager.I.SetText(_timeText, "<size=50>∞</size>");
            else TextManager.I.SetText(_timeText, GameSetting.I.GetTimeText(GameInfo.I._baseValueInfo.gameTime.Get(), true));
            NAnalyticsManager.Instance.SetScreen(SCREEN_TYPE.GAME + "_" + (UserInfo.I._stage.Get() + 1));

            CityInfo info = GameInfo.I._cityInfo[_stage];

			TextManager.I.SetText(_stageText, "STAGE " + (_stage + 1));

			TextManager.I.SetText(_areaText, TextInfo.I.GetText(TEXT.AREA_TYPE + (int)info.areaType) + " " + TextInfo.I.GetText(TEXT.SKY_TYPE + (int)info.skyType));

            // Every fifth stage shows an icon: multiples of 10 get the boss icon and other
            // multiples of 5 the crazy icon, so stage 15 is crazy and stage 20 is boss.
            if ((UserInfo.I._stage.Get() + 1) % 5 == 0)
            {
                _bossSprite.gameObject.SetActive(true);
                if ((UserInfo.I._stage.Get() + 1) % 10 == 0) _bossSprite.SetSprite("stage_boss_icon");
                else _bossSprite.SetSprite("stage_crazy_icon");
            }
            else 
            {
                _bossSprite.gameObject.SetActive(false);
            }
            _stageAnimation.gameObject.SetActive(true);
            _stageAnimation.Play();
        }

        // _stage also serves as the city index for the background.
        _bgMaqnager.SetBG(_stage);

        _landMark.SetDelegate(new IndexedDelegateHandler(OnLandMarkHpStep));
        _landMark.SetInfo(new LandMarkValue(GameInfo.I._landmarkInfo, OBJECT_TYPE.LANDMARK, 0, -1, -1));
        _landMark.SetDestroyDelegate(new ObjectDestroyDelegate(OnCenterDestroy));
        _landMark.SetCity(_stage);

        GameTutorial.I.CheckTutorial(GAME_TUTORIAL_TYPE.WELCOME, OnGateInit); 
    }
    
    private void OnGateInit()
    {
        // Normal games pass _stage + 1 to the gate manager, while the tutorial passes _stage (0)
        // unchanged. OnRewardEnd applies the same rule when it looks up the gate count.
        if (GameTutorial.I.Check()) _gateManager.Init(this, _stage);
        else _gateManager.Init(this, _stage + 1);
    }
    

    public void OnGateInitEnd()
    {
        if (GameTutorial.I.Check()) GameTutorial.I.Next();

        GameTutorial.I.CheckTutorial(GAME_TUTORIAL_TYPE.GATE, Init);
    }

    private void OnStageAniEnd()
    {
        _talkBox.Init();
    }    

    /// <summary>
    /// Starts the play systems after the gate tutorial step. The stage banner clip's length
    /// schedules OnStageAniEnd, which starts the talk box.
    /// </summary>
    public void Init()
    {
        _gateManager.SetCurTime();
        _msgText.Init();
        GoldManager.I.Init();
       
        _heroManager.Init(this);
        
        AniManager.I.AddCallback(_stageAnimation.clip.length, OnStageAniEnd, TIME_TYPE.GAME);
        _cardManager.Init(OnRewardEnd);
        _cheeseManager.Init();

        if (GameSetting.I.isBuff)
        {
            SfxAudio.I.Play(6);
            _buffObj.SetActive(true);
        }
    }
    
    public void IconMoveEnd()
    {
        // _gameStartTime stays 0 until this call, and SetTime does nothing while it is 0, so the
        // countdown starts here rather than at scene load.
        _gameStartTime = GameTimeMgr.I.time;
    }

    private void Update()
    {
        // Game time advances only while the game is neither paused nor over, so a pause freezes
        // the countdown.
        if (GameSetting.I.isGamePause || GameSetting.I.isGameOver) return;
        
        GameTimeMgr.I.Update();
        SetTime();
    }

    private void SetTime()
    {
        if (_isBoss) return;
        if (_gameStartTime == 0) return;

        // For example, with a gameTime of 60 and 15 seconds played, 45 seconds are left, the rate
        // is 0.75 and the gauge is 540 wide.
        float playTime = GameTimeMgr.I.time - _gameStartTime;
        float timeValue = GameInfo.I._baseValueInfo.gameTime.Get() - playTime;
        float timeRate = timeValue / GameInfo.I._baseValueInfo.gameTime.Get();
        
        // When time runs out, the display is clamped to 0 and the stage is won. The isGameOver
        // flag set there stops Update from reaching this method again.
        if (timeRate <= 0)
        {
            timeValue = 0;
            timeRate = 0;
            ViewClearText();
        }

        TextManager.I.SetText(_timeText, GameSetting.I.GetTimeText(timeValue, true));
        _timeGageSprite.dimensions = new Vector2(720f * timeRate, 24f);
        // Passes seconds played since the start, which CheckCheeseTime buckets into ten-second
        // slots.
        _cheeseManager.CheckCheeseTime(playTime);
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
        if (!GameSetting.I.isReTutorial) _cardManager.GetCard(_gateManager.GetGatePos(index));
    }
    
    public void SetLineHide(int index)
    {
        _bgMaqnager.HideLine(index);
        _heroManager.SetHideLayer(index);
    }

    public void OnLineClaer(int index)
    {
        // The talk group is 3 - lineCount, so two lines left selects group 1. Zero live lines wins
        // the game unless it is already over.
        int lineCount = _gateManager.GetLineCount();
        _heroManager.SetHideLayer(index);
        if (lineCount == 0 && !GameSetting.I.isGameOver) ViewClearText();
        else _talkBox.SetLineTalk(3 - lineCount);

    }

    /// <summary>
    /// Shared win path: closes the pause popup, hides the skill direction, resets the camera and
    /// sets isGameOver before the mission-complete message, which calls GameClear.
    /// </summary>
    private void ViewClearText()
    {
        if(_pausePopup.gameObject.activeInHierarchy) _pausePopup.ClosePopup();
        _skillDirection.Hide();
        CameraZoom.I.SetDefault();
        GameSetting.I.isGameOver = true;
        _msgText.View(TEXT.MISSION_COMPLETE, GameClear);
    }

    private void GameClear()
    {
        _talkBox.gameObject.SetActive(false);
        _heroManager.SelectCancel();
        GameSetting.I.isGameClear = true;
        EffectManager.I.Hide();
        
        // A re-tutorial skips rewards and returns home directly.
        if (GameSetting.I.isReTutorial) OnMain();
        else _cardManager.ShowReward(_stage);
    }
    
    private void OnLandMarkHpStep(int state)
    {
        _talkBox.SetState(state);
    }

    private void OnCenterDestroy(GameObject obj)
    {
        GameLose();        
    }

    public void OnHeroDie(int dieCount)
    {
        // A die count of 3 shows no talk. Other counts go to SetHeroTalk, which subtracts one.
        if (dieCount == 3) return;
        _talkBox.SetHeroTalk(dieCount);
    }
    
    /// <summary>
    /// Loss path: pauses all animation, moves the landmark to z -20 and opens the result popup with
    /// zero gates, zero time and no no-damage bonus.
    /// </summary>
    private void GameLose()
    {
        if(_pausePopup.gameObject.activeInHierarchy) _pausePopup.ClosePopup();
        _talkBox.gameObject.SetActive(false);
        _skillDirection.Hide();
        CameraZoom.I.SetDefault();
        GameSetting.I.isGameOver = true;
        Pause();

        _heroManager.SelectCancel();
        EffectManager.I.Hide();
        Vector3 pos = _landMark.transform.localPosition;
        pos.z = -20f;
        _landMark.transform.localPosition = pos;
        
        _resultPopup.Init(0, 0, false, OnMain);
    }

    private void Pause()
    {
        GameSetting.I.isGamePause = true;
        AniManager.I.PauseAllAni();
    }

    private void Resume()
	{
        GameSetting.I.isGamePause = false;
        AniManager.I.ResumeAllAni();
    }
    
    private void OnRewardEnd()
    {
        // The no-damage flag holds when the landmark's health equals its max health. The
        // gates-cleared value is the stage's gate count minus lines still live, and the time left
        // is shown next to it.
        bool isNoneDmg = _landMark.GetValue(BASE_VALUE_TYPE.MAX_HEALTH) == _landMark.GetValue(BASE_VALUE_TYPE.HEALTH);
        float playTime = GameTimeMgr.I.time - _gameStartTime;
        float timeValue = GameInfo.I._baseValueInfo.gameTime.Get() - playTime;        
        _resultPopup.Init(GameInfo.I.GetStageGateCount(GameTutorial.I.Check() ? _stage : _stage + 1) - _gateManager.GetLineCount(), timeValue, isNoneDmg, OnMain);
    }

    public void Release()
    {
        _landMark.Release();
        _gateManager.Release();
        _cardManager.Release();

        PointManager.I.Release();
        EffectManager.I.Release();
        AniManager.I.Release();
        GoldManager.I.Release();
    }

    private void OnMain()
    {
        // Releases the landmark, gates, cards and shared managers before loading the Home scene.
        Release();
        SfxAudio.I.Play(SFX_TYPE.OK_CANCEL);
        PopupManager.I.Clear();
        SceneManager.LoadScene("Home");
    }

    private void OnPausePopup()
    {
        // Does nothing once the game is over, so a finished game cannot be paused.
        if (GameSetting.I.isGameOver) return;

        SfxAudio.I.Play(SFX_TYPE.POPUP);
        Pause();
        _pausePopup.SetInfo(PausePopupClose);
    }

    private void PausePopupClose()
    {        
        SfxAudio.I.Play(SFX_TYPE.CLOSE);
        Resume();
    }

    public void Escape()
    {
        // Escape is ignored during the in-game tutorial, a re-tutorial, or while the skill
        // direction is active.
        if (UserInfo.I._tutorialState == TUTORIAL_STATE.GAME || GameSetting.I.isReTutorial) return;
        if (_skillDirection.IsActive()) return;
        OnPausePopup();
    }
}
