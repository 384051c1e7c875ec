/*
 * Holds the program's settings as public static fields and saves them to LinePrinter.cfg in the
 * program's base directory. Load and Save both find the fields by reflection, so each public field
 * becomes one key=value line under its own name. The esc array is the exception: it is written as
 * esc0 to esc10, one command per line. The settings forms read these fields when they open and
 * call Save after writing them back.
 */
using System;
using System.IO;
using System.Reflection;

namespace LinePrinter
{
	public class EscCommand
	{
		public string command = "";
	}

	// The settings, kept as key=value lines in LinePrinter.cfg beside the program.
	public class Config
	{
		public static bool flag = true;
		public static int port_type = 0;		// 0 LPT, 1 COM, 2 named printer
		public static int lpt_no = 1;
		public static int com_no = 1;
		public static string sPrinterName = "";
		public static int day_type = 1;		// 0 no date, 1 the date on every line, 2 the date when the day changes
		public static int timer = 100;
		public static int space_type = 0;		// 0 default columns, 1 user-defined
		public static string str = "[TIME] [TAG] [DES] [MESSAGE]";
		public static bool cEscFlag = false;
		/// <summary>
		/// Starts with 11 empty commands, one for each alarm type 0 to 10, so Load and the ESC form
		/// can set any index without a null check.
		/// </summary>
		public static EscCommand[] esc = NewEscCommands();

		private static string FileName
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LinePrinter.cfg"); }
		}

		private static EscCommand[] NewEscCommands()
		{
			EscCommand[] commands = new EscCommand[11];
			for (int i = 0; i < commands.Length; i++) commands[i] = new EscCommand();
			return commands;
		}

		public static void Load()
		{
			if (!File.Exists(FileName)) return;
			foreach (string sLine in File.ReadAllLines(FileName))
			{
				// Splitting at the first '=' keeps any later '=' in the value, so
				// "str=[TAG]=[DES]" gives the key "str" and the value "[TAG]=[DES]".
				int nPos = sLine.IndexOf('=');
				if (nPos < 0) continue;
				string sKey = sLine.Substring(0, nPos), sValue = sLine.Substring(nPos + 1);
				// The key must match a field name exactly; a key that is unknown and does not
				// start with esc is skipped.
				FieldInfo field = typeof(Config).GetField(sKey);
				// ChangeType reads the text as the field's type, so the "True" that Save writes
				// reads back as true; text that does not convert throws out of Load.
				if (field != null && field.FieldType != typeof(EscCommand[]))
					field.SetValue(null, Convert.ChangeType(sValue, field.FieldType));
				else if (sKey.StartsWith("esc"))
					esc[int.Parse(sKey.Substring(3))].command = sValue;
			}
		}

		public static void Save()
		{
			using (StreamWriter writer = new StreamWriter(FileName))
			{
				foreach (FieldInfo field in typeof(Config).GetFields())
				{
					if (field.FieldType != typeof(EscCommand[])) writer.WriteLine("{0}={1}", field.Name, field.GetValue(null));
				}
				// Each slot gets a line even when its command is empty, so Load always finds esc0
				// to esc10.
				for (int i = 0; i < esc.Length; i++) writer.WriteLine("esc{0}={1}", i, esc[i].command);
			}
		}
	}
}
