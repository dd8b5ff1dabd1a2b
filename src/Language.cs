using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's texts by key, read from texts.txt ("KEY|text" lines). A key with no text is shown as is.
/// </summary>
public static class Language
{
    private static Dictionary<string, string> texts;
    private static string textsPath;

    public static string Get(string key)
    {
        string path = Path.Combine(Application.streamingAssetsPath, "texts.txt");
        if (texts == null || textsPath != path)
        {
            texts = new Dictionary<string, string>();
            textsPath = path;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] kv = line.Split('|');
                if (kv.Length == 2 && !line.StartsWith("#"))
                {
                    texts[kv[0]] = kv[1];
                }
            }
        }
        string text;
        return key != null && texts.TryGetValue(key, out text) ? text : key;
    }
}
