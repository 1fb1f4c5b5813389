/*
 * Plain data: encoded ints and a string, plus lists of EncodeInt and EncodeFloat; no logic.
 */
using System.Collections.Generic;

public class SkillInfo
{
	public EncodeString name;
	public EncodeInt needMana;
	public EncodeInt explainCount;
	public EncodeInt activeType;
	public EncodeInt skillTarget;
	public EncodeInt stateType;
	public List<EncodeInt> valueTypes;
	public List<EncodeFloat> values;
	public List<EncodeInt> addValueTypes;
	public List<EncodeFloat> addValues;
}
