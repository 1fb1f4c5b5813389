/*
 * Applies a landmark upgrade and shows its result. SetInfo raises the chosen level, computes the
 * ability total before and after, saves, and starts the reveal. PlayAnimation shows the landmark,
 * light and title, redraws the level text with the new level, then counts the ability value up
 * from the old total to the new one. Its callback OnAbilityEnd shows the OK button, and ClosePopup
 * is ignored until then.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// @project Android : ///myPizza
/// @date 제작 날짜 : 2015-06-05
/// @brief 랜드마크 업그레이드 결과 팝업
/// </summary>
public class LandMarkLevelUpPopup : BasePopup
{
    public UnityEngine.UI.Text _titleText;
    public Animation _titleAnimation;
    public Animation _lightAnimation;
    public tk2dSprite _landMarkSprite;
    public Animation _landMarkAnimation;
    public UnityEngine.UI.Text _cityText;
    public UnityEngine.UI.Text _levelText;
    public GameObject _levelBGObj;
    public GameObject _abilityObj;
    public UnityEngine.UI.Text _abilityText;
    public tk2dSprite _iconSprite;
    public UnityEngine.UI.Text _abilityValueText;
    public UnityEngine.UI.Text _buttonText;
    public GameObject   _upgradeEffect;
    public GameObject   _buttonObj;

    private ABILITY_TYPE _abilityType;
    /// <summary>
    /// Ability total, bonus included, at the level before the upgrade; the count-up starts from it.
    /// </summary>
    private int _prevAbilityValue;
    //현재능력치
    private int _abilityValue;

    public void SetInfo(ABILITY_TYPE abilityType, DelegateHandler OnPopupClose = null)
    {
        // Runs the shared BasePopup setup first; this overload only adds the ability type.
        SetInfo(OnPopupClose);

        _abilityType = abilityType;

        _titleAnimation.gameObject.SetActive(false);
        _upgradeEffect.SetActive(false);
        // Zero scale keeps the landmark invisible until PlayAnimation runs.
        _landMarkSprite.transform.localScale = new Vector3(0f, 0f, 1f);
        _lightAnimation.gameObject.SetActive(false);
        _levelBGObj.SetActive(false);
        _abilityObj.SetActive(false);
        _buttonObj.SetActive(false);

        TextManager.I.SetText(_titleText, 217);

        CityInfo cityInfo = GameInfo.I._cityInfo[UserInfo.I._stage.Get()];
        TextManager.I.SetText(_cityText, 601 + (int)cityInfo.cityType);
        _landMarkSprite.SetSprite(cityInfo.cityType.ToString().ToLower() + "_landmark");

        _levelText.color = Color.white;
        _abilityValueText.color = Color.white;

        if(abilityType == ABILITY_TYPE.HEALTH)
        {
            NAnalyticsManager.Instance.Event("Gold", "LandMark_Hp_Level" + (UserInfo.I._landMarkHpLevel.Get() + 1));
            // The level shown here is read before the increment below, so it is the old level.
            // PlayAnimation redraws it after the increment, e.g. stored level 2 shows "3" and then
            // "4".
            TextManager.I.SetText(_levelText, string.Format(TextInfo.I.GetText(TEXT.LEVEL_RANK), (UserInfo.I._landMarkHpLevel.Get() + 1) + " " + TextInfo.I.GetText(121)));
            TextManager.I.SetText(_abilityText, 121);

            float baseAbility = GameInfo.I.GetBaseAbility(OBJECT_TYPE.LANDMARK, -1, UserInfo.I._landMarkHpLevel.Get(), ABILITY_TYPE.HEALTH);
            // The percent bonus is read once and applied at both levels, so only the base value
            // differs; e.g. bases 100 and 150 with a bonus of 20 give 120 and 180.
            float bonus = GameInfo.I.GetAddAbility(OBJECT_TYPE.LANDMARK, -1, ABILITY_TYPE.HEALTH);

            float value = baseAbility + (baseAbility * (bonus / 100));
            _prevAbilityValue = (int)value;

            // This increment is the upgrade itself, applied here before any animation plays.
            UserInfo.I._landMarkHpLevel++;
            baseAbility = GameInfo.I.GetBaseAbility(OBJECT_TYPE.LANDMARK, -1, UserInfo.I._landMarkHpLevel.Get(), ABILITY_TYPE.HEALTH);
            value = baseAbility + (baseAbility * (bonus / 100));
            _abilityValue = (int)value;
        }
        else
        {
            NAnalyticsManager.Instance.Event("Gold", "LandMark_Dmg_Level" + (UserInfo.I._landMarkDmgLevel.Get() + 1));
            TextManager.I.SetText(_levelText, string.Format(TextInfo.I.GetText(TEXT.LEVEL_RANK), (UserInfo.I._landMarkDmgLevel.Get() + 1) + " " + TextInfo.I.GetText(123)));
            TextManager.I.SetText(_abilityText, 123);

            float baseAbility = GameInfo.I.GetBaseAbility(OBJECT_TYPE.LANDMARK, -1, UserInfo.I._landMarkDmgLevel.Get(), ABILITY_TYPE.DAMAGE);
            float bonus = GameInfo.I.GetAddAbility(OBJECT_TYPE.LANDMARK, -1, ABILITY_TYPE.DAMAGE);

            float value = baseAbility + (baseAbility * (bonus / 100));
            _prevAbilityValue = (int)value;

            UserInfo.I._landMarkDmgLevel++;
            baseAbility = GameInfo.I.GetBaseAbility(OBJECT_TYPE.LANDMARK, -1, UserInfo.I._landMarkDmgLevel.Get(), ABILITY_TYPE.DAMAGE);
            value = baseAbility + (baseAbility * (bonus / 100));
            _abilityValue = (int)value;
        }

        _iconSprite.SetSprite("icon_" + _abilityType.ToString().ToLower());
        
        // Starts at the old total; the count-up in PlayAnimation moves it to the new one.
        TextManager.I.SetText(_abilityValueText, string.Format("+{0}", _prevAbilityValue));

        // Finishing the landmark step ends the tutorial.
        if(UserInfo.I._tutorialState == TUTORIAL_STATE.LANDMARK)
            UserInfo.I._tutorialState = TUTORIAL_STATE.OVER;

        UserInfo.Save();

        TextManager.I.SetText(_buttonText, TEXT.OK);

        StartCoroutine(PlayAnimation());
    }


    private IEnumerator PlayAnimation()
    {
        _landMarkAnimation.Play();
        yield return new WaitForSeconds(_landMarkAnimation.clip.length * 0.8f);

        _lightAnimation.gameObject.SetActive(true);
        _lightAnimation.Play();

        SfxAudio.I.Play(35);
        // Uses the landmark clip's length again, so the two waits together last one full landmark
        // clip.
        yield return new WaitForSeconds(_landMarkAnimation.clip.length * 0.2f);

        _titleAnimation.gameObject.SetActive(true);
        _titleAnimation.Play();
        _levelBGObj.SetActive(true);
        yield return new WaitForSeconds(_titleAnimation.clip.length);

        if(_abilityType == ABILITY_TYPE.HEALTH)
        {
            TextManager.I.SetText(_levelText, string.Format(TextInfo.I.GetText(TEXT.LEVEL_RANK), (UserInfo.I._landMarkHpLevel.Get() + 1) + " " + TextInfo.I.GetText(121)));
        }
        else
        {
            TextManager.I.SetText(_levelText, string.Format(TextInfo.I.GetText(TEXT.LEVEL_RANK), (UserInfo.I._landMarkDmgLevel.Get() + 1) + " " + TextInfo.I.GetText(123)));
        }

        // Marks the new level with the same green the ability value receives later.
        _levelText.color = new Color(148f / 255f, 255f / 255f, 29f / 255f, 1f);
        Animation levelAni = _levelText.GetComponent<Animation>();
        levelAni.Play();
        yield return new WaitForSeconds(levelAni.clip.length);

        SfxAudio.I.Play(36);
        SfxAudio.I.Play(34);
        _upgradeEffect.SetActive(true);
        _abilityObj.SetActive(true);
        yield return new WaitForSeconds(0.6f);
        _abilityValueText.color = new Color(148f / 255f, 255f / 255f, 29f / 255f, 1f);
        // Health counts up over 0.5 seconds, damage over 0.1 seconds with a different sound.
        if(_abilityType == ABILITY_TYPE.HEALTH)
        {
            TextManager.I.AddTextCallback(_abilityValueText, _prevAbilityValue, _abilityValue, 0.5f, OnAbilityEnd, "+{0}");
            SfxAudio.I.Play(SFX_TYPE.SFX_COUNT_EFFECT);
        }
        else
        {
            TextManager.I.AddTextCallback(_abilityValueText, _prevAbilityValue, _abilityValue, 0.1f, OnAbilityEnd, "+{0}");
            SfxAudio.I.Play(25);
        }
    }


    /// <summary>
    /// Count-up completion callback; showing the button is what lets ClosePopup proceed.
    /// </summary>
    private void OnAbilityEnd()
    {
        _buttonObj.SetActive(true);
    }


    public override void ClosePopup()
    {
        if(_buttonObj.activeInHierarchy == false)
            return;

        base.ClosePopup();
    }
}
