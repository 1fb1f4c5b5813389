/// <summary>
/// Plain data: two encoded ints and a MONEY_TYPE; no logic.
/// </summary>
public class CardPriceInfo
{
	public EncodeInt needCard;
	public EncodeInt needMoney;
	public MONEY_TYPE moneyType;
}
