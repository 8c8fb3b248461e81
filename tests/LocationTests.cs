/*
 * Drives the location screen of the running app through PlayerRun and checks the text dumps that
 * Show returns for a path. Each test builds a fresh DataFolder, opens the location screen, then
 * clicks, hovers, sends keys or waits. It then asserts on the rows, the player bar, the popups
 * under Canvas/Errors and the files in the work folder. The static helpers build row paths and
 * pull numbers out of the dumps, and RecordingTests imports them statically.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class LocationTests {
    /// <summary>
    /// Path prefix of the dialogue list; rows are its children, so passing Row(...) to Show dumps
    /// one row's whole subtree.
    /// </summary>
    public const string Content = "Canvas/Location/Dialogues/Viewport/Content/";
    /// <summary>
    /// Row("2") gives "Canvas/Location/Dialogues/Viewport/Content/Row(Clone)[2]"; the bracketed
    /// part is the line number that each row shows as its first text.
    /// </summary>
    public static string Row(string line) { return Content + "Row(Clone)[" + line + "]"; }
    /// <summary>
    /// Reads the player slider as two numbers from text like "slider=0.25/1": group 1 is the
    /// current position (0.25) and group 2 the length (1). Parsing uses the invariant culture so a
    /// dot is the decimal mark on any machine locale.
    /// </summary>
    static float Slider(PlayerRun run, int group) {
        var m = Regex.Match(run.Show("Canvas/Location/Player/Slider"), @"slider=([\d.]+)/([\d.]+)");
        return float.Parse(m.Groups[group].Value, CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// Line number of the row the player is on, taken from the first text under the Index element.
    /// </summary>
    internal static string Index(PlayerRun run) { return Shown.Texts(run.Show("Canvas/Location/Player/Index"))[0]; }

    [Fact]
    public void J7_OneRowPerSpokenLine_ColouredBySpeaker_Location100() {
        using (var data = new DataFolder())
        using (var run = data.OpenLocation()) {
            // Empty texts are dropped so the sequence alternates line number and spoken text; the
            // player's own line carries a silver [player] prefix.
            var rows = run.Show(Content);
            Assert.Equal(new[] { "2", "Hello", "3", "How are you?", "5", "<color=silver>[player]</color> Fine", "10", "Bye", "12", "Line" },
                Shown.Texts(rows).Where(t => t != ""));
            // Rows are tinted by speaker, so the other speaker's line and the player's line get
            // different colours.
            Assert.Contains("color=(1,0.5,0.8,1)", Shown.Line(rows, "Dialogue", "Hello"));
            Assert.Contains("color=(0.7,0.7,0.7,1)", Shown.Line(rows, "Dialogue", "<color=silver>[player]</color> Fine"));
            Assert.Contains("text=\"note 0/5\"", run.Show("Canvas/Location/NoteCount"));

            // Switching location replaces the rows; the short wait lets the new list be built
            // before it is read.
            run.Click("Canvas/Location/Locations/L20");
            run.Send("wait 0.1");
            Assert.Equal(new[] { "2", "Hundred" }, Shown.Texts(run.Show(Content)).Where(t => t != ""));
        }
    }

    [Fact]
    public void J7_DemoModeShowsFourLocationButtons() {
        using (var data = new DataFolder("demo")) {
            // In demo mode with a Version.txt present, only four location buttons are listed.
            File.WriteAllText(data.Data + "Version.txt", "1");
            using (var run = data.OpenLocation()) {
                Assert.Equal(new[] { "1", "2", "3", "4" }, Shown.Texts(run.Show("Canvas/Location/Locations")));
            }
        }
    }

    [Fact]
    public void J8_ARowPlaysItsRecording_PausePlayStop_MissingRecordingPops() {
        using (var data = new DataFolder())
        using (var run = data.OpenLocation()) {
            // Row 2 has a recording; after 0.3 s it is the current row, its length reads 1 to two
            // decimals and its progress fill lies between 0.2 and 0.49.
            run.Click(Row("2"));
            run.Send("wait 0.3");
            Assert.Equal("2", Index(run));
            Assert.Equal(1, Slider(run, 2), 2);
            Assert.Matches("fill=0\\.[2-4]", Shown.Line(run.Show(Row("2")), "Progress"));
            Assert.Contains("sprite=LocationOn", Shown.Line(run.Show("Canvas/Location/Player"), "Play"));

            // Pause freezes the position across a 0.3 s wait, Play resumes it by 0.05 to 0.2 in
            // 0.1 s, Stop resets it to 0 and the next Play starts again from the beginning.
            run.Click("Canvas/Location/Player/Pause");
            var paused = Slider(run, 1);
            run.Send("wait 0.3");
            Assert.Equal(paused, Slider(run, 1));
            run.Click("Canvas/Location/Player/Play");
            run.Send("wait 0.1");
            Assert.InRange(Slider(run, 1), paused + 0.05f, paused + 0.2f);
            run.Click("Canvas/Location/Player/Stop");
            Assert.Equal(0, Slider(run, 1));
            run.Click("Canvas/Location/Player/Play");
            run.Send("wait 0.1");
            Assert.InRange(Slider(run, 1), 0.05f, 0.2f);

            // Row 5 has no recording, so clicking it shows a not-found popup instead of playing.
            run.Click(Row("5"));
            Assert.Contains("text=\"ProtocolError: Not found - voice file\"", run.Show("Canvas/Errors"));
        }
    }

    [Fact]
    public void J9_OrderModePlaysTheNextRecordedRow_FollowAndShow() {
        using (var data = new DataFolder())
        using (var run = data.OpenLocation()) {
            // Without order mode playback ends on the clicked row and the Play sprite goes back
            // off.
            run.Click(Row("3"));
            run.Send("wait 0.5");
            Assert.Equal("3", Index(run));
            Assert.DoesNotContain("sprite=LocationOn", run.Show("Canvas/Location/Player"));

            // Tool0 turns on order mode; rows 5 and 10 have no recording, so after row 3 the
            // player moves on to row 12.
            run.Click("Canvas/Location/Tools/Tool0");
            run.Click(Row("3"));
            run.Send("wait 0.5");
            Assert.Equal("12", Index(run));
            // Follow mode moves the content towards the playing row (at -145): y = 145 - 250.
            Assert.InRange(float.Parse(Regex.Match(run.Show(Content), @"^Content @\(0, ([-\d.]+)\)").Groups[1].Value, CultureInfo.InvariantCulture), -112, -100);

            // Scrolling 300 away and pressing Show brings the list back near the same place, and
            // row 12 is not drawn grey.
            run.Send("scroll " + Content.TrimEnd('/') + " 300");
            run.Click("Canvas/Location/Player/Show");
            run.Send("wait 0.4");
            var shown = run.Show(Content);
            Assert.Matches(@"^Content @\(0, -10\d", shown);
            Assert.DoesNotContain("color=(0.5,0.5,0.5,1)", Shown.Line(run.Show(Row("12")), "Row(Clone)"));
        }
    }

    [Fact]
    public void J10_HoverShowsTheSpeakerBesideTheRow() {
        using (var data = new DataFolder())
        using (var run = data.OpenLocation()) {
            // Hovering row 5 places the speaker picture to the left of the row; leaving removes
            // it.
            run.Send("hover \"" + Row("5") + "\"");
            Assert.Contains("Who @(-40, -90) [30x30] sprite=player", run.Show(Content));
            run.Send("leave \"" + Row("5") + "\"");
            Assert.DoesNotContain("Who @", run.Show(Content));
        }
    }

    [Fact]
    public void J11_NotesCountSaveOnKeysTimerAndQuit_AndLoadBack() {
        using (var data = new DataFolder()) {
            var note = Path.Combine(data.Work, "Note");
            using (var run = data.OpenLocation()) {
                // Each Note click toggles that row's mark and the count out of 5; a second click
                // on row 3 turns it off again. Nothing is written until a save.
                run.Click(Row("2") + "/Note");
                Assert.Contains("text=\"note 1/5\"", run.Show("Canvas/Location/NoteCount"));
                Assert.DoesNotContain("hidden", Shown.Line(run.Show(Row("2")), "NoteMark"));
                run.Click(Row("3") + "/Note");
                Assert.Contains("text=\"note 2/5\"", run.Show("Canvas/Location/NoteCount"));
                run.Click(Row("3") + "/Note");
                Assert.Contains("text=\"note 1/5\"", run.Show("Canvas/Location/NoteCount"));
                Assert.Contains("hidden", Shown.Line(run.Show(Row("3")), "NoteMark"));
                Assert.False(File.Exists(note));

                // F+S saves three lines per toggled note, the last being True while set, and a
                // Save popup confirms it.
                run.Send("key F+S");
                Assert.Equal(new[] { "1", "2", "True" }, File.ReadAllLines(note));
                Assert.Contains("text=\"Save\"", run.Show("Canvas/Errors"));

                // The 15 s wait lets the timer save row 5's note without a key press.
                run.Click(Row("5") + "/Note");
                run.Send("wait 15");
                Assert.Equal(new[] { "1", "2", "True", "1", "5", "True" }, File.ReadAllLines(note));
                // Turning row 5 off and quitting saves that entry again ending False; reopening
                // restores row 2's mark and a count of 1.
                run.Click(Row("5") + "/Note");
            }
            Assert.Equal(new[] { "1", "2", "True", "1", "5", "False" }, File.ReadAllLines(note));
            using (var run = data.OpenLocation()) {
                Assert.DoesNotContain("hidden", Shown.Line(run.Show(Row("2")), "NoteMark"));
                Assert.Contains("text=\"note 1/5\"", run.Show("Canvas/Location/NoteCount"));
            }
        }
    }
}
