/*
 * Tracks the timed status effects on one object. AddState adds a state or refreshes an existing
 * one of the same type. CheckStateRemove drops states whose duration has run out or whose count
 * has reached zero. Both methods then re-space the visible effect icons in a row. Because AddState
 * only adds types not already present, the list holds at most one state per type.
 */
using UnityEngine;
using System.Collections.Generic;

public class State
{
  public STATE_TYPE _type;
  public float _value = 0;
  public float _duration = 0;
  public float _startTime = 0;
  public int _maxCount = 0;
  public int _count = 0;
  public int _attribute = 0;
  public float _additionValue = 0;

  public Effect _effect;

  /// <summary>
  /// A new state starts timing now with a count of 1, and callers overwrite the duration and
  /// counts.
  /// </summary>
  public State()
  {
    _startTime = GameTimeMgr.I.time;
    _maxCount = _count = 1;
  }
}

public class StateController
{
  private List<State> _stateList = new List<State>();
  private List<State> _removeStateList = new List<State>();

  public StateController()
  {

  }

  public void CheckStateRemove()
  {
    if (_stateList.Count == 0)
      return;

    for (int i = 0; i < _stateList.Count; ++i)
    {
      // A state with a duration of 0 expires on the next check.
      if (GameTimeMgr.I.time - _stateList[i]._startTime >= _stateList[i]._duration || _stateList[i]._count <= 0)
      {
        _removeStateList.Add(_stateList[i]);
      }
    }

    // Removal is deferred to a second list so that _stateList is not modified while it is being
    // scanned.
    if (_removeStateList.Count > 0)
    { 
      for (int i = 0; i < _removeStateList.Count; ++i)
      {
        if (_removeStateList[i]._effect != null)
        {
          _removeStateList[i]._effect.HideEffect();  
        }

        _stateList.Remove(_removeStateList[i]);
        _removeStateList[i] = null;
      }
      _removeStateList.Clear();
    }

    SetEffectPos();
  }

  public void AddState(State state)
  {
    // A repeated type restarts the existing state's timer and count. The incoming State object
    // itself is not kept.
    if (CheckState(state._type))
    {
      for (int i = 0; i < _stateList.Count; ++i)
      {
        if (_stateList[i]._type == state._type)
        {
          _stateList[i]._startTime = GameTimeMgr.I.time;
          _stateList[i]._count = _stateList[i]._maxCount;
        }
      }
    }
    else
    {
      _stateList.Add(state);
    }

    SetEffectPos();
  }

  private void SetEffectPos()
  {
    float width = 50;
    // Icons sit 50 apart, centred on zero: three effects give x = -50, 0 and 50.
    float xPos = (GetEffectCount() - 1) * -width / 2;

    int effectIndex = 0;
    for (int i = 0; i < _stateList.Count; ++i)
    {
      if (_stateList[i]._effect != null)
      {
        Vector3 pos = _stateList[i]._effect.transform.localPosition;
        pos.x = xPos + width * effectIndex;
        _stateList[i]._effect.transform.localPosition = pos;

        effectIndex++;
      }
    }
  }

  private int GetEffectCount()
  {
    int count = 0;

    for (int i = 0; i < _stateList.Count; ++i)
    {
      if (_stateList[i]._effect != null)
      {
        count++;
      }
    }

    return count;
  }

  public bool CheckState(STATE_TYPE type)
  {
    for (int i = 0; i < _stateList.Count; ++i)
    {
      if (_stateList[i]._type == type)
        return true;
    }

    return false;
  }

  /// <summary>
  /// Returns the first state of the given type, or null if there is none.
  /// </summary>
  public State GetState(STATE_TYPE type)
  {
    for (int i=0;i<_stateList.Count;++i)
    { 
      if (_stateList[i]._type == type)
      {
        return _stateList[i];
      }
    }

    return null;
  }
}
