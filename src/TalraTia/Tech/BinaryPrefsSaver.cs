using UnityEngine;

namespace TalraTia.Tech
{
    /// <summary>
    /// Made by BinaryPrefs on first use; saves them when the game goes to the background, quits or
    /// drops this object.
    /// </summary>
    public class BinaryPrefsSaver : SingletonMB<BinaryPrefsSaver>
    {
        private void OnApplicationPause(bool _paused)
        {
            if (_paused)
                BinaryPrefs.ForceSave();
        }

        private void OnApplicationQuit()
        {
            BinaryPrefs.ForceSave();
        }

        private void OnDestroy()
        {
            BinaryPrefs.ForceSave();
        }
    }
}
