/// <summary>
/// One hero's count and pick weight (UserInfo.GetRewardMedalIndex, GetRewardHeroIndex).
/// </summary>
public class WeightInfo
{
	public int index;
	public int num;
	public float weight;
}
