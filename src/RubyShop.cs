/*
 * Builds the ruby shop grid the same way PackageShop does, plus a free-ruby ad button. An empty
 * _adTime entry means the ad is available. Otherwise Update counts down every frame, and on expiry
 * it clears the entry, saves and calls Refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RubyShop : MonoBehaviour
{
    public Text _titleText;
    public Text _freeRubyText;
    public tk2dSlicedSprite _adButtonSprite;
    public Text _adTimeText;

    public GameObject _rubyBoxPrefab;

    int _height;
    List<RubyBox> _boxList = new List<RubyBox>();

    public void SetInfo()
    {
        TextManager.I.SetText(_titleText, 905);
        TextManager.I.SetText(_freeRubyText, 425);

        // Rounds up count / 3, the same as in PackageShop.
        _height = (GameInfo.I._rubyInfo.Count - 1) / 3 + 1;

        for(int i=0;i<GameInfo.I._rubyInfo.Count;i++)
        {
            RubyBox box;

            if(_boxList.Count > i)
            {
                box = _boxList[i];
            }
            else
            {
                GameObject boxObj = Object.Instantiate(_rubyBoxPrefab);
                boxObj.transform.parent = _rubyBoxPrefab.transform.parent;
                boxObj.SetActive(true);

                box = boxObj.GetComponent<RubyBox>();

                _boxList.Add(box);
            }

            box.SetInfo(i, null);
        }

        Refresh();
    }

    public void Refresh()
    {
        // An empty timestamp means the free ruby can be claimed, so the button uses its enabled
        // sprite and shows the reward amount.
        if(string.IsNullOrEmpty(UserInfo.I._adTime[(int)AD_TIME_TYPE.FREE_RUBY]))
        {
            _adButtonSprite.SetSprite("btn_freecash");

            TextManager.I.SetText(_adTimeText, string.Format(TextInfo.I.GetText(426), GameInfo.I._baseValueInfo.freeRuby.Get()));
        }
        else
        {
            _adButtonSprite.SetSprite("btn_freecash_off");
        }
    }

    void Update()
    {
        ViewAdTime();
    }

    void ViewAdTime()
    {
        if(string.IsNullOrEmpty(UserInfo.I._adTime[(int)AD_TIME_TYPE.FREE_RUBY]))
        {
            return;
        }

        // The delay is GetAdDelay minus GetDateSecond of the stored time. For example, 300 - 120
        // leaves 180 to display.
        float delay = GameInfo.I.GetAdDelay(AD_TIME_TYPE.FREE_RUBY) - UserInfo.I.GetDateSecond(UserInfo.I._adTime[(int)AD_TIME_TYPE.FREE_RUBY]);

        if(delay < 0f)
        {
            // Clearing the timestamp makes later frames return early and lets Refresh show the
            // enabled button.
            UserInfo.I._adTime[(int)AD_TIME_TYPE.FREE_RUBY] = string.Empty;
            delay = 0f;

            UserInfo.Save();

            Refresh();
        }
        else
        {
            TextManager.I.SetText(_adTimeText, GameSetting.I.GetTimeText(delay, true));
        }
    }

    public int GetHeight()
    {
        return _height;
    }

    public void Release()
    {
        for(int i=0;i<_boxList.Count;i++)
        {
            Object.Destroy(_boxList[i].gameObject);
        }
        _boxList.Clear();
    }
}
