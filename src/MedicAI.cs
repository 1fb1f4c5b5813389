/*
 * Each frame goes straight to CheckAttack, with no search or movement step.
 */
using UnityEngine;

public class MedicAI : AIBehavior
{
    public override void AI()
    {
        _attackBehavior.CheckAttack();
    }
}
