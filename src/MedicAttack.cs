/*
 * Medic attack. At each interval it gathers the CHIZ units on its own line, leaves itself out, and
 * plays the attack animation if any remain. Attack then attaches a Syringe carrying the DAMAGE
 * value to each gathered unit and clears the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MedicAttack : AttackBehavior
{
    /// <summary>
    /// Filled by CheckAttack and emptied by Attack, so the two share this list across the
    /// animation.
    /// </summary>
    protected List<Base> _targetList = new List<Base>();

    protected override void Attack()
    {
        float damage = _user.GetValue(UNIT_VALUE_TYPE.DAMAGE);

        for (int i = 0; i < _targetList.Count; i++)
            _targetList[i].gameObject.AddComponent<Syringe>().SetInfo(_targetList[i], damage, "syringe");
        // Clearing the list keeps the next gathering from holding units from the previous round.
        _targetList.Clear();
    }

    public override void CheckAttack()
    {
        float attackSpeed = _user.GetValue(UNIT_VALUE_TYPE.ATTACK_SPEED);

        // SNOW lengthens the interval by its value as a fraction; 0.5 makes it 1.5 times as long.
        if (_state.CheckState(STATE_TYPE.SNOW))
            attackSpeed *= 1 + _state.GetState(STATE_TYPE.SNOW)._value;


        if (GameTimeMgr.I.time - _curAttackTime <= attackSpeed)
        {
            if (_view.GetMotion() == MOTION_TYPE.MOVE)
                _view.PlayAnimation(MOTION_TYPE.IDLE, null);
            return;
        }

        // The time is stamped before the search, so finding nobody still waits a full interval
        // before the next try.
        _curAttackTime = GameTimeMgr.I.time;
        //병사가 라인 유닛 찾아 타켓 추가
        TargetManager.I.AddTargetInLine(_targetList, OBJECT_TYPE.CHIZ, _user.GetValue(BASE_VALUE_TYPE.LINE));

        // Removes the medic itself if the search returned it.
        _targetList.Remove(_user);

        //추가할 유닛 없으면 패스
        if (_targetList.Count == 0)
            return;

        _view.PlayAnimation(MOTION_TYPE.ATTACK, Attack);
    }
}
