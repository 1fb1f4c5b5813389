/*
 * Damage handler that ignores NORMAL attacks. With an active TRAP state and a real attacker, it
 * first chains trap damage to trapped Villains nearby. Only non-NORMAL damage reaches BaseDamage,
 * after which the unit turns to a non-landmark attacker. Destruction adds a sound and gold.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnlySkillDamage : BaseDamage
{
    public Unit _unit;
    public OnlySkillDamage(Unit unit)
    {
        _unit = unit;
    }

    public override void Damage(float damage, int attribute, Unit attacker, ATTACK_TYPE attackType)
    {
        // This branch runs before the NORMAL filter, so a normal hit can still trigger trap damage
        // while the unit itself takes none.
        if (_state.CheckState(STATE_TYPE.TRAP) && attacker != null)
        {
            float attrDamage = GetAttributDamage(attribute);
            OBJECT_TYPE type = (OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE);
            // 공격 속성 데미지가 1보다 크고 건물이 때리는 방식이면
            if (attrDamage > 1)
                if (type == OBJECT_TYPE.GATE || type == OBJECT_TYPE.CHIZ)
                    //공격 속성 더하기
                    attrDamage += GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.HERO_ATTRIBUTE_DAMAGE) / 100f;

            // This scaled damage is used only for the trap; BaseDamage rolls its own attribute
            // chance again for the unit's own hit.
            float resultDamage = damage * attrDamage;

            List<Base> targetList = new List<Base>();
            TargetManager.I.AddTargetInRange(targetList, "Villain", _view.transform.position, 50, _value.GetValue(BASE_VALUE_TYPE.LINE));
            float value = GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.ABILITY, (int)HERO_TYPE.BOUNTYHUNTER, UserInfo.I.GetHeroInfo((int)HERO_TYPE.BOUNTYHUNTER).skillLevel.Get());
            // Example: 100 scaled damage at a skill value of 40 deals 40 electric damage to each
            // trapped Villain within 50 units.
            float trapDamage = resultDamage * value / 100;
            for (int i = 0; i < targetList.Count; i++)
                if (targetList[i].CheckState(STATE_TYPE.TRAP))
                    targetList[i].PerformDamage(trapDamage, (int)ATTRIBUTE_TYPE.ELECTRIC, null, ATTACK_TYPE.SKILL);

            targetList.Clear();
        }

        // NORMAL attacks stop here, so only other attack types reduce health.
        if (attackType == ATTACK_TYPE.NORMAL)
            return;
        base.Damage(damage, attribute, attacker, attackType);

        //히어로 킬러 추가로 리타겟팅
        Base target = _unit.GetTarget();
        // Retargets only to an attacker that is not a landmark, and only when the unit has no
        // target or is aimed at a landmark.
        if (attacker != null && attacker.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE) != (int)OBJECT_TYPE.LANDMARK)
            if (target == null || target.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE) == (int)OBJECT_TYPE.LANDMARK)
                _unit.SetTarget(attacker);
    }

    protected override void SetDestroy()
    {
        // The sound and gold follow the standard destroy sequence.
        base.SetDestroy();
        SfxAudio.I.Play(21);
        GoldManager.I.GenerateChizGold(_view.transform.position);
    }
}
