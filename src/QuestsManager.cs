/*
 * Owns quest progress. It loads the saved QuestsSave, keeps exactly Config.QuestQuantity running
 * quests, turns game events into progress, and pays out or replaces quests on claim or skip. Awake
 * sets the static Instance unless the QUESTS flag is initialized and off, moves any save from the
 * old key to the new one, and loads. Each game hook checks the flag. The per-run counters are
 * reset in OnGameStart and read when a game ends. Save writes to BinaryPrefs after claims, skips
 * and game ends, but not after each trigger.
 */
using TalroDor.Internal;
using System;
using UnityEngine;
using TalraTia.Tech;
using TalroDor.DrawClimber;

public class QuestsManager : MonoBehaviour
{
    public static QuestsManager Instance;

    public const string QUEST_SAVE_OLD_TAG = "Vooodoo:Quest_save";
    public const string QUEST_SAVE_NEW_TAG = "DalmevanQuestSave";

    public QuestsConfig Config;

    [SerializeField] private GlobalPlayerPrefsInt OfflineEarningsLevel;
    private QuestsSave _currentSave;

    public QuestsSave CurrentSave => _currentSave;

    private int _drawCount;
    private float _initialTime;
    private int _twicePositionTime;

    private void Awake()
    {
        if (ABTestHandler.isInit && !ABTestHandler.instance.QUESTS)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        // If data exists under the old key, it is copied to the new key and the old key is
        // deleted, so LoadQuests reads only the new key.
        string currentString = BinaryPrefs.GetString(QUEST_SAVE_OLD_TAG, "");

        if (!string.IsNullOrEmpty(currentString))
        {
            BinaryPrefs.SetString(QUEST_SAVE_NEW_TAG, currentString);
            BinaryPrefs.DeleteKey(QUEST_SAVE_OLD_TAG);
        }
        LoadQuests();
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    private void LoadQuests()
    {
        string saveInformation = BinaryPrefs.GetString(QUEST_SAVE_NEW_TAG, "");
        
        // Reset first, so that an empty save falls through to a fresh QuestsSave below.
        _currentSave = null;

        if(!string.IsNullOrEmpty(saveInformation))
        {
            _currentSave = JsonUtility.FromJson<QuestsSave>(saveInformation);
        }

        if(_currentSave == null)
        {
            _currentSave = new QuestsSave();
            _currentSave.CurrentQuestIndex = 0;
            _currentSave.GlobalQuestProgress = 0;
        }
        else
        {
            // Data is not saved, so each state is re-linked by DataIndex. States whose index is
            // beyond the current config are removed, and i-- keeps the loop on the next element.
            // For example, with 3 configured quests, saved indices [1,4,2] become [1,2].
            for(int i = 0; i < _currentSave.CurrentQuests.Count; i++)
            {
                QuestState state = _currentSave.CurrentQuests[i];
                if(Config.Quests.Count <= state.DataIndex)
                {
                    // Means that there is less quests now, we must remove those.
                    _currentSave.CurrentQuests.RemoveAt(i--);
                }
                else
                {
                    state.Data = Config.Quests[state.DataIndex];
                }
            }

            // Remove surplus CurrentQuests
            while(_currentSave.CurrentQuests.Count > Config.QuestQuantity)
            {
                // The oldest entries at the front are dropped first.
                _currentSave.CurrentQuests.RemoveAt(0);
            }
        }

        // Here we should have exactly Config.QuestQuantity quests, so we fill to get the exact amount
        while(_currentSave.CurrentQuests.Count < Config.QuestQuantity)
        {
            // Every state is re-linked before this fill, which matters because GetNextQuest reads
            // Data.Type of the running quests.
            _currentSave.CurrentQuests.Add(GetNextQuest());
        }

    }

    // Get next Quest according to randomizer
    public QuestState GetNextQuest()
    {
        // While CurrentQuestIndex is below the config count, quests are handed out in config order
        // with no type check. After that, random picks whose type is already running are rejected.
        // remainingTries counts down from 5, and the seventh draw is accepted even if its type
        // repeats. In Claim and Skip the slot being replaced is still in the list, so its own type
        // counts as running.
        QuestState quest = null;
        int remainingTries = 5;
        while(quest == null)
        {
            // order the list the first time, random after
            if(_currentSave.CurrentQuestIndex >= Config.Quests.Count)
            {
                int index = UnityEngine.Random.Range(0, Config.Quests.Count);
                QuestData data = Config.Quests[index];

                bool questTypeIsAlreadyInSave = false;

                foreach(QuestState alreadyRunningQuest in _currentSave.CurrentQuests)
                {
                    if(alreadyRunningQuest.Data.Type == data.Type)
                    {
                        questTypeIsAlreadyInSave = true;
                        break;
                    }
                }

                if(!questTypeIsAlreadyInSave || remainingTries < 0)
                {
                    quest = new QuestState();
                    quest.Data = data;
                    quest.DataIndex = index;
                }

            }
            else
            {
                QuestData currentQuestData = Config.Quests[_currentSave.CurrentQuestIndex];
                quest = new QuestState();
                quest.Data = currentQuestData;
                quest.DataIndex = _currentSave.CurrentQuestIndex;
            }
            remainingTries--;
        }


        // The index rises on every call, random picks included, so the ordered phase never comes
        // back.
        _currentSave.CurrentQuestIndex++;

        return quest;
    }

    public void Save()
    {
        try
        {
            // Serialization or storage errors are logged and not rethrown.
            string saveInformation = JsonUtility.ToJson(_currentSave);
            BinaryPrefs.SetString(QUEST_SAVE_NEW_TAG, saveInformation);
        }
        catch(Exception e)
        {
            Debug.LogError("Something went wrong in Quest saving " + e);
        }
    }


    public void ClaimGlobalQuest()
    {
        int amount = GlobalQuestRealPrice();

        QuestsView.Instance.ShowReward(amount);

        // Progress is reset to 0 after the scaled global reward is shown.
        _currentSave.GlobalQuestProgress = 0; 
        Save();
    }

    public void Claim(int index)
    {
        QuestState quest = _currentSave.CurrentQuests[index];

        // Quests below their objective are ignored, so an early claim does nothing.
        if (quest.Progress < quest.Data.ObjectiveParameter)
        {
            return;
        }


        int amount = QuestRealPrice(quest.Data);

        QuestsView.Instance.ShowReward(amount);




        // The slot is replaced in place, which keeps the indices of the other rows stable for
        // QuestUIElement.
        _currentSave.CurrentQuests[index] = GetNextQuest();
        _currentSave.GlobalQuestProgress++;

        Save();
    }

    public int QuestRealPrice(QuestData quest)
    {
        int amount = quest.Reward.contents[0].amount;

        // Only the first reward content is used. It is scaled by 1 + level/10 and rounded down to
        // a multiple of 5. For example, amount 33 at level 4 gives 46.2, and 46.2 − 1.2 = 45.
        float a = ((1f + OfflineEarningsLevel.value / 10f) * amount);
        return (Mathf.RoundToInt(a - (a % 5)));
    }

    public int GlobalQuestRealPrice()
    {
        int amount = Config.GlobalQuestReward.contents[0].amount;

        float a = ((1f + OfflineEarningsLevel.value / 10f) * amount);
        // The same scaling, rounded down to a multiple of 10. For example, 75 at level 5 gives
        // 112.5, and 112.5 − 2.5 = 110.
        return (Mathf.RoundToInt(a - (a % 10)));
    }

    public void Skip(int index)
    {
        // A skip pays the same reward as a claim and advances the global quest, whatever the
        // progress.
        QuestState quest = _currentSave.CurrentQuests[index];

        int amount = QuestRealPrice(quest.Data);

        QuestsView.Instance.ShowReward(amount);

        _currentSave.CurrentQuests[index] = GetNextQuest();
        _currentSave.GlobalQuestProgress++;

        Save();
    }

    public bool HasQuestToClaim()
    {
        // This returns false before any save has loaded.
        if(_currentSave == null)
        {
            return false;
        }

        foreach (QuestState quest in _currentSave.CurrentQuests)
        {
            if (quest.Progress >= quest.Data.ObjectiveParameter)
            {
                return true;
            }
        }

        return false;
    }

    #region Triggers
    /// <summary>
    /// Progress is added to every running quest of this type. Nothing is saved here.
    /// </summary>
    public void TriggerEvent(QuestType type, float parameter)
    {
        foreach(QuestState quest in _currentSave.CurrentQuests)
        {
            if(quest.Data.Type == type)
            {
                quest.Progress += parameter;
            }
        }
    }

    public void TriggerEventWithSecondaryParameter(QuestType type, float parameter, float secondaryParameter)
    {
        foreach (QuestState quest in _currentSave.CurrentQuests)
        {
            // The quest must have a secondary value strictly above its threshold. OnDrawEnded
            // passes the negated point count for DrawXSmall, so a threshold of -30 accepts a
            // 20-point stroke (-20 > -30).
            if (quest.Data.Type == type && secondaryParameter > quest.Data.SecondaryParameter)
            {
                quest.Progress += parameter;
            }
        }
    }

    public void OnDrawEnded()
    {
        if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS) return;

        TriggerEvent(QuestType.DrawXTime, 1);

        int count = GameManager.instance.lineDrawingExtrusion.pointList.Count;
        TriggerEventWithSecondaryParameter(QuestType.DrawXLong, 1, count);
        TriggerEventWithSecondaryParameter(QuestType.DrawXSmall, 1, -count);

        // The game-end hooks read this per-run stroke count to award DrawOnlyOnceXTime when
        // exactly one stroke was drawn.
        _drawCount++;
    }

