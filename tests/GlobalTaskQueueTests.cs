using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GlobalTaskQueueTests : EngineTest
    {
        public GlobalTaskQueueTests()
        {
            // The queue's lists and counter are static and xUnit builds a new instance for each
            // test, so they are cleared here. Otherwise tasks left over from one test would run in
            // the next.
            GlobalTaskQueue.TaskQueue.Clear();
            GlobalTaskQueue.TaskIdList.Clear();
            GlobalTaskQueue.taskTagList.Clear();
            SetStatic(typeof(GlobalTaskQueue), "processTimes", 0);
            new GameObject("GlobalTaskQueue").AddComponent<GlobalTaskQueue>();
        }

        [Fact]
        public void ADueTaskRunsOnTheNextUpdateAndALaterOneWaits()
        {
            var ran = new List<string>();
            GlobalTaskQueue.AddTask(() => ran.Add("later"), 60f);
            GlobalTaskQueue.AddTask(() => ran.Add("now"));
            Assert.Empty(ran);
            EngineLoop.Step();
            Assert.Equal(new[] { "now" }, ran);
            // A second step still leaves the 60-second task waiting. Its id is the only one left
            // queued.
            EngineLoop.Step();
            Assert.Equal(new[] { "now" }, ran);
            Assert.Single(GlobalTaskQueue.TaskIdList);
        }

        [Fact]
        public void ARemovedTagTakesItsTasksAndAThrowingTaskDoesNotStopTheOthers()
        {
            var ran = new List<string>();
            GlobalTaskQueue.AddTask(() => ran.Add("tagged"), 0f, "popup");
            GlobalTaskQueue.AddTask(() => throw new System.InvalidOperationException());
            GlobalTaskQueue.AddTask(() => ran.Add("after"));
            // The tag is removed before any step, so the tagged task never runs. The throwing task
            // must not keep "after" from running.
            GlobalTaskQueue.RemoveTagTask("popup");
            EngineLoop.Step();
            Assert.Equal(new[] { "after" }, ran);
            Assert.Empty(GlobalTaskQueue.TaskIdList);
        }
    }
}
