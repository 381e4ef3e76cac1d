/*
 * Shows one level slot as locked, revealed or marked by comparing its level and index against the
 * progress in GlobalManager. SetData stores the position that ClickAction later uses to close the
 * level UI and build the map.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleLevelItem : MonoBehaviour
{
    public Image Icon;
    public Text idxText;
    public GameObject WhoObj;
    public GameObject LockObj;
    int level;
    int idxinlevel;
    void Start()
    {
    }

    public void SetData(int _level ,int _idxinLevel,Sprite _sprite)
    {
        level = _level;
        idxinlevel = _idxinLevel;
        Icon.sprite = _sprite;
        // All three visuals are hidden first so that exactly one branch below turns a single one
        // back on.
        WhoObj.SetActive(false);
        LockObj.SetActive(false);
        Icon.gameObject.SetActive(false);

        if (_level > GlobalManager.Instance.level)
        {
            LockObj.SetActive(true);
        }
        else if (_level == GlobalManager.Instance.level)
        {
            if(_idxinLevel == GlobalManager.Instance.idxinLevel)
            {
                // For progress 2/3, slot 2/3 shows its icon only when "complete" equals 1, slot
                // 2/4 is locked and slot 2/1 shows its icon.
                if(PlayerPrefs.GetInt("complete") == 1)
                {
                    Icon.gameObject.SetActive(true);
                }
                else
                {
                    WhoObj.SetActive(true);
                }
            }

            else if(_idxinLevel > GlobalManager.Instance.idxinLevel)
            {
                LockObj.SetActive(true);
            }
            else
            {
                Icon.gameObject.SetActive(true);
            }
        }
        else
        {
            Icon.gameObject.SetActive(true);
        }
    }

    public void ClickAction()
    {
        LevelUIControl.Instance.BackFirst();
        MapControl.Instance.GenerateMap(level,idxinlevel);
    }
}
