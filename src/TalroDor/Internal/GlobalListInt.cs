/*
 * Asset type that holds a shared list of ints.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global List int", menuName = "AA/Global Variables/Create Global List int")]
    public class GlobalListInt : IGlobalValue<List<int>>
    {

    }
}
