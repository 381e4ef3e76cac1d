using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The one-stroke map: builds a stage's tiles, follows the player's path and finishes the stage.
/// </summary>
public class MapControl : MonoSingleton<MapControl>
{
    public CanvasGroup cg;
    public Transform gridParent;
    public Transform highParent;
    public Transform lineParent;
    public Transform specialParent;
    public GameObject unitPrefab;
    public int mapWidth = 540;

    public bool mapping;
    public bool solo;
    public FillState fstate = FillState.Null;

    MapsJson mapsJson;
    List<GameObject> unitPool = new List<GameObject>();
    // The solution's tiles in its order, and the player's path, which begins at the start tile.
    List<UnitMap> solution = new List<UnitMap>();
    List<UnitMap> units = new List<UnitMap>();
    Sequence sequence;
    int curLevel;
    int curIdx;

    public int MaxLevel { get { return GlobalManager.Instance.maxLevel; } }

    void Start()
    {
        GlobalManager.Instance.level = PlayerPrefs.GetInt("level", 1);
        GlobalManager.Instance.idxinLevel = PlayerPrefs.GetInt("idxinLevel", 1);
        GenerateMap(GlobalManager.Instance.level, GlobalManager.Instance.idxinLevel);
    }

    public void GenerateMap(int _level, int _idx)
    {
        if (mapsJson == null)
        {
            mapsJson = JsonUtility.FromJson<MapsJson>((Resources.Load("maps") as TextAsset).text);
        }
        MapJson map = mapsJson.maps[(_level - 1) * GlobalManager.Instance.maxidxinLevel + _idx - 1];
        curLevel = _level;
        curIdx = _idx;
        if (sequence != null)
        {
            sequence.Kill();
        }
        fstate = FillState.Null;
        solo = false;
        mapping = true;
        units.Clear();

        LoadManager.Instance.SetSeedActive(false, 0, unitPool);
        while (unitPool.Count < map.path.Length)
        {
            unitPool.Add(LoadManager.Instance.LoadObj(gridParent, unitPrefab, false));
        }
        // Tiles left over bring their overlays back from the shared parents; SetData resets the rest.
        for (int i = map.path.Length; i < unitPool.Count; i++)
        {
            unitPool[i].GetComponent<UnitMap>().Reset();
        }
        // Tiles are made row by row; the solution then lists them in the path's order.
        List<int> cells = new List<int>(map.path);
        cells.Sort();
        Dictionary<int, UnitMap> cellUnits = new Dictionary<int, UnitMap>();
        int width = mapWidth / Math.Max(map.row, map.col);
        for (int i = 0; i < cells.Count; i++)
        {
            UnitJson uj = new UnitJson { n_row = cells[i] / map.col, n_col = cells[i] % map.col, state = cells[i] == map.path[0] ? 1 : 0 };
            unitPool[i].name = uj.n_row + "_" + uj.n_col;
            unitPool[i].SetActive(true);
            cellUnits[cells[i]] = unitPool[i].GetComponent<UnitMap>();
            cellUnits[cells[i]].SetData(uj, map.row, map.col, cells.Count, width);
        }
        solution.Clear();
        foreach (int cell in map.path)
        {
            solution.Add(cellUnits[cell]);
        }
    }

    public void AddToUnits(UnitMap _unit)
    {
        units.Add(_unit);
        _unit.SetState(true);
    }

    // Cuts the player's path back to its first _count tiles.
    void CutUnits(int _count)
    {
        for (int i = units.Count - 1; i >= _count; i--)
        {
            units[i].SetState(false);
            units.RemoveAt(i);
        }
    }

    public void SetFillState(FillState _state, UnitMap _unit)
    {
        if (_state == FillState.Begin)
        {
            if (sequence != null)
            {
                sequence.Kill();
            }
            solo = false;
            foreach (UnitMap u in solution)
            {
                u.SetSpecialState(false);
            }
            int idx = units.IndexOf(_unit);
            if (idx >= 0)
            {
                CutUnits(idx + 1);
                fstate = FillState.Begin;
            }
        }
        else if (_state == FillState.Move)
        {
            MoveTo(_unit);
        }
        else if (_state == FillState.End)
        {
            fstate = FillState.Null;
            if (units.Count == solution.Count)
            {
                Complete();
            }
        }
    }

    void MoveTo(UnitMap _unit)
    {
        UnitMap head = units[units.Count - 1];
        // Back onto the tile before the head: the head leaves the path.
        if (units.Count > 1 && _unit == units[units.Count - 2])
        {
            CutUnits(units.Count - 1);
            return;
        }
        int dr = _unit.unitJson.n_row - head.unitJson.n_row;
        int dc = _unit.unitJson.n_col - head.unitJson.n_col;
        if (units.Contains(_unit) || Math.Abs(dr) + Math.Abs(dc) != 1)
        {
            return;
        }
        fstate = FillState.Move;
        // The highlight runs from the head's facing edge to the new tile's far edge.
        Vector3 from = dc > 0 ? head.right : dc < 0 ? head.left : dr > 0 ? head.top : head.bottom;
        Vector3 to = dc > 0 ? _unit.right : dc < 0 ? _unit.left : dr > 0 ? _unit.top : _unit.bottom;
        Vector3 size = _unit.right - _unit.left + _unit.top - _unit.bottom;
        _unit.hRTran.localPosition = (from + to) * 0.5f;
        _unit.hRTran.sizeDelta = new Vector2(dc != 0 ? Math.Abs(to.x - from.x) : size.x, dr != 0 ? Math.Abs(to.y - from.y) : size.y);
        // The line joins the two centres.
        Vector3 a = head.tran.localPosition;
        Vector3 b = _unit.tran.localPosition;
        _unit.lRtran.localPosition = (a + b) * 0.5f;
        _unit.lRtran.sizeDelta = new Vector2(Math.Max(Math.Abs(b.x - a.x), 8), Math.Max(Math.Abs(b.y - a.y), 8));
        AddToUnits(_unit);
    }

    // Every tile is on the path: the map collapses, the progress moves on if this was the current
    // stage, and then the current stage's map is shown.
    void Complete()
    {
        mapping = false;
        foreach (UnitMap u in units)
        {
            u.MoveCenter();
        }
        GlobalManager gm = GlobalManager.Instance;
        if (curLevel == gm.level && curIdx == gm.idxinLevel)
        {
            if (gm.idxinLevel < gm.maxidxinLevel)
            {
                gm.idxinLevel++;
            }
            else if (gm.level < MaxLevel)
            {
                gm.level++;
                gm.idxinLevel = 1;
            }
            else
            {
                PlayerPrefs.SetInt("complete", 1);
            }
            PlayerPrefs.SetInt("level", gm.level);
            PlayerPrefs.SetInt("idxinLevel", gm.idxinLevel);
        }
        sequence = DOTween.Sequence();
        sequence.AppendInterval(0.4f);
        sequence.AppendCallback(() => GenerateMap(gm.level, gm.idxinLevel));
    }

    /// <summary>
    /// Shows the solution: the path is cut back to the start and each tile's overlay lights in the
    /// solution's order. False while the map is off or a solution is being shown.
    /// </summary>
    public bool DisplaySolo()
    {
        if (!mapping || solo)
        {
            return false;
        }
        solo = true;
        CutUnits(1);
        sequence = DOTween.Sequence();
        foreach (UnitMap u in solution)
        {
            sequence.Append(u.specialCG.DOFade(1, 0.2f));
        }
        sequence.AppendCallback(() => solo = false);
        return true;
    }
}
