/*
 * Waypoint movement along a line. SetController and SetTrasform must be called before SetStartPos.
 * Each Move call runs SetPos, which steps toward _targetPos and switches to the next waypoint when
 * close, and then SetMotion, which picks idle or move. Waypoints come from PointManager by object
 * type, line and index, plus a per-unit random offset.
 */
using UnityEngine;

public abstract class MoveBehavior 
{
    /// <summary>
    /// World target for this step; it already includes _correction.
    /// </summary>
    protected Vector3 _targetPos;
    protected ViewController _view;
    protected ValueController _value;
    protected StateController _state;
    protected Transform _tr;
    /// <summary>
    /// Index of the waypoint being approached; it can reach the point count once the path ends.
    /// </summary>
    protected int _curPoint;
    /// <summary>
    /// Random offset of 0 to 9 units per axis (Random.Range with ints excludes 10), added to every
    /// waypoint so units on the same line do not overlap.
    /// </summary>
    protected Vector3 _correction;

    public virtual void Move()
    {
        SetPos();
        SetMotion();
    }

    /// <summary>
    /// The curPoint argument is ignored: the unit always starts at point 0 and heads for point 1.
    /// </summary>
    public virtual void SetStartPos(int curPoint)
    {
        //체력에서 유닛 타입, 라인값을 가져와 포인트매니저에서 시작 위치를 찾음
        _curPoint = 0;

        // The sign of the x offset depends on both type and line, so heroes and other units lean
        // to opposite sides on the same line.
        OBJECT_TYPE type = (OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE);
        int line = _value.GetValue(BASE_VALUE_TYPE.LINE);

        //타입에 따른 보정값 계산
        if (type == OBJECT_TYPE.HERO)
            _correction = (line > 1) ? new Vector3(-Random.Range(0,10), Random.Range(0, 10), 0) : new Vector3(Random.Range(0, 10), Random.Range(0, 10), 0);
        else
            _correction = (line > 1) ? new Vector3(Random.Range(0, 10), Random.Range(0, 10), 0) : new Vector3(-Random.Range(0, 10), Random.Range(0, 10), 0);
        //시작 위치 지정
        _tr.localPosition = PointManager.I.GetUnitPos(type, line, _curPoint) + _correction;
        //타겟 위치 지정
        _targetPos = PointManager.I.GetUnitPos(type, line, _curPoint+1) + _correction;
        // After setup, _curPoint is 1, the index of the current target.
        _curPoint++;

        GameSetting.I.SetDepth(_tr);
    }

    public void SetController(ViewController view, ValueController value, StateController state)
    {
        _view = view;
        _value = value;
        _state = state;
    }

    public void SetTrasform(Transform tr)
    {
        _tr = tr;
    }
    /// <summary>
    /// Sends the unit back toward point 1 without moving it; the unit walks from wherever it is.
    /// </summary>
    public virtual void ResetCurPoint()
    {
        //체력에서 유닛 타입, 라인값을 가져와 포인트매니저에서 시작 위치를 찾음
        OBJECT_TYPE type = (OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE);
        int line = _value.GetValue(BASE_VALUE_TYPE.LINE);

        //타겟 위치 지정
        _curPoint = 0;
        _targetPos = PointManager.I.GetUnitPos(type, line, _curPoint+1) + _correction;
        _curPoint++;
    }

    /// <summary>
    /// Idle is chosen only near the end of the path; with 5 points, this happens once _curPoint is
    /// 5 and the unit is within 5 units of its target.
    /// </summary>
    protected void SetMotion()
    {
        //도착지 근처면
        if (GetDistance() < 5)
            if (_curPoint >= PointManager.I.GetUnitPointCount())
            {
                if (_view.GetMotion() != MOTION_TYPE.IDLE)
                    _view.PlayAnimation(MOTION_TYPE.IDLE, null);
                return;
            }

        if (_view.GetMotion() != MOTION_TYPE.MOVE)
            _view.PlayAnimation(MOTION_TYPE.MOVE, null);
    }

    protected virtual void SetPos()
    {
        // A waypoint counts as reached within 5 units; past the last one _curPoint stays at the
        // point count and the unit stays on its last target.
        if (GetDistance() < 5)
        {
            // Once the increment reaches the count, the early return also skips the movement step,
            // so the unit stops.
            if (_curPoint < PointManager.I.GetUnitPointCount()) _curPoint++;
            if (_curPoint >= PointManager.I.GetUnitPointCount())
                return;
            _targetPos = PointManager.I.GetUnitPos((OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE)
              , _value.GetValue(BASE_VALUE_TYPE.LINE), _curPoint) + _correction;
        }

        _view.SetMoveDirection();
        //위치 변경
        float moveSpeed = GameInfo.I._baseValueInfo.moveSpeed.Get() * _value.GetValue(UNIT_VALUE_TYPE.MOVE_SPEED);
        if (_state.CheckState(STATE_TYPE.SNOW))
            moveSpeed *= _state.GetState(STATE_TYPE.SNOW)._value;
        // Scaling by deltaTime makes the distance per second independent of frame rate.
        _tr.localPosition += GetMoveDirection() * moveSpeed * GameTimeMgr.I.deltaTime;

        GameSetting.I.SetDepth(_tr);
    }

    protected float GetDistance()
    {
        return (_tr.localPosition - _targetPos).magnitude;
    }

    protected Vector3 GetMoveDirection()
    {
        // Unity returns a zero vector when normalizing a near-zero vector, so a unit sitting on
        // its target does not move.
        return (_targetPos - _tr.localPosition).normalized;
    }

    public virtual int GetCurPoint()
    {
        // Clamps to the last valid index; with 5 points, a _curPoint of 5 reports 4.
        return Mathf.Min(_curPoint, PointManager.I.GetUnitPointCount() - 1);
    }
}
