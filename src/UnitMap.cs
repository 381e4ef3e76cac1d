/*
 * One cell of a grid map. SetData sizes and places it by row and column, plays a staggered pop-in
 * and moves its highlight, line and special overlays under MapControl's shared parents. SetState
 * and SetSpecialState fade those overlays, and MoveCenter pulls them back and shrinks the cell
 * toward the grid center. Pointer down, enter and up pass the cell to MapControl's fill state only
 * while mapping is on.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UnitMap : MonoBehaviour
{
    public UnitJson unitJson;
    public float space;
    public Transform tran;
    public CanvasGroup cg;
    public Image normalImage;

    public RectTransform rTran;
    public RectTransform hRTran;
    public CanvasGroup highCG;
    Vector2 ori_h_size = Vector2.zero;

    public RectTransform lRtran;
    public CanvasGroup lineCG;

    public CanvasGroup specialCG;

    /// <summary>
    /// Edge points of the highlight, half of ori_h_size out from the cell's local position along
    /// its own axes. Before SetData sets the size, they equal the position.
    /// </summary>
    public Vector3 right{
        get{
            return tran.localPosition + tran.right * (ori_h_size.x * 0.5f);
        }
    }

    public Vector3 left{
        get{
            return tran.localPosition - tran.right * (ori_h_size.x * 0.5f);
        }
    }

    public Vector3 top{
        get{
            return tran.localPosition + tran.up * (ori_h_size.y * 0.5f);
        }
    }

    public Vector3 bottom{
        get{
            return tran.localPosition - tran.up * (ori_h_size.y * 0.5f);
        }
    }

    void Start () {
        
    }

    /// <summary>
    /// Puts the overlays back under tran and hides them at once, so a reused cell starts clean
    /// before SetData places it again.
    /// </summary>
    public void Reset()
    {
        lRtran.SetParent(tran);
        hRTran.SetParent(tran);
        hRTran.localPosition = Vector3.zero;

        specialCG.transform.SetParent(tran);
        specialCG.transform.localPosition = Vector3.zero;

        SetState(false,true);
        SetSpecialState(false,true);
    }

    public void SetData(UnitJson _uj,int _row,int _col,int _cnt,int _width)
    {
        Reset();
        unitJson = _uj;

        rTran.sizeDelta = new Vector2(_width,_width);

        float distanceX = rTran.sizeDelta.x + space;
        float distanceY = rTran.sizeDelta.y + space;
        // offset centers the grid on its parent. With _col 3 and distanceX 110, offset.x is 110,
        // so columns 0, 1 and 2 land at -110, 0 and 110.
        Vector3 offset = new Vector3((_col - 1) * 0.5f * distanceX , (_row - 1) * 0.5f * distanceY ,0);
        transform.localPosition = new Vector3(_uj.n_col * distanceX,_uj.n_row *distanceY,0) - offset;
        transform.localScale = Vector3.one;
        cg.alpha = 1;

        // The highlight is 90% of the cell width, for example 90 for a width of 100, and this size
        // sets the edge properties.
        ori_h_size = new Vector2(_width * 0.9f,_width * 0.9f);
        hRTran.sizeDelta = ori_h_size;

        // Cells with state 1 register with MapControl and keep their overlays local. Other cells
        // move highlight and line under the map's shared parents.
        if(_uj.state == 1)
        {
            MapControl.Instance.AddToUnits(this);
        }
        else
        {
            hRTran.SetParent(MapControl.Instance.highParent);
            lRtran.SetParent(MapControl.Instance.lineParent);
        }

        specialCG.transform.SetParent(MapControl.Instance.specialParent);

        tran.localScale = Vector3.one * 0.01f;
        // The delay is longest for the first cell. On a 3 by 3 grid, cell (0,0) waits 9 × 0.03 =
        // 0.27 s, and cell (2,2) waits (9 − 8) × 0.03 = 0.03 s.
        tran.DOScale(1,0.16f).SetEase(Ease.Linear).SetDelay((_row * _col - (unitJson.n_row * _col + unitJson.n_col))* 0.03f);
    }

    public void SetState(bool _state, bool _immidiate = false)
    {
        // Killing the running fade first keeps it from overwriting the immediate value or the new
        // fade.
        highCG.DOKill();
        float _to = _state ? 1: 0;  
        if(_immidiate)
        {
            highCG.alpha = _to;
        }
        else
        {
            highCG.DOFade(_to,0.5f);
        }

        lineCG.DOKill();
        // The line shows only for cells whose state is not 1, while the highlight follows _state
        // alone.
        _to = _state && unitJson.state!=1 ? 1 : 0;
        if(_immidiate)
        {
            lineCG.alpha = _to;
        }
        else
        {
            lineCG.DOFade(_to,0.5f);
        }
    }

    public void SetSpecialState(bool _state, bool _immidiate = false)
    {
        specialCG.DOKill();
        float _to = _state ? 1: 0;  
        if(_immidiate)
        {
            specialCG.alpha = _to;
        }
        else
        {
            specialCG.DOFade(_to,0.5f);
        }


    }

    public void MoveCenter()
    {
        lineCG.DOKill();
        lRtran.SetParent(tran);
        lineCG.DOFade(0,0.16f);

        hRTran.DOKill();
        hRTran.SetParent(tran);
        hRTran.DOLocalMove(Vector3.zero,0.16f);
        hRTran.DOSizeDelta(rTran.sizeDelta,0.16f);

        specialCG.DOKill();
        specialCG.transform.SetParent(tran);
        specialCG.DOFade(0,0.16f);

        // Moves the cell to 45 units from the center along its current direction. A cell exactly
        // at the center has a zero normalized vector, so it stays at the origin.
        Vector3 pos = rTran.localPosition;
        rTran.DOScale(0.32f,0.2f);
        rTran.DOLocalMove(pos.normalized * 45,0.2f);

        cg.DOFade(0,0.36f);
    }

    public void PointDown()
    {
        if(!MapControl.Instance.mapping)
        {
            return;
        }
        MapControl.Instance.SetFillState(FillState.Begin,this);
    }

    public void PointEnter()
    {
        if(!MapControl.Instance.mapping)
        {
            return;
        }
        // Move is reported only after a fill has begun, that is while fstate is not Null.
        if(MapControl.Instance.fstate == FillState.Null)
        {
            return;
        }
        MapControl.Instance.SetFillState(FillState.Move, this);
    }

    public void PointUp()
    {
        if(!MapControl.Instance.mapping)
        {
            return;
        }
        MapControl.Instance.SetFillState(FillState.End, this);
    }
}
