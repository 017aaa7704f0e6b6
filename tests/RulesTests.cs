/*
 * Checks placement result codes, scoring, dictionary reading, the computer player, rack handling,
 * the save string and text lookup by calling the game's classes directly. xUnit builds a new
 * RulesTests for each test, so the constructor gives every test its own scene, board and player,
 * while static settings such as GameConfig.botLevel and the TextAssets fields keep whatever the
 * last test set. Words builds a WordManager from a given list, Place lays this turn's tiles into
 * placed, Commit puts tiles down as earlier turns, and the tests then ask board.PlacedTilesCase
 * for its result code.
 */
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, through the game's own classes run by the engine stand-in in
/// this process. The engine is one per process, so these tests take turns.
/// </summary>
[Collection("engine")]
public class RulesTests
{
    
    /// <summary>
    /// Gives one tile entry per character, each with count 1 and value 1, so any word used here can
    /// be spelt; tile values that matter are set per tile by Tile.
    /// </summary>
    const string Letters = "?abcdefghijklmnopqrstuvwxyz";

    CBoard board;
    CPlayer player;
    CTile[] placed = new CTile[GameConfig.maxTilesInRack + 1];

    public RulesTests()
    {
        Engine.RegisterScene("Test", () => { });
        Engine.LoadScene("Test");
        board = new GameObject("Board").AddComponent<CBoard>();
        player = new GameObject("Player1").AddComponent<CPlayer>();
        player.CreatePlayerRack(GameConfig.maxTilesInRack);
        Engine.Frame();
    }

    /// <summary>
    /// Loads the alphabet and dictionary into the static TextAssets fields, and the removal and
    /// addition lists into WordManager's static fields with their Ok flags set. ReadDictionary is
    /// an iterator, so stepping MoveNext until it ends finishes the read without any engine frames.
    /// </summary>
    static WordManager Words(string dictionary, string removed = "", string added = "")
    {
        string xml = "<tiles>";
        foreach (char c in Letters)
            xml += "<tile letter=\"" + c + "\" count=\"1\" value=\"1\"/>";
        TextAssets.alfen = new TextAsset("en", xml + "</tiles>");
        TextAssets.dicen = new TextAsset("en", dictionary);
        WordManager.remDicEnMemory = removed;
        WordManager.addDicEnMemory = added;
        WordManager.remDicEnMemoryOk = WordManager.addDicEnMemoryOk = true;
        WordManager words = new WordManager();
        IEnumerator reading = words.ReadDictionary("en");
        while (reading.MoveNext()) { }
        return words;
    }

    CTile Tile(char letter, int value)
    {
        GameObject obj = new GameObject("tile");
        new GameObject("letter").AddComponent<TextMesh>().transform.parent = obj.transform;
        CTile tile = obj.AddComponent<CTile>();
        tile.SetValues(letter, value);
        return tile;
    }

    /// <summary>
    /// Lays one new tile per letter from (x, y) in steps of (dx, dy); a letter with no value given
    /// scores 1. For example, Place("ro", 0, 0, 1, 1) puts r at (0, 0) and o at (1, 1), a diagonal.
    /// </summary>
    void Place(string word, int x, int y, int dx, int dy, params int[] values)
    {
        for (int i = 0; i < word.Length; i++)
        {
            CTile tile = Tile(word[i], values.Length > i ? values[i] : 1);
            tile.IsActiveToDrag = true;
            board.SetTileOnBoard(tile.gameObject, new Vector2(x + i * dx, y + i * dy), placed, player);
        }
    }

    /// <summary>
    /// Unlike Place, every letter needs its own value, or values[i] throws. Clearing IsFirstTurn
    /// makes the next Place count as a later move.
    /// </summary>
    void Commit(string word, int x, int y, int dx, int dy, params int[] values)
    {
        for (int i = 0; i < word.Length; i++)
        {
            CTile tile = Tile(word[i], values[i]);
            tile.BoardCoordinates = new Vector2(x + i * dx, y + i * dy);
            board.AddTile(tile);
        }
        board.IsFirstTurn = false;
    }

