/*
 * A level tile: SetData stores the level, shows its name, dims the tile when the level is above
 * GlobalManager's current level, and fills in progress text. ClickAction treats a dimmed tile as
 * locked and shows a hint; otherwise it opens that level's stage view through LevelUIControl.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelItem : MonoBehaviour
{
    int level;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public Text nameText;
    public Text progressText;
    public CanvasGroup cg;
    public void SetData(int _level,string _name)
    {
        level = _level;
        nameText.text = _name;
        // A locked tile returns early, so its progress text keeps whatever it showed before.
        if (_level > GlobalManager.Instance.level)
        {
            cg.alpha = 0.5f;
            return;
        }
        cg.alpha = 1f;
        if (_level < GlobalManager.Instance.level)
        {
            progressText.text = "30 / 30";
        }
        else
        {
            // idxinLevel minus one is the number of stages done in the current level, e.g.
            // idxinLevel 5 shows "4 / 30".
            progressText.text = (GlobalManager.Instance.idxinLevel-1) + " / 30";
           
        }
    }
    public void ClickAction()
    {
        AudioManager.Instance.PlaySound(AudioManager.Instance.clickClip);
        if (cg.alpha < 1)
        {
            // Locked tiles get one of two hints, depending on whether the level is above
            // MapControl's MaxLevel.
            if (level > MapControl.Instance.MaxLevel)
            {
                HintControl.Instance.DisplayHint("暂未开放!");
            }
            else
            {
                
                HintControl.Instance.DisplayHint("等级不足!");
            }
           
            return;
        }
        if (!vaild)
        {
            return;
        }
        LevelUIControl.Instance.DisplaySecondLevel(level);
    }
    public bool vaild = true;
}
