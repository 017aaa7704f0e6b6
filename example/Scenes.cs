// Example host: builds each scene's objects with their inspector values, as Unity's scene files
// would. Missing art and sounds are blank placeholders that carry only a name.
using UnityEngine;

static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Intro", Intro);
        Engine.RegisterScene("Game", Game);
        Engine.RegisterScene("Settings", Settings);
        // Instructions and About get only the navigation object and their own GUI script, with no
        // camera.
        Engine.RegisterScene("Instructions", () => { Navigation(); new GameObject("Instructions").AddComponent<GUIInstructions>(); });
        Engine.RegisterScene("About", () => { Navigation(); new GameObject("About").AddComponent<GUIAbout>(); });
    }

    static void MainCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 5, -0.4f);
        camera.AddComponent<Camera>();
    }

    static void Navigation() => new GameObject("Navigation").AddComponent<GUINavegation>();

    /// <summary>
    /// Resources.Load gives null for a missing asset, so a field set from it stays null rather than
    /// failing here.
    /// </summary>
    static TextAsset Asset(string path) => Resources.Load<TextAsset>(path);

    static void Intro()
    {
        MainCamera();
        GameObject intro = new GameObject("Intro");
        // The clip carries only a name; PlayIntroSound plays this source once its Start reaches
        // the end.
        intro.AddComponent<AudioSource>().clip = new AudioClip("intro");
        intro.AddComponent<PlayIntroSound>();
    }

    static void Game()
    {
        MainCamera();
        Navigation();
        // Board must exist before the GameManager is set up, because its gameBoard is looked up by
        // name further down, and GameObject.Find returns the first live object with that name.
        new GameObject("Board").AddComponent<CBoard>();
        new GameObject("Players");

        // Passing false keeps the tile out of the scene list, so GameObject.Find never returns it;
        // it serves only as the template handed to CTileBag as tilePrefab.
        GameObject tile = new GameObject("Tile", false);
        tile.AddComponent<MeshRenderer>();
        tile.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.1f, 0.4f);
        GameObject letter = new GameObject("letter", false);
        letter.AddComponent<TextMesh>();
        letter.AddComponent<MeshRenderer>();
        // The children must be named "letter" and "value": Program.Look reads each tile's texts
        // through transform.Find with these names, and cloning a GameObject copies its children
        // too, so every copy gets its own pair.
        letter.transform.parent = tile.transform;
        new GameObject("value", false).AddComponent<TextMesh>().transform.parent = tile.transform;
        GameObject bag = new GameObject("TileBag");
        bag.AddComponent<CTileBag>().tilePrefab = tile;

        TextAssets assets = new GameObject("TextAssets").AddComponent<TextAssets>();
        assets.englishAlphabet = Asset("Alphabets/en");
        assets.frenchAlphabet = Asset("Alphabets/fr");
        assets.germanAlphabet = Asset("Alphabets/de");
        assets.italianAlphabet = Asset("Alphabets/it");
        assets.portugueseAlphabet = Asset("Alphabets/pt");
        assets.spanishAlphabet = Asset("Alphabets/es");
        assets.englishDictionary = Asset("Dictionaries/en");
        assets.frenchDictionary = Asset("Dictionaries/fr");
        assets.germanDictionary = Asset("Dictionaries/de");
        assets.italianDictionary = Asset("Dictionaries/it");
        assets.portugueseDictionary = Asset("Dictionaries/pt");
        assets.spanishDictionary = Asset("Dictionaries/es");

        new GameObject("GameConfig").AddComponent<GameConfig>().manageSettings = false;
        new GameObject("InitPhrases").AddComponent<InitPhrases>();
        new GameObject("MessageDisplayer").AddComponent<MessageDisplayer>();
        new GameObject("LetterSelector").AddComponent<LetterSelector>();

        GameObject manager = new GameObject("GameManager");
        manager.AddComponent<AudioSource>();
        GameManager game = manager.AddComponent<GameManager>();
        game.gameBag = bag;
        game.gameBoard = GameObject.Find("Board");
        game.newGameClip = new AudioClip("newgame");
        game.placedTileClip = new AudioClip("placetile");
        game.returnTileToRackClip = new AudioClip("returntile");
        game.returnAllTilesToRackClip = new AudioClip("returnall");
        game.skipTurnClip = new AudioClip("skipturn");
        game.exchangeTilesClip = new AudioClip("exchange");
        game.verifiedWordClip = new AudioClip("verifiedword");
        game.grabTileClip = new AudioClip("grabtile");
        // One game-over texture per language, in LanguageManager.codes order, so index i is named
        // "gameover_" plus codes[i], for example "gameover_de" at 2.
        game.gameOverTex = new Texture2D[LanguageManager.codes.Length];
        for (int i = 0; i < LanguageManager.codes.Length; i++)
            game.gameOverTex[i] = new Texture2D("gameover_" + LanguageManager.codes[i]);

        GameObject timer = new GameObject("Timer");
        // Program.Look prints every GUIText whose text is not empty, and that includes this
        // timer's.
        timer.AddComponent<GUIText>();
        timer.AddComponent<GUITimer>();
    }

    static void Settings()
    {
        Navigation();
        GUISettingss settings = new GameObject("Settings").AddComponent<GUISettingss>();
        settings.dictionaries = new TextAsset[LanguageManager.codes.Length];
        settings.skinFlags = new GUISkin[LanguageManager.codes.Length];
        // Both arrays follow LanguageManager.codes order, the same numbering PlayIntroSound uses
        // for the saved language index.
        for (int i = 0; i < LanguageManager.codes.Length; i++)
        {
            settings.dictionaries[i] = Asset("Dictionaries/" + LanguageManager.codes[i]);
            settings.skinFlags[i] = new GUISkin { name = "flag_" + LanguageManager.codes[i] };
        }
    }
}
