/*
 * Drives the host through console commands and checks its printed output for settings, player
 * names, navigation, language, instructions, about and start. Tests that call Run twice on one
 * Host start two processes sharing one prefs file, so the second run shows what the first saved.
 * StoreBuildTests instead runs the navigation bar in this process, in the shared engine
 * collection.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Settings, navigation, start and the other screens, played through the host.</summary>
public class ScreensTests
{
    /// <summary>
    /// Gets the quoted text of field n in a listing. It returns an empty string when there is no
    /// such field, because a failed match's group value is empty.
    /// </summary>
    static string Field(string look, int n) => Regex.Match(look, "\\[" + n + "\\] field \"([^\"]*)\"").Groups[1].Value;

    [Fact]
    public void SettingsAreUsedAndKeptAcrossRuns()
    {
        Host host = new Host();
        // The first run changes the settings. The second run starts with a fresh process, so the
        // volumes, player count and toggles it shows can only come from the prefs file.
        host.Run("click 1", "click 7", "slide 8 0.5", "slide 9 0.25", "click 20", "click 21", "click 0", "look");
        string output = host.Run("look", "click 1", "look");
        Assert.Contains("sound: intro volume 0.25", output);
        Assert.Contains("sound: newgame volume 0.5", output);
        // The piece after the first "scene: " is the game screen of the second run's first look.
        Assert.Contains("label \"Player 4: 0\"", Host.Screen(output.Split("scene: ")[1]));
        string settings = Host.Screen(output);
        Assert.Contains("[7] grid \"Advanced\" selected", settings);
        Assert.Contains("[8] slider \"0.5\"", settings);
        Assert.Contains("[20] toggle \"Four Players\" on", settings);
        Assert.Contains("[21] toggle \"Computer Player\" off", settings);
    }

    [Fact]
    public void ChangingPlayersDiscardsTheSavedGame()
    {
        Host host = new Host();
        // With the host's fixed seed, three drags and Return score ROB: 10. Switching to four
        // players then shows every score back at 0, so the saved game was dropped.
        string output = host.Run("drag 0 -8.5 0 0", "drag 2 -8.5 1 0", "drag -4 -8.5 2 0", "key Return", "look", "click 1", "click 20", "click 0", "look");
        Assert.Contains("ROB: 10", output);
        Assert.Contains("label \"Player 1: 0\"", Host.Screen(output));
        Assert.Contains("label \"Player 4: 0\"", Host.Screen(output));
    }

    [Fact]
    public void LanguageSwitchesEveryScreenAndTheNextGame()
    {
        string output = new Host().Run("click 1", "click 12", "look", "click 2", "look", "click 0", "look");
        // looks[0] is the output before the first look, so looks[1] to [3] are settings,
        // instructions and game, in click order.
        string[] looks = output.Split("scene: ");
        Assert.Contains("label \"Schwierigkeit\"", looks[1]);
        Assert.Contains("[16] field \"Spieler 1\"", looks[1]);
        Assert.Contains("Lege Wörter auf das Brett", looks[2]);
        Assert.Contains("[0] button \"Neues Spiel\"", looks[3]);
        Assert.Contains("label \"Du bist dran Spieler 1\"", looks[3]);
        Assert.Contains("label \"Computer: 0\"", looks[3]);
    }

    [Fact]
    public void PlayerNamesAreEditedAndKept()
    {
        Host host = new Host().Saved("Computer", "0");
        host.Run("click 1", "type 16 Alice", "click 0");
        // A second run shows that the edited name was saved, while the untouched second field
        // keeps its default.
        string output = host.Run("look", "click 1", "look");
        Assert.Contains("label \"Your turn Alice\"", output);
        Assert.Equal("Alice", Field(Host.Screen(output), 16));
        Assert.Equal("Player 2", Field(Host.Screen(output), 17));
    }

    [Fact]
    public void NavigationBarLoadsAndMarksEachScreen()
    {
        // Each look starts with the screen's title, which the StartsWith checks rely on.
        string output = new Host().Run("click 2", "look", "click 3", "look", "click 1", "look", "click 0", "look");
        string[] looks = output.Split("scene: ");
        Assert.StartsWith("Instructions\n[0] button \"Game\"", looks[1]);
        Assert.Contains("[4] grid \"Instructions\" selected", looks[1]);
        Assert.StartsWith("About", looks[2]);
        Assert.Contains("[4] grid \"About\" selected", looks[2]);
        Assert.Contains("[4] grid \"Settings\" selected", looks[3]);
        Assert.StartsWith("Game\n[0] button \"New Game\"", looks[4]);
    }

    [Fact]
    public void InstructionsAreTheLanguagesInAScrollView()
    {
        string output = new Host().Saved("Language", "4").Run("click 2", "look");
        Assert.Contains("[5] scroll \"0\"\nlabel \"Forme palavras no tabuleiro", Host.Screen(output));
    }

    [Fact]
    public void AboutShowsItsTextAndVersion()
    {
        string output = new Host().Run("click 3", "look");
        Assert.Contains("A word game for one to four players", Host.Screen(output));
        Assert.Contains("Version 1\"", Host.Screen(output));
    }

    [Fact]
    public void StartReadsTheSavedSettingsAndOpensTheGame()
    {
        // No click is sent: the saved volume is applied before anything else prints, and the game
        // screen opens in saved language 5.
        string output = new Host().Saved("VolumeBG", "0.4", "Language", "5").Run("look");
        Assert.StartsWith("sound: intro volume 0.4\n", output);
        Assert.Contains("scene: Game", output);
        Assert.Contains("label \"Tu turno Jugador 1\"", output);
    }
}

/// <summary>The navigation bar on the store build, in this process: hidden until paid.</summary>
[Collection("engine")]
public class StoreBuildTests
{
    [Fact]
    public void NavigationBarStaysHiddenOnAnUnpaidStoreBuild()
    {
        Engine.RegisterScene("Bar", () => new GameObject("Navigation").AddComponent<GUINavegation>());
        Engine.LoadScene("Bar");
        // The store setting and unlock flag are static and shared by the whole process, so the
        // finally block restores them for the other engine tests.
        GUIAbout.appStore = AppStore.TresDm;
        try
        {
            Engine.Frame();
            Assert.Empty(GUI.Listing);
            GUIAbout.unlocked = true;
            Engine.Frame();
            // Once unlocked, the next frame lists four buttons.
            Assert.Equal(4, GUI.Listing.Count(l => l.Contains("button")));
        }
        finally
        {
            GUIAbout.appStore = AppStore.Desktop;
            GUIAbout.unlocked = false;
        }
    }
}
