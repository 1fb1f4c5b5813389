/*
 * Configures an enemy unit whose scale and whose damage, movement, attack and AI behaviours are
 * all chosen from the object index in its value container, read as a CHIZ_TYPE. Each Set*Behavior
 * override picks a behaviour object with a switch, and any type not listed falls through to a
 * default behaviour. The public Init applies the scale and then runs the inherited two-argument
 * Init. When initialisation completes, a tutorial check runs. While the unit is poisoned, OnFrame
 * applies the poison state's value as skill damage at most once per second of game time.
 */
using UnityEngine;

public class Chiz : Unit
{
    /// <summary>
    /// Game time of the last poison tick; it starts at 0, so the first tick can land as soon as the
    /// unit is poisoned.
    /// </summary>
    private float _curTime;

    protected override void SetView()
    {
        _view = GetComponent<UnitView>();
    }
    protected override void InitComplete()
    {
        base.InitComplete();
        CheckTutorial();
    }
    /// <summary>
    /// isBoss is only used for scaling here; line and curPoint pass straight on to the inherited
    /// Init after the scale is set.
    /// </summary>
    public void Init(int line, bool isBoss, int curPoint = 0)
    {
        SetScale(isBoss);
        Init(line, curPoint);
    }
    /// <summary>
    /// Sets two separate scales on the view: a base scale of 1.5 for bosses or 1 otherwise, and a
    /// type scale of 0.6 for HAMMERCHIZ or 1 for every other type.
    /// </summary>
    private void SetScale(bool isBoss)
    {
        if (isBoss)
            _view.SetBaseScale(1.5f);
        else
            _view.SetBaseScale(1f);

        CHIZ_TYPE chizType = (CHIZ_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        switch (chizType)
        {
            case CHIZ_TYPE.HAMMERCHIZ:
                _view.SetScale(0.6f);
                break;
            default:
                _view.SetScale(1f);
                break;
        }
    }
    /// <summary>
    /// Runs only when the tutorial check passes, and it is re-run each time a chiz finishes
    /// initialising. The HERO_MOVE step advances once game time is past 8 seconds.
    /// </summary>
    private void CheckTutorial()
    {
        if (GameTutorial.I.Check() == false)
            return;

        GameTutorial.I.CheckTutorial(GameTutorial.I.GetCurState(), null);
        if (GameTutorial.I.GetCurState() == GAME_TUTORIAL_TYPE.HERO_MOVE && GameTimeMgr.I.time > 8f)
            GameTutorial.I.Next();
    }
    /// <summary>
    /// DEMOLITIONCHIZ and CANNONCHIZ share DestroyerDamage, which is built without a reference to
    /// this unit, unlike the other damage behaviours.
    /// </summary>
    protected override void SetDamageBehavior()
    {
        CHIZ_TYPE chizType = (CHIZ_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        switch (chizType)
        {
            case CHIZ_TYPE.DEMOLITIONCHIZ:
            case CHIZ_TYPE.CANNONCHIZ:
                _damageBehavior = new DestroyerDamage();
                break;
            case CHIZ_TYPE.SABERCHIZ:
                _damageBehavior = new ShielderDamage(this);
                break;
            case CHIZ_TYPE.GHOSTCHIZ:
                _damageBehavior = new OnlySkillDamage(this);
                break;
            default:
                _damageBehavior = new VillainDamage(this);
                break;
        }
    }
    protected override void SetMoveBehavior()
    {
        CHIZ_TYPE chizType = (CHIZ_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        switch (chizType)
        {
            case CHIZ_TYPE.HAMMERCHIZ:
                _moveBehavior = new ScaleByPointMove();
                break;
            case CHIZ_TYPE.TOMAHAWKCHIZ:
                _moveBehavior = new MSpeedByHalfMove();
                break;
            case CHIZ_TYPE.TELEPORTCHIZ:
                _moveBehavior = new TeleportationMove();
                break;
            default:
                _moveBehavior = new BaseMove();
                break;
        }
        // These calls must come after the switch because they wire up whichever move behaviour was
        // just chosen.
        _moveBehavior.SetController(_view, _value, _state);
        _moveBehavior.SetTrasform(transform);
        GameSetting.I.SetDepth(transform);
    }
    protected override void SetAttackBehavior()
    {
        CHIZ_TYPE chizType = (CHIZ_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        switch (chizType)
        {
            case CHIZ_TYPE.DEMOLITIONCHIZ:
                _attackBehavior = new BuildingAttack();
                break;
            case CHIZ_TYPE.BOMBERCHIZ:
                _attackBehavior = new BomberAttack();
                break;
            case CHIZ_TYPE.CANNONCHIZ:
                _attackBehavior = new ADamageByCountAttack();
                break;
            case CHIZ_TYPE.HEAVYMACHINECHIZ:
                _attackBehavior = new ASpeedByCountAttack();
                break;
            case CHIZ_TYPE.HAMMERCHIZ:
                _attackBehavior = new DamageByPointAttack();
                break;
            case CHIZ_TYPE.MEDICCHIZ:
                _attackBehavior = new MedicAttack();
                break;
            default:
                _attackBehavior = new VillainAttack();
                break;
        }
        // The base call comes after _attackBehavior is assigned, so it works on the type-specific
        // behaviour.
        base.SetAttackBehavior();
    }
    protected override void SetAIBehavior()
    {
        CHIZ_TYPE chizType = (CHIZ_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        switch (chizType)
        {
            case CHIZ_TYPE.MEDICCHIZ:
                _aiBehavior = new MedicAI();
                break;
            default:
                _aiBehavior = new BaseAI();
                break;
        }
        base.SetAIBehavior();
    }
    /// <summary>
    /// Example: the unit is poisoned, game time is 5.0 and _curTime is 3.2. The gap is 1.8, which
    /// is at least 1, so damage is dealt and _curTime becomes 5.0. The next tick can come at 6.0 at
    /// the earliest.
    /// </summary>
    protected override void OnFrame()
    {
        if (_state.CheckState(STATE_TYPE.POISON) == false)
            return;

        if (GameTimeMgr.I.time - _curTime < 1f)
            return;
        _curTime = GameTimeMgr.I.time;

        State state = _state.GetState(STATE_TYPE.POISON);
        PerformDamage(state._value, state._attribute, null, ATTACK_TYPE.SKILL);
    }
}
