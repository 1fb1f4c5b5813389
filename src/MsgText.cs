/*
 * Shows a text message for one second as its alpha falls, then hides it and calls the optional end
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgText : MonoBehaviour
{
    private const float _viewTime = 1f ;
    private Text _text;
    private Outline _outLine;

    private float _curTime;
    private DelegateHandler _OnEnd;

    public void Init()
    {
        _text = GetComponent<Text>();
        _outLine = GetComponent<Outline>();
    }

    public void View(int index, DelegateHandler OnEnd = null)
    {
        _OnEnd = OnEnd;
        gameObject.SetActive(true);
        TextManager.I.SetText(_text, index);
        _curTime = Time.time;
    }

    private void Update()
    {
        // A _curTime of 0 means no message is showing. View sets it, and the end of the fade
        // clears it.
        if (_curTime == 0f) return;

        float percent = (Time.time - _curTime) / _viewTime;

        if (percent >= 1f)
        {
            if (_OnEnd != null) _OnEnd();
            gameObject.SetActive(false);
            percent = 1f;
            _curTime = 0f;
        }

        Color color = _text.color;
        // Alpha is 1.5 minus progress. For example, 0.25 s gives 1.25, 0.75 s gives 0.75, and the
        // last frame gives 0.5 just before the object is hidden.
        color.a =  3f / 2f - percent;
        _text.color = color;

        color = _outLine.effectColor;
        color.a = 3f / 2f - percent;
        _outLine.effectColor = color;
    }
}
