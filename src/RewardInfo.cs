/*
 * Plain data: three enum codes and six plain int lists, rewardProb, rewardType and num0 to num3.
 */
using System.Collections.Generic;

public class RewardInfo
{
	public REWARD_INFO_TYPE infoType;
	public CARD_TYPE cardType;
	public CITY_TYPE cityType;
	public List<int> rewardProb;
	public List<int> rewardType;
	public List<int> num0;
	public List<int> num1;
	public List<int> num2;
	public List<int> num3;
}
