/// <summary>
/// What a quest counts: drawings (any, long, small), races ended, races ended with one drawing,
/// minutes played, wins, wins led almost all the way, coins grabbed, arms broken, and comebacks
/// to first place.
/// </summary>
public enum QuestType
{
    DrawXTime,
    DrawXLong,
    DrawXSmall,
    EndXTime,
    DrawOnlyOnceXTime,
    PlayXMinutes,
    WinXTime,
    StayFirstXTime,
    GrabXCoins,
    BreakXArms,
    ComeBackXTime
}
