using System.Collections.Generic;
using TalroDor.DrawClimber;
using TalroDor.DrawClimber.Upgrade;
using TalroDor.Internal;
using TalroDor.Internal.ABTests;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Host
{
    /// <summary>
    /// A launch of the game on the phone: the project's settings (layers, build scenes, Resources,
    /// assets), then the first scene.
    /// </summary>
    public static class Launcher
    {
        public const int Boot = 0, Sdk = 1, Game = 2;

        public static void Launch()
        {
            EngineLoop.Reset();
            // The phone's language, if the environment names one (English, French, Japanese, Chinese, Korean).
            if (System.Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE") is string language)
                Application.SetSystemLanguage(System.Enum.Parse<SystemLanguage>(language));
            EngineLoop.UseLoopContext();
            Editor.NewLaunch();
            EngineLoop.SetLayerName(8, "DrawingPlane");
            EngineLoop.SetLayerName(9, "Player");
            EngineLoop.SetLayerName(10, "PORTION_END_POSITION");
            EngineLoop.SetLayerName(11, "Ground");
            EngineLoop.SetLayerName(12, "Spline");
            Assets.Create();
            EngineLoop.AddScene(Boot, "Boot", Scenes.BuildBoot);
            EngineLoop.AddScene(Sdk, "Sdk", Scenes.BuildSdk);
            EngineLoop.AddScene(Game, "Game", Scenes.BuildGame);
            SceneManager.LoadScene(Boot);
            EngineLoop.Step();
        }
    }
}
