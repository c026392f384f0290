/*
 * Declares an empty public class with no members or behavior.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using Obdatec.Extend;
namespace Obdatec
{
    public class AssemblyCreate
    {
    }

}
