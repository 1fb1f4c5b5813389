/*
 * Bottom-bar icon for one hero. Update runs three parts: a rise animation, a selection cooldown
 * gauge and a life bar. SetInfo starts a 1.5 s lock; when it ends the icon becomes clickable and,
 * unless the hero is in combat, rises into place. SetSelect puts the icon back into a locked
 * combat cooldown, and SetBack releases it. SetDie freezes the icon, because every update part
 * returns early once _isDie is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroIcon : MonoBehaviour
{
    /// <summary>
    /// Real time, in seconds, for the icon to rise into its ready position.
    /// </summary>
    private const float _upDelay = 0.2f;

    public tk2dSprite _heroSprite;
    public tk2dSprite _attributeSprite;
    public Animation _animation;
    public tk2dClippedSprite _selectGuageSprite;
    public tk2dClippedSprite _hpBarSprite;

    public tk2dSprite _skillButtonSprite;
    public tk2dButton _skillButton;
    public tk2dSprite _manaIconSprite;
    public GameObject _gaugeEffect;

    public Text _manaText;

    protected Hero _hero;
    private bool _isDie;
    private bool _isInitialize;
    private bool _isLock;
    private bool _isCombat;
    /// <summary>
    /// Last health ratio drawn, so the bar redraws only when health changes.
    /// </summary>
    private float _curPercent;
    /// <summary>
    /// Game time when the current 1.5 s lock began.
    /// </summary>
    private float _selectTime;
    /// <summary>
    /// Real time when the rise began; 0 means no rise is running.
    /// </summary>
    private float _readyTime;

    public void SetInfo(Hero hero)
    {
        _hero = hero;
        // The button message carries the hero's list index, which is the same value GetIndex
        // returns.
        _skillButton.messageIndex = _hero.GetValue(BASE_VALUE_TYPE.LIST_INDEX);

        int index = _hero.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        _heroSprite.SetSprite(GameInfo.I._heroInfo[index].name.Get().ToLower() + "_idle_0");

        ATTRIBUTE_TYPE type = (ATTRIBUTE_TYPE)_hero.GetValue(BASE_VALUE_TYPE.ATTRIBUTE);
        _attributeSprite.SetSprite("attribute_" + type.ToString().ToLower());
        
        _animation.GetComponent<tk2dSprite>().SetSprite("btn_hero_hit");

        _isInitialize = true;
        _isLock = true;

        GetComponent<BoxCollider>().enabled = false;

        _selectTime = GameTimeMgr.I.time;
        _isCombat = false;

        _curPercent = 1f;
        TextManager.I.SetText(_manaText, _hero.GetNeedMana().ToString());
    }

    private void Update()
    {
        // The rise runs before the pause check, so it finishes even while the game is paused or
        // over.
        SetReady();

        if (GameSetting.I.isGamePause || GameSetting.I.isGameOver)
            return;

        CheckSelect();

        SetLifeGauge();
    }

    private void SetReady()
    {
        if (_readyTime == 0f || _isDie) return;

        // The icon moves from y 8 to y 32. For example, 0.1 s into the rise gives 8 + 24 * 0.5 =
        // 20.
        float percent = (Time.time - _readyTime) / _upDelay;

        if (percent >= 1f)
        {
            _selectGuageSprite.SetSprite("btn_hero_on");
            _readyTime = 0f;
            percent = 1f;
        }

        transform.localPosition = new Vector3(0f, (8f + 24f * percent), -1f);
    }

    private void CheckSelect()
    {
        if (!_isInitialize || !_isLock || _isDie) return;

        // The gauge fills over 1.5 s of game time. For example, 0.75 s gives a clip starting at
        // 0.5.
        float percent = (GameTimeMgr.I.time - _selectTime) / 1.5f;

        if (GameTimeMgr.I.time - _selectTime >= 1.5f)
        {
            GetComponent<BoxCollider>().enabled = true;
            _isLock = false;

            // Outside combat the icon starts to rise and the gauge clip resets to 0. A hero in
            // combat keeps the gauge at its end value of 1.
            if (!_isCombat)
            {
                _readyTime = Time.time;
                percent = 0f;
            }
            else
            {
                percent = 1f;
            }
        }

        _selectGuageSprite.ClipRect = new Rect(0, percent, 1, 1);
    }

    private void SetLifeGauge()
    {
        if (!_isInitialize || _isDie) return;

        // Health ratio, for example 30 / 120 = 0.25, which clips the bar to a quarter of its
        // width.
        float curPercent = (float)_hero.GetValue(BASE_VALUE_TYPE.HEALTH) / _hero.GetValue(BASE_VALUE_TYPE.MAX_HEALTH);

        if (curPercent != _curPercent)
        {
            _hpBarSprite.ClipRect = new Rect(0, 0, curPercent, 1);

            // Only a drop in health plays the hit animation; healing just redraws the bar.
            if (curPercent < _curPercent)
            {
                _animation.gameObject.SetActive(true);
                _animation.Play("HeroHit");
            }

            _curPercent = curPercent;
        }
    }

    /// <summary>
    /// This locks the icon for a new 1.5 s combat cooldown and drops it to its lowest spot with the
    /// dim gauge.
    /// </summary>
    public void SetSelect()
    {
        _isLock = true;
        GetComponent<BoxCollider>().enabled = false;
        _selectTime = GameTimeMgr.I.time;
        _isCombat = true;
        _selectGuageSprite.SetSprite("btn_hero_dim");
        transform.localPosition = new Vector3(0f, 8f, -1f);
        _readyTime = 0f;
    }

    /// <summary>
    /// Unlocking resets the gauge and starts the rise from the current time.
    /// </summary>
    public void SetBack()
    {
        _isLock = false;
        GetComponent<BoxCollider>().enabled = true;
        _selectGuageSprite.ClipRect = new Rect(0, 0, 1, 1);
        _readyTime = Time.time;
        _isCombat = false;
    }

    public void InvokeSkill()
    {
        GameTutorial.I.Action();
    }

    public int GetIndex()
    {
        return _hero.GetValue(BASE_VALUE_TYPE.LIST_INDEX);
    }

    public int GetNeedMana()
    {
        return _hero.GetNeedMana();
    }

    public void SetSkillButton(bool isActive)
    {
        if (isActive)
        {
            // Each guard stops the sound and sprite swap from repeating when the button is already
            // in the requested state. A dead hero's button is never turned back on.
            if (_skillButton.enabled || _isDie) return;
            _skillButton.enabled = true;
            SfxAudio.I.Play(SFX_TYPE.REACTIVE);
            _skillButtonSprite.SetSprite("btn_skill_on");
            _manaIconSprite.SetSprite("icon_mp_on");
            _gaugeEffect.SetActive(true);
        }
        else
        {
            if (!_skillButton.enabled) return;
            _skillButton.enabled = false;
            _skillButtonSprite.SetSprite("btn_skill_off");
            _manaIconSprite.SetSprite("icon_mp_off");
            _gaugeEffect.SetActive(false);
        }
    }

    public void SetIconAlpha(float alpha)
    {
        Color color = _heroSprite.color;
        color.a = alpha;
        _heroSprite.color = color;
    }

    public void SetIconPos(Vector3 pos)
    {
        _heroSprite.transform.position = pos + new Vector3(0f, 50f, -1f);
    }

    public void SetIconPosReset()
    {
        _heroSprite.transform.localPosition = new Vector3(0f, 0f, -1f);
    }

    public void SetDie()
    {
        _isDie = true;
        GetComponent<BoxCollider>().enabled = false;
        Color color = _heroSprite.color;
        // The portrait's alpha becomes 0.2, the value of _upDelay.
        color.a = _upDelay;
        _heroSprite.color = color;
        _skillButton.enabled = false;
        _animation.GetComponent<tk2dSprite>().color = Color.white;
        _animation.GetComponent<tk2dSprite>().SetSprite("btn_hero_die");
        _selectGuageSprite.ClipRect = new Rect(0, 0, 1, 1);
        _animation.gameObject.SetActive(true);
        EffectHide();
        _animation.Play("HeroDie");
    }

    private void EffectHide()
    {
        _skillButtonSprite.SetSprite("btn_skill_off");
        _manaIconSprite.SetSprite("icon_mp_off");
        _gaugeEffect.SetActive(false);
    }
}
