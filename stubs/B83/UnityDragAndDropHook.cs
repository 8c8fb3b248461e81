// Stand-in for the Win32 drag-and-drop hook (B83.Win32.UnityDragAndDropHook and POINT): there is no
// Win32 window here, so player/ hands a drop in through Drop, raised only while the hook is installed.
using System.Collections.Generic;

namespace B83.Win32 {
    public struct POINT {
        public int x, y;
        public POINT(int x, int y) { this.x = x; this.y = y; }
    }
    public delegate void DroppedFilesEvent(List<string> aPathNames, POINT aDropPoint);

    public static class UnityDragAndDropHook {
        static bool installed;
        public static event DroppedFilesEvent OnDroppedFiles;
        public static void InstallHook() { installed = true; }
        public static void UninstallHook() { installed = false; }
        /// <summary>Files dropped at a point counted from the screen's top-left, as Win32 gives it.</summary>
        public static void Drop(List<string> files, POINT point) {
            if (installed) OnDroppedFiles?.Invoke(files, point);
        }
    }
}
