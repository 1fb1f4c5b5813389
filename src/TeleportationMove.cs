/*
 * Movement that skips most of the path. The unit is placed directly on the second-to-last
 * waypoint, with its target set to that same point.
 */
using UnityEngine;

public class TeleportationMove : MoveBehavior
{
    public TeleportationMove()
        : base()
    {
    }

    public override void SetStartPos(int curPoint)
    {
        // With 6 points, the unit starts at index 4. Because its target equals its position, the
        // first SetPos sees a distance under 5 and heads for the last point.
        _curPoint = PointManager.I.GetUnitPointCount() - 2;

        OBJECT_TYPE type = (OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE);
        int line = _value.GetValue(BASE_VALUE_TYPE.LINE);

        //라인에 따른 보정값 계산
        _correction = (line > 1) ? new Vector3(-Random.Range(0, 10), Random.Range(0, 10), 0) : new Vector3(Random.Range(0, 10), Random.Range(0, 10), 0);
        //시작 위치 지정
        _tr.localPosition = PointManager.I.GetUnitPos(type, line, _curPoint) + _correction;
        //타겟 위치 지정
        _targetPos = PointManager.I.GetUnitPos(type, line, _curPoint) + _correction;

        GameSetting.I.SetDepth(_tr);
    }
}
