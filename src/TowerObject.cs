/*
 * Tower skill: a storage of 4 towers. Each tower's destroy delegate stores it back when Base.OnDie
 * fires, and each cast sets a tower up from the hero's info and starts it on the hero's line.
 */
using UnityEngine;

public class TowerObject : SkillObject
{
    private Storage<Tower> _towerStorage = new Storage<Tower>();

    public override void Init()
    {
        _towerStorage.Init(_prefab, 4, OnTowerInit);
    }

    private void OnTowerInit(Tower log)
    {
        log.SetDestroyDelegate(OnTowerDestroy);
    }

    private void OnTowerDestroy(GameObject obj)
    {
        Tower tower = obj.GetComponent<Tower>();
        _towerStorage.Store(tower);
    }

    public override void Release()
    {
        _towerStorage.Clear();
    }

    public override void Generate(Unit hero)
    {
        Tower tower = _towerStorage.Get();
        tower.gameObject.name = "Tower";
        int index = hero.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        int level = UserInfo.I.GetHeroInfo(index).level.Get();
        int line = hero.GetValue(BASE_VALUE_TYPE.LINE);
        // SetInfo must come before Init, because Init uses the view and move behavior that SetInfo
        // creates.
        tower.SetInfo(new TowerValue(GameInfo.I._heroInfo[index], OBJECT_TYPE.HERO, level, -1, -1));
        tower.transform.localPosition = hero.transform.localPosition + new Vector3(0f, 0f, -0.01f);
        // The line is passed on to Unit.Init, which activates the tower and starts its appear
        // animation.
        tower.Init(line);
    }
}
