/*
 * Runs the Sample scene of the player and checks its open and save buttons against real files.
 * ClickThroughDialog clicks a sample button, answers or cancels the dialog it opens, waits briefly
 * and returns that sample's Output line, so tests can read what was loaded. Saved files are
 * checked only after the run is disposed.
 */
using System.Drawing;
using System.IO;
using Xunit;

public class SampleTests {
    /// <summary>
    /// The 0.1 s wait gives the sample time to update Output before it is read.
    /// </summary>
    static string ClickThroughDialog(PlayerRun run, string sample, string title, string answer, bool cancel = false) {
        run.Click("Canvas/" + sample, title, answer, cancel);
        run.Send("wait 0.1");
        return Shown.Line(run.Show("Canvas/" + sample), "Output");
    }

    [Fact]
    public void OpenTextShowsTheFile_ManyFilesJoinInOrder() {
        using (var data = new DataFolder()) {
            File.WriteAllText(Path.Combine(data.Work, "a.txt"), "first");
            File.WriteAllText(Path.Combine(data.Work, "b.txt"), "second");
            using (var run = new PlayerRun(data.Work, "Sample")) {
                Assert.Contains("text=\"first\"", ClickThroughDialog(run, "CanvasSampleOpenFileText", "Title", Path.Combine(data.Work, "a.txt")));
                // Both paths are quoted in one answer, b before a; the output "secondfirst" shows
                // the contents are joined in that order with nothing between.
                var both = "\"" + Path.Combine(data.Work, "b.txt") + "\" \"" + Path.Combine(data.Work, "a.txt") + "\"";
                Assert.Contains("text=\"secondfirst\"", ClickThroughDialog(run, "CanvasSampleOpenFileTextMultiple", "Open File", both));
            }
        }
    }

    [Fact]
    public void OpenImageShowsThePicture() {
        using (var data = new DataFolder()) {
            var png = Path.Combine(data.Work, "picture.png");
            // A 9x4 picture is written so the texture size in the dump can be matched exactly.
            using (var picture = new Bitmap(9, 4)) picture.Save(png);
            using (var run = new PlayerRun(data.Work, "Sample")) {
                Assert.Contains("texture=9x4", ClickThroughDialog(run, "CanvasSampleOpenFileImage", "Title", png));
            }
        }
    }

    [Fact]
    public void SaveTextAndRedImage() {
        using (var data = new DataFolder()) {
            var text = Path.Combine(data.Work, "saved.txt");
            var png = Path.Combine(data.Work, "saved.png");
            using (var run = new PlayerRun(data.Work, "Sample")) {
                ClickThroughDialog(run, "CanvasSampleSaveFileText", "Title", text);
                ClickThroughDialog(run, "CanvasSampleSaveFileImage", "Title", png);
            }
            // The text sample writes a fixed sentence, and the image sample writes a 100x100
            // picture that is red at its centre.
            Assert.Equal("Example text created by StandaloneFileBrowser", File.ReadAllText(text));
            using (var image = new Bitmap(png)) {
                Assert.Equal(new Size(100, 100), image.Size);
                Assert.Equal(Color.FromArgb(255, 255, 0, 0), image.GetPixel(50, 50));
            }
        }
    }

    [Fact]
    public void CancelledDialogsChangeNothing() {
        using (var data = new DataFolder()) {
            File.WriteAllText(Path.Combine(data.Work, "a.txt"), "first");
            using (var run = new PlayerRun(data.Work, "Sample")) {
                // A cancelled open leaves the output empty, and a cancelled save creates no file.
                Assert.Contains("text=\"\"", ClickThroughDialog(run, "CanvasSampleOpenFileText", "Title", Path.Combine(data.Work, "a.txt"), cancel: true));
                ClickThroughDialog(run, "CanvasSampleSaveFileText", "Title", Path.Combine(data.Work, "saved.txt"), cancel: true);
            }
            Assert.False(File.Exists(Path.Combine(data.Work, "saved.txt")));
        }
    }
}