    /// <summary>
    /// The cases expect 0 for a good move, 1 for tiles not in one line, 2 for a gap, 3 for off the
    /// centre and 6 for an unknown word. "rb" and "ro" are in the list, so cases 1 and 2 fail on
    /// layout alone: "rb" with dx 2 puts b at (2, 0) and leaves (1, 0) empty.
    /// </summary>
    [Theory]
    [InlineData("rob", 0, 0, 1, 0, 0)]   // a word over the centre
    [InlineData("ro", 0, 0, 1, 1, 1)]    // not aligned
    [InlineData("rb", 0, 0, 2, 0, 2)]    // a gap
    [InlineData("rob", 1, 1, 1, 0, 3)]   // first word off the centre
    [InlineData("qzx", 0, 0, 1, 0, 6)]   // not in the word list
    public void FirstMoveResultCodes(string word, int x, int y, int dx, int dy, int expected)
    {
        Place(word, x, y, dx, dy);
        Assert.Equal(expected, board.PlacedTilesCase(placed, player, Words("\nrob\nrb\nro\n")));
    }

    [Fact]
    public void LaterMoveMustJoinTheBoardAndMakeRealCrossWords()
    {
        WordManager words = Words("\nrob\nat\nbe\n");
        Commit("rob", 0, 0, 1, 0, 1, 1, 3);
        Place("be", 5, 5, 1, 0);
        Assert.Equal(4, board.PlacedTilesCase(placed, player, words));
        // Clears the first attempt so only the next word is judged.
        player.TilesPlacedCount = 0;
        placed = new CTile[GameConfig.maxTilesInRack + 1];
        // a lands at (3, 1) and t at (3, 0), which turns rob into "robt". That word is not in the
        // list, so 5 is expected even though "at" is.
        Place("at", 3, 1, 0, -1);
        Assert.Equal(5, board.PlacedTilesCase(placed, player, words));
    }

    [Fact]
    public void ScoresWordSquaresAndTheSecretWord()
    {
        // The expected 42 is the letter sum 11 doubled by the word square, plus 20 for the secret
        // word.
        Place("bakno", -2, 0, 1, 0, 3, 1, 5, 1, 1);
        Assert.Equal(0, board.PlacedTilesCase(placed, player, Words("\nbakno\n")));
        Assert.Equal((3 + 1 + 5 + 1 + 1) * 2 + 20, player.Score);
    }

    [Fact]
    public void ScoresLetterSquaresAndBoardLetters()
    {
        Commit("rob", 0, 0, 1, 0, 1, 1, 3);
        // The tile of value 5 at (1, 1) sits above the board's o and makes "to". The expected 11
        // is 5 doubled by a letter square plus o's plain 1.
        Place("t", 1, 1, 0, 0, 5);
        Assert.Equal(0, board.PlacedTilesCase(placed, player, Words("\nrob\nto\n")));
        Assert.Equal(5 * 2 + 1, player.Score);
    }

    [Fact]
    public void ScoresCrossWords()
    {
        Commit("rob", 0, 0, 1, 0, 1, 1, 3);
        // b at (3, 1) and e at (3, 0) make "be" (3 + 1) and extend rob to "robe" (1 + 1 + 3 + 1),
        // so both words count, for 10.
        Place("be", 3, 1, 0, -1, 3, 1);
        Assert.Equal(0, board.PlacedTilesCase(placed, player, Words("\nrob\nrobe\nbe\n")));
        Assert.Equal((3 + 1) + (1 + 1 + 3 + 1), player.Score);
    }

    [Fact]
    public void AllSevenTilesEarnFiftyAfterTheWordSquare()
    {
        Place("letters", -3, 0, 1, 0);
        Assert.Equal(0, board.PlacedTilesCase(placed, player, Words("\nletters\n")));
        // Seven tiles of value 1 doubled give 14; the 50 is added afterwards and not doubled,
        // giving 64.
        Assert.Equal(7 * 2 + 50, player.Score);
    }

    [Fact]
    public void ReadDictionaryAppliesTheRemovalAndAdditionLists()
    {
        WordManager words = Words("\ncat\ndog\nsun\n", "dog\n", "zebra\n");
        Assert.True(words.SearchWord("cat"));
        Assert.False(words.SearchWord("dog"));
        Assert.True(words.SearchWord("zebra"));
        Assert.False(words.SearchWord("cow"));
    }

