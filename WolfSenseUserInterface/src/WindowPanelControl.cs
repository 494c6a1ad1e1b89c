/*
 * Tracks a set of named windows and activates one of them by case-insensitive name. _windows and
 * _friendlynames are parallel lists filled together by AddWindow, so index i in one matches index
 * i in the other. SuspendWindowUpdates deactivates every window, and ResumeWindowUpdates turns
 * back on the one that was active.
 */
using System.Collections;

using System;
using System.Collections;
using System.Windows.Forms;
using System.Security.Cryptography;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class WindowPanelControl
	{
	
		private WolfErrorLog _errorlog=null;
		
		private int _windowcount=0;
		public WolfErrorLog ErrorLogger
		{
			set{_errorlog=value;}
		}

		public string CurrentWindow
		{
			get{return _currentwindow;}
		}
		private ArrayList _windows=new ArrayList();
		private ArrayList _friendlynames=new ArrayList();
		private string _currentwindow="Live";
		private int _currentsel=-1;
		private int _suspendedwindow=-1;

		public WindowPanelControl() 
		{
		}

		public void SwitchToWindow(string name)
		{
			int windowid=-1;
			for (int i=0;i<_friendlynames.Count;i++)
			{
				// The loop does not stop at a match, so when names repeat the last match wins. An
				// unknown name changes nothing.
				if (((string)_friendlynames[i]).ToLower().CompareTo(name.ToLower())==0)
				{
					windowid=i;
				}
			}
			if (windowid>=0)
			{
				ActivateWindow(windowid);
			}
		}

		public void AddWindow(string friendlyname, IWindowBarWindow window)
		{
			_windows.Add(window);
			_friendlynames.Add(friendlyname);
			_windowcount++;
		}

		private void ActivateWindow(int sel)
		{
			// Clamps the index, but an index past the end is only stepped back by one: with three
			// windows, 3 becomes 2.
			if (sel<0) sel=0;
			if (sel>(_windowcount-1)) sel--;
			
			_currentsel=sel;
			_currentwindow="";
			for (int i=0;i<_windows.Count;i++)
			{
				IWindowBarWindow	_window=(IWindowBarWindow)_windows[i];
				if (i==sel) 
				{
					_window.Active=true;
					_currentwindow=(string)_friendlynames[i];
				}
				else
					_window.Active=false;
			}
		}

		public void SuspendWindowUpdates()
		{
			_suspendedwindow=-1;
			for (int i=0;i<_windows.Count;i++)
			{
				IWindowBarWindow	_window=(IWindowBarWindow)_windows[i];
				// Keeps the last active index. If no window was active it stays -1, Resume
				// reactivates nothing, and CurrentWindow is left unchanged.
				if (_window.Active) _suspendedwindow=i;
				_window.Active=false;
			}
		}
		public void ResumeWindowUpdates()
		{
			for (int i=0;i<_windows.Count;i++)
			{
				IWindowBarWindow	_window=(IWindowBarWindow)_windows[i];
				if (i==_suspendedwindow) 
				{
					_window.Active=true;
				}
			}
			_suspendedwindow=-1;
		}
	}
}
