/*
 * Waypoint movement with a speed change partway along the path. After the unit passes point 2, its
 * speed is multiplied by ABILITY%; otherwise it moves like MoveBehavior.
 */
using UnityEngine;

public class MSpeedByHalfMove : MoveBehavior 
{
    public MSpeedByHalfMove()
        : base()
    {
    }

    protected override void SetPos()
    {
        if (GetDistance() < 5)
        {
            // Reaching the last point returns before moving, so the unit stops there.
            if (_curPoint < PointManager.I.GetUnitPointCount()) _curPoint++;
            if (_curPoint >= PointManager.I.GetUnitPointCount())
                return;
            _targetPos = PointManager.I.GetUnitPos((OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE)
              , _value.GetValue(BASE_VALUE_TYPE.LINE), _curPoint) + _correction;
        }

        _view.SetMoveDirection();
        //위치 변경
        float moveSpeed = GameInfo.I._baseValueInfo.moveSpeed.Get() * _value.GetValue(UNIT_VALUE_TYPE.MOVE_SPEED);

        // Example: ABILITY 50 halves the speed from point 3 onward, and 200 doubles it.
        if (_curPoint > 2)
            moveSpeed *= _value.GetValue(UNIT_VALUE_TYPE.ABILITY) / 100f;

        // SNOW multiplies the speed by its value directly, so 0.5 halves it.
        if (_state.CheckState(STATE_TYPE.SNOW))
            moveSpeed *= _state.GetState(STATE_TYPE.SNOW)._value;
        _tr.localPosition += GetMoveDirection() * moveSpeed * GameTimeMgr.I.deltaTime;

        GameSetting.I.SetDepth(_tr);
    }
}
