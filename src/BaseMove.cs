/*
 * Move behavior that uses MoveBehavior's waypoint walking without changes.
 */
using UnityEngine;

public class BaseMove : MoveBehavior 
{
    public BaseMove()
        : base()
    { 
    }
}
