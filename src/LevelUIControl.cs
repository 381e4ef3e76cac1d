/*
 * Runs the level-select panel, which has two views: a grid of 20 levels and a grid of 30 stages
 * for one level. Each view fills its pooled items through LoadManager.LoadSeed and then calls
 * SetData on each item. The CanvasGroup's alpha and raycast blocking show or hide the whole panel.
 * BackFirst hides the panel and returns to the map, and BackSecond switches back to the level
 * grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
public class LevelUIControl : MonoSingleton<LevelUIControl>
{
    public CanvasGroup cg;
    public Transform totalLevelTran;
    public Transform secondLevelTran;
    public Transform totalLevelGrid;
    public Transform secondLevelGrid;
    public LevelItem displayLevelItem;
    public SpriteAtlas atlas;
    public SpriteAtlas atlas7;
    public GameObject levelPrefab;
    public GameObject secondLevelPrefab;
    void Start()
    {
        // The panel starts hidden and ignores clicks until one of the Display methods runs.
        cg.alpha = 0;
        cg.blocksRaycasts = false;
    }

    List<GameObject> levels = new List<GameObject>();
    List<GameObject> secondLevels = new List<GameObject>();
    public void DisplayTotalLevel()
    {
        cg.blocksRaycasts = true;
        cg.alpha = 1;
        totalLevelTran.gameObject.SetActive(true);
        secondLevelTran.gameObject.SetActive(false);

        int count = 20;
        // The loop below reads levels[0] through levels[19], so LoadSeed must leave at least 20
        // items in the list, and levelNames needs at least 20 entries.
        LoadManager.Instance.LoadSeed(levels, totalLevelGrid, count,levelPrefab, true);
        for (int i = 0; i < count; i++)
        {
            levels[i].GetComponent<LevelItem>().SetData(i+1, GlobalManager.Instance.levelNames[i]);
        }
    }
  
    public void DisplaySecondLevel(int _level)
    {
        cg.alpha = 1;
        cg.blocksRaycasts = true;
        totalLevelTran.gameObject.SetActive(false);
        secondLevelTran.gameObject.SetActive(true);

        int count = 30;
        LoadManager.Instance.LoadSeed(secondLevels, secondLevelGrid,count,secondLevelPrefab, true);
        for (int i = 0; i < count; i++)
        {
            Sprite sp = null;
            // Levels 1 to 6 take stage sprites from atlas and level 7 and above from atlas7. Keys
            // look like "3_5" for level 3, stage 5.
            if (_level < 7)
            {
                sp = atlas.GetSprite((_level) + "_" + (i+1));
            }
            else
            {
                sp = atlas7.GetSprite((_level) + "_" + (i + 1));
                
            }
           
            secondLevels[i].GetComponent<SingleLevelItem>().SetData(_level, i + 1,sp);
        }
        // levelNames is zero-based, so level 3 reads index 2.
        displayLevelItem.SetData(_level, GlobalManager.Instance.levelNames[_level-1]);
    }
 
    public void BackSecond()
    {
        // The level grid is shown again without refreshing, so it keeps the data from the last
        // DisplayTotalLevel.
        totalLevelTran.gameObject.SetActive(true);
        secondLevelTran.gameObject.SetActive(false);
        AudioManager.Instance.PlaySound(AudioManager.Instance.clickClip);
    }

    public void BackFirst()
    {
        cg.alpha = 0f;
        cg.blocksRaycasts = false;
        UIControl.Instance.DisplayMap();
        AudioManager.Instance.PlaySound(AudioManager.Instance.clickClip);
    }
}