    public void OnChronoGameEnded(bool success)
    {
        if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS) return;

        TriggerEvent(QuestType.EndXTime, 1);
        if (_drawCount == 1)
        {
            TriggerEvent(QuestType.DrawOnlyOnceXTime, 1);
        }

        // Minutes since OnGameStart, added as fractional progress.
        float elapsedTime = (Time.time - _initialTime) / 60;
        TriggerEvent(QuestType.PlayXMinutes, elapsedTime);

        Save();
    }

    public void OnGameEnded(int level, bool win, int score)
    {
        if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS) return;

        TriggerEvent(QuestType.EndXTime, 1);
        if(win)
        {
            TriggerEvent(QuestType.WinXTime, 1);
            // StayFirstXTime counts a win only when rank 2 was reached at most once in the run.
            if (_twicePositionTime <= 1)
            {
                TriggerEvent(QuestType.StayFirstXTime, 1);
            }
        }

        if(_drawCount == 1)
        {
            TriggerEvent(QuestType.DrawOnlyOnceXTime, 1);
        }

        float elapsedTime = (Time.time - _initialTime)/60;
        TriggerEvent(QuestType.PlayXMinutes, elapsedTime);

        Save();
    }

    public void OnCollectCoin()
    {
        if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS) return;

        TriggerEvent(QuestType.GrabXCoins, 1);
    }

    public void OnArmBroken()
    {
        if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS) return;

        // Arms broken outside a started game do not count.
        if(GameManager.instance.gameHasStarted)
        {
            TriggerEvent(QuestType.BreakXArms, 1);
        }
    }


    public void OnGameStart()
    {
        if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS) return;

        _drawCount = 0;
        _initialTime = Time.time;
        _twicePositionTime = 0;

        if (HasQuestToClaim())
        {
            CyveBex.TrackCustomEvent("StartWithQuestsToClaim");
        }
    }

    public void OnRankChanged(int rank)
    {
        if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS) return;

        // Reaching rank 2 bumps the counter. Reaching rank 1 after having been second at least
        // once counts a comeback. Other ranks are ignored.
        switch (rank)
        {
            case 1:
                if (_twicePositionTime > 0)
                {
                    TriggerEvent(QuestType.ComeBackXTime, 1);
                }
                break;
            case 2:
                _twicePositionTime++;
                break;
        }
    }
    #endregion
}
