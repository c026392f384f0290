/*
 * The serializable save root: global quest progress, the next sequential quest index and the
 * running quest states.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class QuestsSave
{
    public int GlobalQuestProgress = 0;
    public int CurrentQuestIndex = 0;
    public List<QuestState> CurrentQuests = new List<QuestState>();
}
