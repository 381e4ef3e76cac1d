/// <summary>
/// Lists the stages of a rewarded video ad, from loading to reward.
/// </summary>
public enum AdsStep
{
    //默认
    Null = 0,

    //激励视频
    RewardTimeOut = 1,
    RewardLoadFail = 2,
    RewardLoadSucess = 3,
    /// <summary>
    /// Implicit values continue from 3: RewardStart 4, RewardClosed 5, RewardSucess 6.
    /// </summary>
    RewardStart,
    RewardClosed,
    RewardSucess,
}
