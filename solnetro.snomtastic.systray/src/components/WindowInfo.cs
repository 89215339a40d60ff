/*
 * Wraps a window handle and reads its title and class name through Win32 on each access.
 */
using System;
using System.Text;


namespace solnetro.snomtastic.systray.components
{
    public class WindowInfo
    {
        
        public IntPtr Hwnd { get; set; }

   		public String GetWindowText
		{
		  get 
		  {
		   // Each read uses a 256-character buffer, so longer titles come back cut short.
		   StringBuilder sb = new StringBuilder(256);
		   Win32.GetWindowText(this.Hwnd,sb,256);
		   return sb.ToString();
		  }
		}
		  
		public String GetWindowClass
		{
			get 
			{
				StringBuilder sb = new StringBuilder(256);
				Win32.GetClassName(this.Hwnd,sb,256);
				return sb.ToString();
			}
		}

		public WindowInfo()
		{

		}

		public WindowInfo(IntPtr hwnd)
		{
			this.Hwnd = hwnd; 

		}

   }
}
