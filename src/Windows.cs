/*
 * Opens windows by type name and remembers each instance, so later code can fetch the one
 * ShowWindow created. DlgSingerRoom holds its singer and a back callback, both set by InitData,
 * which must run before OnBackClick.
 */
using System;
using System.Collections.Generic;
using NdGui;
using Summary.GameLogic.SingerSpace.Data;

namespace NdGui
{
	public class BaseWindow
	{
	}
}

namespace NGUIWinManager
{
	public class WindowManager
	{
		public static readonly WindowManager Instance = new WindowManager();
		private readonly Dictionary<string, BaseWindow> _shownWindows = new Dictionary<string, BaseWindow>();

		public BaseWindow ShowWindow(string name, object param)
		{
			// Searches only the assembly declaring BaseWindow and takes the first type with this
			// simple name; with no match Activator.CreateInstance gets null and throws
			// ArgumentNullException.
			var type = Array.Find(typeof(BaseWindow).Assembly.GetTypes(), t => t.Name == name);
			// Showing a name again replaces the stored instance.
			return _shownWindows[name] = (BaseWindow)Activator.CreateInstance(type);
		}

		public BaseWindow GetWindow(string name)
		{
			return _shownWindows.GetValueOrDefault(name);
		}
	}
}

namespace Summary.GameLogic.SingerSpace.Data
{
	public class SingerInfo
	{
	}
}

namespace Summary.GameLogic.SingerSpace
{
	public class DlgSingerRoom : BaseWindow
	{
		private Action _onBack;
		public SingerInfo Singer { get; private set; }

		public void InitData(SingerInfo singer, Action onBack)
		{
			Singer = singer;
			_onBack = onBack;
		}

		public void OnBackClick()
		{
			_onBack();
		}
	}
}
