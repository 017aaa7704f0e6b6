/*
 * Each GUI pass draws one label in skin skinrest: the about text in the current language, a blank
 * line, then the version word and PlayIntroSound.mayorversion.
 */
using UnityEngine;
using System;

/// <summary>
/// Where the build is sold. Desktop is the direct-download build.
/// </summary>
public enum AppStore
{
    Desktop,
    TresDm
}

[Serializable]
public class GUIAbout : MonoBehaviour
{
    [NonSerialized]
    public static AppStore appStore = AppStore.Desktop;
    [NonSerialized]
    public static bool unlocked;
    [NonSerialized]
    public static int koins;
    [NonSerialized]
    public static bool unibill;
    public GUISkin skinrest;

    public virtual void OnGUI()
    {
        GUI.skin = skinrest;
        // The 800 by 440 rectangle is centred: on a 1280 by 720 screen it starts at (240, 140).
        GUI.Label(new Rect(Screen.width / 2 - 400, Screen.height / 2 - 220, 800, 440), LanguageManager.GetText("About Text") + "\n\n" + LanguageManager.GetText("Version") + " " + PlayIntroSound.mayorversion);
    }
}
