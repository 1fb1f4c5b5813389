/*
 * Plays the set level-up sequence. SetInfo raises and saves the set level at once, resets every
 * element and starts PlayAnimation, which runs the rostrum, light and gauge animations in turn.
 * PlayAnimation then arms GageReduce through _startTime, and Update drains the gauge sprites one
 * per _delayTime. After three sprites the level text updates, and LevelAniEnd shows the effects
 * and starts ViewAbility, which counts the bonus up and finally reveals the tip and OK button.
 * ClosePopup is ignored until that button is visible.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HeroSetPopup : BasePopup
{
    public Text _titleText;
    public Text _achievementText;
    public Animation _titleAnimation;
    public Animation _gageAnimation;

    public tk2dClippedSprite[] _gageSprite;
    public HeroRostrum[] _heroRostrum;
    public Animation[] _rostrumAnimation;
    public Text[] _heroNameText;
    public Animation _lightAnimation;

    public tk2dSprite _abilityIconSprite;
    public GameObject _setBG;
    public Animation _setLevelAnimation;
    public Text _setLevelText;
    public GameObject _abilityObj;
    public Text _abilityText;
    public Text _abilityValueText;
    public Text _tipText;
    public GameObject[] _upgradeEffect;
    public GameObject _buttonObj;
    public Text _buttonText;

    /// <summary>
    /// Seconds each gauge sprite takes to drain.
    /// </summary>
    private const float _delayTime = 0.33f;
    /// <summary>
    /// Zero means the gauge is idle; PlayAnimation sets it to start draining, and GageReduce
    /// restarts it per sprite and zeroes it when done.
    /// </summary>
    private float _startTime;
    /// <summary>
    /// Gauge sprites already emptied; they drain from the last array element toward the first.
    /// </summary>
    private int _completeCount;
    private int _level;
    private float _prevAbilityValue;
    private float _abilityValue;

    public void SetInfo(int setIndex, DelegateHandler OnPopupClose)
    {
        SetInfo(OnPopupClose);

        for (int i = 0; i < _upgradeEffect.Length; i++)
        {
            _upgradeEffect[i].SetActive(false);
        }

        _completeCount = 0;

        _gageAnimation.gameObject.SetActive(false);
        _titleAnimation.gameObject.SetActive(false);
        _lightAnimation.gameObject.SetActive(false);
        _abilityObj.SetActive(false);
        _tipText.gameObject.SetActive(false);
        _buttonObj.SetActive(false);
        _setLevelText.gameObject.SetActive(false);
        _setBG.SetActive(false);

        // The stored level is raised before anything is shown, so it persists even if the
        // animation is cut short.
        UserInfo.I._setLevel[setIndex]++;
        UserInfo.Save();

        TeamInfo teamInfo = GameInfo.I._teamInfo[setIndex];
        // _level is the new stored level. Display is stored level + 1, so _level and _level + 1
        // are the old and new numbers shown: a stored 0 → 1 displays 1 then 2.
        _level = UserInfo.I._setLevel[setIndex].Get();

        for (int i = 0; i < _heroRostrum.Length; i++)
        {
            _heroRostrum[i].SetInfo(teamInfo.heroIndex[i].Get());
            TextManager.I.SetText(_heroNameText[i], TEXT.HERO_NAME_1001 + teamInfo.heroIndex[i].Get());
        }

        for (int i = 0; i < _gageSprite.Length; i++)
        {
            // Every gauge starts full width.
            _gageSprite[i].ClipRect = new Rect(0, 0, 1, 1);
        }

        TextManager.I.SetText(_titleText, 128);
        TextManager.I.SetText(_achievementText, 105);
        TextManager.I.SetText(_tipText, 129);
        TextManager.I.SetText(_setLevelText, TextInfo.I.GetText(TEXT.LEVEL) + "." + _level + " " + TextInfo.I.GetText(130));
        _setLevelText.color = Color.white;
        TextManager.I.SetText(_abilityText, 1401 + teamInfo.index.Get());
        TextManager.I.SetText(_buttonText, TEXT.OK);

        // Old bonus uses _level and new bonus _level + 1, matching what HeroSet shows before and
        // after the upgrade.
        _prevAbilityValue = (teamInfo.value.Get() * _level + GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_SET_ABILITY));
        _abilityValueText.color = Color.white;
        TextManager.I.SetText(_abilityValueText, string.Format("+{0}%", _prevAbilityValue));

        _abilityValue = (teamInfo.value.Get() * (_level + 1) + GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_SET_ABILITY));

        // Icon name is "icon_" plus the lower-case ABILITY_TYPE name of the team's value type.
        _abilityIconSprite.SetSprite("icon_" + ((ABILITY_TYPE)teamInfo.valueType.Get()).ToString().ToLower());

        StartCoroutine(PlayAnimation());
    }

    IEnumerator PlayAnimation()
    {
        for(int i=0; i<_rostrumAnimation.Length; i++)
        {
            _rostrumAnimation[i].Play();
        }

        // The light starts at 80% of the first rostrum clip and the gauge after the remaining 20%.
        yield return new WaitForSeconds(_rostrumAnimation[0].clip.length * 0.8f);

        _lightAnimation.gameObject.SetActive(true);
        _lightAnimation.Play();
        SfxAudio.I.Play(35);

        yield return new WaitForSeconds(_rostrumAnimation[0].clip.length * 0.2f);

        _gageAnimation.gameObject.SetActive(true);
        _gageAnimation.Play();

        yield return new WaitForSeconds(_gageAnimation.clip.length);

        _titleAnimation.gameObject.SetActive(true);
        _titleAnimation.Play();

        _setLevelText.gameObject.SetActive(true);

        // A nonzero start time is what lets GageReduce begin draining.
        _startTime = Time.time;
        SfxAudio.I.Play(37);

        _setBG.SetActive(true);
    }

    void Update()
    {
        GageReduce();
    }

    private void GageReduce()
    {
        if(_startTime == 0)
        {
            return;
        }

        // Example: 0.165 s after the start, progress is 0.5 and the current sprite is clipped to
        // half width.
        float progress = (Time.time - _startTime) / _delayTime;

        if (progress >= 1)
        {
            // A full step empties the current sprite and restarts the timer for the next; with
            // three sprites they empty as index 2, 1, 0.
            _gageSprite[_gageSprite.Length - _completeCount - 1].ClipRect = new Rect(0, 0, 0, 1);
            _completeCount++;

            _startTime = Time.time;

            // After three sprites the timer goes idle, the text shows the new level, and
            // LevelAniEnd is scheduled for the end of the level animation.
            if (_completeCount >= 3)
            {
                progress = 1;
                _startTime = 0;

                TextManager.I.SetText(_setLevelText, TextInfo.I.GetText(TEXT.LEVEL) + "." + (_level + 1) + " " + TextInfo.I.GetText(130));

                _setLevelAnimation.Play();

                AniManager.I.AddCallback(_setLevelAnimation.clip.length, LevelAniEnd);
            }
        }
        else
        {
            _gageSprite[_gageSprite.Length - _completeCount - 1].ClipRect = new Rect(0f, 0, 1 - progress, 1);
        }
    }

    private void LevelAniEnd()
    {
        SfxAudio.I.Play(36);
        SfxAudio.I.Play(34);

        for (int i = 0; i < _upgradeEffect.Length; i++)
        {
            _upgradeEffect[i].SetActive(true);
        }
        _setLevelText.color = new Color(148.0f / 255.0f, 255.0f / 255.0f, 29.0f / 255.0f, 1);
        StartCoroutine(ViewAbility());
    }

    IEnumerator ViewAbility()
    {
        _abilityObj.SetActive(true);

        yield return new WaitForSeconds(0.6f);

        _abilityValueText.color = new Color(148.0f / 255.0f, 255.0f / 255.0f, 29.0f / 255.0f, 1);
        // Animates the text from the old to the new bonus; OnAbilityEnd then reveals the tip and
        // OK button.
        TextManager.I.AddTextCallback(_abilityValueText, _prevAbilityValue, _abilityValue, 0.1f, OnAbilityEnd, "+{0}%");
        SfxAudio.I.Play(25);
    }

    void OnAbilityEnd()
    {
        _tipText.gameObject.SetActive(true);
        _buttonObj.SetActive(true);
    }

    protected override void OnClose()
    {
        base.OnClose();
        HomeTutorial.I.Action();
    }

    public override void ClosePopup()
    {
        // Close requests before the OK button appears are ignored, so the sequence always plays to
        // the end.
        if (!_buttonObj.activeInHierarchy)
        {
            return;
        }

        base.ClosePopup();
    }

}
