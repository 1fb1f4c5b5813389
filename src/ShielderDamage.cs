/*
 * Damage handler that takes exactly 1 health per hit, whatever the damage. The attribute roll only
 * decides how the hit is displayed, and there is no vampire or trap handling. The unit turns to
 * non-landmark attackers, and destruction adds a sound and gold.
 */
using UnityEngine;

public class ShielderDamage : BaseDamage
{
    public Unit _unit;
    public ShielderDamage(Unit unit)
    {
        _unit = unit;
    }
    public override void Damage(float damage, int attribute, Unit attacker, ATTACK_TYPE attackType)
    {
        // A unit already at zero health ignores hits, so the destroy sequence runs once.
        if (_value.GetValue(BASE_VALUE_TYPE.HEALTH) == 0)
            return;

        float rate = GetAttributDamage(attribute);

        // Shows 1 as the damage, labelled normal, decreased or increased by the rolled rate.
        _view.ViewDamage(1, attribute, GetDamageType(rate));

        _view.ViewEffect("attack_effect_" + ((ATTRIBUTE_TYPE)attribute).ToString().ToLower());
        SetDamage(1);

        Base target = _unit.GetTarget();
        // Retargets only when the attacker is not a landmark and the current target is none or a
        // landmark.
        if (attacker != null && attacker.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE) != (int)OBJECT_TYPE.LANDMARK)
            if (target == null || target.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE) == (int)OBJECT_TYPE.LANDMARK)
                _unit.SetTarget(attacker);
    }

    protected override void SetDestroy()
    {
        base.SetDestroy();
        SfxAudio.I.Play(21);
        GoldManager.I.GenerateChizGold(_view.transform.position);
    }
}
