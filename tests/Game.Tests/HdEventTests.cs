/*
 * Builds event trees from XML fragments, loads them into a manager with its condition and action
 * factories filled, and drives them with Update calls of a fixed time step. Each test then reads
 * the manager's properties and the events' executed and finished states to check repeats, waiting
 * siblings, literal-or-property values, delays, inactive events and unknown actions.
 */
using System.Xml;
using UnityEngine;
using Xunit;

public class HdEventTests : EngineTest
{
    /// <summary>A manager with the factories filled as GameEventManager fills them, plus the delay condition.</summary>
    static HdEventManager NewManager()
    {
        HdEventManager manager = new HdEventManager();
        HdEventPropertyManager.RegisterConditions(manager.ConditionFactory);
        HdEventPropertyManager.RegisterActions(manager.ActionFactory);
        // Registered by its type name next to the property conditions; only the delay test loads a
        // condition of this type.
        manager.ConditionFactory.Register(DelayConditionData.TypeName, DelayConditionData.Creator);
        return manager;
    }

    static HdEventManager Load(string events)
    {
        XmlDocument doc = new XmlDocument();
        // Callers pass sibling <event> elements, and wrapping them gives LoadXml the single root
        // element it requires.
        doc.LoadXml("<events>" + events + "</events>");
        HdEventManager manager = NewManager();
        manager.LoadFromXml(doc.DocumentElement);
        manager.Reset();
        return manager;
    }

    /// <summary>
    /// Type and items are concatenated without escaping, so items must already be well-formed child
    /// elements.
    /// </summary>
    static string Action(string type, string items) { return "<action><type>" + type + "</type>" + items + "</action>"; }

    /// <summary>
    /// Only for properties that exist; tests expecting a missing one check GetProperty for null
    /// instead.
    /// </summary>
    static int Int(HdEventManager manager, string name) { return manager.PropertyManager.GetProperty(name).AsInt(); }

    [Fact]
    public void ARepeatingCountingEventRunsUntilItsConditionFailsAndThenTheEventWaitingForItRuns()
    {
        HdEventManager manager = Load("<event>" + Action("CreateProperty", "<name>counter</name><property_type>Int</property_type><value>0</value>") +
            "<events><event><repeat>true</repeat><condition><type>CompareProperty</type><name>counter</name><comparison>Less</comparison><value>3</value></condition>" +
            Action("IncrementProperty", "<name>counter</name><value>1</value>") + "</event>" +
            "<event><condition><type>CompareProperty</type><name>counter</name><comparison>GreaterOrEqual</comparison><value>3</value></condition>" +
            Action("DebugPropertyMessage", "<text>counter reached {0}</text><properties>counter</properties>") + "</event></events></event>");
        HdEvent counting = manager.RootEvent.FirstChild.FirstChild;
        HdEvent waiting = counting.NextSibling;

        manager.Update(0.1f);
        manager.Update(0.1f);
        // Asked for as "Counter" though created as "counter", so names are expected to match
        // regardless of case. Each Update adds one, so two Updates give 2.
        Assert.Equal(2, Int(manager, "Counter"));
        Assert.False(waiting.IsEventExecuted());
        // Five more Updates, but counter stops at 3 because the repeating event's Less-than-3
        // condition fails from then on.
        for (int i = 0; i < 5; i++)
            manager.Update(0.1f);

        Assert.Equal(3, Int(manager, "counter"));
        Assert.True(waiting.IsFinished());
        // A repeating event does not report finished, even after its condition stops holding.
        Assert.False(counting.IsFinished());
        // The description joins the action type, its quoted text and its property names.
        Assert.Equal("DebugPropertyMessage \"counter reached {0}\" counter", waiting.GameEventData.DebugDescription);

        // Rebuilt, the event has its two children once each, back at their start.
        HdEvent parent = manager.RootEvent.FirstChild;
        // Rebuilds the parent's children from its own event data.
        parent.CreateHierarchy(parent.GameEventData);
        Assert.Null(parent.FirstChild.NextSibling.NextSibling);
        Assert.False(parent.FirstChild.NextSibling.IsFinished());
    }

    [Fact]
    public void PropertyActionsTakeLiteralsOrOtherPropertiesAndChildrenRunAfterTheirParentsAction()
    {
        // All of this runs in a single Update, each child after its parent's action. Trace: Yards
        // is created as 10.5; gain takes the value of the property yards, 10.5; yards drops by 2.5
        // to 8; gain 10.5 is greater than yards 8, so yards is set to gain, 10.5; then gain rises
        // by yards to 21. Property names and the type word "float" are matched regardless of case.
        HdEventManager manager = Load("<event>" + Action("CreateProperty", "<name>Yards</name><property_type>Float</property_type><value>10.5</value>") +
            "<events><event>" + Action("CreateProperty", "<name>gain</name><property_type>float</property_type><value>yards</value>") +
            "<events><event>" + Action("DecrementProperty", "<name>yards</name><value>2.5</value>") +
            "<events><event><condition><type>CompareProperty</type><name>gain</name><comparison>Greater</comparison><value>YARDS</value></condition>" +
            Action("SetProperty", "<name>yards</name><value>gain</value>") +
            "<events><event>" + Action("IncrementProperty", "<name>gain</name><value>yards</value>") + "</event></events>" +
            "</event></events></event></events></event></events></event>");

        manager.Update(0.1f);

        Assert.Equal(10.5f, manager.PropertyManager.GetProperty("yards").AsFloat());
        Assert.Equal(21f, manager.PropertyManager.GetProperty("gain").AsFloat());
    }

    [Fact]
    public void DelayConditionHoldsTheActionUntilItsTimeHasPassed()
    {
        HdEventManager manager = Load("<event><condition><type>Delay</type><time>0.5</time></condition>" +
            Action("CreateProperty", "<name>done</name><property_type>Int</property_type><value>1</value>") + "</event>");

        // Delay time adds up across Updates: 0.3 is short of 0.5, and the second Update brings the
        // total to 0.6.
        manager.Update(0.3f);
        Assert.Null(manager.PropertyManager.GetProperty("done"));
        manager.Update(0.3f);
        Assert.Equal(1, Int(manager, "done"));
    }

    [Fact]
    public void InactiveEventsAreSkippedWithTheirChildrenAndAnUnknownActionLeavesTheEventToItsChildren()
    {
        string create = Action("CreateProperty", "<name>{0}</name><property_type>Int</property_type><value>1</value>");
        HdEventManager manager = Load(
            "<event><active>false</active>" + string.Format(create, "skipped") + "<events><event>" + string.Format(create, "child") + "</event></events></event>" +
            "<event>" + Action("NoSuchAction", "") + "<events><event>" + string.Format(create, "reached") + "</event></events></event>");

        manager.Update(0.1f);

        Assert.Null(manager.PropertyManager.GetProperty("skipped"));
        Assert.Null(manager.PropertyManager.GetProperty("child"));
        Assert.Equal(1, Int(manager, "reached"));
        // The inactive first event counts as finished even though neither it nor its child ran.
        Assert.True(manager.RootEvent.FirstChild.IsFinished());
    }
}
