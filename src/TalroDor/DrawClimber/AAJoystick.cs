using UnityEngine;
using TalroDor.Internal;
using System;
using CyveBex.Internal.Analytics;
using CyveBex.Internal.State;
using TalroDor.Internal.Settings;

namespace TalroDor.DrawClimber
{
    [ExecuteInEditMode]
    [Serializable]
    public class AAJoystick : AAJoystickInterface
    {
    }
}
