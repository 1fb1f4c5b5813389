/*
 * Plain data: an encoded index, three EncodeInt lists and six EncodeFloat lists (baseValue, valueS
 * to valueD).
 */
using System.Collections.Generic;

public class WeaponInfo
{
	public EncodeInt index;
	public List<EncodeInt> valueType;
	public List<EncodeInt> targetType;
	public List<EncodeInt> gradeProb;
	public List<EncodeFloat> baseValue;
	public List<EncodeFloat> valueS;
	public List<EncodeFloat> valueA;
	public List<EncodeFloat> valueB;
	public List<EncodeFloat> valueC;
	public List<EncodeFloat> valueD;
}
