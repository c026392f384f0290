using System.Collections.Generic;
using TalroDor.Internal;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class FrameEventTests : EngineTest
    {
        readonly UpdateBoolEvent onUpdate = Asset<UpdateBoolEvent>("OnUpdate");
        readonly GlobalBool gameIsStarted = Asset<GlobalBool>("gameIsStarted");

        void BuildScene()
        {
            var manager = new GameObject("UpdateManager");
            Set(manager.AddComponent<UpdateManager>(), "OnUpdate", onUpdate);
            Set(manager.GetComponent<UpdateManager>(), "gameIsStarted", gameIsStarted);
        }

        /// <summary>Made inactive and wired, then switched on, as a scene object is awoken after its references are set.</summary>
        UpdateBoolEventListener Listener(string name, List<string> calls)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var listener = go.AddComponent<UpdateBoolEventListener>();
            listener.Event = onUpdate;
            go.SetActive(true);
            // Added after activation; the listener reports its name and the flag it was ticked
            // with.
            UnityEventTools.AddPersistentListener(listener.Response, started => calls.Add(name + ":" + started));
            return listener;
        }

        [Fact]
        public void UpdateManagerTicksEveryEnabledListenerWithTheStartedFlag()
        {
            EngineLoop.AddScene(2, "Game", BuildScene);
            var calls = new List<string>();
            gameIsStarted.value = true;
            SceneManager.LoadScene(2);
            EngineLoop.Step();
            var first = Listener("first", calls);
            var second = Listener("second", calls);
            EngineLoop.Step();
            // The later listener is ticked first, and the flag reads False because loading the
            // scene cleared the true set before it.
            Assert.Equal(new[] { "second:False", "first:False" }, calls);

            calls.Clear();
            // Set again after the load, the flag now reaches the listener as True.
            gameIsStarted.value = true;
            second.enabled = false;
            EngineLoop.Step();
            Assert.Equal(new[] { "first:True" }, calls);

            calls.Clear();
            // An inactive object is not ticked, as the disabled listener before it was not.
            first.gameObject.SetActive(false);
            EngineLoop.Step();
            Assert.Empty(calls);
        }

        [Fact]
        public void AReloadedSceneHandsTheTickToItsNewManager()
        {
            EngineLoop.AddScene(2, "Game", BuildScene);
            SceneManager.LoadScene(2);
            EngineLoop.Step();
            var first = UpdateManager.instance;
            gameIsStarted.value = true;

            SceneManager.LoadScene(2);
            EngineLoop.Step();
            // Loading the scene again makes a new manager and clears the flag.
            Assert.NotSame(first, UpdateManager.instance);
            Assert.False(gameIsStarted.value);

            var duplicate = new GameObject("second manager");
            Set(duplicate.AddComponent<UpdateManager>(), "gameIsStarted", gameIsStarted);
            // Set after the duplicate was added, so the assert below shows the destroyed duplicate
            // left the flag alone.
            gameIsStarted.value = true;
            EngineLoop.Step();
            // Unity's == reports a destroyed object as null, though the C# reference itself is not
            // null.
            Assert.True(duplicate == null);
            Assert.True(gameIsStarted.value);
        }
    }
}
