/// <summary>
/// Builds animation clip names of the form "&lt;object type&gt;_&lt;motion&gt;", both in lower
/// case, from the object type in the value container.
/// </summary>
public class GateView : ViewController
{
    protected override string GetClipName(MOTION_TYPE motion)
    {
        OBJECT_TYPE type = (OBJECT_TYPE)_value.GetValue(BASE_VALUE_TYPE.OBJECT_TYPE);
        return type.ToString().ToLower() + "_" + motion.ToString().ToLower();
    }
}
