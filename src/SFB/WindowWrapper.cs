/*
 * Wraps a raw window handle as a Windows Forms IWin32Window and returns it unchanged from Handle.
 */
namespace SFB {
    public class WindowWrapper : System.Windows.Forms.IWin32Window {
        nint _hwnd;

        public WindowWrapper(nint handle) {
            _hwnd = handle;
        }

        public nint Handle {
            get { return _hwnd; }
        }
    }
}
