/*
 * Start runs once in the start scene: it restores settings and player names from PlayerPrefs, each
 * falling back to its current static value when the key is absent, then loads the language that
 * the restored index selects and waits for it. Next it fetches the published version through WWW
 * and waits for that too; on an error or a body that is not an integer, publmayorversion keeps its
 * value. Only after both waits does the intro play at the background volume and the Game scene
 * load.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The start scene: reads back what GUINavegation.SavePrefs wrote, loads the saved language,
/// reads the published major version, plays the intro and opens the Game screen.
/// </summary>
[Serializable]
public class PlayIntroSound : MonoBehaviour
{
    [NonSerialized]
    public static int mayorversion = 1;
    [NonSerialized]
    public static int publmayorversion = 1;
    [NonSerialized]
    public static bool mobile;
    string versionUrl = "http://www.wordgame.example/Skript/version.txt";

    public virtual IEnumerator Start()
    {
        mobile = (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer);
        GameConfig.soundsVolume = PlayerPrefs.GetFloat("VolumeFX", GameConfig.soundsVolume);
        GUISettingss.volumeBG = PlayerPrefs.GetFloat("VolumeBG", GUISettingss.volumeBG);
        GameConfig.iPlayers = PlayerPrefs.GetInt("Players", GameConfig.iPlayers);
        GameConfig.botLevel = PlayerPrefs.GetInt("BotLevel", GameConfig.botLevel);
        // Flags are stored as integers and only 1 reads as true, so a stored 2 turns the setting
        // off.
        GameConfig.isBotPlayer = PlayerPrefs.GetInt("Computer", GameConfig.isBotPlayer ? 1 : 0) == 1;
        GameConfig.showControls = PlayerPrefs.GetInt("Controls", GameConfig.showControls ? 1 : 0) == 1;
        GameConfig.showMessages = PlayerPrefs.GetInt("Messages", GameConfig.showMessages ? 1 : 0) == 1;
        GameConfig.scrollMessages = PlayerPrefs.GetInt("Scroll", GameConfig.scrollMessages ? 1 : 0) == 1;
        for (int i = 0; i < 4; i += 1)
        {
            GameConfig.names[i] = PlayerPrefs.GetString("Player" + (i + 1), GameConfig.names[i]);
        }
        GameConfig.CurrentGameState = PlayerPrefs.GetString("GameState", GameConfig.CurrentGameState);
        GUISettingss.selectionLanguage = PlayerPrefs.GetInt("Language", GUISettingss.selectionLanguage);
        GUISettingss.langsVersions = PlayerPrefs.GetString("LangVersions", GUISettingss.langsVersions);
        // A saved index outside the six codes throws here, and Start goes no further, so the Game
        // scene never loads.
        GameConfig.lang = LanguageManager.codes[GUISettingss.selectionLanguage];
        yield return StartCoroutine(LanguageManager.LoadLanguage(GUISettingss.selectionLanguage));

        WWW version = new WWW(versionUrl);
        yield return version;
        int published;
        if (string.IsNullOrEmpty(version.error) && int.TryParse(version.text.Trim(), out published))
        {
            publmayorversion = published;
        }

        AudioSource intro = GetComponent<AudioSource>();
        intro.volume = GUISettingss.volumeBG;
        intro.Play();
        Application.LoadLevel("Game");
    }
}
