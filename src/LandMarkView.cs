/*
 * View for the landmark. Init finds the HpBar, HitAnimation and Warning children and sets the bar
 * from the health ratio. PlayAnimation reacts only to HIT and DESTROY, and ignores other motions
 * and their OnEnd. DESTROY, when the game is not already over, sets the game-over flag, spawns
 * explosion effects over half a second and then calls OnEnd.
 */
using UnityEngine;
using System.Collections;

public class LandMarkView : ViewController
{
    private Animation _hitAni;
    private Animation _warningAni;

    public override void Init(ValueController value)
    {
        _hpBar = transform.FindChild("HpBar").GetComponent<tk2dClippedSprite>();
        _value = value;
        _hitAni = transform.FindChild("HitAnimation").GetComponent<Animation>();
        _warningAni = transform.FindChild("Warning").GetComponent<Animation>();
        // Casting to float first keeps the fraction, so 30 / 120 gives 0.25 instead of integer 0.
        float per = (float)_value.GetValue(BASE_VALUE_TYPE.HEALTH) / _value.GetValue(BASE_VALUE_TYPE.MAX_HEALTH);
        SetHPGauge(per);
    }
    public override void PlayAnimation(MOTION_TYPE motion, DelegateHandler OnEnd = null)
    {
        if (motion == MOTION_TYPE.HIT)
        {
            _hitAni.Play();
            _warningAni.Play();
        }
        else if (motion == MOTION_TYPE.DESTROY && GameSetting.I.isGameOver == false)
        {
            // isGameOver is checked here and set at the start of the coroutine, so a second
            // DESTROY does not replay the sequence.
            StartCoroutine(LandMarkDestroy(OnEnd));
        }
    }
    private IEnumerator LandMarkDestroy(DelegateHandler OnEnd)
    {
        GameSetting.I.isGameOver = true;
        // Five rounds of two effects each, at random offsets from -100 to 99 on x and y, 0.1
        // seconds apart.
        for(int i = 0 ; i < 5 ; i++)
        {
            EffectManager.I.ViewEffect(GetComponent<Base>(), new UnityEngine.Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100), 0f), "hero_destroy", 0f, STATE_TYPE.NONE);
            EffectManager.I.ViewEffect(GetComponent<Base>(), new UnityEngine.Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100), 0f), "hero_destroy", 0f, STATE_TYPE.NONE);
            yield return new WaitForSeconds(0.1f);
        }
        OnEnd();
    }
}
