/*
 * Drives the main HUD: a coin count saved in PlayerPrefs and mirrored in GlobalManager, buttons
 * that switch between the map and the level list, and a paid light action. The map is shown or
 * hidden by setting MapControl's mapping flag, canvas alpha and raycast blocking together.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class UIControl : MonoSingleton<UIControl>
{
    public LookAdsPop adspop;
    public CanvasGroup LightCG;
    public Text HintTex;
    public Text CoinsTex;
    public RectTransform CoinTran;
    public Text TimeTex;
    public bool DisplayUI;
    public RectTransform canvasRTran;
    public GameObject ButtonParent;

	// Use this for initialization
	private void Awake()
    {
        RefreshCoins(0, 0);
	}
	
    void Start(){
        
    }

    public void RefreshCoins(int _type,int _val)
    {
        // _type 0 reloads coins from PlayerPrefs, with 50 when nothing is saved. _type 1 adds
        // _val, which may be negative, and saves the result. Any other type only redraws the text.
        if (_type == 0)
        {
            GlobalManager.Instance.coins = PlayerPrefs.GetInt("coins", 50);
        }
        else if(_type == 1)
        {
            GlobalManager.Instance.coins += _val;
            PlayerPrefs.SetInt("coins", GlobalManager.Instance.coins);
        }
        CoinsTex.text = GlobalManager.Instance.coins.ToString();
    }

    public void MainAction()
    {
        AudioManager.Instance.PlaySound(AudioManager.Instance.clickClip);
        // While solo is set, the map stays up and the level list is not shown.
        if(MapControl.Instance.solo)
        {
            return;
        }
        MapControl.Instance.mapping = false;
        MapControl.Instance.cg.blocksRaycasts = false;
        MapControl.Instance.cg.alpha = 0;
        LevelUIControl.Instance.DisplayTotalLevel();
    }

    public void DisplayMap()
    {
        MapControl.Instance.mapping = true;
        MapControl.Instance.cg.blocksRaycasts = true;
        MapControl.Instance.cg.alpha = 1;
    }

    public void LightAction()
    {
        AudioManager.Instance.PlaySound(AudioManager.Instance.clickClip);
        if(!MapControl.Instance.mapping)
        {
            return;
        }
        // Costs 200 coins, taken only when DisplaySolo reports success, so 250 coins become 50.
        // With fewer coins the ads popup opens instead.
        if(GlobalManager.Instance.coins >= 200)
        {
            if(MapControl.Instance.DisplaySolo())
            {
                RefreshCoins(1,-200);
            }
        }
        else
        {
            adspop.Show();
        }
    }

    public void SetButtonState(bool _state)
    {
        DisplayUI = _state;
        ButtonParent.SetActive(_state);
    }

    public void GameEnd(int _type)
    {
    }
}
