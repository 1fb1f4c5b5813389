/*
 * Plays the weapon upgrade result. SetInfo hides and resets every animated piece, fills in the
 * current and next-level text, then charges the upgrade price, raises the item's stored level and
 * saves before starting PlayAnimation. The coroutine reveals the title, icon and abilities, arrow,
 * name, new stats and level in turn, each wait tied to the previous clip's length, and shows the
 * button last. ClosePopup does nothing until that button is active, so the popup cannot close
 * partway through the sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class WeaponUpPopup : BasePopup
{
    public Text _titleText;
    public Text _levelText;
    public Text _nameText;
    public Text[] _abilityText;
    public Text _upNameText;
    public Text[] _upAbilityText;
    public Text _buttonText;
    public tk2dSprite _iconSprite;
    public tk2dSprite _rankSprite;
    public GameObject _effectObj;

    public Animation _lightAnimation;
    public Animation _iconAnimation;
    public Animation _abilityAnimation;
    public Animation _titleAnimation;
    public Animation _arrowAnimation;
    public Animation _nameAnimation;
    public GameObject _buttonObj;

    public GameObject _upgradeEffect;

    /// <summary>
    /// Level before the upgrade; levels display one-based, so the old level shows as _level + 1 and
    /// the new one as _level + 2.
    /// </summary>
    int _level;

    public void SetInfo(int weaponIndex, DelegateHandler OnPopupClose)
    {
        SetInfo(OnPopupClose);
        _titleAnimation.gameObject.SetActive(false);
        _arrowAnimation.gameObject.SetActive(false);
        _lightAnimation.gameObject.SetActive(false);
        _iconAnimation.gameObject.SetActive(false);
        // Resets the icon and ability blocks to their starting offsets each time the popup opens.
        _iconAnimation.transform.localPosition = new Vector3(0f, -100f, 0f);
        _abilityAnimation.gameObject.SetActive(false);
        _abilityAnimation.transform.localPosition = new Vector3(0f, 100f, 0f);
        _nameAnimation.gameObject.SetActive(false);
        _upgradeEffect.SetActive(false);
        _buttonObj.SetActive(false);
        for (int i = 0; i < _upAbilityText.Length; i++)
            _upAbilityText[i].gameObject.SetActive(false);

        _levelText.color = Color.white;
   
        TextManager.I.SetText(_titleText, 12);
        TextManager.I.SetText(_nameText, 1501 + weaponIndex);
        TextManager.I.SetText(_upNameText, 1501 + weaponIndex);
        
        // Looked up by weapon index, not by list position.
        ItemInfo info = UserInfo.I.GetItemInfo(weaponIndex);

        GRADE_TYPE grade = info.gradeType;
        if (grade == GRADE_TYPE.S)
        {
            _iconSprite.SetSprite("item_" + info.index.Get() + "_s");
            _effectObj.SetActive(true);
        }
        else
        {
            _iconSprite.SetSprite("item_" + info.index.Get());
            _effectObj.SetActive(false);
        }
        _rankSprite.SetSprite("item_rank_" + grade.ToString().ToLower());


        _level = info.level.Get();
        TextManager.I.SetText(_levelText, "+" + (_level + 1));
        TextManager.I.SetText(_abilityText[0], GameInfo.I.GetWeaponExplain(weaponIndex, 0, _level));
        TextManager.I.SetText(_abilityText[1], GameInfo.I.GetWeaponExplain(weaponIndex, 1, _level));
        TextManager.I.SetText(_upAbilityText[0], GameInfo.I.GetWeaponExplain(weaponIndex, 0, _level + 1));
        TextManager.I.SetText(_upAbilityText[1], GameInfo.I.GetWeaponExplain(weaponIndex, 1, _level + 1));
        TextManager.I.SetText(_buttonText, TEXT.OK);


        //rubyUpdate
        PriceInfo upInfo = GameInfo.I._wpUpPriceInfo[_level];
        int price = upInfo.needMoney.Get();
        // The price read above is for the level before the increment; e.g. stored level 2 pays
        // _wpUpPriceInfo[2] and becomes 3. Money is taken and saved before the animation starts.
        info.level++;
        UserInfo.I.SetMoney(-price, upInfo.moneyType, false);
        UserInfo.Save();

        StartCoroutine(PlayAnimation());
    }

    IEnumerator PlayAnimation()
    {
        _titleAnimation.gameObject.SetActive(true);
        _titleAnimation.Play();
        // Each step waits for the previous clip's length, so the pieces appear one after another.
        yield return new WaitForSeconds(_titleAnimation.clip.length);
        _iconAnimation.gameObject.SetActive(true);
        _abilityAnimation.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        _iconAnimation.Play();
        _abilityAnimation.Play();
        yield return new WaitForSeconds(_abilityAnimation.clip.length);
        _lightAnimation.gameObject.SetActive(true);
        _lightAnimation.Play();
        _arrowAnimation.gameObject.SetActive(true);
        _arrowAnimation.Play();
        SfxAudio.I.Play(SFX_TYPE.WEAPON_UPGRADE_5);
        yield return new WaitForSeconds(_arrowAnimation.clip.length);
        _nameAnimation.gameObject.SetActive(true);
        _nameAnimation.Play();
        yield return new WaitForSeconds(_nameAnimation.clip.length);
        for (int i = 0; i < _upAbilityText.Length ; i++)
        {
            _upAbilityText[i].gameObject.SetActive(true);
            _upAbilityText[i].GetComponent<Animation>().Play();
        }
        // The level label switches to the new one-based value as its animation plays.
        TextManager.I.SetText(_levelText, "+" + (_level + 2));
        Animation levelAni = _levelText.GetComponent<Animation>();
        levelAni.Play();

        yield return new WaitForSeconds(levelAni.clip.length);

        SfxAudio.I.Play(SFX_TYPE.UPGRADE_SUCCESS);
        SfxAudio.I.Play(SFX_TYPE.UPGRADE_SUCCESS_2);

        // After the success sounds, the level label turns green and the upgrade effect appears.
        _levelText.color = new Color(148f / 255f, 255f / 255f, 29f / 255f, 1f);
        _upgradeEffect.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        _buttonObj.SetActive(true);
    }

    public override void ClosePopup()
    {
        // Ignores close requests until the sequence has finished and the button is shown.
        if (!_buttonObj.activeInHierarchy)
            return;
        base.ClosePopup();
    }
}
