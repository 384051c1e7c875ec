using System;
using System.Text.RegularExpressions;

namespace LinePrinter
{
	// The user-defined column format: [DATE] [TIME] [TAG] [DES] [MESSAGE] give the alarm's values,
	// the text between them stays as typed.
	public class ConvertCommand
	{
		public static void Convert(out string buf, string format, AutoLibLocal.ALARM_FILE_STRUCT alarm, bool bPrint)
		{
			buf = Regex.Replace(format, @"\[(DATE|TIME|TAG|DES|MESSAGE)\]", delegate(Match match)
			{
				switch (match.Groups[1].Value)
				{
					case "DATE":
						return bPrint ? String.Format("{0:0000}-{1:00}-{2:00}", alarm.t.wYear, alarm.t.wMonth, alarm.t.wDay) : new String(' ', 10);
					case "TIME":
						return String.Format("{0:00}:{1:00}:{2:00}", alarm.t.wHour, alarm.t.wMinute, alarm.t.wSecond);
					case "TAG":
						return alarm.tag;
					case "DES":
						return alarm.description;
					default:
						return alarm.msg;
				}
			});
		}
	}
}
