/*
 * Plain data holding one list of plain ints, chizIndex; no logic.
 */
using System.Collections.Generic;

public class ChizStageInfo
{
	public List<int> chizIndex;
}
