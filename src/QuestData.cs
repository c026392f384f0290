/*
 * An asset describing one quest: its type, objective target, secondary threshold, reward and the
 * localization keys for its texts.
 */
using UnityEngine;
using TalraTia.Tech.Items;

[CreateAssetMenu(fileName = "QuestData", menuName = "TalraTia/Quests/Data")]
public class QuestData : ScriptableObject
{
    public QuestType Type;
    public float ObjectiveParameter;
    public float SecondaryParameter = 0;
    public Reward Reward;

    public string QuickText;
    public string LongText;
}
