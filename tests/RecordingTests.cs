/*
 * Checks how the location screen takes in and moves voice recordings, through the open dialog, a
 * drop, swaps and moves between rows, and sounds that match no row. It also covers text edits
 * written back to the dialogue file, and popups and tooltips. Each test opens the location screen
 * on a fresh DataFolder, acts through PlayerRun, and compares the files reached through
 * data.Recording with what Show reports. Row and Index come from LocationTests through the static
 * import.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;
using Xunit;
using static LocationTests;

public class RecordingTests {
    /// <summary>
    /// Clicks a row's Play icon and answers the "Open file" dialog with the given path, or cancels
    /// it when cancel is true.
    /// </summary>
    static string LoadThroughDialog(PlayerRun run, string line, string file, bool cancel = false) {
        return run.Click(Row(line) + "/Play", "Open file", file, cancel);
    }

    [Fact]
    public void J12_PlayIconLoadsAFile_CopiedOrMoved_CancelChangesNothing() {
        using (var data = new DataFolder())
        using (var run = data.OpenLocation()) {
            var source = Path.Combine(data.Work, "take.ogg");
            File.Copy(DataFolder.TestData("short.ogg"), source);
            // Cancelling leaves row 5 without a recording.
            LoadThroughDialog(run, "5", source, cancel: true);
            Assert.False(File.Exists(data.Recording("5")));

            // By default a load copies: the row gets a recording, the source stays, and the Play
            // icon switches to the SoundExist sprite.
            LoadThroughDialog(run, "5", source);
            Assert.True(File.Exists(data.Recording("5")));
            Assert.True(File.Exists(source));
            Assert.Contains("sprite=SoundExist", Shown.Line(run.Show(Row("5")), "Play"));

            // Tool4 switches to move mode, shown by the Move sprite; the next load leaves no
            // source file behind.
            run.Click("Canvas/Location/Tools/Tool4");
            Assert.Contains("sprite=Move", run.Show("Canvas/Location/Tools/Tool4"));
            LoadThroughDialog(run, "10", source);
            Assert.True(File.Exists(data.Recording("10")));
            Assert.False(File.Exists(source));
        }
    }

    [Fact]
    public void J13_DropLoadsAndPlaysOnce_OtherFilesPop() {
        using (var data = new DataFolder())
        using (var run = data.OpenLocation()) {
            // Even in order mode a dropped file plays only on its row: after 0.6 s the player is
            // still on row 5 and stopped.
            run.Click("Canvas/Location/Tools/Tool0");
            run.Send("drop \"" + DataFolder.TestData("short.ogg") + "\" \"" + Row("5") + "\"");
            Assert.True(File.Exists(data.Recording("5")));
            run.Send("wait 0.6");
            Assert.Equal("5", Index(run));
            Assert.DoesNotContain("sprite=LocationOn", run.Show("Canvas/Location/Player"));

            // A dropped path that is not an .ogg file gets the "Need: *.Ogg" popup and an empty
            // path gets "Error."; neither creates a recording for row 10.
            run.Send("drop \"" + Path.Combine(data.Work, "MainFolder") + "\" \"" + Row("10") + "\"");
            Assert.Contains("text=\"Need: *.Ogg\"", run.Show("Canvas/Errors"));
            run.Send("drop \"\" \"" + Row("10") + "\"");
            Assert.Contains("text=\"Error.\"", run.Show("Canvas/Errors"));
            Assert.False(File.Exists(data.Recording("10")));
        }
    }

    [Fact]
    public void J14_ReplaceSwapsOrMovesRecordings_CancelOrAGoneSourceMovesNothing() {
        using (var data = new DataFolder())
        using (var run = data.OpenLocation()) {
            // Rows 2 and 3 start with recordings; their bytes are kept to check which file ends up
            // where.
            var longBytes = File.ReadAllBytes(data.Recording("2"));
            var shortBytes = File.ReadAllBytes(data.Recording("3"));
            // The first Replace click picks a source and opens the ReplaceSound panel; a second
            // click on another row acts and closes it. Two rows that both have recordings swap
            // files.
            run.Click(Row("2") + "/Button Replace");
            Assert.Contains("ReplaceSound @", run.Show("Canvas/Location"));
            run.Click(Row("3") + "/Button Replace");
            Assert.DoesNotContain("ReplaceSound @", run.Show("Canvas/Location"));
            Assert.Equal(shortBytes, File.ReadAllBytes(data.Recording("2")));
            Assert.Equal(longBytes, File.ReadAllBytes(data.Recording("3")));

            // Into row 5, which has no recording, the file is moved, so row 3 loses it.
            run.Click(Row("3") + "/Button Replace");
            run.Click(Row("5") + "/Button Replace");
            Assert.Equal(longBytes, File.ReadAllBytes(data.Recording("5")));
            Assert.False(File.Exists(data.Recording("3")));

            // Cancel closes the panel without touching any file and leaves the row's Replace
            // button in place.
            run.Click(Row("2") + "/Button Replace");
            run.Click("Canvas/Location/ReplaceSound/Cancel");
            Assert.DoesNotContain("ReplaceSound @", run.Show("Canvas/Location"));
            Assert.Equal(shortBytes, File.ReadAllBytes(data.Recording("2")));
            Assert.False(File.Exists(data.Recording("10")));
            Assert.Contains("Button Replace @", run.Show(Row("2")));

            // If the chosen source is deleted before the second click, row 2 keeps its file and
            // the panel closes.
            run.Click(Row("12") + "/Button Replace");
            File.Delete(data.Recording("12"));
            run.Click(Row("2") + "/Button Replace");
            Assert.Equal(shortBytes, File.ReadAllBytes(data.Recording("2")));
            Assert.DoesNotContain("ReplaceSound @", run.Show("Canvas/Location"));
        }
    }

    [Fact]
    public void J15_OtherSoundsListsUnmatchedFiles_PlayAndReplaceIntoARowWithOrWithoutARecording() {
        using (var data = new DataFolder())
        using (var run = data.OpenLocation()) {
            // Tool1 opens the panel of sounds that match no row and narrows the dialogue list; the
            // names come sorted.
            run.Click("Canvas/Location/Tools/Tool1");
            run.Send("wait 0.1");
            Assert.Contains("Dialogues @(101, -32) [-202x-114]", run.Show("Canvas/Location/Dialogues"));
            const string Other = "Canvas/Location/OtherSounds/Content/";
            Assert.Equal(new[] { "aa-extra", "zz-extra" }, Shown.Texts(run.Show(Other)));
            // Clicking a listed sound plays it without an error popup.
            run.Click(Other + "Row(Clone)[zz-extra]");
            run.Send("wait 0.1");
            Assert.DoesNotContain("Error(Clone)", run.Show("Canvas/Errors"));
            Assert.Contains("sprite=LocationOn", run.Show("Canvas/Location/Player"));

            // Replacing into row 10, which had no recording, moves the file there and drops it
            // from the list.
            run.Click(Other + "Row(Clone)[aa-extra]/Replace");
            run.Click(Row("10") + "/Button Replace");
            run.Send("wait 0.1");
            Assert.True(File.Exists(data.Recording("10")));
            Assert.False(File.Exists(data.Recording("aa-extra")));
            Assert.Equal(new[] { "zz-extra" }, Shown.Texts(run.Show(Other)));

            // Replacing into row 2, which had a recording, gives row 2 that sound's bytes; row 2's
            // old recording does not join the list, which ends empty.
            run.Click(Other + "Row(Clone)[zz-extra]/Replace");
            run.Click(Row("2") + "/Button Replace");
            Assert.Equal(File.ReadAllBytes(DataFolder.TestData("short.ogg")), File.ReadAllBytes(data.Recording("2")));
            Assert.Empty(Shown.Texts(run.Show(Other)));
            Assert.DoesNotContain("ReplaceSound @", run.Show("Canvas/Location"));
        }
    }

    [Fact]
    public void J16_EditedTextIsWrittenBackWithCommentsAndPlayerTag() {
        using (var data = new DataFolder())
        using (var run = data.OpenLocation()) {
            var file = data.Data + "Languages/English/LocationDialogue Location1.txt";
            var before = File.ReadAllText(file);
            // Tool2 toggles edit mode: turning it on gives each row an Input holding its text, and
            // turning it off writes the edits back to the dialogue file.
            run.Click("Canvas/Location/Tools/Tool2");
            Assert.Contains("input=\"Hello\"", run.Show(Row("2") + "/Input"));
            run.Send("type \"" + Row("2") + "/Input\" Hi");
            run.Send("type \"" + Row("10") + "/Input\" \"Bye now\"");
            run.Click("Canvas/Location/Tools/Tool2");
            // Only the edited texts change: the expected file is the old one with both
            // replacements, so the // comments after a line and the rest of the file stay as they
            // were.
            Assert.Equal(before.Replace("Hello", "Hi").Replace("Bye //", "Bye now //"), File.ReadAllText(file));
            Assert.DoesNotContain("Input @", run.Show(Row("2")));
        }
    }

    [Fact]
    public void J17_PopupsStackAndFade_TooltipOnHover() {
        using (var data = new DataFolder())
        using (var run = data.OpenLocation()) {
            // Three empty drops raise three popups; after 1 s they sit 25 apart at heights 70, 45
            // and 20 in dump order, and 2.6 s later all have faded out.
            for (int i = 0; i < 3; i++) run.Send("drop \"\" \"" + Row("10") + "\"");
            run.Send("wait 1");
            var heights = Regex.Matches(run.Show("Canvas/Errors"), @"Error\(Clone\) @\(15, ([\d.]+)\)").Cast<Match>()
                .Select(m => Math.Round(double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)));
            Assert.Equal(new double[] { 70, 45, 20 }, heights);
            run.Send("wait 2.6");
            Assert.DoesNotContain("Error(Clone)", run.Show("Canvas/Errors"));

            // Hovering a tool shows its tooltip text; leaving removes the Tooltip element from the
            // whole dump.
            run.Send("hover Canvas/Location/Tools/Tool0");
            Assert.Contains("text=\"Play in order\"", run.Show("Canvas/Tooltip"));
            run.Send("leave Canvas/Location/Tools/Tool0");
            Assert.DoesNotContain("Tooltip @", run.Send("show"));
        }
    }
}
