/// <summary>
/// Extends BaseInfo with four EncodeFloats, four EncodeInts and a TARGET_TYPE; plain data.
/// </summary>
public class UnitInfo : BaseInfo
{
	public EncodeFloat moveSpeed;
	public EncodeFloat attackSpeed;
	public EncodeFloat attackRange;
	public EncodeInt damage;
	public EncodeInt damageRate;
	public EncodeFloat damageRange;
	public EncodeInt abilityValue;
	public EncodeInt unitNum;
	public TARGET_TYPE targetType;
}
