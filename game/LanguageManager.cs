using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The texts of the current language, read from Resources/Languages/<code>.txt, one
/// "key = text" a line, where "\n" in a text is a line break. Languages are numbered as the
/// flags in Settings.
/// </summary>
public class LanguageManager
{
    public static string[] codes = new string[]{"en", "fr", "de", "it", "pt", "es"};
    static Dictionary<string, string> texts = new Dictionary<string, string>();

    /// <summary>
    /// A key with no text in the current language, such as a player's own name, comes back as it is.
    /// </summary>
    public static string GetText(string key)
    {
        string text;
        if (texts.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    public static IEnumerator LoadLanguage(int index)
    {
        Dictionary<string, string> loaded = new Dictionary<string, string>();
        TextAsset asset = Resources.Load<TextAsset>("Languages/" + codes[index]);
        foreach (string line in asset.text.Split('\n'))
        {
            int separator = line.IndexOf(" = ");
            if (separator > 0)
            {
                loaded[line.Substring(0, separator)] = line.Substring(separator + 3).TrimEnd('\r').Replace("\\n", "\n");
            }
        }
        texts = loaded;
        yield break;
    }
}
