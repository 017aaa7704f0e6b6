/*
 * Each test starts a new Host, may store saved prefs as key/value pairs through Saved, then runs
 * console commands and checks the text the run prints. The commands are drag from one x y to
 * another, key with a key name, click n for the numbered GUI control, rclick on a cell, and look
 * to print the scene. Rack slots are 2 apart on row -8.5, and board cells run from -7 to 7 with 0
 * at the centre. A run with several looks is split on "scene: " and the pieces are read from index
 * 1. Host.Screen, Host.Rack and Messages cut the screen text, the rack's tile lines and the
 * message lines out of the output.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

/// <summary>
/// The Game screen's jobs, played through the example host's console. Seed 1 deals player 1
/// E B J R O I I (cells -6 to 6 on row -8.5) and player 2 W D A B G I Z.
/// </summary>
public class GameScreenTests
{
    static readonly string[] Rob = { "drag 0 -8.5 0 0", "drag 2 -8.5 1 0", "drag -4 -8.5 2 0", "key Return" };
    /// <summary>
    /// Stored before the game as 0 under Computer; the tests that use it expect the second turn to
    /// be announced as Player 2.
    /// </summary>
    static readonly string[] TwoPlayers = { "Computer", "0" };

    /// <summary>
    /// Takes the label right after the first box and splits it on the newline plus six spaces that
    /// GUI.Quote puts into multi-line text, so "Your turn Player 1" and "ROB: 10" become two
    /// entries; with no such box the result is one empty string.
    /// </summary>
    static string[] Messages(string output) =>
        Regex.Match(Host.Screen(output), "box \"[^\"]*\"\nlabel \"([^\"]*)\"").Groups[1].Value.Split("\n      ");

    static string[] Then(string[] first, params string[] more) => first.Concat(more).ToArray();

    [Fact]
    public void NewGameDealsRacksAndShowsTheTurn()
    {
        string output = new Host().Run("look");
        Assert.Contains("scene: Game", output);
        Assert.Equal(new[] { "Your turn Player 1" }, Messages(output));
        Assert.Contains("label \"Player 1: 0\"\nlabel \"Player 2: 0\"", output);
        Assert.Equal(7, Host.Rack(output).Length);
    }

    [Fact]
    public void PlayedWordIsScoredAndTheTurnPasses()
    {
        string output = new Host().Saved(TwoPlayers).Run(Then(Rob, "look"));
        Assert.Equal(new[] { "Your turn Player 1", "ROB: 10", "Your turn Player 2" }, Messages(output));
        Assert.Contains("label \"Player 1: 10\"", output);
        // Row 0 lists cells -7 to 7, so R on x 0 is the eighth cell, with O and B to its right.
        Assert.Contains("0 . . . . . . . R O B . . . . .", output);
        Assert.Equal(7, Host.Rack(output).Length);
    }

    /// <summary>
    /// Each case breaks one rule: a diagonal pair, a gap at cell 1, a word away from the centre
    /// cell, the letters E B J in a row, and a second word on cells 5 and 6 of row 5 that touches
    /// nothing already placed.
    /// </summary>
    [Theory]
    [InlineData("Tiles are not aligned", "drag 0 -8.5 0 0", "drag 2 -8.5 1 1", "key Return")]
    [InlineData("Some tiles are missing", "drag 0 -8.5 0 0", "drag 2 -8.5 2 0", "key Return")]
    [InlineData("Place the first word over the centre cell", "drag 0 -8.5 1 1", "drag 2 -8.5 2 1", "key Return")]
    [InlineData("Word not found", "drag -6 -8.5 0 0", "drag -4 -8.5 1 0", "drag -2 -8.5 2 0", "key Return")]
    [InlineData("Word must use a tile on the board", "drag 0 -8.5 0 0", "drag 2 -8.5 1 0", "drag -4 -8.5 2 0", "key Return", "drag -6 -8.5 5 5", "drag -4 -8.5 6 5", "key Return")]
    public void RejectedMoveSaysWhyAndGivesTheTilesBack(string message, params string[] commands)
    {
        string output = new Host().Run(Then(commands, "look"));
        Assert.Equal(message, Messages(output).Last());
        Assert.Equal(7, Host.Rack(output).Length);
    }

    [Fact]
    public void TileDroppedOffTheBoardGoesBack()
    {
        // Cell 9 9 lies past the board's edge at 7, so R goes back to its rack slot at x 0 with
        // the returntile sound.
        string output = new Host().Run("drag 0 -8.5 9 9", "look");
        Assert.Contains("sound: returntile", output);
        Assert.Contains("  R 1 at 0 -8.5", Host.Rack(output));
    }

    [Fact]
    public void TileDroppedOnAFilledCellStaysOnTheLastFreeCell()
    {
        // After ROB, Player 2's B (x 0 in W D A B G I Z) is dropped on R's cell 0 0 and is
        // expected one row below, on 0 -1.
        string output = new Host().Saved(TwoPlayers).Run(Then(Rob, "drag 0 -8.5 0 0", "look"));
        Assert.Contains("0 . . . . . . . R O B . . . . .", output);
        Assert.Contains("-1 . . . . . . . B . . . . . . .", output);
    }

    [Fact]
    public void RightClickReturnsOneTileAndRecallReturnsAll()
    {
        // The right click on cell 1 0 sends O back, leaving R on the board and six tiles in the
        // rack; after click 7 all seven are back.
        string output = new Host().Run("drag 0 -8.5 0 0", "drag 2 -8.5 1 0", "rclick 1 0", "look", "click 7", "look");
        string[] looks = output.Split("scene: ");
        Assert.Contains("0 . . . . . . . R . . . . . . .", looks[1]);
        Assert.Equal(6, Host.Rack(looks[1]).Length);
        Assert.Contains("button \"Recall Tiles\"", looks[1]);
        Assert.Equal(7, Host.Rack(output).Length);
    }

    [Fact]
    public void EscapeRecallsThenTheRackReordersAndShuffles()
    {
        // Escape takes R back, then E at x -6 is dragged to the last slot, giving BJROIIE; S must
        // reorder without changing the letters, and the tile at x 0 (index 3 of the shuffled rack)
        // must land on cell 0 0.
        string output = new Host().Run("drag 0 -8.5 0 0", "key Escape", "drag -6 -8.5 6 -8.5", "look", "key S", "look", "drag 0 -8.5 0 0", "look");
        string[] looks = output.Split("scene: ");
        Assert.Equal("BJROIIE", string.Concat(Host.Rack(looks[1]).Select(t => t[2])));
        string shuffled = string.Concat(Host.Rack(looks[2]).Select(t => t[2]));
        Assert.NotEqual("BJROIIE", shuffled);
        Assert.Equal("BEIIJOR", string.Concat(shuffled.OrderBy(c => c)));
        Assert.Contains("0 . . . . . . . " + shuffled[3], looks[3]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ExchangeSwapsTheClickedTilesAndEndsTheTurn()
    {
        string output = new Host().Saved(TwoPlayers).Run("key X", "drag -6 -8.5 -6 -8.5", "drag 6 -8.5 6 -8.5", "look", "click 4", "look");
        string[] looks = output.Split("scene: ");
        Assert.Contains("button \"End Turn\"", looks[1]);
        string[] rack = Host.Rack(looks[1]);
        Assert.Equal(new[] { "BJROI" }, new[] { string.Concat(rack.Skip(1).Take(5).Select(t => t[2])) });
        Assert.NotEqual("  E 1 at -6 -8.5", rack[0]);
        Assert.Equal(new[] { "Your turn Player 1", "Tiles Changed", "Your turn Player 2" }, Messages(output));
    }

    [Fact]
    public void ExchangeIsRefusedWhenTheBagIsEmpty()
    {
        // Builds a saved state with no tile left to draw: the alphabet's letters, each repeated by
        // its count, fill both racks with 7 each, and the rest go on the board, tile i at x i % 15
        // - 7 and y 7 - i / 15, so i = 16 lands on -6 6; a blank (?) is stored with 0 where other
        // tiles have 1.
        char[] tiles = XDocument.Load(Path.Combine(System.AppContext.BaseDirectory, "Resources/Alphabets/en.xml")).Root.Elements("tile")
            .SelectMany(t => Enumerable.Repeat(((string)t.Attribute("letter"))[0], (int)t.Attribute("count"))).ToArray();
        string state = "4|0|0|0|7|" + string.Concat(tiles.Take(7).Select(c => c + "|")) + "0|0|7|" + string.Concat(tiles.Skip(7).Take(7).Select(c => c + "|"))
            + "86|" + string.Concat(tiles.Skip(14).Select((c, i) => c + "|" + (c == '?' ? 0 : 1) + "|" + (i % 15 - 7) + "|" + (7 - i / 15) + "|"));
        string output = new Host().Saved("Computer", "0", "GameState", state).Run("key X", "look");
        Assert.Equal("The tiles bag is empty", Messages(output).Last());
        Assert.Contains("button \"Enter Word\"", output);
    }

    [Fact]
    public void GameEndsWhenEveryPlayerHasPassed()
    {
        // After Player 1's P, the click on control 6 in Player 2's turn is expected to end the
        // game, with Player 2 named winner and no Enter Word button left.
        string output = new Host().Saved(TwoPlayers).Run("key P", "click 6", "look");
        Assert.Equal(new[] { "Your turn Player 1", "Your turn Player 2", "Player Pass", "Player 2 wins!" }, Messages(output));
        Assert.DoesNotContain("button \"Enter Word\"", Host.Screen(output));
    }

    [Fact]
    public void GameEndSettlesTheLeftoverTilesAndNamesTheWinner()
    {
        // After ROB, both players pass, and the settlement at the end is expected to take Player 1
        // from 10 back to 0, leaving Player 2 the winner.
        string output = new Host().Saved(TwoPlayers).Run(Then(Rob, "key P", "key P", "look"));
        string screen = Host.Screen(output);
        Assert.Contains("texture \"gameover_en\"\nlabel \"Player 2 wins!\"", screen);
        Assert.Contains("label \"Player 1: 0\"\nlabel \"Player 2: 0\"", screen);
    }

    [Theory]
    [InlineData("click 19", "TEN: 4")]
    [InlineData("click 5", "TEA: 4")]
    public void BlankTakesTheChosenLetterOrAFittingOne(string choice, string played)
    {
        // Seed 3 deals E P T E N A and a blank at cell 6.
        string output = new Host { Seed = 3 }.Saved(TwoPlayers).Run("drag -2 -8.5 0 0", "drag -6 -8.5 1 0", "drag 6 -8.5 2 0", "key Return", "look", choice, "look");
        // In the first look, control 19 is the N button among the letters offered for the blank;
        // the word played is the second message.
        Assert.Contains("[19] button \"N\"", output.Split("scene: ")[1]);
        Assert.Equal(played, Messages(output)[1]);
    }

    [Fact]
    public void ComputerPlaysAWordAtTheChosenLevel()
    {
        // After the three settings clicks and P, message 2 is the wait notice and message 3 the
        // computer's word, whose score must show on the Computer label and exceed 10.
        string output = new Host().Run("click 1", "click 7", "click 0", "key P", "look");
        string[] messages = Messages(output);
        Assert.Equal("Please Wait...", messages[2]);
        Match word = Regex.Match(messages[3], "^([A-Z]+): ([0-9]+)$");
        Assert.True(word.Success, messages[3]);
        Assert.Contains("label \"Computer: " + word.Groups[2].Value + "\"", output);
        Assert.True(int.Parse(word.Groups[2].Value) > 10, word.Value);
    }

    [Fact]
    public void GameIsSavedEachTurnAndResumedOrDiscarded()
    {
        // The same host keeps its prefs between runs, so the second run opens on the game saved
        // after ROB; the first two looks show it resumed, and after the last click 0 the third
        // shows a new game.
        Host host = new Host().Saved(TwoPlayers);
        host.Run(Rob);
        string resumed = host.Run("look", "click 1", "click 0", "look", "click 0", "look");
        string[] looks = resumed.Split("scene: ");
        foreach (string look in new[] { looks[1], looks[2] })
        {
            Assert.Equal(new[] { "Your turn Player 2" }, Messages(look));
            Assert.Contains("0 . . . . . . . R O B . . . . .", look);
            Assert.Contains("label \"Player 1: 10\"", look);
            Assert.Equal("WDABGIZ", string.Concat(Host.Rack(look).Select(t => t[2])));
        }
        Assert.Contains("label \"Player 1: 0\"", looks[3]);
        Assert.DoesNotContain("R O B", looks[3]);
    }

    [Fact]
    public void MessagesAndControlsFollowTheSettings()
    {
        // Clicks 22 and 23 on the settings screen are expected to hide the message box and the
        // Enter Word button, while the score labels remain.
        string output = new Host().Run("look", "click 1", "click 22", "click 23", "click 0", "look");
        string[] looks = output.Split("scene: ");
        Assert.Contains("box \"Messages\"", looks[1]);
        Assert.Contains("button \"Enter Word\"", looks[1]);
        Assert.DoesNotContain("box \"Messages\"", looks[2]);
        Assert.DoesNotContain("button \"Enter Word\"", looks[2]);
        Assert.Contains("label \"Player 1: 0\"", looks[2]);
    }
}
