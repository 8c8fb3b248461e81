/*
 * Covers the voice screen, where a language and a voice pack are chosen before the location
 * screen. Tests start PlayerRun in the work folder of a fresh DataFolder, click rows under the
 * Languages and Packs lists, and use the name panel and the credits list. They check both the show
 * dump and the pack folders and files on disk. The header, logo, credits and Next button appear
 * after English and Alpha are chosen, and change again when Beta is chosen or a pack is deleted.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

public class VoiceTests {
    /// <summary>
    /// Path prefixes for the two lists; rows are addressed as Row(Clone)[text].
    /// </summary>
    const string Languages = "Canvas/Voice/Languages/", Packs = "Canvas/Voice/Packs/";

    [Fact]
    public void J3_ListsChoiceLogoAndCredits_NextOpensLocations() {
        using (var data = new DataFolder()) {
            // A 7x5 logo is put in the Alpha pack so its size can be found in the dump.
            using (var logo = new Bitmap(7, 5)) logo.Save(data.Data + "LanguagesVoice/Alpha/Logo.png");
            using (var run = new PlayerRun(data.Work)) {
                var lists = run.Show("Canvas/Voice");
                // The order of rows is not checked, so both lists are sorted before comparing;
                // Create must be the last pack row.
                Assert.Equal(new[] { "English", "Russian" }, Shown.Texts(run.Show(Languages)).OrderBy(t => t));
                var packs = Shown.Texts(run.Show(Packs));
                Assert.Equal(new[] { "Alpha", "Beta" }, packs.Take(2).OrderBy(t => t));
                Assert.Equal("Create", packs.Last());
                Assert.DoesNotContain("Next @", lists);

                run.Click(Languages + "Row(Clone)[English]");
                run.Click(Packs + "Row(Clone)[Alpha]");
                var shown = run.Show("Canvas/Voice");
                // The chosen row in each list gets one colour and the other rows another.
                Assert.Contains("color=(0.4,0.8,0,1)", Shown.Line(run.Show(Languages + "Row(Clone)[English]"), "Row(Clone)"));
                Assert.Contains("color=(0.3,0.3,0.3,1)", Shown.Line(run.Show(Languages + "Row(Clone)[Russian]"), "Row(Clone)"));
                Assert.Contains("color=(0.4,0.8,0,1)", Shown.Line(run.Show(Packs + "Row(Clone)[Alpha]"), "Row(Clone)"));
                Assert.Contains("color=(0.3,0.3,0.3,1)", Shown.Line(run.Show(Packs + "Row(Clone)[Beta]"), "Row(Clone)"));
                Assert.Contains("text=\"(English) Alpha\"", Shown.Line(shown, "Header"));
                Assert.Contains("[7x5]", Shown.Line(shown, "Logo"));
                // Only credit texts containing a colon are compared, leaving out other texts in
                // the credits panel.
                Assert.Equal(new[] { "Voice: Anna", "Sound: Bob" }, Shown.Texts(run.Show("Canvas/Voice/Credits")).Where(t => t.Contains(":")));
                Assert.Contains("Next @", shown);

                // Choosing Beta removes the header; Next still opens the location screen and hides
                // the voice screen.
                run.Click(Packs + "Row(Clone)[Beta]");
                Assert.DoesNotContain("Header @", run.Show("Canvas/Voice"));
                run.Click("Canvas/Voice/Next");
                shown = run.Send("show");
                Assert.Contains("Location @", shown);
                Assert.DoesNotContain("Voice @", shown);
            }
        }
    }

    [Fact]
    public void J4_CreateRowMakesAPackOfThreeOrMoreLetters_CancelCloses() {
        using (var data = new DataFolder()) {
            using (var run = new PlayerRun(data.Work)) {
                run.Click(Packs + "Row(Clone)[Create]");
                // A two-letter name keeps the panel open and makes no folder.
                run.Send("type Canvas/NamePanel/Input ab");
                run.Click("Canvas/NamePanel/Apply");
                Assert.Contains("NamePanel @", run.Send("show"));
                Assert.False(Directory.Exists(data.Data + "LanguagesVoice/ab"));

                run.Send("type Canvas/NamePanel/Input Gamma");
                run.Click("Canvas/NamePanel/Apply");
                var pack = data.Data + "LanguagesVoice/Gamma/";
                // Both sides are sorted as strings, so Location10 comes before Location2 on each
                // side and the 20 names still match.
                Assert.Equal(Enumerable.Range(1, 20).Select(i => "LocationDialogue Location" + i).OrderBy(n => n),
                    Directory.GetDirectories(pack).Select(Path.GetFileName).OrderBy(n => n));
                // The new pack also gets an AlternativeName.txt starting with the name, plus a
                // Voice.txt, and it appears in the Packs list.
                Assert.Equal("Gamma", File.ReadAllLines(pack + "AlternativeName.txt")[0]);
                Assert.True(File.Exists(pack + "Voice.txt"));
                var shown = run.Send("show");
                Assert.DoesNotContain("NamePanel @", shown);
                Assert.Contains("text=\"Gamma\"", run.Show(Packs));

                run.Click(Packs + "Row(Clone)[Create]");
                run.Click("Canvas/NamePanel/Cancel");
                Assert.DoesNotContain("NamePanel @", run.Send("show"));
            }
        }
    }

    [Fact]
    public void J4_DemoModeMakesLocationsOneToFour() {
        using (var data = new DataFolder("demo")) {
            File.WriteAllText(data.Data + "Version.txt", "1");
            using (var run = new PlayerRun(data.Work)) {
                run.Click(Packs + "Row(Clone)[Create]");
                run.Send("type Canvas/NamePanel/Input Gamma");
                run.Click("Canvas/NamePanel/Apply");
                // In demo mode the new pack has 4 location folders instead of 20.
                Assert.Equal(4, Directory.GetDirectories(data.Data + "LanguagesVoice/Gamma").Length);
            }
        }
    }

    [Fact]
    public void J5_HoldingDeleteRemovesThePack_AShortPressDoesNot() {
        using (var data = new DataFolder()) {
            using (var run = new PlayerRun(data.Work)) {
                run.Click(Languages + "Row(Clone)[English]");
                run.Click(Packs + "Row(Clone)[Beta]");
                // A plain click on DeletePack leaves the folder; only the hold command deletes it,
                // and only the chosen pack.
                run.Click("Canvas/Voice/DeletePack");
                Assert.True(Directory.Exists(data.Data + "LanguagesVoice/Beta"));
                run.Send("hold Canvas/Voice/DeletePack");
                Assert.False(Directory.Exists(data.Data + "LanguagesVoice/Beta"));
                Assert.True(Directory.Exists(data.Data + "LanguagesVoice/Alpha"));
                // After the deletion the pack's credit lines and the Next button are gone, while
                // Alpha is untouched.
                var shown = run.Show("Canvas/Voice");
                Assert.DoesNotContain("text=\"Beta\"", shown);
                Assert.DoesNotContain("Line(Clone)", shown);
                Assert.DoesNotContain("Next @", shown);
            }
        }
    }

    [Fact]
    public void J6_CreditEditsAreSavedAsShown_KeepingLinks() {
        using (var data = new DataFolder()) {
            var voiceText = data.Data + "LanguagesVoice/Alpha/Voice.txt";
            using (var run = new PlayerRun(data.Work)) {
                run.Click(Languages + "Row(Clone)[English]");
                run.Click(Packs + "Row(Clone)[Alpha]");
                const string Credits = "Canvas/Voice/Credits/";
                // Add makes a line with placeholder text; Edit, typing and Apply store it, and
                // each Apply rewrites Voice.txt in shown order.
                run.Click(Credits + "Add");
                run.Click(Credits + "Line(Clone)[New text...]/Edit");
                run.Send("type \"" + Credits + "Line(Clone)[New text...]/Input\" \"Music: Dan\"");
                run.Click(Credits + "Line(Clone)[Music: Dan]/Apply");
                // The first file line keeps a dash-separated suffix that the shown text leaves
                // out, and editing another line does not drop it; deleting that line removes it
                // together with its suffix.
                Assert.Equal(new[] { "Voice: Anna-https://example.org", "Sound: Bob", "Music: Dan" }, File.ReadAllLines(voiceText));
                run.Click(Credits + "Line(Clone)[Sound: Bob]/Edit");
                run.Send("type \"" + Credits + "Line(Clone)[Sound: Bob]/Input\" \"Sound: Eve\"");
                run.Click(Credits + "Line(Clone)[Sound: Eve]/Apply");
                Assert.Equal(new[] { "Voice: Anna-https://example.org", "Sound: Eve", "Music: Dan" }, File.ReadAllLines(voiceText));
                run.Click(Credits + "Line(Clone)[Voice: Anna]/Delete");
                Assert.Equal(new[] { "Sound: Eve", "Music: Dan" }, File.ReadAllLines(voiceText));
                // The shown credits match the file after the delete.
                Assert.Equal(new[] { "Sound: Eve", "Music: Dan" }, Shown.Texts(run.Show("Canvas/Voice/Credits")).Where(t => t.Contains(":")));
            }
        }
    }
}
