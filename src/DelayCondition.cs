/*
 * Condition that is met after a random delay: Start draws a target time between the data's
 * MinDelay and MaxDelay, Update accumulates frame time, and IsMet compares the two.
 */
using UnityEngine;
using System;

public class DelayCondition : HdEventCondition
{
	private float mCurrentTime;
	private float mTargetTime;

	public DelayCondition(DelayConditionData data) : base(data)
	{
		
	}
	
	public override void Start()
    {
		mCurrentTime = 0;
		mTargetTime = UnityEngine.Random.Range((mData as DelayConditionData).MinDelay, (mData as DelayConditionData).MaxDelay);
    }
	
	public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
		mCurrentTime += deltaTime;
    }
	
	public override void Destroy()
    {
    }

    public override bool IsMet()
    {
        if (mCurrentTime>=mTargetTime) return true;
        return false;
    }
}
