/*
 * Runs the host against a local word-server process to check challenge words and the new-version
 * button, and calls the server directly to check hash refusal. Each WordServer has its own data
 * folder, and List reads the word files the server wrote there.
 */
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Challenge words and the new-version button, with the word-server stand-in up.</summary>
public class WordServerTests
{
    [Fact]
    public void ChallengedWordsAreCheckedSentAndUsedByTheNextGame()
    {
        using (WordServer server = new WordServer())
        {
            Host host = new Host { Server = server.Url };
            // Field 24 holds the word, 25 adds it and 26 removes it. The second click on 25 sends
            // the field as it stands after showing the first answer, which gives "Invalid Word".
            // Each look adds one field value, so seven looks give the seven answers.
            string output = host.Run("click 1",
                "type 24 jibe", "click 25", "look", "click 25", "look", "type 24 jibe", "click 25", "look",
                "type 24 two words", "click 25", "look", "type 24 rob", "click 25", "look",
                "type 24 qqq", "click 26", "look", "type 24 rob", "click 26", "look");
            string[] fields = Regex.Matches(output, "\\[24\\] field \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[] { "Word submitted", "Invalid Word", "Submitted Already", "Invalid Word", "Word Exists", "Word does not Exist", "Word submitted" }, fields);
            Assert.Equal("jibe\n", server.List("english", "in.txt"));
            Assert.Equal("rob\n", server.List("english", "out.txt"));

            // The next run uses the same prefs and seed. ROB is refused because rob was sent for
            // removal, and JIBE, sent for addition, scores 26.
            output = host.Run("drag 0 -8.5 0 0", "drag 2 -8.5 1 0", "drag -4 -8.5 2 0", "key Return",
                "drag -2 -8.5 0 0", "drag 4 -8.5 1 0", "drag -4 -8.5 2 0", "drag -6 -8.5 3 0", "key Return", "look");
            Assert.Contains("Word not found", output);
            Assert.Contains("JIBE: 26", output);
        }
    }

    [Fact]
    public async System.Threading.Tasks.Task WrongHashIsRefused()
    {
        using (WordServer server = new WordServer())
        {
            using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
            {
                var answer = await http.GetAsync(server.Url + "/Skript/addword.php?lang=English&word=jibe&hash=0123");
                Assert.Equal(403, (int)answer.StatusCode);
            }
            // in.txt was never written, so List gives an empty string.
            Assert.Equal("", server.List("english", "in.txt"));
        }
    }

    [Fact]
    public void NewerPublishedVersionOffersTheDownload()
    {
        string bin = Directory.CreateTempSubdirectory("wordgame-bin").FullName;
        File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/opened\"\n");
        File.SetUnixFileMode(Path.Combine(bin, "xdg-open"), (UnixFileMode)0b111_101_101);
        using (WordServer server = new WordServer(publishedVersion: 1))
            Assert.DoesNotContain("Download New Version", new Host { Server = server.Url }.Run("click 1", "look"));
        using (WordServer server = new WordServer(publishedVersion: 2))
        {
            string output = new Host { Server = server.Url, ExtraPath = bin }.Run("click 1", "look", "click 27");
            Assert.Contains("[27] button \"Download New Version\"", output);
            Assert.Equal("http://www.wordgame.example/Skript/downloads/Linux/Skript.zip\n", File.ReadAllText(Path.Combine(bin, "opened")));
        }
    }
}
