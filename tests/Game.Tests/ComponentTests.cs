/*
 * Checks single game components on EngineHost. XMLConfigurator copies an XML node's values into
 * sibling components when a prefab is instantiated. ForwardDragEvents and UIDragXTable relay press
 * and drag messages, UIProximityScale and ResetRotation update each frame of a loaded scene, and
 * UIPinchScale follows two touches.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ComponentTests : EngineTest
{
    /// <summary>
    /// Keeps the last press state and the running sum of drag deltas that reach its object, so a
    /// test can see what was relayed.
    /// </summary>
    class DragReceiver : MonoBehaviour
    {
        public bool pressed;
        public Vector2 dragged;

        void OnPress(bool isPressed) { pressed = isPressed; }

        void OnDrag(Vector2 delta) { dragged += delta; }
    }

    /// <summary>
    /// Writes the file under a new random temp folder and inserts that folder first in
    /// EngineHost.ResourceFolders, so Resources finds it ahead of shipped data. The folder is left
    /// in place.
    /// </summary>
    static string WriteResource(string relativePath, string text)
    {
        string root = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
        string file = Path.Combine(root, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
        EngineHost.ResourceFolders.Insert(0, root);
        return root;
    }

    [Fact]
    public void XMLConfiguratorAppliesItsXmlNodeToSiblingComponentsWhenThePrefabWakes()
    {
        // Cleared first so that a document another test loaded under the same path is not reused.
        XMLCache.Clear();
        // Attributes are named component.field, and the child element fills a Vector3 from x, y
        // and z. UIPinchScale.missing names no field, yet the real fields must still be set.
        WriteResource("Configs/pinch.xml",
            "<Configs><Pinch UIPinchScale.minScale='0.5' UIPinchScale.maxScale='2.5' UIPinchScale.missing='1'>" +
            "<UIProximityScale.maxScale><x>3</x><y>4</y><z>1</z></UIProximityScale.maxScale></Pinch></Configs>");
        GameObject prefab = EngineHost.CreatePrefab("Configured");
        prefab.AddComponent<UIPinchScale>();
        prefab.AddComponent<UIProximityScale>();
        // The path is the resource path, then //, then the XPath of the node to apply.
        prefab.AddComponent<XMLConfigurator>().XMLConfigPath = "Configs/pinch.xml//Configs/Pinch";

        GameObject clone = (GameObject)Object.Instantiate(prefab);

        UIPinchScale pinch = clone.GetComponent<UIPinchScale>();
        Assert.Equal(0.5f, pinch.minScale);
        Assert.Equal(2.5f, pinch.maxScale);
        Assert.Equal(new Vector3(3, 4, 1), clone.GetComponent<UIProximityScale>().maxScale);
        // Only the clone is configured; the prefab keeps its default of 0.
        Assert.Equal(0f, prefab.GetComponent<UIPinchScale>().minScale);
    }

    [Fact]
    public void XMLConfiguratorLeavesFieldsWhenThePathMatchesNoNodeOrResource()
    {
        XMLCache.Clear();
        WriteResource("Configs/other.xml", "<Configs><Pinch UIPinchScale.minScale='0.5'/></Configs>");
        GameObject prefab = EngineHost.CreatePrefab("Configured");
        prefab.AddComponent<UIPinchScale>().minScale = 0.1f;
        // There are two ways to miss: the file exists but the XPath matches nothing, or no such
        // file exists. Both must leave minScale at 0.1.
        prefab.AddComponent<XMLConfigurator>().XMLConfigPath = "Configs/other.xml//Configs/Nothing";
        GameObject second = EngineHost.CreatePrefab("Unconfigured");
        second.AddComponent<UIPinchScale>().minScale = 0.1f;
        second.AddComponent<XMLConfigurator>().XMLConfigPath = "Configs/absent.xml//Configs/Pinch";

        Assert.Equal(0.1f, ((GameObject)Object.Instantiate(prefab)).GetComponent<UIPinchScale>().minScale);
        Assert.Equal(0.1f, ((GameObject)Object.Instantiate(second)).GetComponent<UIPinchScale>().minScale);
        // Looking up the absent file by its resource path gives null.
        Assert.Null(XMLCache.GetXMLDocument("Configs/absent"));
    }

    [Fact]
    public void ForwardDragEventsRelaysPressAndDragToTheTargetsHandlers()
    {
        GameObject table = new GameObject("Table");
        DragReceiver receiver = table.AddComponent<DragReceiver>();
        GameObject row = new GameObject("Row");
        row.transform.parent = table.transform;
        row.AddComponent<ForwardDragEvents>().to = table;

        row.SendMessage("OnPress", true);
        row.SendMessage("OnDrag", new Vector2(0, 12));
        row.SendMessage("OnDrag", new Vector2(0, 3));
        // The forwarder is retargeted before the release, so the release goes elsewhere and
        // receiver.pressed stays true. The drags sum to 12 + 3 = 15.
        row.GetComponent<ForwardDragEvents>().to = new GameObject("NoReceiver");
        row.SendMessage("OnPress", false);

        Assert.True(receiver.pressed);
        Assert.Equal(new Vector2(0, 15), receiver.dragged);

        // A cell whose table is assigned, not found among its parents, still reaches the table's relay.
        GameObject xTable = new GameObject("XTable");
        DragReceiver relayed = new GameObject("Relayed").AddComponent<DragReceiver>();
        xTable.AddComponent<ForwardDragEvents>().to = relayed.gameObject;
        // The cell is not parented under xTable; its table is only assigned, and one Step runs
        // before the messages are sent.
        UIDragXTable cell = new GameObject("Cell").AddComponent<UIDragXTable>();
        cell.draggableTable = xTable.AddComponent<UIXTable>();
        EngineHost.Step();
        cell.gameObject.SendMessage("OnPress", true);
        cell.gameObject.SendMessage("OnDrag", new Vector2(0, 7));

        Assert.True(relayed.pressed);
        Assert.Equal(new Vector2(0, 7), relayed.dragged);
    }

    [Fact]
    public void ProximityScaleAndResetRotationRunEachFrameOfALoadedScene()
    {
        // The asserted scales fit a scale of maxScale 3 at the focus falling to minScale 1 at
        // minScaleDistance 10. That gives 2 on each axis at 5 units, and 1 at 20 units, past that
        // distance.
        EngineHost.RegisterScene("Proximity", () =>
        {
            GameObject focus = new GameObject("Focus");
            GameObject item = new GameObject("Item");
            item.transform.position = new Vector3(0, 5, 0);
            item.transform.rotation = Quaternion.Euler(0, 45, 0);
            UIProximityScale scale = item.AddComponent<UIProximityScale>();
            scale.proximityObject = focus.transform;
            scale.minScale = Vector3.one;
            scale.maxScale = new Vector3(3, 3, 3);
            scale.minScaleDistance = 10;
            item.AddComponent<ResetRotation>();
        });

        Application.LoadLevel("Proximity");
        EngineHost.Step();
        EngineHost.Step();

        Transform loaded = GameObject.Find("Item").transform;
        Assert.Equal(new Vector3(2, 2, 2), loaded.localScale);
        // ResetRotation has cleared the 45 degree turn set when the scene was built.
        Assert.Equal(Quaternion.identity, loaded.rotation);
        loaded.position = new Vector3(0, 20, 0);
        EngineHost.Step();
        Assert.Equal(Vector3.one, loaded.localScale);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PinchScaleFollowsTheSpreadOfTwoTouchesWithinItsLimits()
    {
        GameObject panel = new GameObject("Panel");
        UIPinchScale pinch = panel.AddComponent<UIPinchScale>();
        pinch.minScale = 0.5f;
        pinch.maxScale = 1.5f;
        pinch.scaledTransform = panel.transform;
        // Input.touches is static, so the finally block empties it even when an assertion throws,
        // leaving later tests without touches.
        try
        {
            Input.touches.Add(new Touch { position = new Vector2(0, 0), phase = TouchPhase.Began });
            Input.touches.Add(new Touch { position = new Vector2(100, 0), phase = TouchPhase.Began });
            EngineHost.Step();
            Input.touches[0] = new Touch { position = new Vector2(0, 0), phase = TouchPhase.Stationary };
            // The spread grows from 100 to 300 pixels while the first touch holds still; the
            // scale's x and y reach 1.2 and z stays 1.
            Input.touches[1] = new Touch { position = new Vector2(300, 0), phase = TouchPhase.Moved };
            EngineHost.Step();
            Assert.Equal(new Vector3(1.2f, 1.2f, 1), panel.transform.localScale);
            // A spread of 900 would go further, but the scale stops at maxScale 1.5.
            Input.touches[1] = new Touch { position = new Vector2(900, 0), phase = TouchPhase.Moved };
            EngineHost.Step();
            Assert.Equal(new Vector3(1.5f, 1.5f, 1), panel.transform.localScale);
        }
        finally
        {
            Input.touches.Clear();
        }
    }
}
