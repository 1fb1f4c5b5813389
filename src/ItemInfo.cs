/*
 * Holds one item's index, order, level and grade as plain fields.
 */
using UnityEngine;

public class ItemInfo
{
    public EncodeInt index;
    public EncodeInt order;
    public EncodeInt level;
    public GRADE_TYPE gradeType;
}
