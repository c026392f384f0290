/*
 * An empty serializable component that also runs in edit mode and gets all its behaviour from
 * AAJoystickInterface.
 */
using UnityEngine;
using TalroDor.Internal;
using System;
using CyveBexSdk.Internal.Analytics;
using CyveBexSdk.Internal.State;
using TalroDor.Internal.Settings;

namespace TalroDor.DrawClimber
{
    [ExecuteInEditMode]
    [Serializable]
    public class AAJoystick : AAJoystickInterface
    {
    }
}
