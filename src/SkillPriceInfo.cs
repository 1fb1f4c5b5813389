/// <summary>
/// Plain data: two encoded ints and a MONEY_TYPE; no logic.
/// </summary>
public class SkillPriceInfo
{
	public EncodeInt needMedal;
	public EncodeInt needMoney;
	public MONEY_TYPE moneyType;
}
