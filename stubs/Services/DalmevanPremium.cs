// Stand-in for the publisher SDK's premium (no-ads) state, CyveBexSdk.Internal.IAP.DalmevanPremium
// (the SDK is not available here). Billing answers unpaid: the player is premium only when a test
// said so through CyveBex.SetPremiumForTests, and EnablePremium grants nothing.
using UnityEngine;

namespace CyveBexSdk.Internal.IAP
{
    public static class DalmevanPremium
    {
        public static bool IsPremium()
        {
            return CyveBex.IsPremium();
        }

        public static void EnablePremium()
        {
            Debug.Log("[CyveBex] EnablePremium: no purchase was paid, the player stays unpaid");
        }
    }
}
