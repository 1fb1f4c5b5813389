/*
 * Shows the equipped hero slots, one HeroBox per slot, and handles placing a chosen hero into
 * them. SetScared puts every box into placement mode by changing its tap message to OnRemove or
 * OnChange, and StopScared returns the boxes to OnSelect. A placement writes the new slot contents
 * to UserInfo, asks the delegate to release and refresh, saves, and plays the appear animation on
 * the changed boxes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Deck : MonoBehaviour {

    public Text _titleText;
    public Text _changeHeroText;
    public GameObject[] _titleObj;
    public HeroBox[] _heroBox;

    HeroSceneDelegate _heroSceneDelegate;
    int _curIndex = -1;
    int _selectIndex = -1;

    public void Init(HeroSceneDelegate heroSceneDelegate)
    {
        _heroSceneDelegate = heroSceneDelegate;
    }

    public void SetInfo()
    {
        TextManager.I.SetText(_titleText, 101);
        TextManager.I.SetText(_changeHeroText, 145);

        for (int i = 0; i < _heroBox.Length; i++)
        {
            // Box i gets its slot number for button messages and the hero index stored in that
            // slot.
            _heroBox[i].SetInfo(i, UserInfo.I._equipedHero[i].Get());
        }
    }

    void OnSelect(int index)
    {
        if (!InputManager.I.Check())
        {
            return;
        }
        if (_selectIndex >= 0)
        {
            _heroSceneDelegate.OnEquipRelease();
        }
        if (_curIndex == index)
        {
            _heroSceneDelegate.OnCancel();
        }
        else
        {
            _heroSceneDelegate.OnCancel();
            _heroBox[index].SetSelect();
            _curIndex = index;
        }
        SfxAudio.I.Play(SFX_TYPE.MO);

    }

    public void OnCancel()
    {
        if (_curIndex < 0)
        {
            return;
        }
        _heroBox[_curIndex].SetCancel();
        _curIndex = -1;
    }

    /// <summary>
    /// Puts the selected hero into the tapped slot in place of the hero there. This handler is
    /// reached when SetScared found the hero not equipped.
    /// </summary>
    void OnRemove(int index)
    {
        if (_selectIndex < 0)
        {
            return;
        }
        UserInfo.I._equipedHero[index].Set(_selectIndex);

        _heroSceneDelegate.OnEquipRelease();
        _heroSceneDelegate.OnRefresh();
        
        UserInfo.Save();

        _heroBox[index].PlayApear();
        SfxAudio.I.Play(SFX_TYPE.CARD_REMOVE);
    }

    void OnChange(int index)
    {
        if (!InputManager.I.Check())
        {
            return;
        }
        if (_selectIndex < 0)
        {
            return;
        }
        // Swaps the selected hero with the one in the tapped slot. Example: with slots 5, 8, 2 and
        // hero 8 selected, preIndex is 1; tapping slot 0 gives 8, 5, 2.
        int preIndex = UserInfo.I.GetEquipIndex(_selectIndex);
        
        // If the selected hero is not found in any slot, nothing is swapped and placement mode is
        // only released.
        if (preIndex < 0)
        {
            _heroSceneDelegate.OnEquipRelease();
            return;
        }
        int preHeroIndex = UserInfo.I._equipedHero[index].Get();
        UserInfo.I._equipedHero[preIndex].Set(preHeroIndex);
        UserInfo.I._equipedHero[index].Set(_selectIndex);

        _heroSceneDelegate.OnEquipRelease();
        _heroSceneDelegate.OnRefresh();
        
        UserInfo.Save();

        _heroBox[preIndex].PlayApear();
        _heroBox[index].PlayApear();
        SfxAudio.I.Play(SFX_TYPE.CARD_REMOVE);
    }

    void OnInfo(int index)
    {
        if (!InputManager.I.Check())
        {
            return;
        }
        _heroSceneDelegate.OnInfo(_heroBox[index].GetHeroIndex());

    }

    void OnEquip(int index)
    {
        if (!InputManager.I.Check())
        {
            return;
        }
        _heroSceneDelegate.OnEquip(UserInfo.I._equipedHero[index].Get());

    }

    public void OnEquipRelease()
    {
        
    }

    public void SetScared(int heroIndex)
    {
        _selectIndex = heroIndex;
        // An equipped hero can swap with any other slot, so its own box keeps its tap handler. An
        // unequipped hero can replace any slot.
        if (UserInfo.I.CheckEquip(heroIndex))
        {
            for (int i = 0; i < _heroBox.Length; i++)
            {
                if (_heroBox[i].GetHeroIndex() != heroIndex)
                {
                    _heroBox[i].SetScared("OnChange");
                }
            }
        }
        else
        {
            for (int i = 0; i < _heroBox.Length; i++)
            {
                _heroBox[i].SetScared("OnRemove");
            }
        }
        // The two title objects switch between the normal title and the placement title, and
        // StopScared switches them back.
        _titleObj[0].SetActive(false);
        _titleObj[1].SetActive(true);
    }

    public void StopScared()
    {
        _selectIndex = -1;
        for (int i = 0; i < _heroBox.Length; i++)
        {
            _heroBox[i].StopScared();
        }
        _titleObj[0].SetActive(true);
        _titleObj[1].SetActive(false);
    }

    void OnRecovery(int index)
    {
        _heroSceneDelegate.OnRecoveryPopup(_heroBox[index].GetHeroIndex());
    }

    public void ViewRecoveryEffect(int heroIndex)
    {
        for (int i = 0; i < _heroBox.Length; i++)
        {
            if (_heroBox[i].GetHeroIndex() == heroIndex)
            {
                _heroBox[i].ViewRecoveryEffect();
            }
        }
    }
}
