/*
 * Draws the settings screen and holds static settings that other scenes read. Start maps
 * GameConfig.lang to an index in langs and records the current player count, language and computer
 * option. Each OnGUI draws controls that write straight into GameConfig and the statics, then
 * compares them with the previous frame. A change in any of those three resets the saved game. The
 * screen also sends requests to add or remove a word for the current language. A word is first
 * checked against the bundled dictionary text and then sent as a GET request carrying an MD5 hash
 * of the word joined to a key.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang;

[Serializable]
public class GUISettingss : MonoBehaviour
{
    [NonSerialized]
    public static float volumeBG;
    [NonSerialized]
    public static bool fourPlayers;
    [NonSerialized]
    public static int selectionLanguage;
    /// <summary>
    /// languages, langs, dictionaries and the six skinFlags are all matched by selectionLanguage,
    /// so they must list the six languages in the same order. The full name in languages is what
    /// the word requests send; the code in langs goes to GameConfig.lang.
    /// </summary>
    string[] languages =  new string[]{"English", "French", "German", "Italian", "Portuguese", "Spanish"};
    string[] langs =  new string[]{"en", "fr", "de", "it", "pt", "es"};
    string[] GameLevel =  new string[]{"Beginner", "Intermediate", "Advanced"};
    [NonSerialized]
    public static float volumeFX = 1f;
    [NonSerialized]
    public static bool startNewGame = true;
    [NonSerialized]
    public static bool relaxMode = true;
    /// <summary>
    /// Virtual layout width: every menu screen shown here scales down to it when the screen is
    /// narrower, or always on mobile.
    /// </summary>
    [NonSerialized]
    public static int widthLimit = 1280;
    [NonSerialized]
    public static string username = string.Empty;
    [NonSerialized]
    public static bool lite;
    /// <summary>
    /// These hold the values from the end of the last OnGUI, or from Start, so a change made this
    /// frame can be detected.
    /// </summary>
    int prevlang;
    bool prevplayers;
    bool prevcomputer;
    public GUISkin skintop;
    public GUISkin skinmiddle;
    public GUISkin skinbottom;
    public GUISkin skinrest;
    public GUISkin[] skinFlags;
    /// <summary>
    /// Vertical shift added to every control on this screen.
    /// </summary>
    int offy = 80;
    string addWordUrl = "http://www.wordgame.example/Skript/addword.php?";
    string removeWordUrl = "http://www.wordgame.example/Skript/removeword.php?";
    string secretKey = "YOUR_SECRET_KEY";
    string challengeWord = string.Empty;
    public TextAsset[] dictionaries;
    /// <summary>
    /// Last word actually sent, used to refuse an immediate resend of the same word.
    /// </summary>
    string lastSubmitted;
    int maxwidth;
    int maxheight;
    [NonSerialized]
    public static string langsVersions;
    bool isMobile;
    [NonSerialized]
    public static bool gamePad;

	
    public virtual void Start()
    {
        if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer))
        {
            isMobile = true;
        }
        
        for (int i = 0; i < langs.Length; i += 1)
        {
            if (GameConfig.lang == langs[i])
            {
                // If GameConfig.lang matches no code, selectionLanguage keeps its earlier static
                // value, which is 0 on a fresh start.
                selectionLanguage = i;
            }
        }
        if (GameConfig.iPlayers == 4)
        {
             fourPlayers = true;
        }
        else
        {
             fourPlayers = false;
        }
        // Seeding the previous values here keeps the first OnGUI from treating the loaded settings
        // as a change and resetting the saved game.
        prevplayers = fourPlayers;
        prevlang = selectionLanguage;
        prevcomputer = GameConfig.isBotPlayer;
    }

    public virtual void ResetGame()
    {
        GameConfig.CurrentGameState = "|";
        GameConfig.loadGame = false;
    }

    public virtual IEnumerator addWord(string lang, string word)
    {
        // Only lang and word are URL-escaped; the hash is appended as Md5Sum returns it. The
        // coroutine ends once the request completes, and nothing reads the response.
        string hash = Md5.Md5Sum(word + secretKey);

        string addword_url = addWordUrl + "lang=" + WWW.EscapeURL(lang) + "&word=" + WWW.EscapeURL(word) + "&hash=" + hash;

        WWW hs_post = new WWW(addword_url);
        yield return hs_post;
    }
	
    public virtual IEnumerator removeWord(string lang, string word)
    {
        // Same request shape as addWord, sent to the removal address.
        string hash = Md5.Md5Sum(word + secretKey);

        string removeword_url = removeWordUrl + "lang=" + WWW.EscapeURL(lang) + "&word=" + WWW.EscapeURL(word) + "&hash=" + hash;

        WWW hs_post = new WWW(removeword_url);
        yield return hs_post;
    }

    public virtual void OnGUI()
    {
        maxwidth = Screen.width;
        maxheight = Screen.height;
        if (((Screen.width < GUISettingss.widthLimit) || isMobile))
        {
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0, new Vector3(0, 1, 0)), new Vector3(1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1));
            maxwidth = GUISettingss.widthLimit;
            maxheight = GUISettingss.widthLimit * Screen.height / Screen.width;
        }
        GUI.skin = skinrest;
        GUI.Label(new Rect(maxwidth / 2 - 450, maxheight / 2 - 300 + offy, 200, 40), LanguageManager.GetText("Difficulty"));
        // The difficulty choices are greyed out unless a computer player is on, and GUI.enabled is
        // restored afterwards so later controls stay active.
        if (!(GameConfig.isBotPlayer))
        {
            GUI.enabled = false;
        }
        GUI.skin = skintop;
        // These three one-cell grids act as a radio group for botLevel 0 to 2. Each is passed
        // botLevel minus its offset and has that offset added back, so an unclicked grid leaves
        // the value unchanged, and only the grid whose offset equals botLevel sees index 0 and
        // draws selected. With botLevel 2, clicking the middle grid returns 0, so botLevel becomes
        // 1. The third grid then gets -1 and also yields 1.
        GameConfig.botLevel = GUI.SelectionGrid(new Rect(maxwidth / 2 - 450, maxheight / 2 - 260 + offy, 160, 60), GameConfig.botLevel, new String[]{LanguageManager.GetText(GameLevel[0])}, 1);
        GUI.skin = skinmiddle;
        GameConfig.botLevel = 1 + GUI.SelectionGrid(new Rect(maxwidth / 2 - 450, maxheight / 2 - 200 + offy, 160, 60), GameConfig.botLevel - 1, new String[]{LanguageManager.GetText(GameLevel[1])}, 1);
        GUI.skin = skinbottom;
        GameConfig.botLevel = 2 + GUI.SelectionGrid(new Rect(maxwidth / 2 - 450, maxheight / 2 - 140 + offy, 160, 60), GameConfig.botLevel - 2, new String[]{LanguageManager.GetText(GameLevel[2])}, 1);
        if (!(GameConfig.isBotPlayer))
        {
            GUI.enabled = true;
        }
        GUI.skin = skinrest;
        GUI.Label(new Rect(maxwidth / 2 - 450, maxheight / 2 - 20 + offy, 200, 40), LanguageManager.GetText("Sounds Volume"));
        GameConfig.soundsVolume = GUI.HorizontalSlider(new Rect(maxwidth / 2 - 450, maxheight / 2 + 20 + offy, 200, 40), GameConfig.soundsVolume, 0f, 1f);
        GUI.Label(new Rect(maxwidth / 2 - 450, maxheight / 2 + 70 + offy, 200, 40), LanguageManager.GetText("Music Volume"));
        volumeBG = GUI.HorizontalSlider(new Rect(maxwidth / 2 - 450, maxheight / 2 + 110 + offy, 200, 40), volumeBG, 0f, 1f);
        GUI.skin = skinrest;
        // The shared skin's label alignment is changed only for this centred heading and put back
        // at once, so the other labels stay left-aligned.
        GUI.skin.label.alignment = TextAnchor.UpperCenter;
        GUI.Label(new Rect(maxwidth / 2 - 100, maxheight / 2 - 300 + offy, 200, 40), LanguageManager.GetText("Language"));
        GUI.skin.label.alignment = TextAnchor.UpperLeft;
        GUI.skin = skinFlags[0];
        // The same offset scheme as the difficulty grids, with six flag grids giving
        // selectionLanguage 0 to 5.
        selectionLanguage = GUI.SelectionGrid(new Rect(maxwidth / 2 - 180, maxheight / 2 - 260 + offy, 60, 60), selectionLanguage, new String[]{string.Empty}, 1);
        GUI.skin = skinFlags[1];
        selectionLanguage = 1 + GUI.SelectionGrid(new Rect(maxwidth / 2 - 120, maxheight / 2 - 260 + offy, 60, 60), selectionLanguage - 1, new String[]{string.Empty}, 1);
        GUI.skin = skinFlags[2];
        selectionLanguage = 2 + GUI.SelectionGrid(new Rect(maxwidth / 2 - 60, maxheight / 2 - 260 + offy, 60, 60), selectionLanguage - 2, new String[]{string.Empty}, 1);
        GUI.skin = skinFlags[3];
        selectionLanguage = 3 + GUI.SelectionGrid(new Rect(maxwidth / 2 - 0, maxheight / 2 - 260 + offy, 60, 60), selectionLanguage - 3, new String[]{string.Empty}, 1);
        GUI.skin = skinFlags[4];
        selectionLanguage = 4 + GUI.SelectionGrid(new Rect(maxwidth / 2 + 60, maxheight / 2 - 260 + offy, 60, 60), selectionLanguage - 4, new String[]{string.Empty}, 1);
        GUI.skin = skinFlags[5];
        selectionLanguage = 5 + GUI.SelectionGrid(new Rect(maxwidth / 2 + 120, maxheight / 2 - 260 + offy, 60, 60), selectionLanguage - 5, new String[]{string.Empty}, 1);
        // The language code follows the selection every frame. The language strings are loaded
        // only on the frame the index changes.
        GameConfig.lang = langs[selectionLanguage];
        if (selectionLanguage != prevlang)
        {
            StartCoroutine(LanguageManager.LoadLanguage(selectionLanguage));
        }
        GUI.skin = skinrest;
        // The field shows the translation of the stored name. If it still equals the translated
        // default, the untranslated key such as "Player 1" is stored, so the name follows later
        // language changes. Anything else the user typed is stored as is.
        string player1 = GUI.TextField(new Rect(maxwidth / 2 - 100, maxheight / 2 - 140 + offy, 200, 60), LanguageManager.GetText(GameConfig.names[0]));
        if (player1 == LanguageManager.GetText("Player 1"))
        {
            GameConfig.names[0] = "Player 1";
        }
        else
        {
            GameConfig.names[0] = player1;
        }
        string player2 = GUI.TextField(new Rect(maxwidth / 2 - 100, maxheight / 2 - 60 + offy, 200, 60), LanguageManager.GetText(GameConfig.names[1]));
        if (player2 == LanguageManager.GetText("Player 2"))
        {
            GameConfig.names[1] = "Player 2";
        }
        else
        {
            GameConfig.names[1] = player2;
        }
        // Players 3 and 4 are greyed out in a two-player game, but their fields are still read
        // back into names.
        if (!(fourPlayers))
        {
            GUI.enabled = false;
        }
        string player3 = GUI.TextField(new Rect(maxwidth / 2 - 100, maxheight / 2 + 20 + offy, 200, 60), LanguageManager.GetText(GameConfig.names[2]));
        if (player3 == LanguageManager.GetText("Player 3"))
        {
            GameConfig.names[2] = "Player 3";
        }
        else
        {
            GameConfig.names[2] = player3;
        }
        string player4 = GUI.TextField(new Rect(maxwidth / 2 - 100, maxheight / 2 + 100 + offy, 200, 60), LanguageManager.GetText(GameConfig.names[3]));
        if (player4 == LanguageManager.GetText("Player 4"))
        {
            GameConfig.names[3] = "Player 4";
        }
        else
        {
            GameConfig.names[3] = player4;
        }
		
        if (!(fourPlayers))
        {
            GUI.enabled = true;
        }
        // With a computer opponent the second name is forced to "Computer". Turning it off
        // restores the default key only if the name is still "Computer". This runs before the
        // toggles below, so a toggle change shows here on the next frame.
        if (GameConfig.isBotPlayer)
        {
            GameConfig.names[1] = "Computer";
        }
        else
        {
            if (GameConfig.names[1] == "Computer")
            {
                GameConfig.names[1] = "Player 2";
            }
        }
        fourPlayers = GUI.Toggle(new Rect(maxwidth / 2 + 270, maxheight / 2 - 310 + offy, 200, 60), fourPlayers, LanguageManager.GetText("Four Players"));
        GameConfig.isBotPlayer = GUI.Toggle(new Rect(maxwidth / 2 + 270, maxheight / 2 - 240 + offy, 200, 60), GameConfig.isBotPlayer, LanguageManager.GetText("Computer Player"));
        GameConfig.showMessages = GUI.Toggle(new Rect(maxwidth / 2 + 270, maxheight / 2 - 240 + 70 + offy, 200, 60), GameConfig.showMessages, LanguageManager.GetText("Show Messages"));
        GameConfig.showControls = GUI.Toggle(new Rect(maxwidth / 2 + 270, maxheight / 2 - 240 + 140 + offy, 200, 60), GameConfig.showControls, LanguageManager.GetText("Show Controls"));
        // This screen only ever sets iPlayers to 2 or 4.
        if (fourPlayers)
        {
            GameConfig.iPlayers = 4;
        }
        else
        {
            GameConfig.iPlayers = 2;
        }
        // Any change since the previous frame to player count, language or computer option clears
        // the saved game state through ResetGame.
        if ((prevplayers != fourPlayers) || ((prevlang != selectionLanguage) || (prevcomputer != GameConfig.isBotPlayer)))
        {
            ResetGame();
        }
        GUI.Label(new Rect(maxwidth / 2 + 270, maxheight / 2 - 20 + offy, 320, 60), LanguageManager.GetText("Challenge Word"));
        // The word field accepts at most 25 characters.
        challengeWord = GUI.TextField(new Rect(maxwidth / 2 + 270, maxheight / 2 + 20 + offy, 210, 60), challengeWord, 25);
        if (GUI.Button(new Rect(maxwidth / 2 + 270, maxheight / 2 + 100 + offy, 100, 60), LanguageManager.GetText("Add")))
        {
            if (ValidateAdd())
            {
                // On success the word is remembered in lastSubmitted and the field is replaced by
                // a localized status text. On failure the validator has already put its message in
                // the field.
                StartCoroutine(addWord(languages[selectionLanguage], challengeWord));
                lastSubmitted = challengeWord;
                challengeWord = LanguageManager.GetText("Word submitted");
            }
        }
        if (GUI.Button(new Rect(maxwidth / 2 + 380, maxheight / 2 + 100 + offy, 100, 60), LanguageManager.GetText("Remove")))
        {
            if (ValidateRemove())
            {
                StartCoroutine(removeWord(languages[selectionLanguage], challengeWord));
                lastSubmitted = challengeWord;
                challengeWord = LanguageManager.GetText("Word submitted");
            }
        }
        // Stored last, so the next frame compares against what this frame ended with.
        prevplayers = fourPlayers;
        prevlang = selectionLanguage;
        prevcomputer = GameConfig.isBotPlayer;
        GUI.skin = skinrest;
        // The && chain stops before GUI.Button unless the published major version differs and the
        // build is neither unibill nor mobile, so otherwise the button is not even drawn. Linux
        // opens the link through xdg-open with Boo's shell helper; other platforms use OpenURL.
        if ((PlayIntroSound.publmayorversion != PlayIntroSound.mayorversion) && !(GUIAbout.unibill) && !(PlayIntroSound.mobile) && GUI.Button(new Rect(maxwidth / 2 - 130, maxheight - 60, 260, 60), LanguageManager.GetText("Download New Version")))
        {
            if (Application.platform == RuntimePlatform.OSXPlayer)
            {
                Application.OpenURL("http://www.wordgame.example/Skript/downloads/MacOSX/Skript.zip");
            }
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                Application.OpenURL("http://www.wordgame.example/Skript/downloads/Windows/Skript.zip");
            }
            if (Application.platform == RuntimePlatform.LinuxPlayer)
            {
                Builtins.shell("xdg-open", "http://www.wordgame.example/Skript/downloads/Linux/Skript.zip");
            }
        }
    }

    /// <summary>
    /// Checks run in order: same word as last submitted, then a space or an empty word, then the
    /// word already in the dictionary. The first failure puts a localized message in the field and
    /// returns false. The lookup needs the lower-cased word with a newline on both sides in the
    /// dictionary text; the text itself is not lower-cased.
    /// </summary>
    public virtual bool ValidateAdd()
    {
        bool isValid = true;
        if (challengeWord == lastSubmitted)
        {
            challengeWord = LanguageManager.GetText("Submitted Already");
            isValid = false;
        }
        else
        {
            if (challengeWord.Contains(" ") || (challengeWord == string.Empty))
            {
                challengeWord = LanguageManager.GetText("Invalid Word");
                isValid = false;
            }
            else
            {
                if (dictionaries[selectionLanguage].text.Contains("\n" + challengeWord.ToLower() + "\n"))
                {
                    challengeWord = LanguageManager.GetText("Word Exists");
                    isValid = false;
                }
            }
        }
        return isValid;
    }

    /// <summary>
    /// Same checks as ValidateAdd, except the last one fails when the word is absent, so only words
    /// already found in the dictionary text pass.
    /// </summary>
    public virtual bool ValidateRemove()
    {
        bool isValid = true;
        if (challengeWord == lastSubmitted)
        {
            challengeWord = LanguageManager.GetText("Submitted Already");
            isValid = false;
        }
        else
        {
            if (challengeWord.Contains(" ") || (challengeWord == string.Empty))
            {
                challengeWord = LanguageManager.GetText("Invalid Word");
                isValid = false;
            }
            else
            {
                if (!(dictionaries[selectionLanguage].text.Contains("\n" + challengeWord.ToLower() + "\n")))
                {
                    challengeWord = LanguageManager.GetText("Word does not Exist");
                    isValid = false;
                }
            }
        }
        return isValid;
    }
}
