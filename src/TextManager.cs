/*
 * Applies the current language's font and position offset to UI Text and TextMesh labels, and
 * animates number labels counting from one value to another. SetFont reads the language entry from
 * GameInfo and must run before any SetText, which uses the chosen font. AddTextCallback queues a
 * count-up; Update advances each queued entry every frame, writes the interpolated whole number
 * through SetText, and fires OnEnd and drops the entry when its time is up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One running count-up; Update writes to text when it is set and to textMesh otherwise.
/// </summary>
public class TextCallBack {
    public Text text;
    public TextMesh textMesh;
    public float startNum;
    public float endNum;
    public float delayTime;
    public float startTime;
    public string formatString;
    public DelegateHandler OnEnd;
}

public class TextManager : MonoBehaviour {
    private static TextManager instance = null;
    public static TextManager I {
        get {
            if (instance == null) {
                instance = FindObjectOfType<TextManager>();
                if (instance == null) {
                    Debug.LogError("Nothing" + instance);
                    return null;
                }
            }
            return instance;
        }
    }

    public Font[ ] fonts;
    private Font font;

    /// <summary>
    /// Offset from the language entry's posX and posY, added to a label's local position the first
    /// time it gets text.
    /// </summary>
    private Vector3 correctPos;

    #region callback function
    private List<TextCallBack> _callbackList = new List<TextCallBack>();
    private List<TextCallBack> _removeList = new List<TextCallBack>();
    #endregion

    public void SetFont()
    {
        int fontIndex = GameInfo.I._languageInfo[(int)UserInfo.I._language].fontIndex;
        font = fonts[ fontIndex ];

        correctPos = new Vector3(GameInfo.I._languageInfo[ (int)UserInfo.I._language ].posX,
                                 GameInfo.I._languageInfo[ (int)UserInfo.I._language ].posY, 0);
    }

    public void SetText(TextMesh textMesh, int index) {
        // The offset is applied only while the label is still empty, so it is added once on first
        // fill; a label set back to an empty string would be shifted again next time.
        if (textMesh.text == string.Empty) {
            textMesh.transform.localPosition += correctPos;
        }
        // The renderer's material is switched to the font's material so the mesh draws with the
        // new font's texture.
        textMesh.GetComponent<Renderer>().material = font.material;
        textMesh.font = font;
        // Literal backslash-n sequences in the string data become real line breaks.
        textMesh.text = TextInfo.I.GetText(index).Replace("\\n", "\n");
    }

    public void SetText(TextMesh textMesh, string data) {
        if (textMesh.text == string.Empty) {
            textMesh.transform.localPosition += correctPos;
        }
        textMesh.GetComponent<Renderer>().material = font.material;
        textMesh.font = font;
        textMesh.text = data.Replace("\\n", "\n");
    }

    public void SetText(Text text, int index) {
        if (text.text == string.Empty) {
            text.transform.localPosition += correctPos;
        }
        text.font = font;
        text.text = TextInfo.I.GetText(index).Replace("\\n", "\n");
    }

    public void SetText(Text text, string data) {
        if (text.text == string.Empty) {
            text.transform.localPosition += correctPos;
        }
        text.font = font;
        text.text = data.Replace("\\n", "\n");
    }

    public void AddTextCallback(Text text, float startNum, float endNum, float delayTime, DelegateHandler OnEnd, string formatString = null) {
        TextCallBack item = new TextCallBack();
        item.text = text;
        item.startNum = startNum;
        item.endNum = endNum;
        // The start time is the moment of this call; formatString, if given, receives the number
        // as argument 0.
        item.startTime = Time.time;
        item.delayTime = delayTime;
        item.OnEnd = OnEnd;
        item.formatString = formatString;

        _callbackList.Add(item);
    }

    public void AddTextCallback(TextMesh textMesh, float startNum, float endNum, float delayTime, DelegateHandler OnEnd, string formatString = null) {
        TextCallBack item = new TextCallBack();
        item.textMesh = textMesh;
        item.startNum = startNum;
        item.endNum = endNum;
        item.startTime = Time.time;
        item.delayTime = delayTime;
        item.OnEnd = OnEnd;
        item.formatString = formatString;

        _callbackList.Add(item);
    }

    void Update() {
        if (_callbackList.Count == 0) {
            return;
        }

        for (int i = 0; i < _callbackList.Count; ++i) {
            // Example: start 0, end 100, delay 2, one second elapsed gives ratio 0.5 and the label
            // shows 50.
            float ratio = (Time.time - _callbackList[i].startTime) / _callbackList[i].delayTime;
            // Once time is up the ratio is clamped to 1, so the last frame shows exactly endNum;
            // OnEnd runs before that final value is written.
            if (ratio >= 1) {
                if (_callbackList[i].OnEnd != null) {
                    _callbackList[i].OnEnd();
                }
                // Finished entries are collected and removed after the loop so indexes stay valid
                // during the walk.
                _removeList.Add(_callbackList[i]);
                ratio = 1;
            }
            // The int cast truncates, so counting 0 to 10 at ratio 0.99 gives 9.9 and shows 9.
            int tempNum = (int)(_callbackList[i].startNum + (_callbackList[i].endNum - _callbackList[i].startNum) * ratio);
            string value;
            if(_callbackList[i].formatString == null)
            {
                value = tempNum.ToString();
            }
            else
            {
                value = string.Format(_callbackList[i].formatString, tempNum);
            }

            if (_callbackList[i].text != null) {
                SetText(_callbackList[ i ].text, value);
            } else {
                SetText(_callbackList[ i ].textMesh, value);
            }
        }

        if (_removeList.Count > 0) {
            for (int i = 0; i < _removeList.Count; ++i) {
                _callbackList.Remove(_removeList[ i ]);
            }
            _removeList.Clear();
        }
    }
}
