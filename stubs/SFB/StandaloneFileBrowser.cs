// Replacement for the missing part of the file-browser plug-in (SFB.StandaloneFileBrowser), whose
// ExtensionFilter and WindowWrapper are in src/SFB. Each panel shows the real System.Windows.Forms
// dialog; a cancelled panel gives an empty array, or "" for save.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SFB {
    public class StandaloneFileBrowser {
        /// <summary>One extension, with or without its dot; "" offers any file.</summary>
        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect) {
            return OpenFilePanel(title, directory, Filters(extension), multiselect);
        }
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect) {
            using (var dialog = new OpenFileDialog { Title = title, InitialDirectory = Folder(directory), Filter = Filter(extensions), Multiselect = multiselect }) {
                return dialog.ShowDialog(Owner()) == DialogResult.OK ? dialog.FileNames : new string[0];
            }
        }
        /// <summary>An empty directory opens the panel at the working folder.</summary>
        public static string[] OpenFolderPanel(string title, string directory, bool multiselect) {
            using (var dialog = new FolderBrowserDialog { Description = title, SelectedPath = Folder(directory) }) {
                return dialog.ShowDialog(Owner()) == DialogResult.OK ? new[] { dialog.SelectedPath } : new string[0];
            }
        }
        public static string SaveFilePanel(string title, string directory, string defaultName, string extension) {
            using (var dialog = new SaveFileDialog { Title = title, InitialDirectory = Folder(directory), FileName = defaultName, DefaultExt = extension, Filter = Filter(Filters(extension)) }) {
                return dialog.ShowDialog(Owner()) == DialogResult.OK ? dialog.FileName : "";
            }
        }

        static string Folder(string directory) {
            return string.IsNullOrEmpty(directory) ? Directory.GetCurrentDirectory() : directory;
        }
        static ExtensionFilter[] Filters(string extension) {
            return string.IsNullOrEmpty(extension) ? null : new[] { new ExtensionFilter("", extension.TrimStart('.')) };
        }
        static string Filter(ExtensionFilter[] extensions) {
            if (extensions == null) return "";
            return string.Join("|", extensions.Select(f => {
                var patterns = string.Join(";", f.Extensions.Select(e => e == "*" ? "*.*" : "*." + e));
                return (f.Name == "" ? patterns : f.Name) + "|" + patterns;
            }));
        }
        /// <summary>There is no engine window: the dialogs are owned by the desktop.</summary>
        static WindowWrapper Owner() {
            return new WindowWrapper(IntPtr.Zero);
        }
    }
}
