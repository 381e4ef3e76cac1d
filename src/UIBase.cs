using UnityEngine;

public class UIBase : MonoBehaviour
{
    /// <summary>
    /// Shows (alpha above 0) or hides this UI through its CanvasGroup; false where it has none.
    /// </summary>
    public bool SetCG(float _alpha)
    {
        CanvasGroup cg = GetComponent<CanvasGroup>();
        if (cg == null)
        {
            return false;
        }
        cg.alpha = _alpha;
        cg.blocksRaycasts = _alpha > 0;
        return true;
    }
}
