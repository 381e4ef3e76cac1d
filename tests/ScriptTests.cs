/*
 * Tests managers and data outside the full scene: the UIManager open, hide and close cycle,
 * singleton replacement, LoadManager loading and caching, GlobalManager counters and guides,
 * DeviceManager, MusicPool, and that every map in maps.json is one stroke of adjacent cells. The
 * assembly attribute turns off parallel runs because the singletons are shared static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The singletons are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests
{
    [Fact]
    public void UIManagerOpensFindsHidesAndCloses()
    {
        // Writes empty prefab files so that paths A, B and C resolve; Missing has no file.
        string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Prefabs", "UI");
        Directory.CreateDirectory(dir);
        foreach (string name in new[] { "A", "B", "C" })
        {
            File.WriteAllText(Path.Combine(dir, name + ".prefab"), "");
        }
        UIManager ui = UIManager.Instance;
        Transform parent = new GameObject("Parent").transform;

        GameObject a = ui.Open("Prefabs/UI/A", parent, EUILayer.MainUI);
        Assert.Equal("Prefabs/UI/A", a.name);
        Assert.Same(parent, a.transform.parent);
        Assert.True(a.activeInHierarchy);
        Assert.Same(a.transform, ui.Find<Transform>("Prefabs/UI/A"));
        ui.Hide("Prefabs/UI/A");
        Assert.False(a.activeSelf);
        Assert.True(ui.IsOpening("Prefabs/UI/A"));
        // Opening a hidden path again returns the same object and shows it.
        Assert.Same(a, ui.Open("Prefabs/UI/A", null, EUILayer.Panel1));
        Assert.True(a.activeSelf);

        // A UI with a CanvasGroup hides through UIBase.SetCG and stays active.
        GameObject b = ui.Open("Prefabs/UI/B", parent, EUILayer.Panel1);
        // With a CanvasGroup and UIBase added, Hide fades the alpha to 0 instead of deactivating
        // the object.
        b.AddComponent<CanvasGroup>();
        b.AddComponent<UIBase>();
        ui.Hide("Prefabs/UI/B");
        Assert.True(b.activeSelf);
        Assert.Equal(0, b.GetComponent<CanvasGroup>().alpha);

        // Closing destroys the object, and Unity's == null is true for a destroyed object.
        ui.Close("Prefabs/UI/A");
        Assert.False(ui.IsOpening("Prefabs/UI/A"));
        Assert.True(a == null);
        // Closing by layer removes B, which was opened on Panel1.
        ui.Close(EUILayer.Panel1);
        Assert.False(ui.IsOpening("Prefabs/UI/B"));
        Assert.True(b == null);
        GameObject c = ui.Open("Prefabs/UI/C", parent, EUILayer.Panel2);
        ui.CloseAll();
        Assert.False(ui.IsOpening("Prefabs/UI/C"));
        Assert.True(c == null);

        // A missing prefab gives null from both Open overloads and is not recorded as open.
        Assert.Null(ui.Open("Prefabs/UI/Missing", parent, EUILayer.MainUI));
        Assert.Null(ui.Open<UIBase>("Prefabs/UI/Missing", EUILayer.MainUI, parent, null));
        Assert.False(ui.IsOpening("Prefabs/UI/Missing"));
    }

    [Fact]
    public void DestroyingAnOlderSingletonKeepsTheNewest()
    {
        // Destroying the older instance must leave Instance pointing at the newer one, still
        // alive.
        HintControl older = new GameObject("Older").AddComponent<HintControl>();
        HintControl newer = new GameObject("Newer").AddComponent<HintControl>();
        UnityEngine.Object.Destroy(older.gameObject);
        Assert.Same(newer, HintControl.Instance);
        Assert.True(newer);
        UnityEngine.Object.Destroy(newer.gameObject);
    }

    [Fact]
    public void LoadManagerLoadsSeedsAndBundles()
    {
        LoadManager lm = LoadManager.Instance;
        Assert.Null(lm.LoadObj("Missing/Thing"));

        Transform parent = new GameObject("Parent").transform;
        GameObject prefab = new GameObject("Seed");
        var list = new List<GameObject>();
        // The test expects the list and the parent to hold three objects after both calls.
        lm.LoadSeed(list, parent, 3, prefab, false);
        lm.LoadSeed(list, parent, 5, prefab, false);
        Assert.Equal(3, list.Count);
        Assert.Equal(3, parent.childCount);

        // The list becomes [s0, null, s1, s2]. Activating 2 from index 0 turns on s0 and s1 and
        // leaves s2 off, so the null does not count toward the 2.
        list.Insert(1, null);
        lm.SetSeedActive(true, 0, list, 2);
        Assert.True(list[0].activeSelf);
        Assert.True(list[2].activeSelf);
        Assert.False(list[3].activeSelf);

        Directory.CreateDirectory(Application.streamingAssetsPath);
        string file = Path.Combine(Application.streamingAssetsPath, "bundle");
        // No bundle file exists, so LoadAssetBundle returns null.
        File.Delete(file);
        Assert.Null(lm.LoadAssetBundle("bundle"));
        File.WriteAllText(file, "");
        AssetBundle ab = lm.LoadAssetBundle("bundle");
        Assert.NotNull(ab);
        // With the file gone, the same bundle still comes back from AssetBundleDic; unloading
        // destroys it and removes its entry.
        File.Delete(file);
        Assert.Same(ab, lm.LoadAssetBundle("bundle"));
        lm.UnLoadAssetBundle("bundle", false);
        Assert.True(ab == null);
        Assert.False(lm.AssetBundleDic.ContainsKey("bundle"));
    }

    [Fact]
    public void GlobalManagerCountsStagesAndGuides()
    {
        // Level 2, stage 5 gives (2 - 1) * 30 + 5 = 35.
        GlobalManager gm = new GlobalManager { level = 2, idxinLevel = 5 };
        Assert.Equal(35, gm.curTopLevelNum);

        // By default FirstGuide is 0 and guide 0 is not yet done; with PlayIsFirst, FirstGuide
        // becomes 1 and guide 0 counts as guided.
        gm.guides = new[] { 0, 1 };
        Assert.Equal(0, gm.FirstGuide());
        Assert.False(gm.isGuided(0));
        Assert.True(gm.isGuided(1));
        gm.customGuideType = GuideType.PlayIsFirst;
        Assert.Equal(1, gm.FirstGuide());
        Assert.True(gm.isGuided(0));
    }

    [Fact]
    public void DeviceManagerReadsTheDeviceOnce()
    {
        DeviceManager dm = DeviceManager.Instance;
        Assert.True(dm.isDevice(SystemInfo.deviceModel));
        Assert.False(dm.isDevice("HTC HTC HTL22"));
        Assert.Equal(SystemInfo.systemMemorySize, dm.systemMemorySize);
        bool lower = dm.isLowerDevice;
        // Forcing a low-end device makes Init turn off useEffect; the old value is restored
        // because the singleton outlives this test.
        dm.isLowerDevice = true;
        dm.Init();
        Assert.True(dm.isLowerDevice);
        Assert.False(GlobalManager.Instance.useEffect);
        dm.isLowerDevice = lower;
    }

    [Fact]
    public void MusicPoolKeepsOnlyTheClipOfThatName()
    {
        MusicPool pool = new MusicPool();
        AudioClip clip = AudioClip.Create("note", 1, 1, 44100, false);
        pool.audioclip = clip;
        // A matching name keeps the clip. Another name clears the field and destroys the old clip.
        pool.PreLoad("note");
        Assert.Same(clip, pool.audioclip);
        pool.PreLoad("other");
        Assert.Null(pool.audioclip);
        Assert.True(clip == null);
    }

    [Fact]
    public void EveryMapIsAOneStrokePath()
    {
        MapsJson maps = JsonUtility.FromJson<MapsJson>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "maps.json")));
        // 90 maps is 3 levels of 30, the layout that Map's index math in SceneTests relies on.
        Assert.Equal(90, maps.maps.Length);
        foreach (MapJson map in maps.maps)
        {
            Assert.True(map.path.Length >= 2);
            Assert.Equal(map.path.Length, new HashSet<int>(map.path).Count);
            for (int i = 0; i < map.path.Length; i++)
            {
                Assert.InRange(map.path[i], 0, map.row * map.col - 1);
                if (i > 0)
                {
                    int dr = map.path[i] / map.col - map.path[i - 1] / map.col;
                    int dc = map.path[i] % map.col - map.path[i - 1] % map.col;
                    // Each step must move exactly one row or one column. With 5 columns, cells 9
                    // and 10 give dr 1 and dc -4, so a step that wraps across a row edge fails.
                    Assert.Equal(1, Math.Abs(dr) + Math.Abs(dc));
                }
            }
        }
    }
}
