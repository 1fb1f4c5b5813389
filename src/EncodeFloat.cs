/// <summary>
/// A float of the save and data files; MomoJson reads and writes it as {"value": 1.5}.
/// </summary>
public class EncodeFloat
{
	public float value;

	public EncodeFloat()
	{
	}

	public EncodeFloat(float v)
	{
		value = v;
	}

	public float Get()
	{
		return value;
	}

	public void Set(float v)
	{
		value = v;
	}
}
