/*
 * Progress for one quest. Data is not serialized and is re-linked from DataIndex on load.
 */
using System;

[Serializable]
public class QuestState
{
    [NonSerialized]
    public QuestData Data;
    public int DataIndex;
    public float Progress;

    public bool IsCompleted => Progress >= Data.ObjectiveParameter;
}
