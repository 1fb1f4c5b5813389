/*
 * Pools Log units, four at a time. Generate takes one from storage, names it, builds its values
 * from the hero's info at the hero's level, places it by the hero and starts it on the hero's line
 * and current point. A log that reports its destruction goes back to storage.
 */
using UnityEngine;

public class LogObject : SkillObject 
{
    Storage<Log> _logStorage = new Storage<Log>();

    public override void Init()
    {
        _logStorage.Init(_prefab, 4, OnLogInit);
    }

    void OnLogInit(Log log)
    {
        log.SetDestroyDelegate(OnLogDestroy);
    }

    void OnLogDestroy(GameObject obj)
    {
        Log log = obj.GetComponent<Log>();
        _logStorage.Store(log);
    }

    public override void Release()
    {
        _logStorage.Clear();
    }

    public override void Generate(Unit hero)
    {
        Log log = _logStorage.Get();
        log.name = "Log";
        var heroIndex = hero.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        var heroLevel = UserInfo.I.GetHeroInfo(heroIndex).level.Get();
        var line = hero.GetValue(BASE_VALUE_TYPE.LINE);
        CloneValue cloneValue = new CloneValue(GameInfo.I._heroInfo[heroIndex], OBJECT_TYPE.HERO, heroLevel, -1, -1);
        // The values are set before Init so that the log starts with the hero's stats.
        log.SetInfo(cloneValue);
        log.transform.localPosition = hero.transform.localPosition + new Vector3(0f, 0f, -0.01f);
        log.Init(line, hero.GetCurPoint());
    }
}
