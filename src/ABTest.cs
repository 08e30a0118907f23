/*
 * Holds one experiment's settings as XML attributes and assigns a user to a group by a weighted
 * random draw. GetABTestGroupForUser sums the ten group weights and draws an integer below that
 * sum. It then walks the weights in a fixed order, Test through Test8 and then Control, and
 * returns the first group whose running total exceeds the draw; any draw past them gives
 * NotInvolved.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
[XmlTypeAttribute("ABTest")]
public class ABTest : Serializable<ABTest>
{
	[XmlAttribute("Active")]
	public bool Active { get; set; }

	[XmlAttribute("TestID")]
	public int TestID { get; set; }

	[XmlAttribute("ExperimentName")]
	public string ExperimentName { get; set; }

	[XmlAttribute("WeightTestGroup")]
	public int WeightTestGroup { get; set; }

	[XmlAttribute("WeightTest2Group")]
	public int WeightTest2Group { get; set; }

	[XmlAttribute("WeightTest3Group")]
	public int WeightTest3Group { get; set; }
	
	[XmlAttribute("WeightTest4Group")]
	public int WeightTest4Group { get; set; }

	[XmlAttribute("WeightTest5Group")]
	public int WeightTest5Group { get; set; }
	
	[XmlAttribute("WeightTest6Group")]
	public int WeightTest6Group { get; set; }

	[XmlAttribute("WeightTest7Group")]
	public int WeightTest7Group { get; set; }

	[XmlAttribute("WeightTest8Group")]
	public int WeightTest8Group { get; set; }
	
	[XmlAttribute("WeightControlGroup")]
	public int WeightControlGroup { get; set; }

	[XmlAttribute("WeightNotInvolvedGroup")]
	public int WeightNotInvolvedGroup { get; set; }

	[XmlAttribute("CustomFloatValue1")]
	public float CustomFloatValue1 { get; set; }

    /// <summary>
    /// Each branch compares the draw with a cumulative sum, so a group's chance is its weight
    /// divided by TotalWeight. Example: Test 10, Control 30, NotInvolved 60 and the rest 0 give a
    /// total of 100, and draws 0–9 give Test, 10–39 Control and 40–99 NotInvolved. A zero-weight
    /// group adds nothing to the running total, so its range is empty and it is never returned.
    /// </summary>
    public EABTestGroup GetABTestGroupForUser()
	{
		EABTestGroup ABTestGroup = EABTestGroup.NotInvolved;

		int TotalWeight		= WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group + WeightTest6Group + WeightTest7Group + WeightTest8Group + WeightControlGroup + WeightNotInvolvedGroup;
		// Unity's integer Random.Range excludes its upper bound, so the draw lies in
		// 0..TotalWeight-1. When all weights are 0 it returns 0, no threshold exceeds that, and
		// the result is NotInvolved.
		int RandomNumber	= Random.Range(0, TotalWeight);

        if (RandomNumber < WeightTestGroup)
        {
            ABTestGroup = EABTestGroup.Test;
        }
        else if (RandomNumber < WeightTestGroup + WeightTest2Group)
        {
            ABTestGroup = EABTestGroup.Test2;
        }
        else if (RandomNumber < WeightTestGroup + WeightTest2Group + WeightTest3Group) 
        {
            ABTestGroup = EABTestGroup.Test3;
        }
        else if (RandomNumber < WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group)
        {
            ABTestGroup = EABTestGroup.Test4;
        }
        else if (RandomNumber < WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group)
        {
            ABTestGroup = EABTestGroup.Test5;
        }
        else if (RandomNumber < WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group + WeightTest6Group)
        {
            ABTestGroup = EABTestGroup.Test6;
        }
        else if (RandomNumber < WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group + WeightTest6Group + WeightTest7Group)
        {
            ABTestGroup = EABTestGroup.Test7;
        }
        else if (RandomNumber < WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group + WeightTest6Group + WeightTest7Group + WeightTest8Group)
        {
            ABTestGroup = EABTestGroup.Test8;
        }
        else if (RandomNumber < WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group + WeightTest6Group + WeightTest7Group + WeightTest8Group + WeightControlGroup)
        {
            ABTestGroup = EABTestGroup.Control;
        }
        else
        {
            // Reached only by the top WeightNotInvolvedGroup values of the draw range.
            ABTestGroup = EABTestGroup.NotInvolved;
        }

		return ABTestGroup;
	}
}
