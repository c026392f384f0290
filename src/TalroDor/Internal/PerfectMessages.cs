using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// Congratulation words shown after a good move.
    /// </summary>
    public static class PerfectMessages
    {
        static readonly string[] messages = { "Perfect!", "Great!", "Amazing!", "Awesome!", "Incredible!" };

        public static string GetPerfectMessage()
        {
            return messages[Random.Range(0, messages.Length)];
        }
    }
}
