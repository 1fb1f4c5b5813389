/// <summary>
/// An int of the save and data files; MomoJson reads and writes it as {"value": 5}.
/// </summary>
public class EncodeInt
{
	public int value;

	public EncodeInt()
	{
	}

	public EncodeInt(int v)
	{
		value = v;
	}

	public int Get()
	{
		return value;
	}

	public void Set(int v)
	{
		value = v;
	}

	// The operators return a new object; the caller assigns it back (also into list slots).
	public static EncodeInt operator ++(EncodeInt a)
	{
		return new EncodeInt(a.value + 1);
	}

	public static EncodeInt operator --(EncodeInt a)
	{
		return new EncodeInt(a.value - 1);
	}

	public static EncodeInt operator +(EncodeInt a, int b)
	{
		return new EncodeInt(a.value + b);
	}

	public static EncodeInt operator -(EncodeInt a, int b)
	{
		return new EncodeInt(a.value - b);
	}
}
