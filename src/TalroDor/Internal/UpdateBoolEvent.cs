/*
 * Named subclass of AAGameEventBool that adds no members of its own.
 */
using TalroDor.Internal.SOEvent;
using UnityEngine;

namespace TalroDor.Internal
{
    public class UpdateBoolEvent : AAGameEventBool
    {

    }
}
