/*
 * Serializable flags for one theme: whether it is current, completed or locked.
 */
namespace TalroDor.Internal
{
    using UnityEngine;
    using UnityEngine.UI;

    [System.Serializable]
    public class IThemeData
    {
        public bool isCurrent;
        public bool isCompleted;
        public bool isLocked;
    }

}
