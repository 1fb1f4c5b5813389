/// <summary>
/// Plain data: a string id and two plain ints; no logic.
/// </summary>
public class GameCenterInfo
{
	public string id;
	public int type;
	public int condition;
}
