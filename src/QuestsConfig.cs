using UnityEngine;
using System.Collections.Generic;
using TalraTia.Tech.Items;

[CreateAssetMenu(fileName = "QuestsConfig", menuName = "TalraTia/Quests/Config")]
public class QuestsConfig : ScriptableObject
{
    /// <summary>
    /// Global Quest configuration
    /// </summary>
    public int GlobalQuestQuantity; // nb to trigger the global quest
    /// <summary>
    /// Paid after GlobalQuestQuantity quests have been claimed or skipped.
    /// </summary>
    public Reward GlobalQuestReward; // Global quest reward
    public string GlobalQuestText;

    /// <summary>
    /// Local Quest configuration
    /// </summary>
    public List<QuestData> Quests;
    /// <summary>
    /// The number of quests kept active at the same time.
    /// </summary>
    public int QuestQuantity;
}
