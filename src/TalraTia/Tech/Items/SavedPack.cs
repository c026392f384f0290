using System;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// The saved record of a pack, by the pack's id.
    /// </summary>
    [Serializable]
    public class SavedPack
    {
        public string id;

        public SavedPack(string _id)
        {
            id = _id;
        }
    }
}
