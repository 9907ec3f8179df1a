using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brilemex
{
    /// <summary>
    /// Utility class for managing the game window.
    /// </summary>
    public static class WindowTitleSetter
    {
        /// <summary>
        /// Sets the title of the window.
        /// </summary>
        /// <param name="title">The new title of the window.</param>
        public static void SetProcessWindowTitle(string title)
        {
            // Get current process id
            uint processId = (uint) Process.GetCurrentProcess().Id;

            // Find window handle based on process id.
            var windowHandle = IntPtr.Zero;
            // EnumWindows walks top-level windows in z-order and stops as soon as the callback
            // returns false, so the first top-level window owned by this process is the one
            // retitled.
            EnumWindows((hWnd, _) =>
            {
                GetWindowThreadProcessId(hWnd, out uint windowProcessId);

                // Returning true keeps enumeration going past windows of other processes.
                if (windowProcessId is var wpi && wpi != processId) return true;
                windowHandle = hWnd;
                return false;
            }, IntPtr.Zero);
            // Check if the window has been found
            if (windowHandle == IntPtr.Zero)
            {
                // Happens when the process owns no top-level window yet, so the title is left
                // unchanged.
                Debug.LogError("Failed to find window.");
                return;
            }

            // The return value is ignored; a failed retitle is not reported.
            SetWindowText(windowHandle, title);
        }

        // Import the EnumWindows function
        [DllImport("user32.dll")]
        // ReSharper disable once UnusedMethodReturnValue.Local
        private static extern bool EnumWindows(EnumWindowsProc enumFunc, IntPtr param);

        // Import the GetWindowThreadProcessId function
        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        // Import the SetWindowText function
        [DllImport("user32.dll")]
        // ReSharper disable once UnusedMethodReturnValue.Local
        private static extern bool SetWindowText(IntPtr hWnd, string lpString);

        // Define the EnumWindowsProc delegate
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);
    }
}
