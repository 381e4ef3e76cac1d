/*
 * Drives the full game scene through its public controls and checks the start screen, saved coins,
 * the rank and stage menus, drawing a map's path, the hint purchase and the popups. The
 * constructor clears saved progress, adds GameScene to a fresh root object and runs one frame, so
 * the singletons such as MapControl.Instance and UIControl.Instance exist before a test uses them.
 * Dispose destroys that root and kills all tweens, so each test starts from the same state.
 * Helpers read the expected path from maps.json, find tiles by their row and column names, and
 * press, enter and release tiles along that path. Tests call Engine.Run with a span of seconds
 * before checking anything that follows a fade or a delay.
 */
using System;
using System.IO;
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds the game through its start, with no saved progress, and destroys it after.
/// </summary>
public class SceneTests : IDisposable
{
    /// <summary>
    /// Root that holds GameScene; destroying it in Dispose removes the whole scene built for one
    /// test.
    /// </summary>
    readonly GameObject game;

    public SceneTests()
    {
        // Without this, coins or progress saved by an earlier test would carry over, and the coin
        // test expects the starting value of 50.
        PlayerPrefs.DeleteAll();
        game = new GameObject("Game");
        game.AddComponent<GameScene>();
        // One frame lets GameScene start up, so the Instance singletons are set before any
        // assertion reads them.
        Engine.Run(Engine.FrameTime);
    }

    public void Dispose()
    {
        UnityEngine.Object.Destroy(game);
        // Stops any tween a test started from still running into the next test.
        DOTween.KillAll();
    }

