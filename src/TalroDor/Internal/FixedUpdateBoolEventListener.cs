/*
 * Declares a listener type for bool game events; all of its behaviour comes from
 * AAGameEventListenerBool.
 */
using UnityEngine;
using UnityEngine.Events;
using TalroDor.Internal.SOEvent;

namespace TalroDor.Internal
{
    public class FixedUpdateBoolEventListener : AAGameEventListenerBool
    {
    }
}
