/// <summary>
/// 游戏步骤--大对象层面
/// </summary>

public enum GameStep
{
    LOGIN = 0,
    UI,
    PLAY,
}


public enum GuideType
{
    /// <summary>
    /// Null is 0, so an unset GuideType reads as Null.
    /// </summary>
    Null = 0,
    //首页引导
    Order,
    //是否第一次游戏
    PlayIsFirst,
}
