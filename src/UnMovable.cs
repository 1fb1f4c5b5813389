/*
 * Move behavior that neither places nor moves the unit.
 */
using UnityEngine;

public class UnMovable : MoveBehavior
{
    public UnMovable()
        : base()
    {
    }
    public override void Move()
    {
    }

    public override void SetStartPos(int curPoint)
    {
    }
}
