// Stand-in for the publisher SDK's log, CyveBexSdk.Internal.DalmevanLog (the SDK is not available
// here): a tagged line on the console.
using UnityEngine;

namespace CyveBexSdk.Internal
{
    public static class DalmevanLog
    {
        public static void Log(string tag, string message)
        {
            Debug.Log("[" + tag + "] " + message);
        }
    }
}
