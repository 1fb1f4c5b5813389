/*
 * Base object for everything that can be hit. SetInfo builds a fresh state controller, lets
 * subclasses create the view and the damage behavior, then wires damage handling to OnDie. Damage,
 * healing and value reads go through the damage behavior and the value controller. Death calls the
 * destroy delegate, which is the hook pool owners use to take the object back, and then
 * deactivates it.
 */
using UnityEngine;

public class Base : MonoBehaviour
{
    protected ViewController _view;
    protected ValueController _value;
    protected StateController _state;

    protected ObjectDestroyDelegate _OnObjDestroy;
    protected DamageBehavior _damageBehavior;

    protected bool _isInitialize;

    public void SetDestroyDelegate(ObjectDestroyDelegate OnObjDestroy)
    {
        _OnObjDestroy = OnObjDestroy;
    }

    /// <summary>
    /// The SetView and SetDamageBehavior overrides must assign _view and _damageBehavior, because
    /// the next lines use both of them.
    /// </summary>
    public virtual void SetInfo(ValueController value)
    {
        _state = new StateController();

        _value = value;
        SetView();
        SetDamageBehavior();
        _damageBehavior.SetController(_view, _value, _state, OnDie);
        _view.Init(_value);
    }

    protected virtual void SetView()
    {

    }

    protected virtual void SetDamageBehavior()
    {

    }

    /// <summary>
    /// This runs from the damage behavior. The destroy delegate runs first, while the object is
    /// still active, and the object is then turned off.
    /// </summary>
    protected virtual void OnDie()
    {
        if (_OnObjDestroy != null) _OnObjDestroy(gameObject);
        _isInitialize = false;
        gameObject.SetActive(false);
    }

    public bool CheckState(STATE_TYPE type)
    {
        return _state.CheckState(type);
    }

    public void AddState(State state)
    {
        _state.AddState(state);
    }

    public virtual void Init()
    {
        InitComplete();
    }

    protected virtual void InitComplete()
    {
        _isInitialize = true;
        // The collider is enabled only here, so an object cannot be clicked or hit until its setup
        // finishes.
        GetComponent<BoxCollider>().enabled = true;
    }

    public void PerformDamage(float damage, int attribute, Unit attacker, ATTACK_TYPE attackType)
    {
        _damageBehavior.Damage(damage, attribute, attacker, attackType);
    }

    public void SetDamage(float damage)
    {
        _damageBehavior.SetDamage(damage);
    }

    public void PerformHeal(float value)
    {
        // The popup number is cast to int, so a heal of 12.7 shows as 12 while the full 12.7 is
        // applied.
        EffectManager.I.ViewDamage((int)value, transform.position, (int)ATTRIBUTE_TYPE.NONE, DAMAGE_TYPE.HEAL);
        _damageBehavior.Heal(value);
    }

    public int GetValue(BASE_VALUE_TYPE type)
    {
        return _value.GetValue(type);
    }

    public void SetValue(BASE_VALUE_TYPE type, int value)
    {
        _value.SetValue(type, value);
    }

    public string GetName()
    {
        return _value.GetName();
    }

    /// <summary>
    /// Release drops the references and nothing more. The object cannot be used again until SetInfo
    /// runs again.
    /// </summary>
    public virtual void Release()
    {
        _state = null;
        _view = null;
        _value = null;
        _damageBehavior = null;
    }
}
