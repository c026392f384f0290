/*
 * Named subclass of AAGameEventListenerBool that adds no members of its own.
 */
using TalroDor.Internal.SOEvent;
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal
{
    public class UpdateBoolEventListener : AAGameEventListenerBool
    {
    }
}
