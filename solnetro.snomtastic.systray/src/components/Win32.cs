/*
 * Declares user32 functions and constants for finding, enumerating, inspecting, and showing or
 * hiding top-level and child windows.
 */
using System;
using System.Text;
using System.Runtime.InteropServices; 

namespace solnetro.snomtastic.systray.components
{
    public static class Win32
    {
        /// <summary>
        /// Values for GetWindow's wCmd: the first window in z-order and the next one after a given
        /// window.
        /// </summary>
        public const Int32 GW_HWNDFIRST = 0;

        public const Int32 GW_HWNDNEXT = 2;

        /// <summary>
        /// Values for the nCmdShow argument of ShowWindow and ShowWindowAsync.
        /// </summary>
        public const Int32 SW_HIDE = 0;
        public const Int32 SW_SHOW = 5;

	    [DllImport ("User32.dll")]        
        public static extern Int32 FindWindow(String lpClassName, String lpWindowName);

	    [DllImport ("User32.dll")]        
		public static extern Int32 SetForegroundWindow(IntPtr hWnd);

	    /// <summary>
	    /// The delegate is passed as a native callback function pointer and is called once per
	    /// enumerated window.
	    /// </summary>
	    [DllImport ("User32.dll")]        
		public static extern bool EnumWindows(Delegate lpEnumFunc, Int32 lParam);

	    [DllImport ("User32.dll")]
		public static extern bool EnumChildWindows(IntPtr hWndParent, Delegate lpEnumFunc, Int32 lParam);

	    [DllImport ("User32.dll")]        
		public static extern Int32 GetWindow(IntPtr hWnd, Int32 wCmd);

	    /// <summary>
	    /// GetClassName and GetWindowText fill the StringBuilder with at most nMaxCount characters,
	    /// the terminating null included.
	    /// </summary>
	    [DllImport ("User32.dll")]        
		public static extern Int32 GetClassName(IntPtr hWnd, StringBuilder s, Int32 nMaxCount);

	    [DllImport ("User32.dll")]        
        public static extern Int32 GetWindowText(IntPtr hWnd, StringBuilder s, int nMaxCount);

	    [DllImport ("User32.dll")]        
		public static extern Int32 GetWindowTextLength(Int32 hwnd);

	    [DllImport ("user32.dll")]        
		public static extern Int32 GetDesktopWindow();

	    [DllImport ("User32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd, Int32 nCmdShow);

	    [DllImport ("User32.dll")]
		public static extern IntPtr GetParent(IntPtr hWnd);

	    [DllImport ("user32.dll")]
		public static extern IntPtr GetWindowModuleFileName(IntPtr hWnd, StringBuilder title, Int32 size);

	    [DllImport ("User32.dll")]        
		public static extern bool IsWindowVisible(IntPtr hWnd);

	    /// <summary>
	    /// SetLastError lets callers read the error code through Marshal.GetLastWin32Error after a
	    /// failed call.
	    /// </summary>
	    [DllImport ("user32.dll", SetLastError=true)]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);        
    }
}
