/*
 * Edits the ESC switch and one hex command per alarm type, with one text box for each Config.esc
 * slot. OK parses every box before it changes anything, so one bad entry leaves Config and the
 * file unchanged.
 */
using System;
using System.Windows.Forms;

namespace LinePrinter
{
	// Config > ESC Command: the command sent before the line of each alarm type 0 to 10.
	public class FormConfigEscCommand : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox checkBoxEsc;
		private System.Windows.Forms.TextBox[] textBoxCommand;
		private System.ComponentModel.IContainer components = null;

		public FormConfigEscCommand()
		{
			InitializeComponent();
			checkBoxEsc.Checked = Config.cEscFlag;
			for (int i = 0; i < textBoxCommand.Length; i++) textBoxCommand[i].Text = Config.esc[i].command;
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
			checkBoxEsc = new CheckBox();
			checkBoxEsc.Text = "Use ESC command (hex bytes: 1B 45)";
			checkBoxEsc.SetBounds(8, 8, 280, 24);
			Controls.Add(checkBoxEsc);
			textBoxCommand = new TextBox[Config.esc.Length];
			string[] asLabel = new string[textBoxCommand.Length];
			for (int i = 0; i < textBoxCommand.Length; i++)
			{
				asLabel[i] = "Alarm type " + i;
				textBoxCommand[i] = new TextBox();
				textBoxCommand[i].SetBounds(136, 40 + i * 28, 152, 20);
				Controls.Add(textBoxCommand[i]);
			}
			DialogLayout.AddLabels(this, asLabel);
			DialogLayout.AddButtons(this, "ESC Command", textBoxCommand.Length, new EventHandler(buttonOK_Click));
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < textBoxCommand.Length; i++)
			{
				try
				{
					// The parsed bytes are thrown away; the call only checks the text. For
					// example, "1B 45" parses, an empty box gives no bytes and passes, and "1G" or
					// "300" throws.
					PrintGo.CommandBytes(textBoxCommand[i].Text);
				}
				catch (Exception)
				{
					// i is the zero-based alarm type, the same number as in the row's label.
					MessageBox.Show(this, String.Format("The command of alarm type {0} must be hexadecimal bytes separated by spaces, such as 1B 45.", i), Text);
					return;
				}
			}
			Config.cEscFlag = checkBoxEsc.Checked;
			// The command is kept as the typed text, not as bytes; PrintGo parses it again at
			// print time.
			for (int i = 0; i < textBoxCommand.Length; i++) Config.esc[i].command = textBoxCommand[i].Text;
			Config.Save();
			DialogResult = DialogResult.OK;
		}
	}
}
