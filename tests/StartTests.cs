using System.IO;
using Xunit;

public class StartTests {
    [Fact]
    public void J1_FolderScreenWithoutMainFolder_VoiceScreenWithIt() {
        using (var data = new DataFolder()) {
            File.Delete(Path.Combine(data.Work, "MainFolder"));
            using (var run = new PlayerRun(data.Work)) {
                var shown = run.Send("show");
                Assert.Contains("Open @", shown);
                Assert.DoesNotContain("Cancel @", shown);
                Assert.DoesNotContain("Voice @", shown);
            }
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
