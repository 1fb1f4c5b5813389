/*
 * Base class for damage handlers. SetController must be called first to supply the view, value and
 * state controllers plus a death callback, all of which subclasses rely on.
 */
using UnityEngine;

public abstract class DamageBehavior 
{
    protected ViewController _view;
    protected ValueController _value;
    protected StateController _state;
    /// <summary>
    /// BaseDamage passes this as the callback of the destroy animation.
    /// </summary>
    protected DelegateHandler _OnDie;

    public abstract void Damage(float damage, int attribute, Unit attacker, ATTACK_TYPE attackType);
    public abstract void SetDamage(float damage);
    public abstract void Heal(float value);

    public void SetController(ViewController view, ValueController value, StateController state, DelegateHandler OnDie)
    {
        _view = view;
        _value = value;
        _state = state;
        _OnDie = OnDie;
    }
}
