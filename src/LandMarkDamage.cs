/*
 * Landmark damage handling that reports health thresholds. After each hit it compares the health
 * fraction to the next threshold and calls the step callback once it is crossed. Hits are ignored
 * after the game is cleared.
 */
using UnityEngine;

public class LandMarkDamage : BaseDamage 
{
    /// <summary>
    /// Thresholds in descending order; the step index points at the next one to report.
    /// </summary>
    private float[] hpSteps = { 0.99f, 0.75f, 0.5f, 0.25f };

    private IndexedDelegateHandler _OnLandMarkHpStep;

    public LandMarkDamage(IndexedDelegateHandler OnLandMarkHpStep) : base()
    {
        _OnLandMarkHpStep = OnLandMarkHpStep;
    }
    int step = 0;
    public override void Damage(float damage, int attribute, Unit attacker, ATTACK_TYPE attackType)
    {
        if (GameSetting.I.isGameClear)
            return;

        base.Damage(damage, attribute, attacker, attackType);
        float curHp = (float)_value.GetValue(BASE_VALUE_TYPE.HEALTH) / _value.GetValue(BASE_VALUE_TYPE.MAX_HEALTH);


        // At most one step fires per hit. A single hit from full health down to 40% reports step 1
        // only, and the next hits report the rest.
        if (step < hpSteps.Length)
            if (hpSteps[step] >= curHp)
            {
                step++;
                // The callback receives the new step count, from 1 to 4.
                _OnLandMarkHpStep(step);
            }
    }
}
