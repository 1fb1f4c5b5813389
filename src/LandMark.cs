/*
 * A city's landmark unit. SetCity sets the city-specific sprite and calls Init, which plays IDLE
 * and then runs the base Init. SetDamageBehavior passes in the HP-step callback stored by
 * SetDelegate, so that delegate needs to be set before the damage behaviour is built. On death the
 * landmark reports its destruction, marks itself uninitialised, plays a sound and swaps to the
 * destroyed sprite.
 */
using UnityEngine;

public class LandMark : Unit
{
    private CITY_TYPE _cityType;
    private IndexedDelegateHandler _OnLandMarkHpStep;

    public void SetDelegate(IndexedDelegateHandler OnLandMarkHpStep)
    {
        _OnLandMarkHpStep = OnLandMarkHpStep;
    }
    public void SetCity(int cityIndex)
    {
        _cityType = GameInfo.I._cityInfo[cityIndex].cityType;
        GetComponent<tk2dSprite>().SetSprite(_cityType.ToString().ToLower() + "_landmark");
        Init();
    }
    protected override void SetView()
    {
        _view = GetComponent<LandMarkView>();
    }
    protected override void SetAttackBehavior()
    {
        _attackBehavior = new LandMarkAttack();
        base.SetAttackBehavior();
    }
    protected override void SetAIBehavior()
    {
        _aiBehavior = new LandMarkAI();
        base.SetAIBehavior();
    }
    protected override void SetDamageBehavior()
    {
        // The callback is captured at this moment; later SetDelegate calls do not reach the
        // existing damage behaviour.
        _damageBehavior = new LandMarkDamage(_OnLandMarkHpStep);
    }
    protected override void OnDie()
    {
        if (_OnObjDestroy != null)
            _OnObjDestroy(gameObject);
        _isInitialize = false;
        SfxAudio.I.Play(23);
        GetComponent<tk2dSprite>().SetSprite(_cityType.ToString().ToLower() + "_landmark_destroy");
    }
    public override void Init()
    {
        _view.PlayAnimation(MOTION_TYPE.IDLE, null);
        base.Init();
    }
    public override void Release()
    {
        base.Release();
        // The callback is cleared after the base Release runs.
        _OnLandMarkHpStep = null;
    }
}
