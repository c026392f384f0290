// Stand-in for UnityEngine.Gizmos and QualitySettings (the Unity engine is not available here):
// nothing is drawn; the settings are kept until a new launch.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color = Color.white;

        static Gizmos() { EngineLoop.onReset += () => color = Color.white; }

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;

        static QualitySettings() { EngineLoop.onReset += () => vSyncCount = 1; }
    }
}
