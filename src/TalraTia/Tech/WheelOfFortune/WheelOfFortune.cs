using TalraTia.Tech.RVModules;

namespace TalraTia.Tech.WheelOfFortune
{
    /// <summary>
    /// The wheel's module: a watched rewarded video pays for one spin. WheelOfFortuneVisual lays
    /// out the candidates while idle, spins onto the picked one while playing, then calls
    /// Complete, which grants it and hides the wheel.
    /// </summary>
    public class WheelOfFortune : RVModule
    {
        public override void OnShow()
        {
            base.OnShow();
            DisplayRVButton();
        }

        protected override void OnRVCompleted()
        {
            buttonHub.Hide();
            Play();
        }
    }
}
