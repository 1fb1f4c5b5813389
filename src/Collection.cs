/*
 * Builds and drives a scrollable list of hero sets, one HeroSet per team entry, each holding three
 * heroes. A hero position arrives as a single index: index / 3 picks the set and index % 3 picks
 * the slot. Taps are forwarded to a HeroSceneDelegate for cancelling, info, equipping and
 * recovery. Selecting a hero also starts a short scroll, which Update animates toward that set's
 * row. Init creates the sets and Release destroys them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Collection : MonoBehaviour {

    public Text _titleText;
    public Text _setExpalinText;
    public Text _heroNumText;
    public tk2dUIScrollableArea _scrollArea;
    public GameObject _heroSetPrefab;
    public Text _msgText;
    
    Vector3 _startPos;
    Vector3 _targetPos;
    float _moveProgress;
    bool _isScrollMove;
    List<HeroSet> _setList = new List<HeroSet>();

    int _curIndex = -1;
    int _selectIndex = -1;

    HeroSceneDelegate _heroSceneDelegate;

    public void Init(HeroSceneDelegate heroSceneDelegate)
    {
        _heroSceneDelegate = heroSceneDelegate;

        // Clones are parented next to the prefab, so the prefab's parent acts as the scrolling
        // content that ScrollCorrection moves.
        for (int i = 0; i < GameInfo.I._teamInfo.Count; i++)
        {
            GameObject obj = Instantiate(_heroSetPrefab);
            obj.transform.parent = _heroSetPrefab.transform.parent;
            obj.SetActive(true);
            HeroSet set = obj.GetComponent<HeroSet>();

            _setList.Add(set);
        }

        TextManager.I.SetText(_titleText, 102);
        TextManager.I.SetText(_setExpalinText, 103);
        // Rows are 332 units apart. With 4 sets the content length is 996, and the message text is
        // placed 200 below that.
        _scrollArea.ContentLength = 332 * (GameInfo.I._teamInfo.Count - 1);
        _msgText.transform.localPosition = new Vector3(0, - _scrollArea.ContentLength - 200, -1);
    }

    void Update()
    {
        ScrollCorrection();
    }

    void ScrollCorrection()
    {
        if (!_isScrollMove)
        {
            return;
        }
        // Progress rises by 0.1 per frame, so the move takes about ten frames regardless of frame
        // time. The final step snaps exactly to the target.
        _moveProgress += 0.1f;

        _heroSetPrefab.transform.parent.transform.localPosition = Vector3.Lerp(_startPos,_targetPos,_moveProgress);
        if(_moveProgress >= 1)
        {
            _heroSetPrefab.transform.parent.transform.localPosition = Vector3.Lerp(_startPos, _targetPos, 1);
            _isScrollMove = false;
            _moveProgress = 0;
        }
    }

    public void SetInfo()
    {
        // The value shown with text 137 is the physical attribute's first rate plus the weapon
        // bonus for hero attribute damage.
        float stone = GameInfo.I._attributeInfo[(int)ATTRIBUTE_TYPE.PHYSICAL].rate[0] + GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_ATTRIBUTE_DAMAGE);

        TextManager.I.SetText(_msgText, string.Format(TextInfo.I.GetText(137), stone));
        TextManager.I.SetText(_heroNumText, UserInfo.I._heroList.Count + "/" + GameInfo.I._heroInfo.Count);

        for (int i = 0; i < _setList.Count; i++)
        {
            _setList[i].SetInfo(i);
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
        // Tapping the hero that is already current only cancels. Tapping any other hero cancels
        // the previous one, then scrolls to and highlights the new one.
        if (_curIndex == index)
        {
            _heroSceneDelegate.OnCancel();
        }
        else
        {
            _heroSceneDelegate.OnCancel();
            // Example: index 7 selects set 2, slot 1, and scrolls the content to y 664.
            int firstIndex = index / 3;
            int secondIndex = index % 3;
            _targetPos = new Vector3(0, firstIndex * 332, 0);
            
            _isScrollMove = true;
            _startPos = _heroSetPrefab.transform.parent.transform.localPosition;
            _setList[firstIndex].SetSelect(secondIndex);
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
        int firstIndex = _curIndex / 3;
        int secondIndex = _curIndex % 3;
        _setList[firstIndex].SetCancel(secondIndex);
        _curIndex = -1;
    }

    void OnInfo(int index)
    {
        if (!InputManager.I.Check())
        {
            return;
        }
        // A hero held in equip mode is released before info is opened for the tapped one.
        if (_selectIndex >= 0)
        {
            _heroSceneDelegate.OnEquipRelease();
        }
        _selectIndex = index;
        int firstIndex = index / 3;
        int secondIndex = index % 3;
        _heroSceneDelegate.OnInfo(_setList[firstIndex].GetHeroIndex(secondIndex));
    }

    public void OnEquip(int index)
    {
        if (!InputManager.I.Check())
        {
            return;
        }
        int firstIndex = index / 3;
        int secondIndex = index % 3;
        _heroSceneDelegate.OnEquip(_setList[firstIndex].GetHeroIndex(secondIndex));
        _selectIndex = index;

    }

    void OnRecovery(int index)
    {
        if (!InputManager.I.Check())
        {
            return;
        }
        int firstIndex = index / 3;
        int secondIndex = index % 3;
        _heroSceneDelegate.OnRecoveryPopup(_setList[firstIndex].GetHeroIndex(secondIndex));
    }

    public void ViewRecoveryEffect(int heroIndex)
    {
        // Every slot holding the hero plays the effect, not just the first match.
        for (int i = 0; i < _setList.Count; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (_setList[i].GetHeroIndex(j) == heroIndex)
                {
                    _setList[i].ViewRecoveryEffect(j);
                }
            }
        }
    }

    public void Release()
    {
        for (int i = 0; i < _setList.Count; i++)
        {
            Destroy(_setList[i].gameObject);
        }
        // Init appends to this list, so Release must run before Init is called again or the sets
        // would pile up.
        _setList.Clear();
    }
}
