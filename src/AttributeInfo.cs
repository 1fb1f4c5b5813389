/*
 * Plain data holding one list of plain ints named rate; no logic.
 */
using System.Collections.Generic;

public class AttributeInfo
{
	public List<int> rate;
}
