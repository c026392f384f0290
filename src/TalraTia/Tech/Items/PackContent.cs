using System;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// One line of a pack: the id of an item and how many of it.
    /// </summary>
    [Serializable]
    public class PackContent
    {
        public int id;
        public int amount;
    }
}
