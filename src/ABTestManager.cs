/*
 * Holds the A/B tests that apply to the current user. Init rebuilds a name-keyed dictionary from
 * the configured active tests whose stored user group matches, and CheckUserForActiveTestUsingName
 * looks names up in it, returning null when a name is absent. Init must run first, because the
 * dictionary is only created there.
 */
using System.Collections.Generic;

public class ABTestManager
{
    private Dictionary<string, ABTest> userTests;

    public ABTestManager()
    {
    }

    public void Init()
    {
        if (userTests == null)
        {
            userTests = new Dictionary<string, ABTest>();
        }
        else
        {
            userTests.Clear();
        }
        
        this.CheckSingleTestGroupForTest("RookieUseQuickBonusGame", EABTestGroup.Test);
        this.CheckSingleTestGroupForTest("FirstDayLocalPushNotification", EABTestGroup.Test);
    }

    public ABTest CheckUserForActiveTestUsingName(string testName)
    {
        ABTest retVal = null;
        if (userTests.TryGetValue(testName, out retVal))
        {
            return retVal;
        }
        else
        {
            return null;
        }
    }

    private void CheckSingleTestGroupForTest(string testName, EABTestGroup testGroup)
    {
        ABTest abTest = AppManager.Instance.Configuration.ABTests.FindByName(testName);
        if (abTest != null && abTest.Active)
        {
            EABTestGroup group = AppManager.Instance.UserData.UserABTestGroups.Get(abTest.TestID);
            if (group == testGroup)
            {
                // Add throws on a repeated key, and Init clears the dictionary before checking, so
                // each name is added at most once.
                userTests.Add(testName, abTest);
            }
        }
    }
}
