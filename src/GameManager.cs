/*
 * Static state shared across scenes: the scene to return to, the chosen language, a UI flag and
 * named boolean progress flags.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameManager
{
    public static string previousScene = "Scene4";
    public static string Language = "zh-cn";
    public static bool isUI;
    public static Dictionary<string, bool> ProgressInfo = new Dictionary<string, bool>();

    public static bool getProgress(string key)
    {
        // Unknown keys read as false.
        if (!ProgressInfo.ContainsKey(key))
        {
            return false;
        }

        return ProgressInfo[key];
    }

    public static void setProgress(string key, bool value)
    {
        // Adds or overwrites, so setting a key twice never throws.
        if (!ProgressInfo.ContainsKey(key))
        {
            ProgressInfo.Add(key, value);
        }
        else
        {
            ProgressInfo[key] = value;
        }
    }
}
