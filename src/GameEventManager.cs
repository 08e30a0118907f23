/*
 * Extends HdEventManager by registering game-specific condition and action creators and then
 * loading event definitions from an XML config. Registration runs in the constructor, so the
 * factories are filled before Init reads the events; Init then calls Reset after loading.
 */
using System.Xml;

public class GameEventManager : HdEventManager
{
    public GameEventManager()
    {
        RegisterConditions();
        RegisterActions();
    }

    public void Init()
    {
        // If the config asset is missing, no events are loaded and Reset is not called.
        UnityEngine.TextAsset xmlData = Persistence.Config.LoadGameEventsData();
        if (xmlData != null)
        {
            HdXmlReader xmlReader = new HdXmlReader(xmlData, "Assets/Configs/XML/GameEvents.xml");
            XmlDocument model = xmlReader.GetDoc();
            // Expects a root "mission" element with "event" and then "events" children; a missing
            // element makes the XmlNode indexer return null and the next lookup throw.
            XmlNode mission = model["mission"];
            LoadFromXml(mission["event"]["events"]);

            Reset();
        }
    }

    private void RegisterConditions()
    {
        // Shared property conditions go in first, then the game-specific ones keyed by each
        // TypeName.
        HdEventPropertyManager.RegisterConditions(ConditionFactory);

        ConditionFactory.Register(GameStateConditionData.TypeName, new HdEventConditionFactory.CreateDelegate(GameStateConditionData.Creator));
        ConditionFactory.Register(PlayStateConditionData.TypeName, new HdEventConditionFactory.CreateDelegate(PlayStateConditionData.Creator));
        ConditionFactory.Register(CameraStateConditionData.TypeName, new HdEventConditionFactory.CreateDelegate(CameraStateConditionData.Creator));
    }

    private void RegisterActions()
    {
        // Same order as for conditions: shared property actions, then camera and post-process
        // actions.
        HdEventPropertyManager.RegisterActions(ActionFactory);

        ActionFactory.Register(CameraShakeData.TypeName, new HdEventActionFactory.CreateDelegate(CameraShakeData.Creator));
        ActionFactory.Register(CameraChangeData.TypeName, new HdEventActionFactory.CreateDelegate(CameraChangeData.Creator));
        ActionFactory.Register(MultiCameraChangeData.TypeName, new HdEventActionFactory.CreateDelegate(MultiCameraChangeData.Creator));
        ActionFactory.Register(PostProcessActiveData.TypeName, new HdEventActionFactory.CreateDelegate(PostProcessActiveData.Creator));
    }
}
