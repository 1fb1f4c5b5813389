/*
 * Spawns enemy units from a gate on one line. Init prepares a pool of 50 Chiz, stores the
 * generation pattern and plays the appear animation. When that animation completes, the sprite is
 * set from the gate's attribute, a looping animation starts and the OnInitEnd callback runs.
 * Callers poll CheckGenerate. Once the start delay and the current spawn delay have passed and the
 * gate still has health, GenerateChiz takes the next pattern entry and starts a coroutine that
 * spawns that unit type's count 0.2 seconds apart. Destroyed units go back to the pool.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// pattern and delay are parallel lists read at the same index: delay[i] is the wait after spawning
/// pattern[i] before the next spawn. startDelay is measured from the first SetCurTime call.
/// </summary>
public class GenInfo
{
    public float startDelay;
    public System.Collections.Generic.List<int> pattern;
    public System.Collections.Generic.List<float> delay;
}

public class Gate : Base
{
    public GameObject _chizPrefab;
    public tk2dSprite _bodySprite;

    private float _delay;
    private float _curTime;
    private float _startTime;

    private int _stage;
    private Animation _animation;

    private GenInfo _genInfo;
    private int _genIndex;

    private DelegateHandler _OnInitEnd;

    private Storage<Chiz> _chizStorage = new Storage<Chiz>();

    public void Init (int stage, GenInfo genInfo, ObjectDestroyDelegate OnTargetDestroy, DelegateHandler OnInitEnd)
    {
        _bodySprite.SetSprite("gate_body");
        _stage = stage;
        _genIndex = 0;
        _genInfo = genInfo;
        SetDestroyDelegate(OnTargetDestroy);
        // OnInit is handed to the pool so that the units it provides report their destruction to
        // OnChizDestroy.
        _chizStorage.Init(_chizPrefab, 50, OnInit);
        // Initial spawn delay; GenerateChiz replaces it with the pattern's own delays.
        _delay = 2f;

        Init();

        _animation = GetComponent<Animation>();
        _OnInitEnd = OnInitEnd;
    }
    public override void Init()
    {
        _view.PlayAnimation(MOTION_TYPE.APPEAR, InitComplete);
    }
    protected override void InitComplete()
    {
        base.InitComplete();

        ATTRIBUTE_TYPE type = (ATTRIBUTE_TYPE)_value.GetValue(BASE_VALUE_TYPE.ATTRIBUTE);
        GetComponent<tk2dSprite>().SetSprite("gate_" + type.ToString().ToLower());
        _animation.Play();
        AniManager.I.Add(_animation);
        _OnInitEnd();
    }
    protected override void SetView()
    {
        _view = GetComponent<GateView>();
    }
    protected override void SetDamageBehavior()
    {
        _damageBehavior = new GateDamage();
    }
    private void OnInit(Unit chiz)
    {
        chiz.SetDestroyDelegate(OnChizDestroy);
    }
    /// <summary>
    /// Each destroyed unit goes back to the pool and adds one kill record. If the gate's health is
    /// already 0, the gate's own destroy delegate is also invoked.
    /// </summary>
    private void OnChizDestroy(GameObject obj)
    {
        Chiz chiz = obj.GetComponent<Chiz>();
        _chizStorage.Store(chiz);
        UserInfo.I.SetRecord(1, RECORD_TYPE.CHIZ_KILL);

        if (_value.GetValue(BASE_VALUE_TYPE.HEALTH) == 0)
            _OnObjDestroy(gameObject);
    }
    /// <summary>
    /// Example: with pattern [3,5] and delay [2,4], the first call spawns type 3 and waits 2
    /// seconds, and the second spawns type 5 and waits 4. The index then wraps back to 0.
    /// </summary>
    public void GenerateChiz()
    {
        int index = _genInfo.pattern[_genIndex];
        _delay = _genInfo.delay[_genIndex];
        _genIndex++;
        if (_genIndex == _genInfo.pattern.Count)
            _genIndex = 0;

        // In normal mode the level comes from the stage table. In infinite mode it is twice the
        // infinite level, so level 4 gives 8.
        StartCoroutine(MakeChiz(index, GameSetting.I.infiniteLevel.Get() == -1 ? GetChizLevel(index) : GameSetting.I.infiniteLevel.Get() * 2));
        SfxAudio.I.Play(12);
        SetCurTime();
    }
    /// <summary>
    /// Linear search of the stage's chizIndex list; it returns the matching chizLevel entry, or 0
    /// when the type is not listed.
    /// </summary>
    private int GetChizLevel(int index)
    {
        for (int i = 0; i < GameInfo.I._chizGenInfo[_stage].chizIndex.Count; i++)
        {
            if (index == GameInfo.I._chizGenInfo[_stage].chizIndex[i])
                return GameInfo.I._chizGenInfo[_stage].chizLevel[i];
        }
        return 0;
    }
    /// <summary>
    /// Line and attribute are read once before the loop. Each unit is followed by a 0.2 second
    /// wait, so three units take at least 0.4 seconds to appear.
    /// </summary>
    private IEnumerator MakeChiz(int index, int level)
    {
        UnitInfo unitInfo = GameInfo.I._chizInfo[index];
        int line = _value.GetValue(BASE_VALUE_TYPE.LINE);
        int attribute = _value.GetValue(BASE_VALUE_TYPE.ATTRIBUTE);
        for (int i = 0; i < unitInfo.unitNum.Get(); i++)
        {
            Chiz chiz = _chizStorage.Get();
            chiz.SetInfo(new UnitValue(unitInfo, OBJECT_TYPE.CHIZ, level, line, attribute));
            chiz.Init(line, CheckBoss(unitInfo.index.Get()));
            yield return new WaitForSeconds(0.2f);
        }
        yield break;
    }
    /// <summary>
    /// Boss status is decided by the unit's index appearing in the stage's bossIndex list.
    /// </summary>
    private bool CheckBoss(int index)
    {
        for (int i = 0; i < GameInfo.I._chizGenInfo[_stage].bossIndex.Count; i++)
        {
            if (GameInfo.I._chizGenInfo[_stage].bossIndex[i] == index)
                return true;
        }
        return false;
    }
    public bool CheckEnemy()
    {
        if (_chizStorage.GetEnableCount() > 0)
            return true;

        return false;
    }
    protected override void OnDie()
    {
        _isInitialize = false;
        _bodySprite.SetSprite("gate_body_off");
        GetComponent<Animation>().Stop();

        if (_OnObjDestroy != null)
            _OnObjDestroy(gameObject);
        gameObject.SetActive(false);
    }
    public override void Release()
    {
        base.Release();
        for (int i = 0; i < _chizStorage.GetEnableCount(); i++)
            _chizStorage.GetEnableItem(i).Release();
        _chizStorage.Clear();
        _genInfo = null;
    }
    /// <summary>
    /// _startTime is set only on the first call, while it is still 0, so later spawns do not move
    /// the start-delay reference.
    /// </summary>
    public void SetCurTime()
    {
        _curTime = GameTimeMgr.I.time;
        if (_startTime == 0f)
            _startTime = GameTimeMgr.I.time;
    }
    /// <summary>
    /// Checks run in this order: start delay since the first spawn, delay since the last spawn,
    /// then gate health. All three must pass before GenerateChiz runs.
    /// </summary>
    public void CheckGenerate()
    {
        if (GameTimeMgr.I.time - _startTime < _genInfo.startDelay)
            return;
        if (GameTimeMgr.I.time - _curTime < _delay)
            return;
        if (_value.GetValue(BASE_VALUE_TYPE.HEALTH) == 0)
            return;

        GenerateChiz();
    }
}
