namespace TalraTia.Tool.CalroRexHelper
{
    /// <summary>
    /// What a rewarded video of the meta layer was watched for: a multiplied reward (daily reward,
    /// free chest), a refill of the chest room's keys, a skin.
    /// </summary>
    public enum RewardedVideoType
    {
        None,
        Multiplier,
        Refill,
        Skin
    }
}
