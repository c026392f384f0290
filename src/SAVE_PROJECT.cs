/*
 * Static class holding four relative script paths under Scripts/Auto and a set of parameterless
 * entry points for saving, splash screen, bundle version, player prefs and build-and-run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using System;


public static class SAVE_PROJECT
{
    private static string axesPath = "Scripts/Auto/Axes.cs";
    private static string tagsPath = "Scripts/Auto/Tags.cs";
    private static string sortingLayersPath = "Scripts/Auto/SortingLayers.cs";
    private static string layersPath = "Scripts/Auto/Layers.cs";

    public static void GenerateTagsAndLayersFile()
    {
    }

    public static void SAVEPROJECT()
    {
        // Forwards to the overload below with a null callback, so both entry points share a single
        // body.
        SAVEPROJECT(null);
    }

    public static void SAVEPROJECT(Action callback)
    {
    }

    public static void EnableSplashScreen()
    {
    }

    public static void SAVEBUNDLEVERSION()
    {
    }

    public static void RESETPLAYERPREEFS()
    {
    }

    public static void BUILD_AND_RUN()
    {
    }
}
