/*
 * Trap skill: a storage of 4 traps, each returned on destroy. Each cast places a trap either on
 * the hero's target or at a point set from the hero's path position.
 */
using UnityEngine;

public class TrapObject : SkillObject
{
    private Storage<Trap> _trapStorage = new Storage<Trap>();

    public override void Init()
    {
        _trapStorage.Init(_prefab, 4, OnTrapInit);
    }

    private void OnTrapInit(Trap trap)
    {
        trap.Init(OnTrapDestroy);
    }

    private void OnTrapDestroy(GameObject obj)
    {
        Trap trap = obj.GetComponent<Trap>();
        _trapStorage.Store(trap);
    }

    public override void Release()
    {
        _trapStorage.Clear();
    }

    public override void Generate(Unit hero)
    {
        Trap trap = _trapStorage.Get();
        int curPoint = hero.GetCurPoint();
        int line = hero.GetValue(BASE_VALUE_TYPE.LINE);

        Base target = hero.GetTarget();
        // A non-gate target gets the trap at its position with z +0.01. With no target or a gate,
        // PointManager picks a spot from the hero's current point and line, using 100 as the last
        // argument.
        if (target != null && target.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE) != (int)OBJECT_TYPE.GATE)
        {
            trap.transform.localPosition = target.transform.localPosition + new Vector3(0f, 0f, 0.01f);
        }
        else
        {
            trap.transform.localPosition = PointManager.I.GetSkillNextPos(hero.transform.localPosition, curPoint, line, 100) + new Vector3(0f, 0f, -0.01f);
        }

        trap.SetInfo(hero);
    }
}
