/*
 * Checks which screen the player opens with, depending on the MainFolder file in the working
 * folder, and how the folder screen accepts or refuses a chosen folder. The tests start PlayerRun
 * in a folder, answer the folder dialog, and read the show dump and the MainFolder file.
 */
using System.IO;
using Xunit;

public class StartTests {
    [Fact]
    public void J1_FolderScreenWithoutMainFolder_VoiceScreenWithIt() {
        using (var data = new DataFolder()) {
            // Without MainFolder the folder screen opens without Cancel and no voice screen is
            // shown.
            File.Delete(Path.Combine(data.Work, "MainFolder"));
            using (var run = new PlayerRun(data.Work)) {
                var shown = run.Send("show");
                Assert.Contains("Open @", shown);
                Assert.DoesNotContain("Cancel @", shown);
                Assert.DoesNotContain("Voice @", shown);
            }
            // MainFolder holds the data path on its first line; with it the voice screen opens and
            // shows that path.
            File.WriteAllText(Path.Combine(data.Work, "MainFolder"), data.Data + "\n");
            using (var run = new PlayerRun(data.Work)) {
                var shown = run.Send("show");
                Assert.Contains("Voice @", shown);
                Assert.DoesNotContain("Folder @(0, 0)", shown);
                Assert.Contains("text=\"" + data.Data + "\"", Shown.Line(shown, "FolderPath"));
            }
        }
    }
}

public class FolderTests {
    /// <summary>The folder dialog opens at the working folder; Enter takes it.</summary>
    static string OpenFolder(PlayerRun run) {
        // The click's returned text is joined with a fresh dump so callers can search both.
        return run.Click("Canvas/Folder/Open", "Open Data", null) + run.Send("show");
    }

    [Fact]
    public void J2_OpenTakesAFolderWithLanguagesVoice_DemoInADemoPath() {
        using (var data = new DataFolder("demo-data")) {
            // The run starts in the data folder itself, so the dialog takes that folder; it is
            // written to MainFolder there and, with Version.txt present, labelled Demo.
            File.WriteAllText(data.Data + "Version.txt", "1");
            using (var run = new PlayerRun(data.Data)) {
                var shown = OpenFolder(run);
                Assert.Equal(data.Data, File.ReadAllLines(data.Data + "MainFolder")[0]);
                Assert.Contains("Voice @", shown);
                Assert.Contains("text=\"Demo\"", shown);
                Assert.DoesNotContain("Open @", shown);
            }
        }
    }

    [Fact]
    public void J2_OtherFolderIsRefused_FolderThenCancelReturnsToVoice() {
        using (var data = new DataFolder()) {
            using (var run = new PlayerRun(data.Work)) {
                // Reached from the voice screen, the folder screen offers Cancel; taking the
                // working folder is refused and MainFolder keeps the old path.
                run.Click("Canvas/Voice/Folder");
                Assert.Contains("Cancel @", run.Show("Canvas/Folder"));
                var shown = OpenFolder(run);
                Assert.Contains("text=\"Incorrect folder.\"", shown);
                Assert.Contains("Open @", shown);
                Assert.Equal(data.Data, File.ReadAllLines(Path.Combine(data.Work, "MainFolder"))[0]);
                run.Click("Canvas/Folder/Cancel");
                shown = run.Send("show");
                Assert.Contains("Voice @", shown);
                Assert.DoesNotContain("Open @", shown);
            }
        }
    }
}
