/*
 * Shows a text hint by fading its canvas group in over half a second, then out again after durTime
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HintControl : MonoSingleton<HintControl>
{
    public CanvasGroup cg;
    public Text text;
    void Start () {
    }

    void Update () {
    }

    public void DisplayHint(string _str,float durTime = 2)
    {
        text.text = _str;
        // Stops fades still running from an earlier hint, so a new hint restarts from transparent.
        cg.DOKill();
        cg.alpha = 0;
        cg.DOFade(1,0.5f);
        cg.DOFade(0,0.5f).SetDelay(durTime);
    }
}
