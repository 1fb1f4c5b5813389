/*
 * Keeps the world positions of the battle path points, reads them once at Start from child
 * transforms, and answers position and step queries against them. There are four lanes of five
 * points each and a separate cheese path of nine points. Heroes walk a lane from its far end,
 * while the CHIZ type walks it from the start. The step helpers move a position in fixed two-unit
 * steps toward successive hero points.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointManager : MonoBehaviour
{
    private const int lineCount = 4;
    private const int pointCount = 5;
    private const int cheesePointCount = 9;

    private List<List<Vector3>>  _unitPointList = new List<List<Vector3>>();
    private List<Vector3>       _cheesePointList = new List<Vector3>();


    private static PointManager instance = null;
    /// <summary>
    /// Found with FindObjectOfType on first access and cached; if no instance exists, an error is
    /// logged and null is returned.
    /// </summary>
    public static PointManager I
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(PointManager)) as PointManager;

                if (instance == null)
                {
                    Debug.LogError("Nothing" + typeof(PointManager).ToString());
                    return null;
                }
            }
            return instance;
        }
    }


    void Start()
    {
        SetPoint();
    }

    void SetPoint()
    {
        _unitPointList = new List<List<Vector3>>();
        for (int i = 0; i < lineCount; ++i)
        {
            List<Vector3> pointList = new List<Vector3>();

            for (int j = 0; j < pointCount; ++j)
            {
                // Children must be named LineN/PointM; the loops read Line0/Point0 through
                // Line3/Point4.
                Vector3 pos = transform.FindChild("Line" + i + "/Point" + j).transform.position;
                pointList.Add(pos);
            }

            _unitPointList.Add(pointList);
        }


        for (int i = 0; i < cheesePointCount; ++i)
        {
            Vector3 pos = transform.FindChild("CheesePoint/Point" + i).transform.position;
            _cheesePointList.Add(pos);
        }
        
    }

    public Vector3 GetUnitPos(OBJECT_TYPE type, int lineIndex, int pointIndex)
    {
        if(type == OBJECT_TYPE.HERO)
        {
            // Hero points are read in reverse, so hero point 0 is the lane's Point4 and hero point
            // 4 is Point0.
            return _unitPointList[lineIndex][pointCount - pointIndex - 1];
        }
        else if(type == OBJECT_TYPE.CHIZ)
        {
            return _unitPointList[lineIndex][pointIndex];
        }

        // Any other object type gets the origin.
        return Vector3.zero;
    }


    public Vector3 GetCheesePos(DIRECTION_TYPE type, int pointIndex)
    {
        if(type == DIRECTION_TYPE.FOWARD)
        {
            return _cheesePointList[pointIndex];
        }
        else
        {
            // Backward travel reverses the cheese path, so point 0 maps to Point8.
            return _cheesePointList[cheesePointCount - pointIndex - 1];
        }
    }

    

    public int GetLineCount()
    {
        return lineCount;
    }

    public int GetUnitPointCount()
    {
        return pointCount;
    }
    public int GetCheesePointCount()
    {
        return cheesePointCount;
    }


    public Vector3 GetHeroNextPos(Vector3 pos, ref int curPoint, ref Vector3 targetPos, int line, int count)
    {
        // Both curPoint and targetPos are written back, so the caller keeps its progress from one
        // call to the next.
        targetPos = GetUnitPos(OBJECT_TYPE.HERO, line, curPoint);

        for (int i = 0; i < count; ++i)
        {
            // Within 5 units the target counts as reached and the next point is taken; once past
            // the last point the loop stops early.
            if(GetDistance(pos, targetPos) < 5.0f)
            {
                ++curPoint;

                if (curPoint >= GetUnitPointCount())
                    break;
                
                targetPos = GetUnitPos(OBJECT_TYPE.HERO, line, curPoint);
            }

            // Each step moves 2 units, so with no point reached a count of 3 moves 6 units toward
            // the target.
            pos += GetMoveDirection(pos, targetPos) * 2;
        }

        return pos;
    }

    public Vector3 GetSkillNextPos(Vector3 pos, int curPoint, int line, int count)
    {
        

        // Steps the same way as GetHeroNextPos, but curPoint is a local copy and only the position
        // is returned.
        Vector3 targetPos = GetUnitPos(OBJECT_TYPE.HERO, line, curPoint);

        for (int i = 0; i < count; ++i)
        {
            if (GetDistance(pos, targetPos) < 5.0f)
            {
                ++curPoint;

                if (curPoint >= GetUnitPointCount())
                    break;

                targetPos = GetUnitPos(OBJECT_TYPE.HERO, line, curPoint);
            }

            pos += GetMoveDirection(pos, targetPos) * 2;
        }

        
        return pos;
    }


    protected float GetDistance(Vector3 pos, Vector3 targetPos)
    {
        return (pos - targetPos).magnitude;
    }

    protected Vector3 GetMoveDirection(Vector3 pos, Vector3 targetPos)
    {
        return (targetPos - pos).normalized;
    }


    public void Release()
    {
        // Empties each lane's list first, then both outer lists.
        for(int i=0; i<_unitPointList.Count; ++i)
        {
            _unitPointList[i].Clear();
        }

        _unitPointList.Clear();
        _cheesePointList.Clear();
    }
}
