/*
 * Asset type that holds a shared list of GameObject references.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global List gameObject", menuName = "AA/Global Variables/Create Global List gameObject")]
    public class GlobalListGameObject : IGlobalValue<List<GameObject>>
    {

    }
}
