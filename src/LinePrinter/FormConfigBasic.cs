/*
 * Edits printing on or off, the port, date printing and the timer. The constructor copies the
 * Config values into the controls. OK checks the timer, writes every value back and saves the
 * file, then closes the dialog; Cancel leaves Config as it was.
 */
using System;
using System.Windows.Forms;

namespace LinePrinter
{
	// Config > Port Setting: printing on or off, the port, the date printing and the timer.
	public class FormConfigBasic : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox checkBoxFlag;
		private System.Windows.Forms.ComboBox comboBoxPort;
		private System.Windows.Forms.NumericUpDown numericUpDownLpt;
		private System.Windows.Forms.NumericUpDown numericUpDownCom;
		private System.Windows.Forms.TextBox textBoxPrinter;
		private System.Windows.Forms.ComboBox comboBoxDate;
		private System.Windows.Forms.TextBox textBoxTimer;
		private System.ComponentModel.IContainer components = null;

		public FormConfigBasic()
		{
			InitializeComponent();
			checkBoxFlag.Checked = Config.flag;
			// The list order LPT, COM, Printer matches port_type 0, 1, 2; a loaded value outside 0
			// to 2 throws here.
			comboBoxPort.SelectedIndex = Config.port_type;
			// A value below the minimum of 1 or above the control's default maximum of 100 throws.
			numericUpDownLpt.Value = Config.lpt_no;
			numericUpDownCom.Value = Config.com_no;
			textBoxPrinter.Text = Config.sPrinterName;
			comboBoxDate.SelectedIndex = Config.day_type;
			textBoxTimer.Text = Config.timer.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			checkBoxFlag = new CheckBox();
			checkBoxFlag.Text = "Print alarms";
			checkBoxFlag.SetBounds(8, 8, 200, 24);
			comboBoxPort = new ComboBox();
			comboBoxPort.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxPort.Items.AddRange(new object[] { "LPT", "COM", "Printer" });
			comboBoxPort.SetBounds(136, 40, 152, 20);
			numericUpDownLpt = new NumericUpDown();
			numericUpDownLpt.Minimum = 1;
			numericUpDownLpt.SetBounds(136, 68, 152, 20);
			numericUpDownCom = new NumericUpDown();
			numericUpDownCom.Minimum = 1;
			numericUpDownCom.SetBounds(136, 96, 152, 20);
			textBoxPrinter = new TextBox();
			textBoxPrinter.SetBounds(136, 124, 152, 20);
			comboBoxDate = new ComboBox();
			comboBoxDate.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxDate.Items.AddRange(new object[] { "Not used", "Print every line", "Print on day changed" });
			comboBoxDate.SetBounds(136, 152, 152, 20);
			textBoxTimer = new TextBox();
			textBoxTimer.SetBounds(136, 180, 152, 20);
			Controls.AddRange(new Control[] { checkBoxFlag, comboBoxPort, numericUpDownLpt, numericUpDownCom, textBoxPrinter, comboBoxDate, textBoxTimer });
			DialogLayout.AddLabels(this, new string[] { "Port", "LPT number", "COM number", "Printer name", "Date print", "Timer (ms)" });
			DialogLayout.AddButtons(this, "Port Setting", 6, new EventHandler(buttonOK_Click));
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			int nTimer;
			// Text that is not a number, and 0 or less, both keep the dialog open. For example,
			// "abc" and "0" are refused, while "250" is accepted.
			if (!int.TryParse(textBoxTimer.Text, out nTimer) || nTimer <= 0)
			{
				MessageBox.Show(this, "The timer must be a whole number of milliseconds above 0.", Text);
				return;
			}
			Config.flag = checkBoxFlag.Checked;
			Config.port_type = comboBoxPort.SelectedIndex;
			Config.lpt_no = (int)numericUpDownLpt.Value;
			Config.com_no = (int)numericUpDownCom.Value;
			Config.sPrinterName = textBoxPrinter.Text;
			Config.day_type = comboBoxDate.SelectedIndex;
			Config.timer = nTimer;
			// Save writes every setting, not only the ones on this form.
			Config.Save();
			DialogResult = DialogResult.OK;
		}
	}
}
