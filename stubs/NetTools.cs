// Stand-in for the maker's NetTools library: the UI language and the previous instance.
using System;
using System.Diagnostics;
using System.Globalization;

namespace NetTools
{
	public class Tools
	{
		public static bool IsLangKorean() { return IsLang("ko"); }
		public static bool IsLangJapanese() { return IsLang("ja"); }
		public static bool IsLangChinese() { return IsLang("zh"); }
		public static bool IsLangVietnamese() { return IsLang("vi"); }

		private static bool IsLang(string sLanguage)
		{
			return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == sLanguage;
		}

		public static Process GetPreviousProcess()
		{
			Process current = Process.GetCurrentProcess();
			foreach (Process process in Process.GetProcessesByName(current.ProcessName))
			{
				if (process.Id != current.Id) return process;
			}
			return null;
		}
	}

	// Stand-in for the Windows desktop call, which this machine lacks: it brings no window forward.
	public class Win32Function
	{
		public static bool SetForegroundWindow(IntPtr hWnd)
		{
			return false;
		}
	}
}
