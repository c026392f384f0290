/*
 * Holds two shared realtime waits, of half a second and one second, for coroutines to yield.
 * Because they ignore time scale, they still elapse while the game is paused. INIT must run before
 * the fields are read, or they stay null.
 */
using UnityEngine;

public static class WaitForSecondsRealTimeUtil
{
    #region 初始化

    private static bool isInit = false;
    public static WaitForSecondsRealtime waitRealTimeHalfSec;
    public static WaitForSecondsRealtime waitRealTimeOneSec;
    public static void INIT()
    {
        if (!isInit)
        {

            waitRealTimeHalfSec = new WaitForSecondsRealtime(0.5f);
            waitRealTimeOneSec = new WaitForSecondsRealtime(1.0f);
        }
    }
    #endregion
}
