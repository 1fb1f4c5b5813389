using UnityEngine;

/// <summary>
/// Starts from a given waypoint and is snapped onto the route from its current position.
/// </summary>
public class LogMove : MoveBehavior 
{
    public LogMove()
        : base()
    {
    }

    public override void SetStartPos(int curPoint)
    {
        //체력에서 유닛 타입, 라인값을 가져와 포인트매니저에서 시작 위치를 찾음
        _curPoint = curPoint;

        OBJECT_TYPE type = (OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE);
        int line = _value.GetValue(BASE_VALUE_TYPE.LINE);

        //라인에 따른 보정값 계산
        _correction = (line > 1) ? new Vector3(-Random.Range(0, 10), Random.Range(0, 10), 0) : new Vector3(Random.Range(0, 10), Random.Range(0, 10), 0);

        //타겟 위치 지정
        _targetPos = PointManager.I.GetUnitPos(type, line, _curPoint) + _correction;
        //시작 위치 지정
        _tr.transform.localPosition = PointManager.I.GetHeroNextPos(_tr.transform.localPosition, ref _curPoint, ref _targetPos, line, 50);
        
        GameSetting.I.SetDepth(_tr);
    }
}
