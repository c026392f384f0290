/*
 * Runs delayed callbacks from Update using a static schedule that persists across scenes. AddTask
 * turns the delay into a due time in DateTime ticks, which is also the task id. It stores the
 * callback under that id, keeps the id list sorted, and can file the id under a tag. Update takes
 * due ids from the front of the list and runs them, logging any exception. RemoveTask and
 * RemoveTagTask cancel pending ids, and canClick is a separate static debounce.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalTaskQueue : MonoBehaviour
{
    public delegate void DelegateTask();

    /// <summary>
    /// Ids are due times in ticks, so keeping TaskIdList in ascending order puts the earliest due
    /// task first.
    /// </summary>
    public static Dictionary<long, DelegateTask> TaskQueue = new Dictionary<long, DelegateTask>();
    public static List<long> TaskIdList = new List<long>();
    public static Dictionary<string, List<long>> taskTagList = new Dictionary<string, List<long>>();

    /// <summary>
    /// processTimes is static and reset only when it exceeds timesPerFrame. Update therefore runs
    /// at most four tasks per frame, and a partial count carries over into the next frame.
    /// </summary>
    private static int timesPerFrame = 3;
    private static int processTimes = 0;
    private static long lastClick = 0;

    private int frame;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (TaskIdList.Count <= 0)
        {
            return;
        }

        DelegateTask dt = null;

        while (TaskIdList.Count > 0)
        {
            if (processTimes > timesPerFrame)
            {
                processTimes = 0;
                return;
            }
            processTimes++;

            var taskId = TaskIdList[0];
            // Because the list is sorted, once the first id is not yet due, none after it are;
            // stop until a later frame.
            if (taskId > System.DateTime.Now.Ticks)
            {
                break;
            }

            lock (TaskQueue)
            {
                if (TaskQueue.ContainsKey(taskId) && TaskQueue[taskId] != null)
                {
                    dt = TaskQueue[taskId];
                    TaskQueue.Remove(taskId);
                }
                // The id leaves the list even when its callback was already removed or null.
                TaskIdList.RemoveAt(0);
            }

            try
            {
                if (dt != null)
                {
                    dt();
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("  --GlobalTaskQueue-taskId -  " + taskId);
                Debug.LogError("  --GlobalTaskQueue-Message-  " + e.Message);
                Debug.LogError("  --GlobalTaskQueue-task.Method.Name-  " + dt.Method.Name);
            }
        }
    }
    /// <summary>
    /// Only acts while the id is still in TaskQueue; ids that already ran are ignored.
    /// </summary>
    public static void RemoveTask(long taskId)
    {
        if (TaskQueue.ContainsKey(taskId))
        {
            TaskQueue.Remove(taskId);
            TaskIdList.Remove(taskId);
        }
    }
    /// <summary>
    /// Cancels each id filed under the tag, then drops the tag itself.
    /// </summary>
    public static void RemoveTagTask(string tag)
    {
        if (taskTagList.ContainsKey(tag))
        {
            foreach (var taskId in taskTagList[tag])
            {
                RemoveTask(taskId);
            }
            taskTagList.Remove(tag);
        }
    }

    public static long AddTask(DelegateTask task, float delaySecond = 0f, string tag = "")
    {
        // Example: a 1.5 s delay adds 15,000,000 ticks (10,000,000 per second) to the current
        // time.
        long time = System.DateTime.Now.Ticks + ((long)(delaySecond * System.TimeSpan.TicksPerSecond));
        lock (TaskQueue)
        {
            // The time is bumped one tick at a time until it is unused, so tasks added within the
            // same tick still get distinct ids.
            while (TaskQueue.ContainsKey(time))
            {
                time++;
            }

            TaskQueue[time] = task;
            TaskIdList.Add(time);
            // Sorting after every add keeps the earliest due id at index 0, which Update relies
            // on.
            TaskIdList.Sort();
            if (tag != "")
            {
                if (!taskTagList.ContainsKey(tag))
                {
                    taskTagList[tag] = new List<long>();
                }
                taskTagList[tag].Add(time);
            }
            return time;
        }
    }

    public static bool canClick(long defaultDiff = 500)
    {
        // The default 500 ms is 5,000,000 ticks. A false result leaves lastClick unchanged, so the
        // window runs from the last accepted click.
        if (System.DateTime.Now.Ticks - lastClick < defaultDiff * System.TimeSpan.TicksPerMillisecond)
        {
            return false;
        }
        else
        {
            lastClick = System.DateTime.Now.Ticks;
            return true;
        }
    }
}
