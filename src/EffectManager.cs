/*
 * Pools damage text, missiles and generic effects, each in a Storage set up from a prefab with a
 * count of 100 and a per-item callback. That callback gives every item a destroy handler, which
 * reparents the item under its prefab's parent and stores it back into its pool for reuse. Callers
 * reach the manager through the cached singleton I. ViewEffect can refresh an effect already
 * running for the same user and state instead of starting a second one.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour 
{
    public GameObject _damagePrefab;
    public GameObject _missilePrefab;
    public GameObject _effectPrefab;
    private Storage<DamageText> _damageStorage = new Storage<DamageText>();
    private Storage<Missile> _missileStorage = new Storage<Missile>();
    private Storage<Effect> _effectStorage = new Storage<Effect>();

    private static EffectManager instance = null;

    /// <summary>
    /// Finds the instance with FindObjectOfType on first access and caches it. If none exists it
    /// logs an error and returns null, and the search is tried again on the next access.
    /// </summary>
    public static EffectManager I
    {
        get 
        {
            if (instance == null)
            {
                instance = FindObjectOfType<EffectManager>();
                if (instance == null)
                {
                    Debug.LogError("Nothing" + instance);
                    return null;
                }
            }
            return instance;
        }
    }
    
    void Start()
    {
        _damageStorage.Init(_damagePrefab, 100, OnDamageInit);
        _missileStorage.Init(_missilePrefab, 100, OnMissileInit);
        _effectStorage.Init(_effectPrefab, 100, OnEffectInit);
    }

    private void OnEffectInit(Effect effect) 
    {
        effect.Init(OnEffectDestroy);
    }

    private void OnMissileInit(Missile missile) 
    {
        missile.Init(OnMissileDestroy);
    }

    private void OnDamageInit(DamageText damageText)
    {
        damageText.Init(OnTextDestroy);
    }

    private void OnTextDestroy(GameObject obj)
    {
        DamageText value = obj.GetComponent<DamageText>();
        // Moves the returning item back under the prefab's parent before storing it, so pooled
        // items are kept together in the hierarchy.
        value.transform.parent = _damagePrefab.transform.parent;
        _damageStorage.Store(value);
    }

    private void OnMissileDestroy(GameObject obj)
    {
        Missile value = obj.GetComponent<Missile>();
        value.transform.parent = _missilePrefab.transform.parent;
        _missileStorage.Store(value);
    }

    private void OnEffectDestroy(GameObject obj) 
    {
        Effect value = obj.GetComponent<Effect>();
        value.transform.parent = _effectPrefab.transform.parent;
        _effectStorage.Store(value);
    }

    public void ViewDamage(int damage, Vector3 pos, int attribute, DAMAGE_TYPE type)
    {
        DamageText value = _damageStorage.Get();
        value.View(damage, pos, attribute, type);
    }

    /// <summary>
    /// Calls StoreAll and then Clear on the damage-text and missile pools only. The effect pool is
    /// left alone, so effects in play keep running.
    /// </summary>
    public void Hide() 
    {
        _damageStorage.StoreAll();
        _damageStorage.Clear();
        _missileStorage.StoreAll();
        _missileStorage.Clear();
    }

    public void SetMissile(float damage, Unit user, Base target, ATTACK_TYPE attackType) 
    {
        Missile value = _missileStorage.Get();
        value.Fire(damage, user, target, attackType, 0);
    }

    /// <summary>
    /// With a state type, an effect already active for the same user and state only has SetCurTime
    /// called on it, so a repeated status does not stack a second effect. If none is found, a
    /// pooled effect plays clipName at pos. With STATE_TYPE.NONE a new pooled effect is drawn every
    /// time.
    /// </summary>
    public Effect ViewEffect(Base user, Vector3 pos, string clipName, float lifeTime = 0, STATE_TYPE stateType = STATE_TYPE.NONE) 
    {
        if (stateType != STATE_TYPE.NONE)
        {
            Effect effect = GetEffect(user, stateType);
            if (effect == null) 
            {
                effect = _effectStorage.Get();
                effect.Play(user, pos, clipName, lifeTime);
            }
            else effect.SetCurTime();

            return effect;
        }
        else 
        {
            Effect value = _effectStorage.Get();
            value.Play(user, pos, clipName, lifeTime);
            return value;
        }
    }

    /// <summary>
    /// Linear scan over the pool's enabled items that returns the first one whose CheckEffect
    /// matches the user and state. Returns null when none match.
    /// </summary>
    private Effect GetEffect(Base user, STATE_TYPE type)
    {
        for (int i = 0; i < _effectStorage.GetEnableCount(); i++) 
        {
            Effect value = _effectStorage.GetEnableItem(i);
            if (value.CheckEffect(user, type)) return value;
        }
        return null;
    }

    /// <summary>
    /// Clears all three pools, unlike Hide, which leaves the effect pool untouched.
    /// </summary>
    public void Release() 
    {
        _damageStorage.Clear();
        _missileStorage.Clear();
        _effectStorage.Clear();
    }
}
