/*
 * Hides top-level windows whose class is the toast-popup class and whose title starts with "Phone
 * Call". HideWindow loops: each pass rebuilds the shared handle list through EnumWindows with a
 * callback that collects matches, then hides the visible ones, so the call does not return until a
 * hide succeeds.
 */
using System;
using System.Collections.Generic;

namespace solnetro.snomtastic.systray.components
{
    public class WindowManager
    {
        #region Declarations
        private List<IntPtr> WindowHandles;
        #endregion

        #region Constructors
        public WindowManager()
        {

        }
        #endregion

        #region External Procedures
        public delegate bool WindowEnumDelegate(IntPtr hwnd, int lParam);
        #endregion

        #region Internal Procedures
        public void HideWindow()
        {
            bool bCompleted = false;
            while (!bCompleted)
            {
                // A fresh list each pass keeps handles from earlier passes from being processed
                // again.
                this.WindowHandles = new List<IntPtr>();
                this.EnumCommunicatorWindows();
                if (this.HideFoundWindows())
                {
                    bCompleted = true;
                }
            }
        }

        private void EnumCommunicatorWindows()
        {
            WindowEnumDelegate wedEnumCommunicatorWindows =
            new WindowEnumDelegate(HideCommunicatorWindowDelegate);

            Win32.EnumWindows(wedEnumCommunicatorWindows, 0);
        }

        private bool HideCommunicatorWindowDelegate(IntPtr hwnd, int lParam)
        {
            WindowInfo window = new WindowInfo(hwnd);
            if (window.GetWindowClass == "MsCommunicatorToastPopup" && window.GetWindowText.IndexOf("Phone Call") == 0)
            {
                WindowHandles.Add(hwnd);
            }

            // Returning true lets the enumeration continue over every top-level window.
            return true;
        }

        private bool HideFoundWindows()
        {
            bool bWindowFound = false;
            foreach (IntPtr wnd in this.WindowHandles)
            {
                WindowInfo window = new WindowInfo(wnd);
                // The filter is checked again because a window can change or close between
                // enumeration and hiding.
                if (window.GetWindowClass == "MsCommunicatorToastPopup" && window.GetWindowText.IndexOf("Phone Call") == 0 && Win32.IsWindowVisible(wnd))
                {
                    // Only a true return from the hide request makes this method return true.
                    if (Win32.ShowWindowAsync(wnd, Win32.SW_HIDE))
                    {
                        bWindowFound = true;
                    }
                }
            }

            return bWindowFound;
        }
        #endregion
    }
}
