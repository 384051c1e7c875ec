/*
 * Runs the line printer end to end. Each test writes the settings file and loads it, fills the
 * shared-memory ring the way the alarm server does, and shows FormMain. It then pumps the message
 * loop until the printed text reaches the port, which here is a plain file in a fresh temporary
 * working directory. Dialog tests set private controls through reflection, click the accept button
 * and count the message boxes that a timer closes. They then check both Config and the saved file.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AutoLibLocal;
using Xunit;

namespace LinePrinter.Tests
{
	public class LinePrinterTests
	{
		/// <summary>
		/// PrintGo ends every line with line feed then carriage return, so each expected line ends
		/// the same way.
		/// </summary>
		const string NL = "\n\r";
		// The default columns of the alarms that Alarm makes, without the date
		const string L1 = "23:05:09 T1         D                    M1";
		const string L2 = "23:06:09 T2         D                    M2";
		const string L3 = "00:07:09 T3         D                    M3";
		/// <summary>
		/// The settings file sits beside the test assembly, not in the working directory, so the
		/// constructor's directory change does not move it.
		/// </summary>
		static readonly string sConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LinePrinter.cfg");

		public LinePrinterTests()
		{
			// the ports are files in the working directory: a new one for each test
			Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName);
			// The editor-message test sets this false for itself; every other test starts with it
			// true.
			FormMain.bCloseByCallEditor = true;
			// Writing the defaults in each constructor stops a Config change made by one test from
			// leaking into the next.
			Settings("");
		}

		// Writes the settings file that FormMain loads: the defaults with a short timer, then sLines.
		static void Settings(string sLines)
		{
			// sLines comes after the defaults and the later key wins, so Settings("day_type=2\n")
			// overrides day_type=1; the Disable label in the first test relies on this.
			File.WriteAllText(sConfigFile, "flag=True\nport_type=0\nlpt_no=1\nday_type=1\ntimer=10\nspace_type=0\ncEscFlag=False\n" + sLines);
			Config.Load();
		}

		static ALARM_FILE_STRUCT Alarm(int nType, int nDay, int nHour, int nMinute)
		{
			ALARM_FILE_STRUCT alarm = new ALARM_FILE_STRUCT();
			alarm.alarm_type = nType;
			// The tag and message number is the minute minus four: minute 5 gives T1 and M1, which
			// ties these alarms to L1, L2 and L3.
			alarm.tag = "T" + (nMinute - 4);
			alarm.description = "D";
			alarm.msg = "M" + (nMinute - 4);
			alarm.t.wYear = 2026;
			alarm.t.wMonth = 12;
			alarm.t.wDay = nDay;
			alarm.t.wHour = nHour;
			alarm.t.wMinute = nMinute;
			alarm.t.wSecond = 9;
			return alarm;
		}

		static ALARM_FILE_STRUCT[] ThreeAlarms(int nType1, int nType2, int nType3)
		{
			// The third alarm falls on the next day at 00:07, so the date tests see exactly one
			// day change, between the second and third lines.
			return new ALARM_FILE_STRUCT[] { Alarm(nType1, 10, 23, 5), Alarm(nType2, 10, 23, 6), Alarm(nType3, 11, 0, 7) };
		}

		// Empties the ring, puts the alarms into it as the alarm server does, then shows FormMain.
		static FormMain ShowMain(params ALARM_FILE_STRUCT[] alarms)
		{
			RingSharedMemory ringSharedMemory = new RingSharedMemory();
			ringSharedMemory.Create("NetLinePrinterSharedMemory", 10, 1000);
			// The ring is a file under the temp folder that outlives each test, so leftover alarms
			// are drained before new ones go in.
			while (ringSharedMemory.GetItem() != null) { }
			// AddItem returns false when ten items are unread or when an alarm's serialized bytes
			// plus their length exceed 1000, which would fail the test here.
			foreach (ALARM_FILE_STRUCT alarm in alarms) Assert.True(ringSharedMemory.AddItem(alarm));
			ringSharedMemory.Close();
			FormMain form = new FormMain();
			form.Show();
			return form;
		}

		static void Pump(Func<bool> done)
		{
			// The ten-second limit makes a test that never reaches its condition fail on its next
			// assertion instead of hanging.
			DateTime deadline = DateTime.Now.AddSeconds(10);
			while (!done() && DateTime.Now < deadline)
			{
				// FormMain's timer fires only while this thread processes messages, so without
				// DoEvents nothing would print.
				Application.DoEvents();
				Thread.Sleep(5);
			}
		}

		static string Text(Control form, string sName)
		{
			return form.Controls.Find(sName, true)[0].Text;
		}

		static T Field<T>(object form, string sName)
		{
			// The field is read by name from private instance fields; a wrong name gives null from
			// GetField and then a NullReferenceException.
			return (T)form.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		// Runs FormMain until the queue is empty and returns what reached the port file.
		static string Print(string sPort, params ALARM_FILE_STRUCT[] alarms)
		{
			FormMain form = ShowMain(alarms);
			// Alarms print in order, so the last alarm's message appearing in the file means the
			// whole queue has been written.
			Pump(delegate { return File.Exists(sPort) && File.ReadAllText(sPort).Contains(alarms[alarms.Length - 1].msg); });
			form.Close();
			return File.ReadAllText(sPort);
		}

		// Closes each message box that opens while action runs, and counts them.
		static int AnswerMessageBoxes(ThreadStart action)
		{
			int nCount = 0;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				// OpenForms is copied first because closing a form changes that collection during
				// the loop.
				foreach (Form form in new ArrayList(Application.OpenForms))
				{
					// Only modal forms of the framework's own namespace are closed, so the
					// program's dialogs that the test opened stay open.
					if (form.Modal && form.GetType().Namespace == "System.Windows.Forms")
					{
						form.Close();
						nCount++;
					}
				}
			};
			timer.Start();
			// The action runs on this thread, so the timer ticks only while the action is inside a
			// modal message loop such as a message box.
			action();
			timer.Dispose();
			return nCount;
		}

		[Fact]
		public void MainWindowShowsTheSettingsFileInEnglishAndKorean()
		{
			Settings("flag=False\nport_type=1\ncom_no=3\nday_type=2\ntimer=250\nspace_type=1\ncEscFlag=True\n");
			FormMain form = ShowMain();
			Assert.Equal(250, Field<System.Windows.Forms.Timer>(form, "timer1").Interval);
			Assert.Equal("Printing : Disable", Text(form, "labelActive"));
			Assert.Equal("Port : COM3", Text(form, "labelPort"));
			Assert.Equal("Date Print : Print on day changed", Text(form, "labelDate"));
			Assert.Equal("Timer : 250", Text(form, "labelTimer"));
			Assert.Equal("Column Format : User defined", Text(form, "labelSpace"));
			Assert.Equal("ESC command : User defined", Text(form, "labelControl"));
			Assert.Equal("Remain alarm count to print : 0", Text(form, "labelRemain"));
			form.Close();

			CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
			// The culture is switched before the second ShowMain so its labels come out in Korean,
			// and it is restored in finally so later tests see English.
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("ko-KR");
			try
			{
				form = ShowMain();
				Assert.Equal("인쇄여부 : 인쇄안함", Text(form, "labelActive"));
				Assert.Equal("인쇄포트 : COM3", Text(form, "labelPort"));
				Assert.Equal("남아있는 인쇄할 경보개수 : 0", Text(form, "labelRemain"));
				form.Close();
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = culture;
			}
		}

		[Fact]
		public void EditorsCloseMessageClosesTheMainWindowWithoutAsking()
		{
			FormMain.bCloseByCallEditor = false;
			FormMain form = ShowMain();
			// The message is handed straight to PreFilterMessage rather than posted, so the window
			// is closed when that call returns and no box is answered.
			Message message = Message.Create(IntPtr.Zero, 0x111, new IntPtr(845), new IntPtr(12345678));
			Assert.Equal(0, AnswerMessageBoxes(delegate { new MessageFilter().PreFilterMessage(ref message); }));
			Assert.True(form.IsDisposed);
		}

		[Fact]
		public void AlarmsWaitWhileThePortCantBeWrittenThenPrintInOrder()
		{
			// the date on every line, then only when the day changes: the failed attempts lose no date
			string[] sExpected = { "2026-12-10 " + L1 + NL + "2026-12-10 " + L2 + NL + "2026-12-11 " + L3 + NL,
				NL + "2026-12-10" + NL + L1 + NL + L2 + NL + NL + "2026-12-11" + NL + L3 + NL };
			for (int nDayType = 1; nDayType <= 2; nDayType++)
			{
				Settings(String.Format("day_type={0}\n", nDayType));
				// A directory named LPT1 makes the FileStream fail, so PrintOneLineString returns
				// 0 and all three alarms stay queued.
				Directory.CreateDirectory("LPT1");	// a port that can't be opened
				FormMain form = ShowMain(ThreeAlarms(1, 2, 1));
				Pump(delegate { return Text(form, "labelRemain").EndsWith(": 3"); });
				Assert.Equal("Remain alarm count to print : 3", Text(form, "labelRemain"));
				// Once the directory is gone, the next attempt in Append mode creates LPT1 as a
				// plain file and the queue drains.
				Directory.Delete("LPT1");
				Pump(delegate { return Text(form, "labelRemain").EndsWith(": 0"); });
				form.Close();
				// day_type 1 puts the date before every line. day_type 2 writes an empty line and
				// a date line before the first alarm and again at each day change.
				Assert.Equal(sExpected[nDayType - 1], File.ReadAllText("LPT1"));
				File.Delete("LPT1");
			}
		}

		[Fact]
		public void DateIsLeftOutPrintedOnEveryLineOrOnlyWhenTheDayChanges()
		{
			Settings("day_type=0\n");
			Assert.Equal(L1 + NL + L2 + NL + L3 + NL, Print("LPT1", ThreeAlarms(1, 1, 1)));
			Settings("day_type=2\nport_type=1\ncom_no=2\n");
			// port_type 1 with com_no 2 names the port COM2, which here is a file of that name.
			Assert.Equal(NL + "2026-12-10" + NL + L1 + NL + L2 + NL + NL + "2026-12-11" + NL + L3 + NL, Print("COM2", ThreeAlarms(1, 1, 1)));
		}

		[Fact]
		public void UserFormatFillsTheTokensAndBlanksTheDateUntilTheDayChanges()
		{
			Settings("day_type=2\nport_type=2\nsPrinterName=Office\nspace_type=1\nstr=[DATE] [TIME] <[TAG]> [DES]=[MESSAGE]\n");
			// The second alarm is on the same day, so its [DATE] becomes ten spaces; the text
			// between tokens stays as typed.
			Assert.Equal("2026-12-10 23:05:09 <T1> D=M1" + NL + "           23:06:09 <T2> D=M2" + NL + "2026-12-11 00:07:09 <T3> D=M3" + NL,
				Print("Office", ThreeAlarms(1, 1, 1)));
		}

		[Fact]
		public void EscCommandOfTheAlarmTypeGoesBeforeTheLineOnlyWhenInUse()
		{
			Settings("day_type=0\ncEscFlag=True\nesc1=1B 45\nesc2=\nesc10=1B 46\n");
			// 1B 45 is ESC then E, written before L1; type 2 has an empty command, so nothing
			// comes before L2; type 15 is expected to get esc10's bytes.
			Assert.Equal("\u001bE" + L1 + NL + L2 + NL + "\u001bF" + L3 + NL, Print("LPT1", ThreeAlarms(1, 2, 15)));
			File.Delete("LPT1");
			Settings("day_type=0\ncEscFlag=False\n");
			// With cEscFlag off, no command bytes are written even though commands are still set.
			Assert.Equal(L1 + NL + L2 + NL + L3 + NL, Print("LPT1", ThreeAlarms(1, 2, 15)));
		}

		[Fact]
		public void ConfigSaveThenLoadGivesTheSameValues()
		{
			Config.flag = false;
			Config.sPrinterName = "Office";
			Config.str = "[TAG]=[MESSAGE]";
			Config.esc[10].command = "1B 40";
			Config.Save();
			Config.flag = true;
			// The values are cleared before loading so that the assertions can only pass if the
			// values come back from the file.
			Config.sPrinterName = Config.str = Config.esc[10].command = "";
			Config.Load();
			Assert.False(Config.flag);
			Assert.Equal("Office", Config.sPrinterName);
			Assert.Equal("[TAG]=[MESSAGE]", Config.str);
			Assert.Equal("1B 40", Config.esc[10].command);
		}

		[Fact]
		public void PortSettingDialogRefusesTimerZeroThenStoresItsValues()
		{
			FormConfigBasic dlg = new FormConfigBasic();
			dlg.Show();
			// A timer of 0 is refused with one message box, and Config.timer keeps the default of
			// 10.
			Field<TextBox>(dlg, "textBoxTimer").Text = "0";
			Assert.Equal(1, AnswerMessageBoxes(delegate { dlg.AcceptButton.PerformClick(); }));
			Assert.Equal(10, Config.timer);
			Field<CheckBox>(dlg, "checkBoxFlag").Checked = false;
			Field<ComboBox>(dlg, "comboBoxPort").SelectedIndex = 1;
			Field<NumericUpDown>(dlg, "numericUpDownCom").Value = 4;
			Field<ComboBox>(dlg, "comboBoxDate").SelectedIndex = 2;
			Field<TextBox>(dlg, "textBoxTimer").Text = "300";
			Assert.Equal(0, AnswerMessageBoxes(delegate { dlg.AcceptButton.PerformClick(); }));
			Assert.Equal(DialogResult.OK, dlg.DialogResult);
			dlg.Close();
			Assert.False(Config.flag);
			Assert.Equal(1, Config.port_type);
			Assert.Equal(4, Config.com_no);
			Assert.Equal(2, Config.day_type);
			Assert.Equal(300, Config.timer);
			// The saved file keeps day_type directly before timer, each ending in a line feed.
			Assert.Contains("day_type=2\ntimer=300\n", File.ReadAllText(sConfigFile));
		}

		[Fact]
		public void ColumnFormatDialogRefusesAnEmptyUserFormatThenStoresIt()
		{
			FormConfigDisplayFormat dlg = new FormConfigDisplayFormat();
			dlg.Show();
			Field<RadioButton>(dlg, "radioButtonUser").Checked = true;
			// A format of only a space counts as empty and is refused.
			Field<TextBox>(dlg, "textBoxFormat").Text = " ";
			Assert.Equal(1, AnswerMessageBoxes(delegate { dlg.AcceptButton.PerformClick(); }));
			Assert.Equal(0, Config.space_type);
			Field<TextBox>(dlg, "textBoxFormat").Text = "[TAG] [MESSAGE]";
			Assert.Equal(0, AnswerMessageBoxes(delegate { dlg.AcceptButton.PerformClick(); }));
			dlg.Close();
			Assert.Equal(1, Config.space_type);
			Assert.Equal("[TAG] [MESSAGE]", Config.str);
			Assert.Contains("space_type=1\nstr=[TAG] [MESSAGE]\n", File.ReadAllText(sConfigFile));
		}

		[Fact]
		public void EscCommandDialogRefusesANonHexCommandThenStoresThem()
		{
			FormConfigEscCommand dlg = new FormConfigEscCommand();
			dlg.Show();
			// The array index is the command number, so box 3 is saved as esc3.
			TextBox[] textBoxCommand = Field<TextBox[]>(dlg, "textBoxCommand");
			Field<CheckBox>(dlg, "checkBoxEsc").Checked = true;
			// 1G is not hexadecimal, so the dialog refuses it and cEscFlag stays false.
			textBoxCommand[3].Text = "1G";
			Assert.Equal(1, AnswerMessageBoxes(delegate { dlg.AcceptButton.PerformClick(); }));
			Assert.False(Config.cEscFlag);
			textBoxCommand[3].Text = "1B 45";
			Assert.Equal(0, AnswerMessageBoxes(delegate { dlg.AcceptButton.PerformClick(); }));
			dlg.Close();
			Assert.True(Config.cEscFlag);
			Assert.Equal("1B 45", Config.esc[3].command);
			Assert.Contains("esc3=1B 45\n", File.ReadAllText(sConfigFile));
		}
	}
}
