// Special stage periods: divisors of the 1-based stage number.
public static class STAGE_GATE
{
	public const int FIRST = 5;
	public const int BOSS2 = 10;
}
