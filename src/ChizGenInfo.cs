/*
 * Plain data of lists only: four numbered int lists, four numbered float lists, one more float
 * list and three int lists.
 */
using System.Collections.Generic;

public class ChizGenInfo
{
	public List<int> gatePattern0;
	public List<int> gatePattern1;
	public List<int> gatePattern2;
	public List<int> gatePattern3;
	public List<float> gateDelay0;
	public List<float> gateDelay1;
	public List<float> gateDelay2;
	public List<float> gateDelay3;
	public List<float> gateStartDelay;
	public List<int> chizIndex;
	public List<int> chizLevel;
	public List<int> bossIndex;
}
