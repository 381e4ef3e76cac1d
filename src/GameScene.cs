/*
 * Creates the Canvas and Templates objects switched off, fills each script's fields through small
 * builder helpers, and only then turns the Canvas on, so each behaviour's Awake already sees its
 * fields set. Every helper makes a named child under a given parent and attaches a component to
 * it. Popup, LevelItemTemplate and UnitTemplate also create the child objects their scripts read.
 * Templates stays off here, so the prototypes built under it get no Awake of their own.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// The start. Engine scenes are not written, so this builds in code, under its own object, what the
/// game's scene holds, wires the fields that the scripts read and switches it all on last; MapControl
/// then loads the progress and shows the current stage.
/// </summary>
public class GameScene : MonoBehaviour
{
    void Awake()
    {
        GameObject canvas = Child(transform, "Canvas");
        canvas.SetActive(false);
        Transform templates = Child(transform, "Templates").transform;
        templates.gameObject.SetActive(false);

        MapControl map = Child<MapControl>(canvas.transform, "Map");
        map.cg = map.gameObject.AddComponent<CanvasGroup>();
        map.gridParent = Child(map.transform, "Grid").transform;
        map.highParent = Child(map.transform, "High").transform;
        map.lineParent = Child(map.transform, "Line").transform;
        map.specialParent = Child(map.transform, "Special").transform;
        // MapControl passes this prototype to LoadManager.LoadObj for each tile it lacks, and the
        // host's map print reads the High and Special alphas of each copy.
        map.unitPrefab = UnitTemplate(templates);

        UIControl ui = Child<UIControl>(canvas.transform, "UI");
        ui.CoinsTex = Child<Text>(ui.transform, "Coins");
        ui.ButtonParent = Child(ui.transform, "Buttons");

        LevelUIControl levelUI = Child<LevelUIControl>(canvas.transform, "LevelUI");
        levelUI.cg = levelUI.gameObject.AddComponent<CanvasGroup>();
        levelUI.totalLevelTran = Child(levelUI.transform, "Total").transform;
        levelUI.totalLevelGrid = Child(levelUI.totalLevelTran, "Grid").transform;
        levelUI.secondLevelTran = Child(levelUI.transform, "Second").transform;
        // displayLevelItem is a live item under Second, unlike levelPrefab below, which is a
        // prototype under Templates.
        levelUI.displayLevelItem = LevelItemTemplate(levelUI.secondLevelTran, "Level");
        levelUI.secondLevelGrid = Child(levelUI.secondLevelTran, "Grid").transform;
        // Both atlas fields point at the same atlas object.
        levelUI.atlas = levelUI.atlas7 = new SpriteAtlas();
        levelUI.levelPrefab = LevelItemTemplate(templates, "LevelItem").gameObject;
        SingleLevelItem stage = Child<SingleLevelItem>(templates, "StageItem");
        stage.Icon = Child<Image>(stage.transform, "Icon");
        stage.WhoObj = Child(stage.transform, "Who");
        stage.LockObj = Child(stage.transform, "Lock");
        levelUI.secondLevelPrefab = stage.gameObject;

        ui.adspop = Popup<LookAdsPop>(canvas.transform, "AdsPop");
        UI_Notice notice = Popup<UI_Notice>(canvas.transform, "Notice");
        // The notice's text sits under the Container group that Popup created, not on the popup
        // object itself.
        notice.content = Child<Text>(notice.containerCG.transform, "Text");
        HintControl hint = Child<HintControl>(canvas.transform, "Hint");
        hint.cg = hint.gameObject.AddComponent<CanvasGroup>();
        hint.cg.alpha = 0;
        hint.text = Child<Text>(hint.transform, "Text");
        Child<UI_Start>(canvas.transform, "Start").gameObject.AddComponent<CanvasGroup>();
        // 4410 samples at 44100 Hz on one channel make a clip a tenth of a second long.
        Child<AudioManager>(canvas.transform, "Audio").clickClip = AudioClip.Create("click", 4410, 1, 44100, false);

        // Waking happens here: every behaviour under the Canvas gets its Awake now, after all the
        // fields above are set. Templates is a sibling of the Canvas, not a child, so it stays
        // asleep.
        canvas.SetActive(true);
        DeviceManager.Instance.Init();
    }

    static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the new child's local position instead of its world position.
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Child<T>(Transform parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    /// <summary>
    /// Popups start at alpha 0 with raycasts off, so the host neither prints them nor sends them
    /// commands until their CanvasGroup changes.
    /// </summary>
    static T Popup<T>(Transform parent, string name) where T : Popup
    {
        T pop = Child<T>(parent, name);
        pop.cg = pop.gameObject.AddComponent<CanvasGroup>();
        pop.cg.alpha = 0;
        pop.cg.blocksRaycasts = false;
        pop.containerCG = Child<CanvasGroup>(pop.transform, "Container");
        return pop;
    }

    static LevelItem LevelItemTemplate(Transform parent, string name)
    {
        LevelItem item = Child<LevelItem>(parent, name);
        item.cg = item.gameObject.AddComponent<CanvasGroup>();
        item.nameText = Child<Text>(item.transform, "Name");
        item.progressText = Child<Text>(item.transform, "Progress");
        return item;
    }

    static GameObject UnitTemplate(Transform parent)
    {
        UnitMap unit = Child<UnitMap>(parent, "Unit");
        unit.tran = unit.transform;
        unit.rTran = unit.GetComponent<RectTransform>();
        unit.cg = unit.gameObject.AddComponent<CanvasGroup>();
        unit.space = 10;
        unit.highCG = Child<CanvasGroup>(unit.transform, "High");
        unit.hRTran = unit.highCG.GetComponent<RectTransform>();
        unit.lineCG = Child<CanvasGroup>(unit.transform, "Line");
        unit.lRtran = unit.lineCG.GetComponent<RectTransform>();
        unit.specialCG = Child<CanvasGroup>(unit.transform, "Special");
        return unit.gameObject;
    }
}
