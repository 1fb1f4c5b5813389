/*
 * Shows short talk lines in a bubble. Each View picks a TALK_TYPE, sets the text id 912 plus that
 * type, plays the animation and stamps both timers. Update hides the bubble 3 seconds after a view
 * and shows a new normal talk 5 seconds after the last view.
 */
using UnityEngine;

public class TalkBox : MonoBehaviour
{
    public GameObject _boxObj;
    public TextMesh _msgText;

    public Animation _animation;
    private const float _changeDelay = 5f;
    private const float _viewDelay = 3f;

    private float _changeTime;
    private float _viewTime;

    private int _state;
    private const int _talkNum = 3;
    
    public void Init() 
    {
        // Starting at state 0 selects the first normal-talk group until SetState changes it.
        _state = 0;
        View(GetNoramlTalk()); 
        AniManager.I.Add(_animation);
    }

    private void View(TALK_TYPE type)
    {
        _boxObj.SetActive(true);
        TextManager.I.SetText(_msgText, (912 + (int)type));
        _animation.Play();
        _viewTime = _changeTime = GameTimeMgr.I.time;
    }

    private void Update()
    {
        CheckChange();
        CheckHide();
    }

    private void CheckChange()
    {
        // A timer value of 0 means nothing has been shown yet, so no change happens.
        if (_changeTime == 0) return;

        if (GameTimeMgr.I.time - _changeTime >= _changeDelay)
        {
            View(GetNoramlTalk());
        }
    }

    private void CheckHide()
    {
        if (_viewTime == 0) return;

        if (GameTimeMgr.I.time - _viewTime >= _viewDelay)
        {
            _boxObj.SetActive(false);
            // Zeroing _viewTime makes the hide run once per view. _changeTime is kept, so a new
            // talk still follows.
            _viewTime = 0;
        }
    }

    public void SetLineTalk(int count)
    {
        View(GetLineTalk(count));
    }

    public void SetHeroTalk(int count) 
    {
        // Hero talk groups start at 0, so a count of 1 uses group 0.
        View(GetHeroTalk(count - 1));
    }

    private TALK_TYPE GetNoramlTalk()
    {
        // Each group spans three consecutive TALK_TYPE values: base + group × 3 + a random 0–2.
        // For example, state 2 gives HP_100_0 plus 6 to 8.
        return ((TALK_TYPE)((int)TALK_TYPE.HP_100_0 + _state * _talkNum + Random.Range(0, _talkNum)));
    }

    private TALK_TYPE GetLineTalk(int count)
    {
        return ((TALK_TYPE)((int)TALK_TYPE.LINE_CLEAR_0_0 + count * _talkNum + Random.Range(0, _talkNum)));
    }

    private TALK_TYPE GetHeroTalk(int count)
    {
        return ((TALK_TYPE)((int)TALK_TYPE.HERO_DIE_0_0 + count * _talkNum + Random.Range(0, _talkNum)));
    }

    public void SetState(int state) 
    {
        // Changes the normal-talk group, which takes effect at the next change or view.
        _state = state;
    }
}
