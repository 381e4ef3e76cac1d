/*
 * Base popup that animates in and out with DOTween sequences held in one field. Each Show or Hide
 * first kills the running sequence before building its own.
 */
using UnityEngine;
using DG.Tweening;

public class Popup : MonoBehaviour
{
    public CanvasGroup cg;
    public CanvasGroup containerCG;
    public Sequence sequence;
    void Start () {
    }

    public virtual void Show()
    {
        if(sequence !=null){
            sequence.Kill();
        }
        cg.alpha = 0;
        cg.blocksRaycasts = true;
        sequence = DOTween.Sequence();
        sequence.Append(cg.DOFade(1,0.6f));
        // The container starts at a tenth of its size and grows to full size with an overshooting
        // ease while the fade runs, both over 0.6 seconds.
        containerCG.transform.localScale = Vector3.one * 0.1f;
        sequence.Join(containerCG.transform.DOScale(1,0.6f).SetEase(Ease.OutBack));

    }

    public virtual void Hide()
    {
        Hide(null);
    }
    public virtual void Hide(System.Action _cb)
    {
        if(sequence !=null){
            sequence.Kill();
        }
        sequence = DOTween.Sequence();
        sequence.Append(cg.DOFade(0,0.6f));
        // Raycasts stay blocked until the fade-out ends, and the callback runs just before input
        // is released.
        sequence.AppendCallback(()=>
            {
                if(_cb !=null)
                {
                    _cb();
                }
                cg.blocksRaycasts = false;
            });
    }
}
