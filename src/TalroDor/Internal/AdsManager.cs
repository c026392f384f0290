using System;
using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// The rewarded videos of AASauce, on its GameObject: it asks the publisher SDK (CyveBex)
    /// whether a video is ready and shows it.
    /// </summary>
    public class AdsManager : MonoBehaviour
    {
        /// <summary>
        /// Called from AASauce.Start. The SDK loads its videos itself, so there is nothing to set up.
        /// </summary>
        public void DOStart()
        {
        }

        public bool IsReadyRewardedVideo(string placement)
        {
            return CyveBex.IsRewardedVideoAvailable(placement);
        }

        public void ShowRewardedVideo(Action<bool> onComplete, string placement)
        {
            CyveBex.ShowRewardedVideo(onComplete, placement);
        }
    }
}
