/// <summary>
/// A string of the data files; MomoJson reads it from {"value": "..."}.
/// </summary>
public class EncodeString
{
	public string value;

	public string Get()
	{
		return value;
	}
}
