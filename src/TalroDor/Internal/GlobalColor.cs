/*
 * Asset type that holds a shared Color; FadeManager reads its fade colors through Get and Set.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace TalroDor.Internal
{
    /// <summary>
    /// This JetBrains annotation tells code analysis not to compare instances with the equality
    /// operator.
    /// </summary>
    [CannotApplyEqualityOperator]
    [CreateAssetMenu(fileName = "new Global Color", menuName = "AA/Global Variables/Create Global Color")]
    public class GlobalColor : IGlobalValue<Color>
    {

    }
}
