/*
 * Checks the list helper's wrapping index and the scene manager's next, reload and first-scene
 * loads, against three scenes registered with the engine loop.
 */
using System.Collections.Generic;
using TalroDor.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class UtilityTests : EngineTest
    {
        [Fact]
        public void GetWrapsItsIndexAndAnEmptyListGivesTheDefault()
        {
            var levels = new List<string> { "a", "b", "c" };
            Assert.Equal("c", SUtil.Get(levels, 2));
            // The index wraps by the list length: 3 gives 0 and 7 gives 1, while -1 gives the last
            // item.
            Assert.Equal("a", levels.Get(3));
            Assert.Equal("b", levels.Get(7));
            Assert.Equal("c", levels.Get(-1));
            // An empty or null list gives the default value, which is null for strings.
            Assert.Null(SUtil.Get(new List<string>(), 4));
            Assert.Null(SUtil.Get<string>(null, 0));
        }

        [Fact]
        public void TheSceneManagerLoadsTheNextSceneReloadsTheActiveOneAndGoesBackToTheFirst()
        {
            for (int i = 0; i < 3; i++)
                EngineLoop.AddScene(i, "Scene" + i, () => { });
            // Starting on scene 1 means the next load lands on 2.
            SceneManager.LoadScene(1);
            EngineLoop.Step();

            AASceneManager.LoadNextScene();
            EngineLoop.Run(0.1f);
            var level = SceneManager.GetActiveScene();
            Assert.Equal(2, level.buildIndex);

            var reload = AASceneManager.ReLoadScene();
            // With activation held back, the old scene stays active; once released, a new scene
            // with the same build index replaces it.
            reload.allowSceneActivation = false;
            EngineLoop.Run(0.1f);
            Assert.Equal(level, SceneManager.GetActiveScene());
            reload.allowSceneActivation = true;
            EngineLoop.Step();
            Assert.NotEqual(level, SceneManager.GetActiveScene());
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

            AASceneManager.LoadFirstScene();
            EngineLoop.Step();
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        }
    }
}
