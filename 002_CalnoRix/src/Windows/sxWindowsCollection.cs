using System;
using System.Text;
using System.Runtime.InteropServices;

namespace CalnoRix.Windows
{
	/// <summary>
	/// Takes a snapshot of the top-level windows when it is constructed. By default, hidden windows
	/// and windows with an empty title are left out.
	/// </summary>
	class sxWindowsCollection : System.Collections.IEnumerable, System.Collections.IEnumerator
	{

		[DllImport("user32.dll", EntryPoint="GetWindowText")]
		private static extern int GetWindowText(int hWnd,StringBuilder title, int size);
		[DllImport("user32.dll", EntryPoint="GetWindowModuleFileName")]
		private static extern int GetWindowModuleFileName(int hWnd,StringBuilder title, int size);

		/// <summary>
		/// This is synchronous. EvalWindow is invoked for each window before EnumWindows returns,
		/// so the delegate only needs to stay alive for the duration of the call.
		/// </summary>
		[DllImport("user32.dll", EntryPoint="EnumWindows")] private static extern int EnumWindows(EnumWindowsProc ewp,int lParam);
		[DllImport("user32.dll", EntryPoint="IsWindowVisible")] private static extern bool IsWindowVisible(int hWnd);
		[System.Runtime.InteropServices.DllImport("user32.dll", SetLastError=true)]
		private static extern uint GetWindowThreadProcessId( IntPtr hWnd, out uint lpdwProcessId);
		public delegate bool EnumWindowsProc(IntPtr hWnd, int lParam);
		
		private int m_Position = -1;
		private System.Collections.ArrayList wndArray = new System.Collections.ArrayList();
		//overrides to control which windows are collected
		private bool m_invisible = false;
		private bool m_notitle = false;
		//constructor with overrides - optionally collect invisible or untitled windows
		public sxWindowsCollection(bool Invisible, bool Untitled)
		{
			m_invisible = Invisible;
			m_notitle = Untitled;		
			EnumWindowsProc ewp = new EnumWindowsProc(EvalWindow);
			EnumWindows(ewp,0);
		} //end method
		//default constructor - only visible, titled windows
		public sxWindowsCollection()
		{
			EnumWindowsProc ewp = new EnumWindowsProc(EvalWindow);
			EnumWindows(ewp,0);
		} //end constructor
		//call back method called for each wind in the window manager collection
		private bool EvalWindow(IntPtr hWnd, int lParam)
		{			
			sxWindow wnd = new sxWindow(hWnd);			
			//should the window be excluded
			//based on the current override settings?
			if(!m_invisible && !wnd.bVisible) return true;
			if(!m_notitle && wnd.sWindowTitle == "") return true;
			wndArray.Add(wnd);
			// Returning true keeps the enumeration going. Returning false would stop it at this
			// window.
			return true;
		} //end method
		//IENumerable method returns an IEnumerator interface
		public System.Collections.IEnumerator GetEnumerator()
		{
			// Each call returns a new enumerator over the snapshot with its own position.
			return wndArray.GetEnumerator();
		} //end method
		public bool MoveNext()
		{
			m_Position ++;
			if(m_Position < wndArray.Count)
			{
				return true;
			} 
			else 
			{
				return false;
			}				
		} //end method
		public void Reset()
		{
			m_Position = -1;
		} //end method
		//IEnumerator Read-only property to return the current object
		public object Current
		{ 
			get
			{
				// Current is valid only after MoveNext has returned true. At position -1, or past
				// the end, ArrayList throws.
				return wndArray[m_Position];
			}      
		} //end property
	}
}
