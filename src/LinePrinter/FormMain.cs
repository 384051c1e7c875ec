/*
 * Runs a single-instance, minimized window that takes alarm records from a named shared-memory
 * ring and sends them to a line printer one at a time. Main holds a named mutex, and a second
 * launch only brings the running window forward. On load the form reads Config, sets the timer and
 * creates the ring. Each serviced tick moves up to ten ring items into a local queue, formats the
 * oldest one and prints it, and removes it only when the print succeeds. The menu dialogs change
 * Config and then refresh the status labels, and a message filter lets an outside WM_COMMAND close
 * the form without the confirmation prompt.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using NetTools;
using ExceptionReport;

namespace LinePrinter
{
	/// <summary>
	/// Summary description for FormMain.
	/// </summary>
	public class FormMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemConfigPortSetting;
		private System.Windows.Forms.MenuItem menuItemConfigCharacterSpace;
		private System.Windows.Forms.MenuItem menuItemConfigControlCommand;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItemHelpAbout;
		private System.Windows.Forms.Label labelActive;
		private System.Windows.Forms.Label labelPort;
		private System.Windows.Forms.Label labelDate;
		private System.Windows.Forms.Label labelTimer;
		private System.Windows.Forms.Label labelControl;
		private System.Windows.Forms.Label labelRemain;
		private System.Windows.Forms.Label labelSpace;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Set by MessageFilter just before it calls Close, so that FormMain_Closing skips the
		/// yes/no prompt. It is static because the filter holds no reference to the form instance.
		/// </summary>
		public  static bool bCloseByCallEditor = false;
		/// <summary>
		/// Created in FormMain_Load and closed in FormMain_Closed. WmTimerFrame reads it between
		/// those two points.
		/// </summary>
		private AutoLibLocal.RingSharedMemory ringSharedMemory = new AutoLibLocal.RingSharedMemory();
		/// <summary>
		/// Day of month of the last date header issued under day_type 2. Each new alarm's day is
		/// compared with it to detect a day change.
		/// </summary>
		private int				nSaveDay;
		/// <summary>
		/// Toggled on every tick, so only every second tick does work. For example, with
		/// Config.timer at 500 the queue is serviced about every 1000 ms.
		/// </summary>
		private bool			bTimerOrder;
		/// <summary>
		/// False until the first date header has been issued under day_type 2, so the first alarm
		/// always gets a header.
		/// </summary>
		private bool			bDateStartFlag = false;
		/// <summary>
		/// Queue length last shown in labelRemain, so the label is rewritten only when the count
		/// changes.
		/// </summary>
		private int				nSaveCount = 0;
		/// <summary>
		/// FIFO of ring items not yet printed. The head stays in place until the printer reports
		/// success.
		/// </summary>
		ArrayList				arrayAlarm = new ArrayList();
		/// <summary>
		/// Set in the constructor so that the static MessageFilter can reach the form and close it.
		/// </summary>
		public static FormMain formMain = null;
		public FormMain()
		{
			//
			// Required for Windows Form Designer support
			//
			formMain = this;

			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemConfigPortSetting = new System.Windows.Forms.MenuItem();
			this.menuItemConfigCharacterSpace = new System.Windows.Forms.MenuItem();
			this.menuItemConfigControlCommand = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemHelpAbout = new System.Windows.Forms.MenuItem();
			this.labelActive = new System.Windows.Forms.Label();
			this.labelPort = new System.Windows.Forms.Label();
			this.labelDate = new System.Windows.Forms.Label();
			this.labelTimer = new System.Windows.Forms.Label();
			this.labelSpace = new System.Windows.Forms.Label();
			this.labelControl = new System.Windows.Forms.Label();
			this.labelRemain = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem3,
																					  this.menuItem4});
			resources.ApplyResources(this.mainMenu1, "mainMenu1");
			// 
			// menuItem1
			// 
			resources.ApplyResources(this.menuItem1, "menuItem1");
			
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem2});
			// 
			// menuItem2
			// 
			
			resources.ApplyResources(this.menuItem2, "menuItem2");
			this.menuItem2.Index = 0;
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem3
			// 
			resources.ApplyResources(this.menuItem3, "menuItem3");
			this.menuItem3.Index = 1;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemConfigPortSetting,
																					  this.menuItemConfigCharacterSpace,
																					  this.menuItemConfigControlCommand});
			// 
			// menuItemConfigPortSetting
			// 
			resources.ApplyResources(this.menuItemConfigPortSetting, "menuItemConfigPortSetting");
			this.menuItemConfigPortSetting.Index = 0;
			this.menuItemConfigPortSetting.Click += new System.EventHandler(this.menuItemConfigPortSetting_Click);
			// 
			// menuItemConfigCharacterSpace
			// 
			resources.ApplyResources(this.menuItemConfigCharacterSpace, "menuItemConfigCharacterSpace");
			this.menuItemConfigCharacterSpace.Index = 1;
			this.menuItemConfigCharacterSpace.Click += new System.EventHandler(this.menuItemConfigCharacterSpace_Click);
			// 
			// menuItemConfigControlCommand
			// 
			resources.ApplyResources(this.menuItemConfigControlCommand, "menuItemConfigControlCommand");
			this.menuItemConfigControlCommand.Index = 2;
			this.menuItemConfigControlCommand.Click += new System.EventHandler(this.menuItemConfigControlCommand_Click);
			// 
			// menuItem4
			// 
			resources.ApplyResources(this.menuItem4, "menuItem4");
			this.menuItem4.Index = 2;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemHelp,
																					  this.menuItem5,
																					  this.menuItemHelpAbout});
			// 
			// menuItemHelp
			// 
			resources.ApplyResources(this.menuItemHelp, "menuItemHelp");
			this.menuItemHelp.Index = 0;
			this.menuItemHelp.Click += new System.EventHandler(this.menuItemHelp_Click);
			// 
			// menuItem5
			// 
			 resources.ApplyResources(this.menuItem5, "menuItem5");
			this.menuItem5.Index = 1;
			// 
			// menuItemHelpAbout
			// 
			resources.ApplyResources(this.menuItemHelpAbout, "menuItemHelpAbout");
			this.menuItemHelpAbout.Index = 2;
			this.menuItemHelpAbout.Click += new System.EventHandler(this.menuItemHelpAbout_Click);
			// 
			// labelActive
			// 
			this.labelActive.AccessibleDescription = null;
			this.labelActive.AccessibleName = null;
			resources.ApplyResources(this.labelActive, "labelActive");
			this.labelActive.Font = null;
			this.labelActive.Name = "labelActive";
			// 
			// labelPort
			// 
			this.labelPort.AccessibleDescription = null;
			this.labelPort.AccessibleName = null;
			resources.ApplyResources(this.labelPort, "labelPort");
			this.labelPort.Font = null;
			this.labelPort.Name = "labelPort";
			// 
			// labelDate
			// 
			this.labelDate.AccessibleDescription = null;
			this.labelDate.AccessibleName = null;
			resources.ApplyResources(this.labelDate, "labelDate");
			this.labelDate.Font = null;
			this.labelDate.Name = "labelDate";
			// 
			// labelTimer
			// 
			this.labelTimer.AccessibleDescription = null;
			this.labelTimer.AccessibleName = null;
			resources.ApplyResources(this.labelTimer, "labelTimer");
			this.labelTimer.Font = null;
			this.labelTimer.Name = "labelTimer";
			// 
			// labelSpace
			// 
			this.labelSpace.AccessibleDescription = null;
			this.labelSpace.AccessibleName = null;
			resources.ApplyResources(this.labelSpace, "labelSpace");
			this.labelSpace.Font = null;
			this.labelSpace.Name = "labelSpace";
			// 
			// labelControl
			// 
			this.labelControl.AccessibleDescription = null;
			this.labelControl.AccessibleName = null;
			resources.ApplyResources(this.labelControl, "labelControl");
			this.labelControl.Font = null;
			this.labelControl.Name = "labelControl";
			// 
			// labelRemain
			// 
			this.labelRemain.AccessibleDescription = null;
			this.labelRemain.AccessibleName = null;
			resources.ApplyResources(this.labelRemain, "labelRemain");
			this.labelRemain.Font = null;
			this.labelRemain.Name = "labelRemain";
			this.labelRemain.Click += new System.EventHandler(this.labelRemain_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.AccessibleDescription = null;
			this.groupBox1.AccessibleName = null;
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.BackgroundImage = null;
			this.groupBox1.Controls.Add(this.labelPort);
			this.groupBox1.Controls.Add(this.labelControl);
			this.groupBox1.Controls.Add(this.labelTimer);
			this.groupBox1.Controls.Add(this.labelDate);
			this.groupBox1.Controls.Add(this.labelSpace);
			this.groupBox1.Controls.Add(this.labelActive);
			this.groupBox1.Font = null;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
			// 
			// groupBox2
			// 
			this.groupBox2.AccessibleDescription = null;
			this.groupBox2.AccessibleName = null;
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.BackgroundImage = null;
			this.groupBox2.Controls.Add(this.labelRemain);
			this.groupBox2.Font = null;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// FormMain
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.Name = "FormMain";
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.Closed += new System.EventHandler(this.FormMain_Closed);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMain_Closing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			try
			{
	
				AutoLibLocal.LanguageTool.ChangeUICulture();
				bool bMutexCreate;
				// initiallyOwned is true, and bMutexCreate comes back true only when this call
				// created the name, meaning no other instance holds it.
				System.Threading.Mutex mutexOneInstance = new System.Threading.Mutex(true, "AutoBaseLinePrinter", out bMutexCreate);
				if (bMutexCreate)
				{
					// Installed before Run so that the filter sees the messages of the form's
					// thread.
					System.Windows.Forms.Application.AddMessageFilter(new MessageFilter());

					System.Windows.Forms.Application.Run(new FormMain());
					// Keeps the mutex reachable until Run returns, so it cannot be collected and
					// released while the form is open.
					GC.KeepAlive(mutexOneInstance);
				}
				else
				{
				
					// A second instance exits after bringing the existing window to the front, if
					// that window has a handle.
					System.Diagnostics.Process prevProcess = Tools.GetPreviousProcess();
    
					if (prevProcess != null && prevProcess.MainWindowHandle != IntPtr.Zero)
					{
						Win32Function.SetForegroundWindow(prevProcess.MainWindowHandle);
					}
				}
			}
			catch(Exception error)
			{
				// Any exception that escapes startup or the message loop ends here and is shown in
				// the report dialog.
				FormExceptionReport dialog = new FormExceptionReport(error);
				dialog.ShowDialog();			
			}
		}
		private void FormMain_Load(object sender, System.EventArgs e)
		{
			Config.Load();
			// Config.Load must come first because the interval is taken from Config.timer.
			timer1.Interval = Config.timer;

			ringSharedMemory.Create("NetLinePrinterSharedMemory", 10, 1000);

			AutoLibLocal.WatchDogInfo.Init();
			// The same watchdog call is repeated on every serviced tick in timer1_Tick.
			AutoLibLocal.WatchDogInfo.SetTimer(AutoLibLocal.EnumWatchDogInfo.LinePrinter,0);
			UpdateDisplayAll();
		}
		/// <summary>
		/// Builds the line for space_type 0. Tags are left-aligned and padded to 10 characters,
		/// descriptions to 20. For example, 9:05:03 with tag "T1" gives "09:05:03 T1" followed by
		/// eight spaces. A day_type other than 0, 1 or 2 leaves buf empty.
		/// </summary>
		private void MakeDefaultSpaceString(	AutoLibLocal.ALARM_FILE_STRUCT alarm, out string buf)
		{
			buf = "";
			//[TIME] [TAG] [DES] [MESSAGE]  
			if (Config.day_type == 0)
			{
				buf = String.Format("{0:00}:{1:00}:{2:00} {3,-10} {4,-20} {5}", 
					alarm.t.wHour,
					alarm.t.wMinute,
					alarm.t.wSecond,
					alarm.tag,
					alarm.description,
					alarm.msg);
			}
			else if (Config.day_type == 1)
			{
				//2003-12-10 09:11:11 TAG DES MESSAGE  
				buf = String.Format("{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:{5:00} {6,-10} {7,-20} {8}", 
					alarm.t.wYear,
					alarm.t.wMonth,
					alarm.t.wDay,
					alarm.t.wHour,
					alarm.t.wMinute,
					alarm.t.wSecond,
					alarm.tag,
					alarm.description,
					alarm.msg);
			}
			else if (Config.day_type == 2)
			{
                // The first call, and any call whose day differs from nSaveDay, puts a date line
                // wrapped in "\n\r" before the time line. For example, alarms on days 10, 10 and
                // 11 get a header before the first and the third. This changes shared state that
                // WmTimerFrame saves beforehand.
                if (bDateStartFlag == false)
				{
					nSaveDay = alarm.t.wDay;
					buf = String.Format("\n\r{0:0000}-{1:00}-{2:00}\n\r", 
					alarm.t.wYear,
					alarm.t.wMonth,
					alarm.t.wDay);
					bDateStartFlag = true;
				}
				else
				{
					if (nSaveDay != alarm.t.wDay)
					{
						nSaveDay = alarm.t.wDay;
						buf = String.Format("\n\r{0:0000}-{1:00}-{2:00}\n\r", 
							alarm.t.wYear,
							alarm.t.wMonth,
							alarm.t.wDay);
					}
				}

				// Appended with += so that any date header comes before the time line.
				buf += String.Format("{0:00}:{1:00}:{2:00} {3,-10} {4,-20} {5}", 
					alarm.t.wHour,
					alarm.t.wMinute,
					alarm.t.wSecond,
					alarm.tag,
					alarm.description,
					alarm.msg);
			}
		}
		/// <summary>
		/// Makes at most one print attempt per call, always on the oldest queued alarm.
		/// </summary>
		private void WmTimerFrame()
		{			
			object	 obj;

			// Reads at most ten ring items per call and stops at the first null, which means the
			// ring is empty. Any remaining items wait for later ticks.
			for(int i=0; i<10; i++)
			{
				obj = ringSharedMemory.GetItem();
				if(obj == null)	break;
				arrayAlarm.Add(obj);
			}

			int nCount;
			nCount = arrayAlarm.Count;
			if(nSaveCount != nCount)
			{
				UpdateRemainCount();
				nSaveCount = nCount;
			}

			// The count label is updated before this check, so the queue keeps growing and showing
			// its size while printing is disabled by Config.flag.
			if(nCount == 0)	return;
			if(Config.flag == false)	return;
			obj = arrayAlarm[0];

			if(obj == null)
			{
				return;
			}

			bool bPrint;
			bPrint = false;
			// The cast assumes the ring returns boxed ALARM_FILE_STRUCT values.
			AutoLibLocal.ALARM_FILE_STRUCT alarmOne = (AutoLibLocal.ALARM_FILE_STRUCT) obj;
			// the day state goes back if the print fails, so that the retry prints the date again
			bool bOldDateStartFlag = bDateStartFlag;
			int nOldDay = nSaveDay;
			string buf;
			if(Config.space_type == 0)//Default 
			{
				MakeDefaultSpaceString(alarmOne, out buf);
			}
			else
			{
				// bPrint repeats the date rule of MakeDefaultSpaceString for custom formats. It is
				// true for any day_type other than 2. Under day_type 2 it is true only for the
				// first alarm or when the day changes.
				bPrint = true;
				if (Config.day_type == 2)
				{
					bPrint = false;
					if (bDateStartFlag == false)
					{
						nSaveDay = alarmOne.t.wDay;
						bDateStartFlag = true;
						bPrint = true;
					}
					else
					{
						if (nSaveDay != alarmOne.t.wDay)
						{
							nSaveDay = alarmOne.t.wDay;
							bPrint = true;
						}
					}
				}
   				ConvertCommand.Convert(out buf, Config.str, alarmOne, bPrint);
			}
			int nAlarmType = alarmOne.alarm_type;

			// An alarm_type of 11 or more is clamped to 10, so the index into Config.esc never
			// exceeds 10.
			if(!(nAlarmType < 11))	nAlarmType = 10;
			
			int nResult;
			// A result of 1 counts as success. Any other value keeps the head alarm for a retry on
			// the next serviced tick.
			nResult = PrintGo.PrintOneLineString(buf, Config.esc[nAlarmType].command);
			if(nResult == 1)
			{			
				arrayAlarm.RemoveAt(0);
			}
			else
			{
				bDateStartFlag = bOldDateStartFlag;
				nSaveDay = nOldDay;
			}
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			bTimerOrder = !bTimerOrder;			
			if(bTimerOrder == true)	return;
			// The timer stays disabled during the watchdog call and the print attempt. Re-enabling
			// it afterwards restarts the interval from the end of the work.
			timer1.Enabled = false;
			AutoLibLocal.WatchDogInfo.SetTimer(AutoLibLocal.EnumWatchDogInfo.LinePrinter,0);
			WmTimerFrame();
			timer1.Enabled = true;

		}

		/// <summary>
		/// Each Config dialog refreshes the labels only when it returns OK.
		/// </summary>
		private void menuItemConfigControlCommand_Click(object sender, System.EventArgs e)
		{
			FormConfigEscCommand dlg = new FormConfigEscCommand();
			dlg.StartPosition = FormStartPosition.CenterParent;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				UpdateDisplayAll();
			}
		}

		private void menuItemConfigCharacterSpace_Click(object sender, System.EventArgs e)
		{
			FormConfigDisplayFormat dlg = new FormConfigDisplayFormat();
			dlg.StartPosition = FormStartPosition.CenterParent;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				UpdateDisplayAll();
			}
		}

		private void FormMain_Closed(object sender, System.EventArgs e)
		{
			// Undoes the watchdog setup and the ring creation done in FormMain_Load.
			AutoLibLocal.WatchDogInfo.UnInit();
			ringSharedMemory.Close();
		}

		private void menuItemConfigPortSetting_Click(object sender, System.EventArgs e)
		{
			FormConfigBasic dlg = new FormConfigBasic();
			dlg.StartPosition = FormStartPosition.CenterParent;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				// The interval is read again because this dialog can change Config.timer. The
				// other dialogs only refresh the labels.
				timer1.Interval = Config.timer;
				UpdateDisplayAll();
			}
		}

		private void menuItemHelpAbout_Click(object sender, System.EventArgs e)
		{
			DialogCommon.FormAbout dlg= new DialogCommon.FormAbout();
			dlg.ProgramIcon = this.Icon;
			dlg.StartPosition = FormStartPosition.CenterParent;
			dlg.ShowDialog(this);
		
		}

		private void FormMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{		
			// The prompt appears only when the close did not come through MessageFilter. Any
			// answer other than Yes cancels the close.
			if(bCloseByCallEditor == false)
			{
				if(Tools.IsLangKorean())
				{
					if(MessageBox.Show("프로그램을 종료 할까요? \n\r프로그램을 종료하면 라인 인쇄 기능을 사용할 수 없습니다.", "프로그램 종료", MessageBoxButtons.YesNo) != DialogResult.Yes)
						e.Cancel = true;
				}
				else if(Tools.IsLangJapanese())
				{
					if(MessageBox.Show("プログラムを終了するとライン印刷機能が使えません。\nプログラムを終了しますか。", "終了確認", MessageBoxButtons.YesNo) != DialogResult.Yes)
						e.Cancel = true;
				}
				else if(Tools.IsLangChinese())
				{
					if(MessageBox.Show("要退出程序吗？\n\r如果退出了程序，就不能使用行式打印功能。 ", "退出程序", MessageBoxButtons.YesNo) != DialogResult.Yes)
						e.Cancel = true;
				}
				else
				{
					if(MessageBox.Show("Are you sure you want to exit?", "Programm End", MessageBoxButtons.YesNo) != DialogResult.Yes)
						e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Writes a prefix in the UI language and then the current queue length.
		/// </summary>
		private void UpdateRemainCount()
		{	
			if(Tools.IsLangKorean())
			{
				labelRemain.Text = "남아있는 인쇄할 경보개수 : ";
			}
			else if(Tools.IsLangChinese())
			{
				labelRemain.Text = "剩下的要打印的警报数 : ";
			}
			else if(Tools.IsLangVietnamese())
			{
				labelRemain.Text = "Số báo động còn lại để in : ";
			}
			else
			{
				labelRemain.Text = "Remain alarm count to print : ";
			}
			labelRemain.Text += arrayAlarm.Count.ToString();
		}
		/// <summary>
		/// Rewrites every status label from Config in one of four languages. port_type 1 shows a
		/// COM number, 2 shows a printer name, and any other value shows an LPT number. Any
		/// day_type other than 0 or 1 shows the text for printing on day change.
		/// </summary>
		private void UpdateDisplayAll()
		{
			//PORT Setting
			if(Tools.IsLangKorean())
			{
				labelActive.Text = "인쇄여부 : " + (Config.flag ? "인쇄함"  : "인쇄안함");
				if(Config.port_type == 1)//Serial		
				{
					labelPort.Text = String.Format("인쇄포트 : COM{0}",Config.com_no);
				}
				else if(Config.port_type == 2)
				{
					labelPort.Text = String.Format("인쇄포트 : {0}",Config.sPrinterName);
				}
				else//LPT
				{
					labelPort.Text = String.Format("인쇄포트 : LPT{0}",Config.lpt_no);
				}
		
				if(Config.day_type == 0)
					labelDate.Text = "날짜인쇄방식 : 안함";
				else if(Config.day_type == 1)
					labelDate.Text = "날짜인쇄방식 : 매줄마다";
				else
					labelDate.Text = "날짜인쇄방식 : 날짜바뀔때만";

		
				labelTimer.Text = "타이머 발생시간 : " + Config.timer.ToString();
				if(Config.space_type == 0)
					labelSpace.Text = "인쇄간격 : 기본";
				else
					labelSpace.Text = "인쇄간격 : 사용자 설정";

				if(Config.cEscFlag == false)
					labelControl.Text = "제어명령 : 사용안함";
				else
					labelControl.Text = "제어명령 : 사용";

				UpdateRemainCount();
			}
			else if(Tools.IsLangChinese())
			{
				labelActive.Text = "打印与否 : " + (Config.flag ? "打印"  : "不打印");
				if(Config.port_type == 1)//Serial		
				{
					labelPort.Text = String.Format("打印端口 : COM{0}",Config.com_no);
				}
				else if(Config.port_type == 2)
				{
					labelPort.Text = String.Format("打印端口 : {0}",Config.sPrinterName);
				}
				else//LPT
				{
					labelPort.Text = String.Format("打印端口 : LPT{0}",Config.lpt_no);
				}
		
				if(Config.day_type == 0)
					labelDate.Text = "打印日期方式 : 禁用";
				else if(Config.day_type == 1)
					labelDate.Text = "打印日期方式 : 每行";
				else
					labelDate.Text = "打印日期方式 : 只有更换日期时";

		
				labelTimer.Text = "计时器发生时间 : " + Config.timer.ToString();
				if(Config.space_type == 0)
					labelSpace.Text = "打印间隔 : 默认";
				else
					labelSpace.Text = "打印间隔 : 自定义";

				if(Config.cEscFlag == false)
					labelControl.Text = "控制命令 : 禁用";
				else
					labelControl.Text = "控制命令 : 使用";
				UpdateRemainCount();
			}
			else if(Tools.IsLangVietnamese())
			{
				labelActive.Text = "Printing : " + (Config.flag ? "Enable" : "Disable");
				if(Config.port_type == 1)//Serial		
				{
					labelPort.Text = String.Format("Cổng : COM{0}",Config.com_no);
				}
				else if(Config.port_type == 2)
				{
					labelPort.Text = String.Format("Cổng : {0}",Config.sPrinterName);
				}
				else//LPT
				{
					labelPort.Text = String.Format("Cổng : LPT{0}",Config.lpt_no);
				}
		
				if(Config.day_type == 0)
					labelDate.Text = "Ngày in : không sử dụng";
				else if(Config.day_type == 1)
					labelDate.Text = "Ngày in : Print every line";
				else
					labelDate.Text = "Ngày in : Print on day changed";

		
				labelTimer.Text = "Hẹn giờ : " + Config.timer.ToString();
				if(Config.space_type == 0)
					labelSpace.Text = "Cấu hình cột : Default";
				else
					labelSpace.Text = "Cấu hình cột : User defined";

				if(Config.cEscFlag == false)
					labelControl.Text = "Lệnh ESC : Not used";
				else
					labelControl.Text = "Lệnh ESC : User defined";
				UpdateRemainCount();
			}
			else
			{
				labelActive.Text = "Printing : " + (Config.flag ? "Enable" : "Disable");
				if(Config.port_type == 1)//Serial		
				{
					labelPort.Text = String.Format("Port : COM{0}",Config.com_no);
				}
				else if(Config.port_type == 2)
				{
					labelPort.Text = String.Format("Port : {0}",Config.sPrinterName);
				}
				else//LPT
				{
					labelPort.Text = String.Format("Port : LPT{0}",Config.lpt_no);
				}
		
				if(Config.day_type == 0)
					labelDate.Text = "Date Print : Not used";
				else if(Config.day_type == 1)
					labelDate.Text = "Date Print : Print every line";
				else
					labelDate.Text = "Date Print : Print on day changed";

		
				labelTimer.Text = "Timer : " + Config.timer.ToString();
				if(Config.space_type == 0)
					labelSpace.Text = "Column Format : Default";
				else
					labelSpace.Text = "Column Format : User defined";

				if(Config.cEscFlag == false)
					labelControl.Text = "ESC command : Not used";
				else
					labelControl.Text = "ESC command : User defined";
				UpdateRemainCount();
			}
		}
		/// <summary>
		/// Closing by this route goes through FormMain_Closing, so the prompt is shown.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void labelRemain_Click(object sender, System.EventArgs e)
		{
		
		}

		private void groupBox1_Enter(object sender, System.EventArgs e)
		{
		
		}

		private void menuItemHelp_Click(object sender, System.EventArgs e)
		{
			// Opens a page of a compiled help file next to this form.
			HelpLib.ClassHelp.ShowHelp(this, "Main.chm", "LinePrint.htm", false);
		
		}
	}

	/// <summary>
	/// Sees the messages of the form's thread before they are dispatched.
	/// </summary>
	public class MessageFilter : IMessageFilter 
	{
		public bool PreFilterMessage(ref Message m)
		{
			switch(m.Msg)
			{
				case 0x111://WM_COMMAND
					// Only this exact WParam and LParam pair triggers the close. The flag is set
					// first so that the Closing handler skips the prompt.
					if(m.WParam == new IntPtr(845) && m.LParam == new IntPtr(12345678))  
					{
						FormMain.bCloseByCallEditor = true;
						FormMain.formMain.Close();
					}
					break;
			}
			// Always returns false, so every message, including the one that triggers the close,
			// is still dispatched normally.
			return false;
		}
	}
}
