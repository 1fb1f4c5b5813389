/*
 * Villain attack that, after a normal attack, passes its own remaining health to its SetDamage.
 */
using UnityEngine;

public class BomberAttack : VillainAttack
{
    protected override void Attack()
    {
        base.Attack();

        float hp = _user.GetValue(BASE_VALUE_TYPE.HEALTH);

        if (hp <= 0)
            return;

        _user.SetDamage(hp);
    }
}
