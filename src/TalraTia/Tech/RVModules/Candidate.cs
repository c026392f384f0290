using System;

namespace TalraTia.Tech.RVModules
{
    /// <summary>
    /// One entry of a reward picker: the id of a pack. A pack listed several times is as many
    /// times as likely to be picked, and fills as many slices of the wheel.
    /// </summary>
    [Serializable]
    public class Candidate
    {
        public int id;
    }
}
