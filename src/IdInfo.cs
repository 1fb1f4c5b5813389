/// <summary>
/// Plain data holding a single string id, with no logic.
/// </summary>
public class IdInfo
{
	public string id;
}
