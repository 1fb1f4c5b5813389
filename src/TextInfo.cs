/*
 * Loads localized strings for the user's current language from a JSON resource under StringData,
 * named after the language value in lower case, and looks them up by number. Load also has
 * TextManager pick the matching font, so TextManager.I must find a TextManager in the scene when
 * it runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextData
{
    public int index = 0;
    public string text;
}

public class FontInfo
{
    public int fontType = 0;
    public float x = 0.0f;
    public float y = 0.0f;
    public float size = 0.0f;
}

public class TextInfo
{
    public List<TextData> _textData;

    private static TextInfo _instance;

    public void Load()
    {
        // The language enum's name, lower-cased, is the resource file name.
        TextAsset tFile = (TextAsset)Resources.Load("StringData/" + UserInfo.I._language.ToString().ToLower());
        _textData = MomoJson.ParseJSONList<TextData>(MiniJSON.Json.Deserialize(tFile.text));
        TextManager.I.SetFont();
    }

    /// <summary>
    /// Singleton class method, TextInfo를 방어적으로 가져옴
    /// </summary>
    /// <value><c>I</c>.</value>
    public static TextInfo I
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TextInfo();
            }

            return _instance;
        }
    }

    public string GetText(int index)
    {
        // A linear search where the first entry with a matching index wins; Load must have run,
        // since _textData starts unset.
        for ( int i=0; i<_textData.Count; ++i) 
            {
            if (_textData[i].index == index)
            {
                return _textData[ i ].text;
            }
        }

        // Null is returned when no entry has the requested index.
        return null;
    }

}
