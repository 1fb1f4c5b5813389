/*
 * Waypoint movement in which the unit grows as it advances. Scale is 0.6 + _curPoint / 5, so it is
 * 0.8 at point 1 and 1.2 at point 3. Speed is also multiplied by ABILITY% after point 2.
 */
using UnityEngine;

public class ScaleByPointMove : MoveBehavior
{
    public ScaleByPointMove()
        : base()
    {
    }

    public override void SetStartPos(int curPoint)
    {
        base.SetStartPos(curPoint);
        // After the base setup, _curPoint is 1, so units start at scale 0.8.
        _view.SetScale(0.6f + _curPoint / 5f);
    }

    protected override void SetPos()
    {
        if (GetDistance() < 5)
        {
            if (_curPoint < PointManager.I.GetUnitPointCount()) _curPoint++;
            // Scale is set before the end check, so the final increment to the point count still
            // grows the unit once more.
            _view.SetScale(0.6f + _curPoint / 5f);
            if (_curPoint >= PointManager.I.GetUnitPointCount())
                return;
            _targetPos = PointManager.I.GetUnitPos((OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE)
              , _value.GetValue(BASE_VALUE_TYPE.LINE), _curPoint) + _correction;
        }

        _view.SetMoveDirection();
        //위치 변경
        float moveSpeed = GameInfo.I._baseValueInfo.moveSpeed.Get() * _value.GetValue(UNIT_VALUE_TYPE.MOVE_SPEED);
        // Example: ABILITY 150 moves the unit 1.5 times faster from point 3 onward.
        if(_curPoint > 2)
            moveSpeed *= _value.GetValue(UNIT_VALUE_TYPE.ABILITY)/100f;
        if (_state.CheckState(STATE_TYPE.SNOW))
            moveSpeed *= _state.GetState(STATE_TYPE.SNOW)._value;
        _tr.localPosition += GetMoveDirection() * moveSpeed * GameTimeMgr.I.deltaTime;

        GameSetting.I.SetDepth(_tr);
    }

    public override void ResetCurPoint()
    {
        base.ResetCurPoint();
        // Resetting to point 1 also shrinks the unit back to 0.8.
        _view.SetScale(0.6f + _curPoint / 5f);
    }
}
