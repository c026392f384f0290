using System.Collections.Generic;

namespace TalraTia.Tech
{
    public static class ListExtensions
    {
        /// <summary>
        /// One element picked with UnityEngine.Random; the default value for an empty list.
        /// </summary>
        public static T GetRandomValue<T>(this IList<T> _list)
        {
            if (_list == null || _list.Count == 0)
                return default;

            return _list[UnityEngine.Random.Range(0, _list.Count)];
        }
    }
}
