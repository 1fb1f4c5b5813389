/// <summary>
/// Plain data: two EncodeInts, three EncodeStrings and a MONEY_TYPE.
/// </summary>
public class ProductInfo
{
	public EncodeInt index;
	public EncodeInt bonus;
	public EncodeString price;
	public EncodeString num;
	public EncodeString type;
	public MONEY_TYPE moneyType;
}
