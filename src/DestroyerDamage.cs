/*
 * BaseDamage whose destroy sequence also plays sound effect 21 and spawns gold at the object's
 * position.
 */
using UnityEngine;

public class DestroyerDamage : BaseDamage
{
    public DestroyerDamage()
    {
    }

    protected override void SetDestroy()
    {
        base.SetDestroy();
        SfxAudio.I.Play(21);
        GoldManager.I.GenerateChizGold(_view.transform.position);
    }
}
