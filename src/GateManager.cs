/*
 * Runs the enemy gates of a stage. Init builds one spawn entry per gate from stage data, disables
 * gates whose pattern starts with -1, and configures the rest with stats and callbacks. After
 * that, Update asks each gate not yet destroyed to check spawning every frame. Gates report back
 * through OnInitEnd and OnGateDestroy, which forward to the GateMgrDelegate given to Init. A line
 * counts as live while its gate stands or it still has enemies, and GetLineCount tallies these
 * live lines.
 */
using UnityEngine;
using System.Collections.Generic;

public class GateManager : MonoBehaviour 
{
    public Gate[] _gates;
    
    private bool _isInitialize;

    private bool[] _isGateDestroy;

    private int _stage;
    private int _initCount;
    private GateMgrDelegate _gateMgrDelegate;
    
    /// <summary>
    /// Must run before Update does any work, since _isInitialize and _isGateDestroy are only set
    /// here.
    /// </summary>
    public void Init(GateMgrDelegate gateMgrDelegate, int stage)
    {
        _initCount = 0;
        _gateMgrDelegate = gateMgrDelegate;

        _stage = stage;
        _isGateDestroy = new bool[_gates.Length];
        
        List<GenInfo> gateInput = GetGenInfoList(_stage, false);
        for (int i = 0; i < _gates.Length; i++ ) 
        {
            // A first pattern value of -1 marks an unused line. Its gate parent is hidden, the
            // delegate hides the line, and the line counts as destroyed from the start.
            if (gateInput[i].pattern[0] == -1)
            {
                _gates[i].transform.parent.gameObject.SetActive(false);
                _gateMgrDelegate.SetLineHide(i);
                _isGateDestroy[i] = true;
            }
            else 
            {
                // Stats come from a random _gateInfo entry, with the gate count as the exclusive
                // upper bound. An infiniteLevel of -1 uses the stage as the level. Otherwise the
                // level is the truncated value of infiniteLevel × 2 × rate, so level 5 with rate
                // 1.5 gives 15.
                BaseInfo info = GameInfo.I._gateInfo[Random.Range(0, _gates.Length)];
				_gates[i].SetInfo(new BaseValue(info, OBJECT_TYPE.GATE, GameSetting.I.infiniteLevel.Get() == -1 ? _stage : (int)(GameSetting.I.infiniteLevel.Get() * 2 * GameInfo.I._baseValueInfo.infiniteGateLevelRate.Get()), i, -1));
                _gates[i].Init(_stage, gateInput[i], OnGateDestroy, OnInitEnd);
                // Stores the gate's own slot as LINE, so OnGateDestroy can map a destroyed object
                // back to its index.
                _gates[i].SetValue(BASE_VALUE_TYPE.LINE, i);
                _gates[i].gameObject.SetActive(true);
            }
        }

        SfxAudio.I.Play(9);
        gateInput.Clear();
        _isInitialize = true;
    }

    /// <summary>
    /// Signals OnGateInitEnd when the number of finished gates equals GetLineCount. For example, 4
    /// gates with one unused line give 3 live lines, so the third callback triggers it.
    /// </summary>
    private void OnInitEnd()
    {
        _initCount++;
        if (_initCount == GetLineCount()) _gateMgrDelegate.OnGateInitEnd();
    }

    /// <summary>
    /// With isSuffle set, ten random swaps with slot 0 reorder the list. Init passes false, so
    /// stage order is kept.
    /// </summary>
    private List<GenInfo> GetGenInfoList(int stage, bool isSuffle) 
    {
        List<GenInfo> genInfoList = new List<GenInfo>();

        for (int i = 0; i < _gates.Length; i++)
        {
            GenInfo info = new GenInfo();

            info.pattern = GameInfo.I.GetStagePattern(stage, i);
            info.delay = GameInfo.I.GetStageDelay(stage, i);
            info.startDelay = GameInfo.I._chizGenInfo[stage].gateStartDelay[i];
            genInfoList.Add(info);
        }

        if (isSuffle)
        {
            for (int i = 0; i < 10; i++ ) 
            {
                int rand = Random.Range(0, _gates.Length);
                
                GenInfo curTemp = genInfoList[rand];
                genInfoList[rand] = genInfoList[0];
                genInfoList[0] = curTemp;
            }
        }

        return genInfoList;
    }

    /// <summary>
    /// The gate-destroyed report goes to the delegate once per line, guarded by _isGateDestroy. The
    /// line-clear report is sent on every call in which the gate has no enemies left.
    /// </summary>
    private void OnGateDestroy(GameObject obj) 
    {
        Base gate = obj.GetComponent<Base>();
        int index = gate.GetValue(BASE_VALUE_TYPE.LINE);

        if (!_isGateDestroy[index])
        {
            _gateMgrDelegate.OnGateDestroy(index);
            _isGateDestroy[index] = true;
        }

        if (!_gates[index].CheckEnemy())
        {
            _gateMgrDelegate.OnLineClaer(index);
        }
    }

    private void Update()
    {
        if (!_isInitialize) return;
        if (GameSetting.I.isGameOver) return;

        for (int i = 0; i < _gates.Length; i++ ) 
        {
            if (!_isGateDestroy[i].Equals(true)) _gates[i].CheckGenerate();
        }
    }

    /// <summary>
    /// A skill is allowed on a line while its gate's health is not 0 or enemies remain on it.
    /// </summary>
    public bool CheckSkill(int index)
    {
        return (_gates[index].GetValue(BASE_VALUE_TYPE.HEALTH) != 0 || _gates[index].CheckEnemy());
    }

    /// <summary>
    /// True while the gate is not flagged destroyed or still has enemies.
    /// </summary>
    public bool CheckLine(int index) 
    {
        return (!_isGateDestroy[index] || _gates[index].CheckEnemy());
    }

    public int GetLineCount() 
    {
        int count = 0;
        for (int i = 0; i < _gates.Length; i++)
        {
            if (CheckLine(i))
            {
                count++;
            }
        }
        return count;
    }

    public Vector3 GetGatePos(int index)
    {
        return _gates[index].transform.position;
    }

    public void Release()
    {
        for (int i = 0; i < _gates.Length; i++ )
        {
            _gates[i].Release();
        }
    }

    public void SetCurTime() 
    {
        for (int i = 0; i < _gates.Length; i++ ) 
        {
            _gates[i].SetCurTime();
        }
    }
}
