/*
 * Runs a step-by-step in-game tutorial as a scene singleton, where each GAME_TUTORIAL_TYPE step
 * shows the _tutorialObjs entry at that enum's numeric value. Game code calls CheckTutorial at a
 * step point. If that step is current, it pauses all animations and the game, shows the step's
 * object and stores a resume callback. Taps or Action calls then advance _state, hide or show
 * objects and call Resume, which unpauses and runs the stored callback. Every method except
 * GetCurState returns early unless Check reports the tutorial as active.
 */
using UnityEngine;

public class GameTutorial : MonoBehaviour
{
    static GameTutorial _instance;

    public GameObject[] _tutorialObjs;
    public TextMesh[] _text;
    public GameObject _maskObj;
    public GameObject _layerMaskObj;

    GAME_TUTORIAL_TYPE _state;

    DelegateHandler _OnResume;

    public static GameTutorial I
    {
        get
        {
            // Found lazily on first access. It logs and returns null if the scene has no
            // GameTutorial.
            if(_instance == null)
            {
                _instance = FindObjectOfType<GameTutorial>();

                if(_instance == null)
                {
                    Debug.LogError("Nothing" + _instance);

                    return null;
                }
            }
            return _instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        if(Check() == false)
        {
            return;
        }

        _maskObj.SetActive(true);

        for (int i = 0; i < _text.Length; i++)
        {
            // Text ids run from 501 upward, one per TextMesh in array order.
            TextManager.I.SetText(_text[i], 501 + i);
        }
    }

    public bool Check()
    {
        // The tutorial is active while the saved tutorial state is GAME or a replay was requested.
        if(UserInfo.I._tutorialState == TUTORIAL_STATE.GAME || GameSetting.I.isReTutorial)
        {
            return true;
        }

        return false;
    }

    public void CheckTutorial(GAME_TUTORIAL_TYPE state, DelegateHandler OnResume = null)
    {
        // When the tutorial is off, the game is already paused, or the step is WAIT, the callback
        // runs at once so the caller continues without a tutorial pause.
        if(Check() == false || GameSetting.I.isGamePause || state == GAME_TUTORIAL_TYPE.WAIT)
        {
            if(OnResume != null)
            {
                OnResume();
            }

            return;
        }

        // A call for any other step is ignored, and its callback is not run.
        if(_state != state)
        {
            return;
        }

        _OnResume = OnResume;

        AniManager.I.PauseAllAni();
        GameSetting.I.isGamePause = true;

        SetObject(true);
    }

    public GAME_TUTORIAL_TYPE GetCurState() { return _state; }

    public void Resume()
    {
        // Only undoes a pause that is in effect; a call while unpaused does not run the stored
        // callback.
        if(Check() == false || GameSetting.I.isGamePause == false)
        {
            return;
        }

        AniManager.I.ResumeAllAni();
        GameSetting.I.isGamePause = false;

        if(_OnResume != null)
        {
            _OnResume();
        }
    }

    public void Next()
    {
        if(Check() == false)
        {
            return;
        }

        SetObject(false);

        // Steps advance by enum value, so the object array is walked in enum order.
        _state++;

        SetObject(true);
    }

    void Update()
    {
        if(Check() == false)
        {
            return;
        }

        if(Input.GetMouseButtonDown(0))
        {
            // Only these steps advance on any tap. Every other step needs Action to be called
            // directly.
            switch(_state)
            {
                case GAME_TUTORIAL_TYPE.WELCOME:
                case GAME_TUTORIAL_TYPE.LANDMARK:
                case GAME_TUTORIAL_TYPE.GATE:
                case GAME_TUTORIAL_TYPE.ATTRIBUTE:
                case GAME_TUTORIAL_TYPE.MANA:

                    Action();

                    break;
            }
        }
    }

    public void Action()
    {
        if(Check() == false)
        {
            return;
        }

        switch (_state)
        {
            case GAME_TUTORIAL_TYPE.WELCOME:
                Next();
                break;
            case GAME_TUTORIAL_TYPE.LANDMARK:
                Resume();
                SetObject(false);
                break;
            case GAME_TUTORIAL_TYPE.GATE:
                Next();
                break;
            case GAME_TUTORIAL_TYPE.ATTRIBUTE:
                SetObject(false);
                Resume();
                // Advances without showing the next step's object. That object appears when
                // CheckTutorial is called for the new step.
                _state++;
                break;
            case GAME_TUTORIAL_TYPE.HERO_CENTER_1:
            case GAME_TUTORIAL_TYPE.HERO_CENTER_2:

                // Resume first so the stored callback runs. Next then shows the following step's
                // object, which is hidden again until CheckTutorial reaches that step.
                Resume();
                Next();
                SetObject(false);
                break;
            case GAME_TUTORIAL_TYPE.HERO_MOVE:
                Resume();
                SetObject(false);
                break;
            case GAME_TUTORIAL_TYPE.MANA:
                Next();
                break;
            case GAME_TUTORIAL_TYPE.SKILL:
                Next();
                SetObject(false);
                break;
            case GAME_TUTORIAL_TYPE.HERO_LEFT:
                Resume();
                Next();
                SetObject(false);
                break;
            case GAME_TUTORIAL_TYPE.HERO_RIGHT:
                Resume();
                SetObject(false);
                // After the last hero step the state moves past it and the layer mask is turned
                // off.
                _state++;
                _layerMaskObj.SetActive(false);
                break;
            case GAME_TUTORIAL_TYPE.WAIT:
                break;
        }
    }

    void SetObject(bool isView)
    {
        // Indexes by the enum's numeric value, so the array order must match the enum.
        _tutorialObjs[(int)_state].SetActive(isView);
    }
}
