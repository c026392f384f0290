/*
 * Declares a bool game event type; all of its behaviour comes from AAGameEventBool.
 */
using UnityEngine;
using TalroDor.Internal.SOEvent;

namespace TalroDor.Internal
{
    public class FixedUpdateBoolEvent : AAGameEventBool
    {

    }
}
