using System.IO;
using CyveBexSdk.Internal.CalroRex.RemoteConfig;
using Game.Host;
using TalraTia.Tech.ChestRoom;
using TalroDor.DrawClimber;
using TalroDor.Internal.UI;

namespace Game.Tests
{
    /// <summary>
    /// A launch of the game from its start, built by the start program's scenes and driven by its
    /// commands.
    /// </summary>
    public abstract class StartTest : EngineTest
    {
        readonly StringWriter output = new StringWriter();
        protected readonly Commands commands;

        /// <summary>The drag of the README's example, across the drawing plane.</summary>
        protected const string Drag = "drag 300,700 400,750 500,800 600,850 700,800 800,750";

        protected StartTest()
        {
            Relaunch();
            commands = new Commands(output);
        }

        /// <summary>
        /// A new launch on the same saved data; a new process starts with the A/B switches not yet
        /// published, the remote config not yet asked, no offline return checked and the chest
        /// room's delegates empty.
        /// </summary>
        protected void Relaunch()
        {
            SetStatic(typeof(ABTestHandler), "isInit", false);
            SetStatic(typeof(ABTestHandler), "instance", null);
            SetStatic(typeof(RemoteConfigManager), "_instance", null);
            SetStatic(typeof(UICollectOfflineEarningsContainer), "alreadyChecked", false);
            foreach (var chestRoomDelegate in new[] { "OnUseKey", "OnAskForReward", "OnTriggerItemAnimator" })
                SetStatic(typeof(ChestRoom), chestRoomDelegate, null);
            Launcher.Launch();
        }

        protected string Show()
        {
            output.GetStringBuilder().Clear();
            commands.Run("show");
            return output.ToString();
        }

        /// <summary>
        /// A win, the drawing's boost over: the player first over the finish line, the ramp, its
        /// lip, the landing zone and the landing; then the success panel.
        /// </summary>
        protected void WinOverTheRamp(string arrival)
        {
            commands.Run("wait 4");
            foreach (var piece in new[] { "FinishLine", "EndGameJump", "JumpStart", arrival, "Landing" })
                commands.Run("touch Player(Clone) " + piece);
            commands.Run("wait 1");
        }

        /// <summary>The README's example up to the drawn arm: the level opens, the run starts, the drag draws.</summary>
        protected void StartAndDraw()
        {
            commands.Run("wait 2");
            commands.Run("click StartButton");
            commands.Run("wait 0.5");
            commands.Run(Drag);
        }
    }
}
