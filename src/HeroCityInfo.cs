/*
 * Plain data: an int city code and a list of ints.
 */
using System.Collections.Generic;

public class HeroCityInfo
{
	public int cityType;
	public List<int> heroIndex;
}
