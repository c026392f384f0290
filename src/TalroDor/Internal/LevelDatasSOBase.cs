using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// Base of the data assets a level carries.
    /// </summary>
    public class LevelDatasSOBase : ScriptableObject
    {
    }
}
