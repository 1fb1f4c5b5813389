/// <summary>
/// Builds animation clip names as "&lt;prefix&gt;_&lt;motion&gt;" in lower case. DESTROY uses the
/// object type as the prefix, so one destroy clip serves a whole object type, while every other
/// motion uses the unit's own name.
/// </summary>
public class UnitView : ViewController
{
    protected override string GetClipName(MOTION_TYPE motion)
    {
        if (motion == MOTION_TYPE.DESTROY)
        {
            OBJECT_TYPE type = (OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE);
            return type.ToString().ToLower() + "_" + motion.ToString().ToLower();
        }
        else
        {
            string name = _value.GetName();
            return name.ToLower() + "_" + motion.ToString().ToLower();
        }
    }
}
