namespace TalraTia.Tech.ChestRoom
{
    using UnityEngine;

    /// <summary>
    /// This serves as a trigger in the chest hidder animation timeline
    /// to ask the chest room for the reward.
    /// </summary>
    public class ChestAnimationTrigger : MonoBehaviour
    {
        public void ReadyToHide()
        {
            ChestRoom.OnAskForReward.Invoke();
        }
    }
}
