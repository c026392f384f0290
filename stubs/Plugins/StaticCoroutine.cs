// Stand-in for the StaticCoroutine script (runs a coroutine for code that has no active
// MonoBehaviour), which is not in this repository: a small working replacement that runs it on a
// hidden runner kept across scenes, made again after a new launch.
using System.Collections;
using UnityEngine;

public static class StaticCoroutine
{
    static Runner runner;

    class Runner : MonoBehaviour { }

    static StaticCoroutine()
    {
        EngineLoop.onReset += () => runner = null;
    }

    public static void DoCoroutine(IEnumerator coroutine)
    {
        if (runner == null)
        {
            bool asset = EngineLoop.buildingAsset;
            EngineLoop.buildingAsset = false;
            var go = new GameObject("StaticCoroutine");
            EngineLoop.buildingAsset = asset;
            Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        runner.StartCoroutine(coroutine);
    }
}