    static MapJson Map(int level, int idx)
    {
        string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "maps.json"));
        // Maps are stored flat with 30 per level, so Map(1, 2) reads index 1 and Map(3, 30) reads
        // index 2 * 30 + 29 = 89, the last of the 90 maps.
        return JsonUtility.FromJson<MapsJson>(json).maps[(level - 1) * 30 + idx - 1];
    }

    static UnitMap Tile(MapJson map, int cell)
    {
        Transform grid = MapControl.Instance.gridParent;
        for (int i = 0; i < grid.childCount; i++)
        {
            GameObject go = grid.GetChild(i).gameObject;
            // Tiles are named "row_col". With 5 columns, cell 7 gives 7 / 5 = 1 and 7 % 5 = 2, so
            // the name is "1_2". Only active tiles match; if none match, the method returns null.
            if (go.activeSelf && go.name == cell / map.col + "_" + cell % map.col)
            {
                return go.GetComponent<UnitMap>();
            }
        }
        return null;
    }

    static int ActiveTiles()
    {
        int n = 0;
        Transform grid = MapControl.Instance.gridParent;
        for (int i = 0; i < grid.childCount; i++)
        {
            // Once a map is shown, this count equals the length of its path, which the stage tests
            // assert.
            n += grid.GetChild(i).gameObject.activeSelf ? 1 : 0;
        }
        return n;
    }

    /// <summary>
    /// from and to are indexes into map.path, not cells: press on the first, enter each later cell
    /// in order, release on the last.
    /// </summary>
    static void Drag(MapJson map, int from, int to)
    {
        Tile(map, map.path[from]).PointDown();
        for (int i = from + 1; i <= to; i++)
        {
            Tile(map, map.path[i]).PointEnter();
        }
        Tile(map, map.path[to]).PointUp();
    }

    /// <summary>
    /// A tile counts as lit once its highlight group is more than half visible.
    /// </summary>
    static bool Lit(UnitMap u) => u.highCG.alpha > 0.5f;

    /// <summary>
    /// Child i of the rank grid is the rank at position i that MainAction fills in.
    /// </summary>
    LevelItem Rank(int i) => LevelUIControl.Instance.totalLevelGrid.GetChild(i).GetComponent<LevelItem>();

    [Fact]
    public void StartScreenShowsUntilPressAndStart()
    {
        // Reaches the start screen by child position, so this depends on the scene's child order.
        GameObject start = game.transform.GetChild(0).GetChild(6).gameObject;
        Assert.Equal(1, start.GetComponent<CanvasGroup>().alpha);
        // SendMessage calls PressAndStart by its name on the start screen's components.
        start.SendMessage("PressAndStart");
        Assert.Equal(0, start.GetComponent<CanvasGroup>().alpha);
        Assert.False(start.GetComponent<CanvasGroup>().blocksRaycasts);
    }

    [Fact]
    public void CoinsStartAtFiftyAndAreSaved()
    {
        Assert.Equal("50", UIControl.Instance.CoinsTex.text);
        // Adds 30 to the starting 50, and the test expects the total of 80 both saved under
        // "coins" and shown.
        UIControl.Instance.RefreshCoins(1, 30);
        Assert.Equal(80, PlayerPrefs.GetInt("coins"));
        Assert.Equal("80", UIControl.Instance.CoinsTex.text);
    }

    [Fact]
    public void MainActionShowsTheRanksUnlessSolo()
    {
        // While solo is set, MainAction leaves the rank panel hidden.
        MapControl.Instance.solo = true;
        UIControl.Instance.MainAction();
        Assert.Equal(0, LevelUIControl.Instance.cg.alpha);

        MapControl.Instance.solo = false;
        UIControl.Instance.MainAction();
        Assert.False(MapControl.Instance.mapping);
        Assert.Equal(1, LevelUIControl.Instance.cg.alpha);
        Assert.Equal(20, LevelUIControl.Instance.totalLevelGrid.childCount);
        Assert.Equal("公士", Rank(0).nameText.text);
        Assert.Equal("0 / 30", Rank(0).progressText.text);
        Assert.Equal("彻侯", Rank(19).nameText.text);
        // Rank 1 at half alpha marks it as locked for a new player.
        Assert.Equal(0.5f, Rank(1).cg.alpha);
    }

    [Fact]
    public void LockedRanksGiveAHint()
    {
        UIControl.Instance.MainAction();
        // Rank 1 is locked by level and rank 3 is not open yet; neither click opens the stage
        // list.
        Rank(1).ClickAction();
        Assert.Equal("等级不足!", HintControl.Instance.text.text);
        Rank(3).ClickAction();
        Assert.Equal("暂未开放!", HintControl.Instance.text.text);
        Assert.False(LevelUIControl.Instance.secondLevelTran.gameObject.activeSelf);
    }

    [Fact]
    public void AnOpenRankShowsItsStagesAndBackGoesBack()
    {
        // Child i of the stage grid is stage i + 1. With idxinLevel 3, stages 1 and 2 are done
        // (shown as "2 / 30"), child 1 shows the icon for stage 2, child 2 marks stage 3 as
        // current, and child 3 is locked.
        GlobalManager.Instance.idxinLevel = 3;
        UIControl.Instance.MainAction();
        Rank(0).ClickAction();
        LevelUIControl levelUI = LevelUIControl.Instance;
        Assert.True(levelUI.secondLevelTran.gameObject.activeSelf);
        Assert.Equal(30, levelUI.secondLevelGrid.childCount);
        Assert.Equal("2 / 30", levelUI.displayLevelItem.progressText.text);
        SingleLevelItem[] stages = Array.ConvertAll(new[] { 1, 2, 3 }, i => levelUI.secondLevelGrid.GetChild(i).GetComponent<SingleLevelItem>());
        Assert.True(stages[0].Icon.gameObject.activeSelf);
        Assert.Equal("1_2", stages[0].Icon.sprite.name);
        Assert.True(stages[1].WhoObj.activeSelf);
        Assert.True(stages[2].LockObj.activeSelf);

        // BackSecond returns to the rank grid; BackFirst then hides the ranks and gives control
        // back to the map.
        levelUI.BackSecond();
        Assert.True(levelUI.totalLevelTran.gameObject.activeSelf);
        Assert.False(levelUI.secondLevelTran.gameObject.activeSelf);
        levelUI.BackFirst();
        Assert.Equal(0, levelUI.cg.alpha);
        Assert.True(MapControl.Instance.mapping);
        Assert.Equal(1, MapControl.Instance.cg.alpha);
    }

    [Fact]
    public void AStageClickShowsItsMap()
    {
        GlobalManager.Instance.idxinLevel = 2;
        UIControl.Instance.MainAction();
        Rank(0).ClickAction();
        // Child 1 is stage 2, so the map shown must match Map(1, 2), with the path's first tile in
        // state 1.
        LevelUIControl.Instance.secondLevelGrid.GetChild(1).GetComponent<SingleLevelItem>().ClickAction();
        MapJson map = Map(1, 2);
        Assert.Equal(map.path.Length, ActiveTiles());
        Assert.Equal(1, Tile(map, map.path[0]).unitJson.state);
        Assert.True(MapControl.Instance.mapping);
    }

    [Fact]
    public void DraggingTheSolutionCompletesTheStage()
    {
        MapJson map = Map(1, 1);
        // A drag that begins off the path, a jump and a step back.
        Drag(map, 1, 2);
        // The drag began on path[1] instead of the start, so nothing lights.
        Assert.False(Lit(Tile(map, map.path[2])));
        // Press on the start, jump to path[2] past path[1], then step to path[1], forward to
        // path[2] and back again. Only path[1] ends lit, so a jump does not draw and stepping back
        // unlights the last tile.
        Tile(map, map.path[0]).PointDown();
        Tile(map, map.path[2]).PointEnter();
        Tile(map, map.path[1]).PointEnter();
        Tile(map, map.path[2]).PointEnter();
        Tile(map, map.path[1]).PointEnter();
        Engine.Run(1);
        Assert.True(Lit(Tile(map, map.path[1])));
        Assert.False(Lit(Tile(map, map.path[2])));
        // Releasing part way resets the fill state to Null.
        Tile(map, map.path[1]).PointUp();
        Assert.Equal(FillState.Null, MapControl.Instance.fstate);

        // This drag begins at path[1], where the kept stroke ended, and reaching the last cell
        // finishes stage 1.
        Drag(map, 1, map.path.Length - 1);
        Assert.False(MapControl.Instance.mapping);
        // Progress is saved at once as level 1, stage 2; after a second the next map's tiles
        // replace this one.
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Assert.Equal(2, PlayerPrefs.GetInt("idxinLevel"));
        Engine.Run(1);
        Assert.Equal(Map(1, 2).path.Length, ActiveTiles());
        Assert.True(MapControl.Instance.mapping);
    }

    [Fact]
    public void TheLastStageSetsComplete()
    {
        // Level 3, stage 30 is the last of the 90 maps. Finishing it saves complete as 1 and
        // leaves level and stage at 3 and 30.
        GlobalManager.Instance.level = 3;
        GlobalManager.Instance.idxinLevel = 30;
        MapControl.Instance.GenerateMap(3, 30);
        Drag(Map(3, 30), 0, Map(3, 30).path.Length - 1);
        Assert.Equal(1, PlayerPrefs.GetInt("complete"));
        Assert.Equal(3, PlayerPrefs.GetInt("level"));
        Assert.Equal(30, PlayerPrefs.GetInt("idxinLevel"));
    }

    [Fact]
    public void LightActionShowsTheSolutionForCoins()
    {
        // With only 50 coins, LightAction opens the ad popup and spends nothing.
        UIControl.Instance.LightAction();
        Engine.Run(1);
        Assert.Equal(1, UIControl.Instance.adspop.cg.alpha);
        Assert.Equal(50, GlobalManager.Instance.coins);

        MapJson map = Map(1, 1);
        // 50 + 200 = 250; LightAction then spends 200, leaving 50.
        UIControl.Instance.RefreshCoins(1, 200);
        UIControl.Instance.LightAction();
        Assert.Equal(50, GlobalManager.Instance.coins);
        // The ranks stay hidden because solo is set. Three seconds later solo has ended and every
        // path cell's special highlight is fully shown.
        UIControl.Instance.MainAction();
        Assert.Equal(0, LevelUIControl.Instance.cg.alpha);
        Engine.Run(3);
        Assert.False(MapControl.Instance.solo);
        Assert.All(map.path, cell => Assert.Equal(1, Tile(map, cell).specialCG.alpha));
    }

    [Fact]
    public void PopupHideCallsBackAfterItsFadeUnlessShownAgain()
    {
        Popup pop = UIControl.Instance.adspop;
        bool called = false;
        pop.Show();
        Engine.Run(1);
        // After 0.3 seconds the callback has not run and the popup still blocks input; by 0.8
        // seconds it has run and input passes through.
        pop.Hide(() => called = true);
        Engine.Run(0.3f);
        Assert.False(called);
        Assert.True(pop.cg.blocksRaycasts);
        Engine.Run(0.5f);
        Assert.True(called);
        Assert.False(pop.cg.blocksRaycasts);

        called = false;
        // Calling Show right after Hide cancels the pending callback and leaves the popup fully
        // shown.
        pop.Hide(() => called = true);
        pop.Show();
        Engine.Run(1);
        Assert.False(called);
        Assert.True(pop.cg.blocksRaycasts);
        Assert.Equal(1, pop.cg.alpha);
    }

    [Fact]
    public void NoticeShowsItsText()
    {
        UI_Notice.Instance.Show("hello");
        Engine.Run(1);
        Assert.Equal("hello", UI_Notice.Instance.content.text);
        Assert.Equal(1, UI_Notice.Instance.cg.alpha);
    }
}
