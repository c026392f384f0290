using TalraTia.Tool.Shop;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EngineJoinTests : EngineTest
    {
        [Fact]
        public void TheShopGridSplitsItsRectangleIntoCellsAfterPaddingAndSpacing()
        {
            var go = new GameObject("Grid");
            // Inactive until the grid is assigned and sized, so the dynamic grid wakes with them.
            go.SetActive(false);
            go.AddComponent<RectTransform>().sizeDelta = new Vector2(500, 320);
            var grid = go.AddComponent<GridLayoutGroup>();
            grid.padding = new RectOffset { left = 10, right = 10, top = 5, bottom = 5 };
            grid.spacing = new Vector2(10, 20);
            var dynamic = go.AddComponent<DynamicGridLayoutGroup>();
            dynamic.gridLayoutGroup = grid;
            dynamic.column = 4;
            dynamic.line = 2;
            go.SetActive(true);

            EngineLoop.Step();
            // Width 500 - 20 padding - 3 x 10 spacing = 450, / 4 columns = 112.5; height 320 - 10
            // - 20 = 290, / 2 lines = 145.
            Assert.Equal(new Vector2(112.5f, 145f), grid.cellSize);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(260, 320);
            EngineLoop.Step();
            // Recomputed on the next step after a resize: 260 - 20 - 30 = 210, / 4 = 52.5.
            Assert.Equal(52.5f, grid.cellSize.x);
        }

        [Fact]
        public void AChainLinkHangsOnThePreviousOneAndABuildAgainReusesItsBodyAndSpring()
        {
            var previous = new GameObject("Link 0").AddComponent<Rigidbody>();
            var link = new GameObject("Link 1").AddComponent<ChainObject>();
            link.BuildObject(previous, 2f, 50f, 1f);
            // Second build: still one body and one spring, taking this call's mass 3 and spring
            // 60.
            link.BuildObject(previous, 3f, 60f, 1f);

            Assert.Single(link.GetComponents<Rigidbody>());
            Assert.Single(link.GetComponents<SpringJoint>());
            var joint = link.GetComponent<SpringJoint>();
            Assert.Same(previous, joint.connectedBody);
            Assert.Equal(60f, joint.spring);
            var body = link.GetComponent<Rigidbody>();
            Assert.Equal(3f, body.mass);
            Assert.False(body.useGravity);
        }
    }
}
