/*
 * Serializable frame-timing values; the defaults target 60 fps, with a fixed step of 1/60 s and a
 * maximum delta time of one third of a second.
 */
using System;

namespace TalroDor.Internal.Settings
{
    [Serializable]
    public class FpsSettings
    {
        public int   targetFrameRate = 60;
        public float fixedDeltaTime = 0.016666666f;
        public float maximumDeltaTime = 0.33333334f;
    }
}
