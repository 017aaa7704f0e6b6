/*
 * Draws the row of four scene buttons at the top of the menu scenes, draws the current scene's
 * button in its selected style, and stores settings in PlayerPrefs. Start logs a scene load and
 * counts a session each time the Game scene opens. Going from any other scene to Game saves
 * preferences first. "New Game" pressed inside the Game scene clears the saved game state and the
 * shared static timer before reloading.
 */
using UnityEngine;
using System;

[Serializable]
public class GUINavegation : MonoBehaviour
{
    public GUISkin skinleft;
    public GUISkin skincenter;
    public GUISkin skinright;
    public GUISkin skinalone;
    [NonSerialized]
    public static float timer;
    string gamebuttontitle;
    int maxwidth;
    int maxheight;
    bool isMobile;
    bool quitting;

    public virtual void Start()
    {
        StartCoroutine(Analytiks.LogEvent("Load Scene"));
        if ("Game" == Application.loadedLevelName)
        {
            Analytiks.session++;
            Analytiks.totalsessions++;
        }
        if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer))
        {
            isMobile = true;
        }
    }

    public virtual void OnGUI()
    {
        // The TresDm store build gets no navigation bar at all while it is locked and holds fewer
        // than one koin.
        if ((GUIAbout.appStore == AppStore.TresDm) && !( GUIAbout.unlocked) && (GUIAbout.koins < 1))
        {
            return;
        }
        maxwidth = Screen.width;
        maxheight = Screen.height;
        if (((Screen.width < GUISettingss.widthLimit) || isMobile))
        {
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0, new Vector3(0, 1, 0)), new Vector3(1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1));
            maxwidth = GUISettingss.widthLimit;
            maxheight = GUISettingss.widthLimit * Screen.height / Screen.width;
        }
        if ("Game" == Application.loadedLevelName)
        {
            gamebuttontitle = LanguageManager.GetText("New Game");
        }
        else
        {
            gamebuttontitle = LanguageManager.GetText("Game");
        }
        GUI.skin = skinleft;
        if (GUI.Button(new Rect(maxwidth / 2 - 240, 0, 120, 60), gamebuttontitle))
        {
            // The title is the translated "New Game" only when drawn inside the Game scene, so
            // only a restart clears the state; "|" is the empty game state, the same value
            // GUISettingss.ResetGame writes.
            if (gamebuttontitle == LanguageManager.GetText("New Game"))
            {
                GameConfig.CurrentGameState = "|";
                GameConfig.loadGame = false;
                timer = 0;
            }
            if ("Game" != Application.loadedLevelName)
            {
                // Saving on the way out of another scene stores changes made there, such as on the
                // settings screen, before the game scene loads.
                SavePrefs(false);
            }
            Application.LoadLevel("Game");
        }
        GUI.skin = skincenter;
        if (GUI.Button(new Rect(maxwidth / 2 - 120, 0, 120, 60), LanguageManager.GetText("Settings")))
        {
            Application.LoadLevel("Settings");
        }
        GUI.skin = skincenter;
        if (GUI.Button(new Rect(maxwidth / 2, 0, 120, 60), LanguageManager.GetText("Instructions")))
        {
            Application.LoadLevel("Instructions");
        }
        GUI.skin = skinright;
        if (GUI.Button(new Rect(maxwidth / 2 + 120, 0, 120, 60), LanguageManager.GetText("About")))
        {
            Application.LoadLevel("About");
        }
        GUI.skin = skincenter;
        // A one-cell SelectionGrid with index 0 drawn over the current scene's button shows it in
        // the selected look; its return value is ignored, so it only changes appearance.
        if ("Settings" == Application.loadedLevelName)
        {
            GUI.SelectionGrid(new Rect(maxwidth / 2 - 120, 0, 120, 60), 0, new String[]{LanguageManager.GetText("Settings")}, 1);
        }
        if ("Instructions" == Application.loadedLevelName)
        {
            GUI.SelectionGrid(new Rect(maxwidth / 2, 0, 120, 60), 0, new String[]{LanguageManager.GetText("Instructions")}, 1);
        }
        GUI.skin = skinright;
        if ("About" == Application.loadedLevelName)
        {
            GUI.SelectionGrid(new Rect(maxwidth / 2 + 120, 0, 120, 60), 0, new String[]{LanguageManager.GetText("About")}, 1);
        }
    }

    public virtual void OnApplicationQuit()
    {
        // The first quit is held back to log and save; the Quit that SavePrefs then calls goes through.
        if (quitting)
        {
            return;
        }
        quitting = true;
        Application.CancelQuit();
        StartCoroutine(Analytiks.LogEvent("Quit Game"));
        SavePrefs(true);
    }

    /// <summary>
    /// The parameter hides the quitting field. Booleans are stored as 1 or 0, and names must hold
    /// at least four entries. After Save, a true argument calls Quit again; the field is already
    /// set by then, so OnApplicationQuit lets that call through.
    /// </summary>
    public virtual void SavePrefs(bool quitting)
    {
        PlayerPrefs.SetFloat("VolumeFX", GameConfig.soundsVolume);
        PlayerPrefs.SetFloat("VolumeBG", GUISettingss.volumeBG);
        PlayerPrefs.SetInt("Players", GameConfig.iPlayers);
        PlayerPrefs.SetInt("BotLevel", GameConfig.botLevel);
        PlayerPrefs.SetInt("Computer", GameConfig.isBotPlayer ? 1 : 0);
        PlayerPrefs.SetInt("Controls", GameConfig.showControls ? 1 : 0);
        PlayerPrefs.SetInt("Messages", GameConfig.showMessages ? 1 : 0);
        PlayerPrefs.SetInt("Scroll", GameConfig.scrollMessages ? 1 : 0);
        PlayerPrefs.SetString("Player1", GameConfig.names[0]);
        PlayerPrefs.SetString("Player2", GameConfig.names[1]);
        PlayerPrefs.SetString("Player3", GameConfig.names[2]);
        PlayerPrefs.SetString("Player4", GameConfig.names[3]);
        PlayerPrefs.SetString("GameState", GameConfig.CurrentGameState);
        PlayerPrefs.SetInt("Language", GUISettingss.selectionLanguage);
        PlayerPrefs.SetString("LangVersions", GUISettingss.langsVersions);
        // The keys are written to storage here, before any Quit below.
        PlayerPrefs.Save();
        if (quitting)
        {
            Application.Quit();
        }
    }
}
