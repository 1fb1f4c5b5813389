/// <summary>
/// Plain data: three EncodeFloats, one EncodeInt and a MONEY_TYPE.
/// </summary>
public class TimePriceInfo
{
	public EncodeFloat time;
	public EncodeFloat refreshCount;
	public EncodeFloat price;
	public EncodeInt value;
	public MONEY_TYPE moneyType;
}
