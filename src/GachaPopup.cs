/*
 * Shows the result of a gacha draw for one owned item as a scripted reveal. SetInfo fills the
 * title, name, ability lines and OK label, and hides the staged elements. It then picks the icon
 * and grade sprites and starts the PlayAnimation coroutine. That coroutine reveals the pieces in a
 * fixed order, with timed waits and sounds between them. The OK button appears only at the very
 * end, and ClosePopup is ignored until it does.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GachaPopup : BasePopup
{
    public Text _titleText;
    public tk2dSprite _iconSprite;
    public tk2dSprite _rankSprite;
    public GameObject _effectObj;
    public Animation _titleAnimation;
    public Animation _handleAnimation;    
    public Animation[] _ballAnimation;
    public Animation _lightAnimation;
    public Animation _weaponAnimation;
    public Animation _nameAnimation;
    public Text _nameText;
    public Text[] _abilityText;
    public GameObject _buttonObj;
    public Text _buttonText;

    /// <summary>
    /// index is a position in the user's item list, not an item id. The item's own index selects
    /// its name text (1501 plus it) and its icon sprite.
    /// </summary>
    public void SetInfo(int index, DelegateHandler OnPopupClose)
    {
        SetInfo(OnPopupClose);
        ItemInfo itemInfo = UserInfo.I._itemList[index];

        TextManager.I.SetText(_titleText, 42);
        TextManager.I.SetText(_nameText, 1501 + itemInfo.index.Get());
        for (int i = 0; i < _abilityText.Length; i++)
        {
            TextManager.I.SetText(_abilityText[i], GameInfo.I.GetWeaponExplain(itemInfo.index.Get(), i, itemInfo.level.Get()));
            // Ability lines are filled now but stay hidden until step 7 of PlayAnimation shows
            // them.
            _abilityText[i].gameObject.SetActive(false);
        }
        TextManager.I.SetText(_buttonText, TEXT.OK);

        _titleAnimation.gameObject.SetActive(false);
        _weaponAnimation.gameObject.SetActive(false);
        _nameAnimation.gameObject.SetActive(false);
        _buttonObj.SetActive(false);
        _lightAnimation.gameObject.SetActive(false);

        // Only grade S gets the "_s" icon variant and the extra effect object. Every grade picks
        // its rank sprite from the lower-cased enum name, e.g. S gives item_rank_s.
        GRADE_TYPE gradeType = itemInfo.gradeType;
        if (gradeType == GRADE_TYPE.S)
        {
            _iconSprite.SetSprite("item_" + itemInfo.index.Get() + "_s");
            _effectObj.SetActive(true);
        }
        else
        {
            _iconSprite.SetSprite("item_" + itemInfo.index.Get());
            _effectObj.SetActive(false);
        }

        _rankSprite.SetSprite("item_rank_" + gradeType.ToString().ToLower());

        StartCoroutine(PlayAnimation());
    }

    IEnumerator PlayAnimation()
    {
        // 1. gacha title emering
        _titleAnimation.gameObject.SetActive(true);
        _titleAnimation.Play();

        // ball scared animation
        for (int i = 0; i < _ballAnimation.Length; i++)
            _ballAnimation[i].Play("BallScared");

        // 2. gacha handle click sound        
        _handleAnimation.Play();
        SfxAudio.I.Play(38);
        // The three click sounds are spaced a third of the handle clip apart, so together they
        // span the whole handle animation.
        yield return new WaitForSeconds(_handleAnimation.clip.length / 3);

        SfxAudio.I.Play(38);
        yield return new WaitForSeconds(_handleAnimation.clip.length / 3);

        SfxAudio.I.Play(38);
        yield return new WaitForSeconds(_handleAnimation.clip.length / 3);

        // 3. capsule drops 
        _ballAnimation[0].Play("BallDrop");
        // Ball 0 is always the capsule that drops and moves to the centre; the other balls are
        // stopped once it has landed.
        SfxAudio.I.Play(39);
        yield return new WaitForSeconds(_ballAnimation[0].GetClip("BallDrop").length);

        // other ball stop
        for (int i = 0; i < _ballAnimation.Length; i++)
        {
            if (i != 0)
            {
                _ballAnimation[i].Stop();
            }
        }
        yield return new WaitForSeconds(0.5f);

        // 4. capsule move center of gacha case
        _ballAnimation[0].Play("BallMoveCenter");
        yield return new WaitForSeconds(_ballAnimation[0].GetClip("BallMoveCenter").length);

        // 5. light of capsuel and weapon animation
        _lightAnimation.gameObject.SetActive(true);
        _lightAnimation.Play("Light");
        _weaponAnimation.gameObject.SetActive(true);
        _weaponAnimation.Play();
        SfxAudio.I.Play(35);
        yield return new WaitForSeconds(_lightAnimation.clip.length / 2);

        _lightAnimation.Play("LightRotation");
        yield return new WaitForSeconds(_weaponAnimation.clip.length);

        // 6. name animation
        _nameAnimation.gameObject.SetActive(true);
        _nameAnimation.Play();
        yield return new WaitForSeconds(_nameAnimation.clip.length);

        // 7. description animation
        Animation abilityAni = null;
        for (int i = 0; i < _abilityText.Length; i++)
        {
            _abilityText[i].gameObject.SetActive(true);
            abilityAni = _abilityText[i].GetComponent<Animation>();
            abilityAni.Play();
        }
        // After the loop, abilityAni holds the last ability text's Animation, so this wait uses
        // that clip's length.
        yield return new WaitForSeconds(abilityAni.clip.length);
        yield return new WaitForSeconds(0.5f);

        // 8. show ok button
        _buttonObj.SetActive(true);
    }

    /// <summary>
    /// Closing is blocked until the OK button is active, so the reveal cannot be cut short. The
    /// check uses activeInHierarchy, so it also fails while any parent of the button is inactive.
    /// </summary>
    public override void ClosePopup()
    {
        if (!_buttonObj.activeInHierarchy)
            return;

        base.ClosePopup();
    }
}
