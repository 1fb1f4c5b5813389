/*
 * BaseDamage that plays sound effect 23 before the standard destroy sequence.
 */
using UnityEngine;

public class GateDamage : BaseDamage
{
    public GateDamage()
    {
    }

    protected override void SetDestroy()
    {
        SfxAudio.I.Play(23);
        base.SetDestroy();
    }
}
