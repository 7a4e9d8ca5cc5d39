/*
 * Gives the message boxes of the registering thread a localized OK button: Register hooks the
 * thread's window procedure returns, and when a dialog (#32770) is initialized its OK button
 * (IDOK) gets the text OK. FindWindow finds a message box by its caption; EndDialog closes it as
 * if OK had been pressed and hands back that result.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PrinterUtility.Tool
{
    public static class MessageBoxManager
    {
        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        private const int WH_CALLWNDPROCRET = 12;
        private const int WM_INITDIALOG = 0x0110;
        private const int IDOK = 1;

        [StructLayout(LayoutKind.Sequential)]
        private struct CWPRETSTRUCT
        {
            public IntPtr lResult;
            public IntPtr lParam;
            public IntPtr wParam;
            public uint message;
            public IntPtr hwnd;
        }

        // Held in a field so the delegate handed to Windows is not collected while hooked.
        private static readonly HookProc hookProc = MessageBoxHookProc;

        [ThreadStatic]
        private static IntPtr hHook;

        public static string OK = "&OK";

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr idHook);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool SetDlgItemText(IntPtr hDlg, int nIDDlgItem, string lpString);

        [DllImport("user32.dll", EntryPoint = "EndDialog")]
        private static extern bool EndDialogNative(IntPtr hDlg, IntPtr nResult);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        public static bool EndDialog(IntPtr hDlg, out IntPtr nResult)
        {
            nResult = (IntPtr)IDOK;
            return EndDialogNative(hDlg, nResult);
        }

        public static void Register()
        {
            if (hHook == IntPtr.Zero)
            {
                hHook = SetWindowsHookEx(WH_CALLWNDPROCRET, hookProc, IntPtr.Zero, GetCurrentThreadId());
            }
        }

        public static void Unregister()
        {
            if (hHook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(hHook);
                hHook = IntPtr.Zero;
            }
        }

        private static IntPtr MessageBoxHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                CWPRETSTRUCT msg = (CWPRETSTRUCT)Marshal.PtrToStructure(lParam, typeof(CWPRETSTRUCT));
                if (msg.message == WM_INITDIALOG)
                {
                    StringBuilder className = new StringBuilder(10);
                    GetClassName(msg.hwnd, className, className.Capacity);
                    if (className.ToString() == "#32770")
                    {
                        SetDlgItemText(msg.hwnd, IDOK, OK);
                    }
                }
            }
            return CallNextHookEx(hHook, nCode, wParam, lParam);
        }
    }
}
