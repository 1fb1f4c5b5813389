/*
 * Plain data: four encoded ints and a list of encoded ints.
 */
using System.Collections.Generic;

public class TeamInfo
{
	public EncodeInt index;
	public List<EncodeInt> heroIndex;
	public EncodeInt valueType;
	public EncodeInt targetType;
	public EncodeInt value;
}
