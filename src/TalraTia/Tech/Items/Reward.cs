using UnityEngine;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// A pack given as a reward: a day of the daily reward, a quest, a chest.
    /// </summary>
    [CreateAssetMenu(fileName = "Reward", menuName = "TalraTia/Items/Pack/Reward")]
    public class Reward : Pack
    {
    }
}
