/*
 * Animates money counters. Each TextMesh shows one money type, and when a gain or loss is pending
 * for that type it counts from the old amount to the current balance over _viewDelay seconds,
 * tinted and animated. SetText starts the count and Update advances it each frame. When the count
 * finishes, the pending amount in GameSetting is set back to zero. Init must run before the first
 * Update, because Update reads arrays that Init allocates.
 */
using UnityEngine;

public class ChangeAbleText : MonoBehaviour {

    public TextMesh[] _text;
    public Animation[] _animation;
    public float _viewDelay;
    public MONEY_TYPE[] _moneyType;
    float[] _startTime;
    int[] _startNum;
    int[] _curNum;

    // Use this for initialization
    public void Init()
    {
        _startTime = new float[_text.Length];
        _startNum = new int[_text.Length];
        _curNum = new int[_text.Length];
    }
    
    /** ViewUi에서 Update될때 호출됨  */
    public void SetText()
    {
        for (int i = 0; i < _text.Length; i++)
        {
            int type = (int)_moneyType[i];
            if (GameSetting.I.gainMoney[type] == 0)
            {
                TextManager.I.SetText(_text[i], GameSetting.I.GetCommaNum(UserInfo.I._money[type].Get()));
            }
            else
            {
                _startTime[i] = Time.time; 
                // Starts from the balance before the change or, if a count is already running
                // (_curNum nonzero), from the value currently displayed, so the new count
                // continues without a jump.
                _startNum[i] = _curNum[i] == 0 ? UserInfo.I._money[type].Get() - GameSetting.I.gainMoney[type] : _curNum[i]; 
                if (GameSetting.I.gainMoney[type] > 0)
                {
                    _text[i].color = new Color(0.5803f,1.0f,0.1137f,1);
                }
                else
                {
                    _text[i].color = Color.red;
                }
                _animation[i].Play(); //3d하이드라키에 aniamtion component 있어야함. 
            }
        }
    }

	// Update is called once per frame
    void Update()
    {
        for (int i = 0; i < _text.Length; i++)
        {
            ChangeText(i);
        }
        
    }

    /** 천천히 증가 또는 감소 */
    void ChangeText(int index)
    {
        // A start time of zero marks an idle counter, which keeps whatever text was last set.
        if (_startTime[index] == 0)
        {
            return;
        }
        int type = (int)_moneyType[index];
        // Example: with a start of 100, a balance of 150, _viewDelay 2 and 1 second elapsed,
        // progress is 0.5 and the shown value is 125.
        float progress = (Time.time - _startTime[index])/_viewDelay;
        _curNum[index] = (int)(_startNum[index] + (UserInfo.I._money[type].Get() - _startNum[index]) * progress);
        int shownNum;
        if (progress >= 1)
        {
            _startNum[index] = 0;
            _startTime[index] = 0;
            _curNum[index] = 0;
            GameSetting.I.gainMoney[type] = 0;
            _text[index].color = Color.white;
            _animation[index].Stop(); //3d하이드라키에 aniamtion component 있어야함
            _animation[index].transform.localPosition = Vector3.zero;
            shownNum = UserInfo.I._money[type].Get();
        }
        else
        {
            shownNum = _curNum[index];
        }
        
        TextManager.I.SetText(_text[index],GameSetting.I.GetCommaNum(shownNum));

    }
}