    [Theory]
    [InlineData(0, "at")]
    [InlineData(1, "robe")]
    [InlineData(2, "boaters")]
    public void ComputerPlaysAWordOfItsLevel(int level, string expected)
    {
        GameConfig.botLevel = level;
        WordManager words = Words("\nat\nrobe\nboaters\n");
        for (int i = 0; i < 7; i++)
        {
            // The rack spells boaters, with b worth 3. Level 0 is expected to play "at", level 1
            // "robe" and level 2 all seven tiles.
            player.Rack[i] = Tile("boaters"[i], "boaters"[i] == 'b' ? 3 : 1).gameObject;
            player.Rack[i].GetComponent<CTile>().IsActiveToDrag = true;
        }
        player.NewMoveBotPlayer(words, board, null, placed, player);
        Assert.True(player.BotPlayerMoved);
        string word = "";
        for (int i = 0; i < player.TilesPlacedCount; i++)
            word += placed[i].Letter;
        Assert.Equal(expected, word);
    }

    [Fact]
    public void RackTilesLaidThisTurnAreNeitherShuffledNorTakenAgain()
    {
        for (int i = 0; i < 3; i++)
        {
            player.Rack[i] = Tile("rob"[i], 1).gameObject;
            player.Rack[i].GetComponent<CTile>().IsActiveToDrag = true;
            player.Rack[i].GetComponent<CTile>().RackIndex = i;
        }
        // The rack's r is laid at the centre. Fifty shuffles make it unlikely that a shuffle which
        // moves a laid tile passes by chance.
        board.SetTileOnBoard(player.GetTileOfLetter('r'), Vector2.zero, placed, player);
        for (int i = 0; i < 50; i++)
            player.ShuffleTilesOnRack();
        Assert.Equal('r', player.Rack[0].GetComponent<CTile>().Letter);
        Assert.Null(player.GetTileOfLetter('r'));   // no other r and no blank
    }

    [Fact]
    public void AbleToBuildWordsTriesEachBoardTileWithItsOwnWords()
    {
        GameConfig.botLevel = 2;
        WordManager words = Words("\nab\ncb\n");
        player.Rack[0] = Tile('b', 3).gameObject;
        Commit("a", 7, -7, 0, 0, 1);   // in the corner: no room for "ab"
        // Only this c, through "cb", leaves a word to build, so a true result shows that the
        // search goes on past the a tile.
        Commit("c", 0, 0, 0, 0, 3);
        Assert.True(player.IsAbleToBuildWords(words, board));
    }

    [Fact]
    public void SaveGameStateWritesWhatLoadGameStateReads()
    {
        CPlayer second = new GameObject("Player2").AddComponent<CPlayer>();
        second.CreatePlayerRack(GameConfig.maxTilesInRack);
        player.Score = 12;
        player.Rack[0] = Tile('q', 10).gameObject;
        player.Rack[3] = Tile('a', 1).gameObject;
        second.TurnsSkipped = 1;
        Commit("x", 2, -3, 0, 0, 0);
        GameConfig.SaveGameState(5, 1, new[] { player, second }, board.Tiles);
        // Read from the expected string: 5 and 1 as passed in, then for each player the score,
        // skipped turns, count of filled rack slots and their letters, then the board tile count
        // and each tile's letter, value, x and y. The value 10 for q is absent, so rack values are
        // not saved.
        Assert.Equal("5|1|12|0|2|q|a|0|1|0|1|x|0|2|-3|", GameConfig.CurrentGameState);
    }

    [Fact]
    public void GetTextGivesTheLanguageTextOrTheKey()
    {
        // With language 1 loaded, a known key gives its translation, and an unknown key such as a
        // name comes back unchanged.
        IEnumerator loading = LanguageManager.LoadLanguage(1);
        while (loading.MoveNext()) { }
        Assert.Equal("Réglages", LanguageManager.GetText("Settings"));
        Assert.Equal("Alice", LanguageManager.GetText("Alice"));
    }
}
