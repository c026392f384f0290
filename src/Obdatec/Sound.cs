namespace Obdatec
{
    /// <summary>
    /// The game's sound around full-screen ads.
    /// </summary>
    public static class Sound
    {
        /// <summary>
        /// Called when a video ad closes, to turn the game's sound back on. Nothing in the game
        /// turns it off for an ad, so there is nothing to turn back on.
        /// </summary>
        public static void SoundOpen()
        {
        }
    }
}
