/*
 * Holds shared game settings and progress as public fields on one singleton: volume, coins,
 * current level and slot within it, guide flags and UI scale values. The derived properties
 * combine these fields, and useEffect defers to DeviceManager to switch effects off on low-end
 * devices.
 */
using UnityEngine;

/// <summary>
/// 全局管理
/// </summary>
public class GlobalManager : SimpleSingleton<GlobalManager>
{
    public bool GameStart = true;
    public float volume = 1;
    public int maxLevel = 3;
    public int maxidxinLevel = 30;

    public int ConstFrameCnt = 60;

    /// <summary>
    /// Converts level and slot to one running number, counting levels from 1: with 30 slots per
    /// level, level 2 slot 5 gives (2-1)*30+5 = 35.
    /// </summary>
    public int curTopLevelNum { get { return (level - 1) * maxidxinLevel + idxinLevel; } }
    /// <summary>
    /// Reads isLowerDevice without calling Init, so this stays true until DeviceManager has been
    /// initialised.
    /// </summary>
    public bool useEffect {
        get {
            return !DeviceManager.Instance.isLowerDevice;
        }
    }

    public Vector2 canvasValue;
    public Vector2 scaleRateToScene;
    public Vector2 scaleRateToReference;
    public float canvas_Y_Dpi;

    public GameStep gameStep = GameStep.UI;

    //关卡名称 
    public string[] levelNames = {  "公士",
                                    "上造",
                                    "簪袅",
                                    "不更",
                                    "大夫",
                                    "官大夫",
                                    "公大夫",
                                    "公乘",
                                    "五大夫",
                                    "左庶长",
                                    "右庶长",
                                    "左更",
                                    "中更",
                                    "右更",
                                    "少上造",
                                    "大上造",
                                    "驷车庶长",
                                    "大庶长",
                                    "官内侯",
                                    "彻侯"

    };

    public bool isMute = false;
    public bool isSign = false;

    public int coins = 0;
    public int level = 0;
    public int idxinLevel = 0;
    public int[] guides;
    public GuideType customGuideType = GuideType.Order;
    public int FirstGuide() {
        if (customGuideType == GuideType.PlayIsFirst) {
            return 1;
        }
        else {
            return 0;
        }
    }

    /// <summary>
    /// Step 0 counts as done under PlayIsFirst without reading guides; every other case indexes
    /// guides, which must be assigned and long enough to hold the step.
    /// </summary>
    public bool isGuided(int _step) {
        if (_step == 0 && customGuideType == GuideType.PlayIsFirst) {
            return true;
        }
        return guides[_step] == 1;
    }

    public Vector3 firstGuidePos;
    public Transform firstGuideTarget;

    public string loadfail = "Video can not be loaded";
    public string coin_not_enough = "Not enough coins.";
    public string star_not_enough = "Not enough stars.";

    public System.Type GetType(string _type) {
        return System.Type.GetType(_type);
    }

    public GameStep lgameStep;
}
