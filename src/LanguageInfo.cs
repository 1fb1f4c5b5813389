/// <summary>
/// Plain data: one int, fontIndex, and two floats, posX and posY.
/// </summary>
public class LanguageInfo
{
	public int fontIndex;
	public float posX;
	public float posY;
}
