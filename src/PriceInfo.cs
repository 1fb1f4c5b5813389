/// <summary>
/// Plain data: one encoded int and a MONEY_TYPE; no logic.
/// </summary>
public class PriceInfo
{
	public EncodeInt needMoney;
	public MONEY_TYPE moneyType;
}
