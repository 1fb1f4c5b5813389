/*
 * Villain damage handling. Standard BaseDamage applies first. The villain then turns to a
 * non-landmark attacker when it has no target or is aimed at a landmark. Destruction adds sound
 * effect 21 and gold.
 */
using UnityEngine;

public class VillainDamage : BaseDamage
{
    public Unit _unit;
    public VillainDamage(Unit unit)
    {
        _unit = unit;
    }

    public override void Damage(float damage, int attribute, Unit attacker, ATTACK_TYPE attackType)
    {
        base.Damage(damage, attribute, attacker, attackType);

        //히어로 킬러 추가로 리타겟팅
        Base target = _unit.GetTarget();
        // Retargeting comes after the damage, so a hit that destroys the villain still updates its
        // target.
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
