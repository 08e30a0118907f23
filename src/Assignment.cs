/*
 * Carries one serializable on-field assignment: a type, an x and z target, a duration and the
 * offensive position it concerns. The parameterless constructor sets all five fields, with QB as
 * the position. The other constructors set only the values they take, so an omitted target or
 * duration stays 0.
 */
using UnityEngine;

[System.Serializable]
public class Assignment
{
	public EAssignmentType type = EAssignmentType.None;
	public float	fXTarget;
	public float	fZTarget;
	public float	fDuration;
	public EOnFieldOffensivePosition offPosAssignment;
	
	public Assignment()
	{
		type = EAssignmentType.None;
		fXTarget = 0;
		fZTarget = 0;
		fDuration = 0;
		offPosAssignment = EOnFieldOffensivePosition.QB;
	}
	
	public Assignment(EAssignmentType type, float fXTarget, float fZTarget, EOnFieldOffensivePosition offPosAssignment)
	{
		this.type = type;
		this.fXTarget = fXTarget;
		this.fZTarget = fZTarget;
		this.offPosAssignment = offPosAssignment;
	}
	
	public Assignment(EAssignmentType type, float fXTarget, float fZTarget, EOnFieldOffensivePosition offPosAssignment, float fDuration)
	{
		this.type = type;
		this.fXTarget = fXTarget;
		this.fZTarget = fZTarget;
		this.offPosAssignment = offPosAssignment;
		this.fDuration = fDuration;
	}
	
	public Assignment(EAssignmentType type, float fDuration, EOnFieldOffensivePosition offPosAssignment)
	{
		this.type = type;
		this.fDuration = fDuration;
		this.offPosAssignment = offPosAssignment;
	}
}
