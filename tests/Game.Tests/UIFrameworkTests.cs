/*
 * Exercises the UI building blocks on EngineHost: dialogs and their sliding
 * ControlStateController, buttons routed by UIButtonMessage, the row-based UIVTable and
 * column-based UIXTable, TweenActivateChildren and RotateObject. Most dialogs are built as prefabs
 * and the tests work on an instantiated clone. Frames are advanced with EngineHost.Step and Run,
 * and destruction is checked by comparing an object to null after a frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UIFrameworkTests : EngineTest
{
    /// <summary>A row (or cell) whose one sprite is width by height pixels.</summary>
    static GameObject Row(float width, float height)
    {
        GameObject row = new GameObject("Row");
        // The sprite's size is set through the child's localScale. The table tests read row sizes
        // from it, as their position sums show.
        Child(row, "Background").AddComponent<UISprite>().transform.localScale = new Vector3(width, height, 1);
        return row;
    }

    static ControlStateController SlidingController(GameObject go, float duration)
    {
        // The tween starts disabled and runs from (0, -800, 0), so a controller built on it brings
        // its object in to the origin and sends it downward on dismiss, as the tests' positions
        // show.
        TweenPosition slide = go.AddComponent<TweenPosition>();
        slide.from = new Vector3(0, -800, 0);
        slide.duration = duration;
        slide.enabled = false;
        return go.AddComponent<ControlStateController>();
    }

    [Fact]
    public void ADialogShownAndClosedFiresOnCloseOnceAndIsGoneOnceItsDismissCompletes()
    {
        GameObject prefab = EngineHost.CreatePrefab("DialogOk");
        DialogOk template = prefab.AddComponent<DialogOk>();
        template.controller = SlidingController(prefab, 0.5f);
        // The controller and label are set on the prefab, and the later lookup through the clone's
        // own Text child shows that the label came along into the copy.
        template.textLabel = Child(prefab, "Text").AddComponent<UILabel>();
        DialogOk dialog = ((GameObject)Object.Instantiate(prefab)).GetComponent<DialogOk>();
        int closed = 0;
        dialog.OnClose += () => closed++;

        dialog.SetText("NETWORK ERROR");
        dialog.Show();
        // Thirty frames let the 0.5 s slide finish at the origin.
        EngineHost.Run(30);
        Assert.Equal(Vector3.zero, dialog.transform.localPosition);
        Assert.Equal("NETWORK ERROR", dialog.transform.Find("Text").GetComponent<UILabel>().text);
        // OKAction followed by Close fires OnClose once. Five frames later the dialog is below
        // -100 but still alive, and only after the slide ends is the object destroyed, with no
        // second OnClose.
        dialog.OKAction();
        dialog.Close();
        EngineHost.Run(5);

        Assert.Equal(1, closed);
        Assert.False(dialog == null);
        Assert.True(dialog.transform.localPosition.y < -100);
        EngineHost.Run(30);
        Assert.True(dialog == null);
        Assert.Equal(1, closed);
    }

    [Fact]
    public void AButtonOfADialogBuiltAsItsPrefabReachesTheHandlerNamedInItsUIButtonMessage()
    {
        GameObject prefab = EngineHost.CreatePrefab("DialogRateGame");
        prefab.AddComponent<DialogRateGame>();
        // The button's UIButtonMessage names RateAction on the prefab root. After cloning, the
        // press reaches the clone's dialog, whose callbacks Set installed, so the target followed
        // into the copy.
        UIButtonMessage message = Child(prefab, "RateButton").AddComponent<UIButtonMessage>();
        message.target = prefab;
        message.functionName = "RateAction";
        GameObject clone = (GameObject)Object.Instantiate(prefab);
        DialogRateGame dialog = clone.GetComponent<DialogRateGame>();
        int rated = 0, later = 0;
        dialog.Set(() => rated++, () => later++, null);
        dialog.Show();
        EngineHost.Step();

        // Only the rate callback runs, and the clone is gone after one frame.
        clone.transform.Find("RateButton").gameObject.SendMessage("OnClick");
        EngineHost.Step();

        Assert.Equal(1, rated);
        Assert.Equal(0, later);
        Assert.True(clone == null);
    }

    [Fact]
    public void AUIVTableKeepsRowsInInsertOrderAndFindsThemByIdAfterAMove()
    {
        UIVTable table = new GameObject("Table").AddComponent<UIVTable>();
        table.Init();
        // b is inserted at index 1, between a and c. Then a is taken out without being destroyed
        // and put back at index 2, so the order becomes b, c, a.
        table.AddItem(Row(300, 100), "a");
        table.AddItem(Row(300, 50), "c");
        table.InsertItem(Row(300, 20), 1, "b");

        GameObject moved = table.RemoveItemKeepInstance("a");
        table.InsertItem(moved, 2, "a");

        int index = -1;
        Assert.True(table.Find("a", ref index));
        Assert.Equal(2, index);
        Assert.Same(moved, table.GetItemInstance("a"));
        List<string> ids = new List<string>();
        for (int i = 0; i < table.GetItemsCount(); i++)
            ids.Add(table.GetItemId(i));
        Assert.Equal(new[] { "b", "c", "a" }, ids);
        // Rows stack downward from 0, each centred on half its height: b (20) at -10, c (50) at
        // -20 - 25 = -45, and a (100) at -70 - 50 = -120.
        Assert.Equal(-10f, table.GetItemInstance("b").transform.localPosition.y);
        Assert.Equal(-45f, table.GetItemInstance("c").transform.localPosition.y);
        Assert.Equal(-120f, moved.transform.localPosition.y);
        Assert.Same(table.transform, moved.transform.parent);
    }

    [Fact]
    public void AUIVTableIgnoresUnknownIdsDestroysRemovedRowsAndScrollsWithinItsRowsByDragsOnARow()
    {
        UIVTable table = new GameObject("Table").AddComponent<UIVTable>();
        // A viewHeight of 120 with two rows 100 high gives 200 of content, so 80 can be scrolled.
        table.viewHeight = 120;
        GameObject top = Row(300, 100), bottom = Row(300, 100);
        table.AddItem(top, "top");
        table.AddItem(bottom, "bottom");
        // Drags on the bottom row reach the table through SetForwardEventsTarget.
        UIDialog.SetForwardEventsTarget(bottom, table.gameObject);

        // Unknown ids change nothing: Find returns false and leaves index at 7,
        // RemoveItemKeepInstance returns null, and RemoveItem throws nothing.
        int index = 7;
        Assert.False(table.Find("missing", ref index));
        Assert.Equal(7, index);
        Assert.Null(table.RemoveItemKeepInstance("missing"));
        table.RemoveItem("missing");
        // The top row starts centred at -50. A drag of 30 moves it to -20, a drag of 500 is held
        // at 30 (that is -50 plus the 80 of overflow), and ScrollToTop puts it back at -50.
        bottom.SendMessage("OnDrag", new Vector2(0, 30));
        Assert.Equal(-20f, top.transform.localPosition.y);
        bottom.SendMessage("OnDrag", new Vector2(0, 500));
        Assert.Equal(30f, top.transform.localPosition.y);
        table.ScrollToTop();
        Assert.Equal(-50f, top.transform.localPosition.y);

        // RemoveItem destroys the row by the next frame, and the bottom row moves up to -50. Clear
        // destroys the rest.
        table.RemoveItem("top");
        EngineHost.Step();
        Assert.True(top == null);
        Assert.Equal(1, table.GetItemsCount());
        Assert.Equal(-50f, bottom.transform.localPosition.y);
        table.Clear();
        EngineHost.Step();
        Assert.True(bottom == null);
        Assert.Equal(0, table.GetItemsCount());
    }

    [Fact]
    public void AUIXTableSelectsCellsAndScrollsItsColumnsByDragsThatUIDragXTableRelays()
    {
        UIXTable table = new GameObject("Uniforms").AddComponent<UIXTable>();
        // Three cells 100 wide, one per new column, in a view 200 wide make 300 of content, so 100
        // can be scrolled; the first cell is centred at 50.
        table.viewWidth = 200;
        GameObject first = Row(100, 50);
        for (int i = 0; i < 3; i++)
            table.AddItem(i == 0 ? first : Row(100, 50), table.AddColumn(), "uniform" + i);
        // Nothing sets draggableTable here, yet after a frame it is the table, as the later
        // assertion shows.
        UIDragXTable drag = first.AddComponent<UIDragXTable>();
        int changes = 0;
        table.SelectionChangeEvent += () => changes++;

        // SetSelection with true raises SelectionChangeEvent once. With false it moves the
        // selection to column 2, row 0, without raising the event.
        table.SetSelection(1, 0, true);
        Assert.Equal(1, changes);
        Assert.Equal("uniform1", table.GetSelectedItemId());
        table.SetSelection(2, 0, false);
        int column = -1, row = -1;
        table.GetSelection(ref column, ref row);
        Assert.Equal(1, changes);
        Assert.Equal(2, column);
        Assert.Equal(0, row);
        Assert.Equal(3, table.GetColumnsCount());
        Assert.Equal(50f, first.transform.localPosition.x);

        // A drag with no press before it leaves the cell at 50. After OnPress(true), a drag of -40
        // moves it to 10, and a drag of -400 is held at -50, the 100 of overflow.
        EngineHost.Step();
        first.SendMessage("OnDrag", new Vector2(-40, 0));
        Assert.Equal(50f, first.transform.localPosition.x);
        first.SendMessage("OnPress", true);
        first.SendMessage("OnDrag", new Vector2(-40, 0));
        Assert.Equal(10f, first.transform.localPosition.x);
        first.SendMessage("OnDrag", new Vector2(-400, 0));
        Assert.Equal(-50f, first.transform.localPosition.x);
        Assert.Same(table, drag.draggableTable);

        // Clear empties the columns and resets the selection to column -1 with no id.
        table.Clear();
        Assert.Equal(0, table.GetColumnsCount());
        Assert.Equal(-1, table.GetSelectedColumn());
        Assert.Null(table.GetSelectedItemId());
    }

    [Fact]
    public void ADialogWithoutControllerIsDestroyedOnCloseAndOneDismissedByItsControllerIsGoneWithoutOnClose()
    {
        // With no controller, Close fires OnClose once and the later CloseImmediate adds no second
        // call. The object is gone after a frame.
        DialogScrollableText plain = new GameObject("Text").AddComponent<DialogScrollableText>();
        int closed = 0;
        plain.OnClose += () => closed++;
        plain.Show();
        plain.Close();
        plain.CloseImmediate();
        EngineHost.Step();
        Assert.True(plain == null);
        Assert.Equal(1, closed);

        // Choice1Action runs the choice callback, and the 0.2 s controller's dismissal destroys
        // the clone within ten frames. The shared closed count stays at 1, so this dismissal
        // raised no OnClose.
        GameObject prefab = EngineHost.CreatePrefab("DialogRematchInGame");
        prefab.AddComponent<DialogRematchInGame>().controller = SlidingController(prefab, 0.2f);
        DialogRematchInGame rematch = ((GameObject)Object.Instantiate(prefab)).GetComponent<DialogRematchInGame>();
        int chosen = 0;
        rematch.OnClose += () => closed++;
        rematch.Setup("Rematch?", "Yes", "No", () => chosen++, null);
        rematch.Show();
        EngineHost.Run(10);
        rematch.Choice1Action();
        EngineHost.Run(10);

        Assert.Equal(1, chosen);
        Assert.True(rematch == null);
        Assert.Equal(1, closed);
    }

    [Fact]
    public void AControllerCompletesEachTransitionOnceTurnsADismissAroundAndCompletesImmediatelyWhenAsked()
    {
        ControlStateController controller = SlidingController(new GameObject("LogEntry"), 0.3f);
        List<string> events = new List<string>();
        controller.OnBringInComplete += c => events.Add("in");
        controller.OnDismissComplete += c => events.Add("out");

        // The controller starts dismissed. The first Dismiss adds no event, and a Dismiss three
        // frames into BringIn turns the slide back. Together with the repeated Dismiss, this gives
        // one "out", no "in", and the position back at the tween's from point.
        Assert.True(controller.Dismissed());
        controller.Dismiss();
        controller.BringIn();
        EngineHost.Run(3);
        controller.Dismiss();
        controller.Dismiss();
        EngineHost.Run(15);
        Assert.Equal(new[] { "out" }, events);
        Assert.True(controller.Dismissed());
        Assert.Equal(new Vector3(0, -800, 0), controller.transform.localPosition);

        // The immediate calls jump straight to each end and still fire their events: "in" at the
        // origin, then "out".
        controller.BringInImmediate();
        Assert.Equal(Vector3.zero, controller.transform.localPosition);
        Assert.False(controller.Dismissed());
        controller.DismissImmediate();
        Assert.Equal(new[] { "out", "in", "out" }, events);
        Assert.True(controller.Dismissed());
    }

    [Fact]
    public void TweenActivateChildrenShowsItsTargetWhileItsTweenRunsAndStopsAtEachEnd()
    {
        GameObject prefab = EngineHost.CreatePrefab("Reveal");
        TweenActivateChildren template = prefab.AddComponent<TweenActivateChildren>();
        template.target = Child(prefab, "Target");
        template.duration = 0.2f;
        template.enabled = false;
        // The target is a child of the prefab, and it starts hidden on the clone.
        TweenActivateChildren tween = ((GameObject)Object.Instantiate(prefab)).GetComponent<TweenActivateChildren>();
        GameObject target = tween.transform.Find("Target").gameObject;
        Assert.False(target.activeSelf);

        // Play(true) shows the target after one frame, and within ten frames the tween has
        // disabled itself. Play(false) runs it back, hides the target and again ends disabled.
        tween.Play(true);
        EngineHost.Step();
        Assert.True(target.activeSelf);
        EngineHost.Run(10);
        Assert.False(tween.enabled);
        tween.Play(false);
        EngineHost.Run(10);

        Assert.False(target.activeSelf);
        Assert.False(tween.enabled);
    }

    [Fact]
    public void RotateObjectKeepsSpinningInRealTimeWhileTheGameIsPaused()
    {
        // RotateObject ignores the time scale unless told otherwise. With Time.timeScale at 0,
        // only the real-time spinner turns, reaching 90 degrees about y in 30 frames, while the
        // scaled one keeps the identity rotation.
        RotateObject realTime = new GameObject("Spinner").AddComponent<RotateObject>();
        RotateObject scaled = new GameObject("Scaled").AddComponent<RotateObject>();
        scaled.ignoreTimeScale = false;
        Time.timeScale = 0f;

        EngineHost.Run(30);

        Assert.Equal(90f, realTime.transform.eulerAngles.y, 2);
        Assert.Equal(Quaternion.identity, scaled.transform.rotation);
    }
}
