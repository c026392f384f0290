// Stand-in for the device plug-ins: OpenCVWebCam, the webcam face capture, and LeaderboardManager,
// the platform's leaderboard (no camera and no platform service here): state only. The webcam has
// no snapshot, so the image it is asked to update keeps its texture; opening the leaderboard is
// logged.
using UnityEngine;
using UnityEngine.UI;

public class OpenCVWebCam : MonoBehaviour
{
    public void UpdateRawImage(RawImage rawImage)
    {
    }
}

public static class LeaderboardManager
{
    public static void ShowLeaderboardUI()
    {
        Debug.Log("[LeaderboardManager] ShowLeaderboardUI");
    }
}
