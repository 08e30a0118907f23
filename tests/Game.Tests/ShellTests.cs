using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The menu scene's parts that are in the build: the back key, player photos, list rows.</summary>
public class ShellTests : EngineTest
{
    static DialogOk OpenDialog(GameObject prefab, Transform root)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.transform.parent = root;
        DialogOk dialog = go.GetComponent<DialogOk>();
        dialog.Show();
        return dialog;
    }

    [Fact]
    public void TheBackKeyClosesTheTopmostDialogUnlessALiveGameHoldsThePlayer()
    {
        GameObject prefab = EngineHost.CreatePrefab("DialogOk");
        prefab.AddComponent<DialogOk>();
        GameObject popups = new GameObject("Popups");
        List<string> closed = new List<string>();
        DialogOk first = OpenDialog(prefab, popups.transform);
        DialogOk second = OpenDialog(prefab, popups.transform);
        first.OnClose += () => closed.Add("first");
        second.OnClose += () => closed.Add("second");
        BackKeyManager.Instance.SetUIReferenceCamera(popups);

        BackKeyManager.Instance.isBlitzMode = true;
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.Empty(closed);

        BackKeyManager.Instance.isBlitzMode = false;
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(2);
        Assert.Equal(new[] { "second" }, closed);
        Assert.True(second == null);

        BackKeyManager.Instance.isBlitzChooseOffensive = true;
        BackKeyManager.Instance.removeAll();
        Assert.False(BackKeyManager.Instance.isBlitzChooseOffensive);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.Equal(new[] { "second" }, closed);
        Assert.False(first == null);
    }

    [Fact]
    public void AGameRowHandsItsGameToItsActionAndOffersInfoOnceItsNudgeIsSent()
    {
        GameInProgressItem row = new GameObject("Row").AddComponent<GameInProgressItem>();
        row.OpponentTeam = new GameObject("Opponent").AddComponent<UILabel>();
        row.NavyButton = new GameObject("Navy");
        row.GreyButton = new GameObject("Grey");
        GameMetaData game = new GameMetaData { ID = "g1", VisitingTeamName = "Rookies", HomeTeamName = "Veterans" };
        List<string> pressed = new List<string>();

        row.Set(true, "Pro Division", "Nudge", GameInProgressItem.EActionButtonType.Navy, game,
            (meta, item) => pressed.Add("nudge " + meta.ID));
        Assert.Equal("Veterans", row.OpponentTeam.text);
        Assert.True(row.NavyButton.activeSelf);
        Assert.False(row.GreyButton.activeSelf);
        row.ButtonAction();

        row.ModifyAsNudgeBegins();
        Assert.False(row.NavyButton.activeSelf);
        row.ButtonAction();
        row.ModifyAsNudgeCompletes((meta, item) => pressed.Add("info " + meta.ID));
        Assert.True(row.GreyButton.activeSelf);
        row.ButtonAction();

        Assert.Equal(new[] { "nudge g1", "info g1" }, pressed);
        Assert.Same(game, row.GameMetaData);
    }

    [Fact]
    public void AStarRatingShowsTheRatingRoundedToTheNearestHalfStar()
    {
        StarRating stars = new GameObject("Stars").AddComponent<StarRating>();
        stars.FullStars = new GameObject[5];
        stars.HalfStars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            stars.FullStars[i] = new GameObject("Full" + i);
            stars.HalfStars[i] = new GameObject("Half" + i);
        }

        stars.Set(3.3f);
        Assert.Equal(new[] { true, true, true, false, false }, System.Array.ConvertAll(stars.FullStars, s => s.activeSelf));
        Assert.Equal(new[] { false, false, false, true, false }, System.Array.ConvertAll(stars.HalfStars, s => s.activeSelf));

        stars.Set(4.8f);
        Assert.Equal(new[] { true, true, true, true, true }, System.Array.ConvertAll(stars.FullStars, s => s.activeSelf));
        Assert.DoesNotContain(true, System.Array.ConvertAll(stars.HalfStars, s => s.activeSelf));
    }
}
