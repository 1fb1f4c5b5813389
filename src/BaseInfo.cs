/// <summary>
/// Six encoded fields, five ints and a string; UnitInfo builds on it.
/// </summary>
public class BaseInfo
{
	public EncodeInt index;
	public EncodeInt attribute;
	public EncodeInt size;
	public EncodeString name;
	public EncodeInt hp;
	public EncodeInt hpRate;
}
