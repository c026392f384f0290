using System;
using UnityEngine;

/// <summary>
/// A utility class for interacting with Console Pro features from
/// within code.  
/// </summary>
public static class ConsoleProDebug
{
    public static void Clear()
    {
    }

    /// <summary>
    /// Logs to a specific filter in Console Pro.  The filter does not
    /// have to exist - this function will add the filter and automatically
    /// narrow to it.
    /// </summary>
    public static void LogToFilter(string inLog, string inFilterName)
    {
        // The appended line is parsed by the console tool. Names are inserted unescaped, so a
        // quote ends the field early.
        Debug.Log(inLog + "\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"" + inFilterName + "\"}");
    }

    /// <summary>
    /// Adds a (live updating) variable to the watch window
    /// </summary>
    public static void Watch(string inName, string inValue)
    {
        Debug.Log(inName + " : " + inValue + "\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"" + inName + "\"}");
    }

    /// <summary>
    /// Triggers a search
    /// </summary>
    public static void Search(string inText)
    {
        Debug.Log("\nCPAPI:{\"cmd\":\"Search\" \"text\":\"" + inText + "\"}");
    }
}
