/*
 * Rocket skill: it fills a storage of 70 rockets, each of which returns itself on destroy. Each
 * cast fires several rockets from the hero, and the count comes from the skill level.
 */
using UnityEngine;

public class RocketObject : SkillObject
{
    private Storage<Rocket> _rocketStorage = new Storage<Rocket>();

    public override void Init()
    {
        // OnRocketInit gives each rocket OnRocketDestroy as its callback, so spent rockets go back
        // to the storage.
        _rocketStorage.Init(_prefab, 70, OnRocketInit);
    }

    private void OnRocketInit(Rocket rocket)
    {
        rocket.Init(OnRocketDestroy);
    }

    private void OnRocketDestroy(GameObject obj)
    {
        Rocket rocket = obj.GetComponent<Rocket>();
        _rocketStorage.Store(rocket);
    }

    public override void Release()
    {
        _rocketStorage.Clear();
    }

    public override void Generate(Unit hero)
    {
        int index = hero.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        int line = hero.GetValue(BASE_VALUE_TYPE.LINE);
        int count = (int)GameInfo.I.GetSkillValue(SKILL_VALUE_TYPE.OBJECT_COUNT, index, UserInfo.I.GetHeroInfo(index).skillLevel.Get());

        for (int i = 0; i < count; i++)
        {
            Rocket rocket = _rocketStorage.Get();
            rocket.transform.localEulerAngles = new Vector3(0, 0, -45 + 90 * line);
            rocket.transform.localPosition = hero.transform.localPosition + new Vector3(0f, 0f, -0.01f);
            // The last Fire argument grows by 0.2 for each rocket, for example 0, 0.2 and 0.4 for
            // three rockets, and SetDamage receives the rocket's index.
            rocket.Fire(hero.GetValue(UNIT_VALUE_TYPE.DAMAGE), hero, null, ATTACK_TYPE.SKILL, i * 0.2f);
            rocket.SetDamage(i);
        }
    }
}
