using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

// The scripts keep state in statics and files in the working folder: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs bin/Player.exe under Mono in a working folder and sends it typed commands.</summary>
sealed class PlayerRun : IDisposable {
    readonly Process process;
    public readonly string Start;

    public PlayerRun(string workFolder, string scene = "") {
        var info = new ProcessStartInfo("mono", "\"" + DataFolder.Built(typeof(Program)) + "\" " + scene) {
            WorkingDirectory = workFolder, UseShellExecute = false,
            RedirectStandardInput = true, RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        process = Process.Start(info);
        process.StandardInput.AutoFlush = true;
        Start = Read();
    }

    /// <summary>What the player printed while doing the command and its frame.</summary>
    public string Send(string command) {
        process.StandardInput.WriteLine(command);
        return Read();
    }
    public string Show(string path) { return Send("show \"" + path.TrimEnd('/') + "\""); }
    public string Click(string path) { return Send("click \"" + path + "\""); }
    /// <summary>A click that opens a real dialog, answered with the text (if any) and Enter, or Escape to cancel.</summary>
    public string Click(string path, string dialogTitle, string answer, bool cancel = false) {
        process.StandardInput.WriteLine("click \"" + path + "\"");
        var reading = Task.Run(() => Read());
        Dialog.WaitFor(dialogTitle);
        // Keys sent before the dialog takes them are lost: answer again while the click has not returned.
        for (int answers = 0; answers < 5 && !reading.Wait(answers == 0 ? 700 : 3000); answers++) Dialog.Answer(answer, cancel);
        return reading.Result;
    }

    string Read() {
        var output = new StringBuilder();
        var reading = Task.Run(() => {
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && line != "--") output.AppendLine(line);
        });
        Assert.True(reading.Wait(TimeSpan.FromSeconds(60)), "The player did not answer: " + output);
        return output.ToString();
    }

    public void Dispose() {
        try { process.StandardInput.WriteLine("quit"); } catch (IOException) { }
        if (!process.WaitForExit(20000)) process.Kill();
    }
}

static class Dialog {
    public static void WaitFor(string title) {
        for (int tries = 0; tries < 150 && Xdo("search --onlyvisible --name \"^" + title + "$\"") != 0; tries++) System.Threading.Thread.Sleep(200);
    }
    public static void Answer(string text, bool cancel) {
        if (text != null) Xdo("key ctrl+a type --delay 10 \"" + text.Replace("\"", "\\\"") + "\"");
        Xdo("key " + (cancel ? "Escape" : "Return"));
    }
    static int Xdo(string args) {
        using (var p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true })) {
            p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return p.ExitCode;
        }
    }
}

/// <summary>A data folder made for a test, with the working folder that the player runs in.</summary>
sealed class DataFolder : IDisposable {
    public readonly string Work = Path.Combine(Path.GetTempPath(), "vo-" + Guid.NewGuid().ToString("N"));
    public readonly string Data;

    public DataFolder(string name = "data") {
        Data = Path.Combine(Work, name) + "/";
        Write("Languages/Russian/LocationDialogue Location1.txt", "// mita\nПривет\nКак дела?\n// player\n[player] Хорошо\n\n// [not]\nСкрытая строка\n// mita\nПока // ремарка\n// question\nСтрока\n");
        Write("Languages/English/LocationDialogue Location1.txt", "// mita\nHello\nHow are you?\n// player\n[player] Fine\n\n// [not]\nHidden line\n// mita\nBye // comment\n// question\nLine\n");
        Write("Languages/Russian/LocationDialogue Location100.txt", "// mita\nСто\n");
        Write("Languages/English/LocationDialogue Location100.txt", "// mita\nHundred\n");
        Write("LanguagesVoice/Alpha/Voice.txt", "Example or Example-https://\n...\nVoice: Anna-https://example.org\nSound: Bob\n");
        Write("LanguagesVoice/Beta/Voice.txt", "Text: Carl\n");
        Sound("2", "long");
        Sound("3", "short");
        Sound("12", "short");
        Sound("zz-extra", "short");
        Sound("aa-extra", "long");
        File.WriteAllText(Path.Combine(Work, "MainFolder"), Data + "\n");
    }

    public string Recording(string line) { return Data + "LanguagesVoice/Alpha/LocationDialogue Location1/" + line + ".ogg"; }
    public void Write(string relative, string text) {
        Directory.CreateDirectory(Path.GetDirectoryName(Data + relative));
        File.WriteAllText(Data + relative, text);
    }
    public void Sound(string line, string testData) {
        Directory.CreateDirectory(Path.GetDirectoryName(Recording(line)));
        File.Copy(TestData(testData + ".ogg"), Recording(line), true);
    }
    public static string TestData(string name) {
        return Path.Combine(Path.GetDirectoryName(Built(typeof(DataFolder))), "data", name);
    }
    /// <summary>Where the assembly was built, not the test runner's shadow copy.</summary>
    public static string Built(Type type) { return new Uri(type.Assembly.CodeBase).LocalPath; }

    /// <summary>The player started in the working folder, with the language and pack chosen and location 1 open.</summary>
    public PlayerRun OpenLocation() {
        var run = new PlayerRun(Work);
        run.Click("Canvas/Voice/Languages/Row(Clone)[English]");
        run.Click("Canvas/Voice/Packs/Row(Clone)[Alpha]");
        run.Click("Canvas/Voice/Next");
        run.Click("Canvas/Location/Locations/L0");
        run.Send("wait 0.1");
        return run;
    }

    public void Dispose() {
        try { Directory.Delete(Work, true); } catch (IOException) { }
    }
}

static class Shown {
    /// <summary>The line that show printed for the object of this name (and shown text, if given).</summary>
    public static string Line(string output, string name, string text = null) {
        return output.Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.TrimStart().StartsWith(name + " ") && (text == null || l.Contains("text=\"" + text + "\""))) ?? "";
    }
    public static string[] Texts(string output) {
        return Regex.Matches(output, "text=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
    }
}
