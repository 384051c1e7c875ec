/*
 * Chooses the default columns or a user format built from the tokens shown in the label. The
 * constructor sets the radio buttons from space_type and fills in the format text. OK refuses an
 * empty user format, then stores the choice and saves.
 */
using System;
using System.Windows.Forms;

namespace LinePrinter
{
	// Config > Column Format: the default columns or the user's format.
	public class FormConfigDisplayFormat : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton radioButtonDefault;
		private System.Windows.Forms.RadioButton radioButtonUser;
		private System.Windows.Forms.TextBox textBoxFormat;
		private System.Windows.Forms.Label labelTokens;
		private System.ComponentModel.IContainer components = null;

		public FormConfigDisplayFormat()
		{
			InitializeComponent();
			// Any nonzero space_type counts as user defined; OK writes back only 0 or 1.
			radioButtonDefault.Checked = Config.space_type == 0;
			radioButtonUser.Checked = Config.space_type != 0;
			textBoxFormat.Text = Config.str;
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
			radioButtonDefault = new RadioButton();
			radioButtonDefault.Text = "Default";
			radioButtonDefault.SetBounds(8, 8, 120, 24);
			radioButtonUser = new RadioButton();
			radioButtonUser.Text = "User defined";
			radioButtonUser.SetBounds(136, 8, 152, 24);
			textBoxFormat = new TextBox();
			textBoxFormat.SetBounds(136, 40, 152, 20);
			labelTokens = new Label();
			labelTokens.Text = "Tokens: [DATE] [TIME] [TAG] [DES] [MESSAGE]";
			labelTokens.SetBounds(8, 68, 280, 20);
			Controls.AddRange(new Control[] { radioButtonDefault, radioButtonUser, textBoxFormat, labelTokens });
			DialogLayout.AddLabels(this, new string[] { "User format" });
			DialogLayout.AddButtons(this, "Column Format", 2, new EventHandler(buttonOK_Click));
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// A format of spaces only is refused too, but only when User defined is chosen.
			if (radioButtonUser.Checked && textBoxFormat.Text.Trim() == "")
			{
				MessageBox.Show(this, "Enter the user format, or choose Default.", Text);
				return;
			}
			Config.space_type = radioButtonUser.Checked ? 1 : 0;
			// The text is stored even when Default is chosen, so the user's format is still there
			// when they switch back.
			Config.str = textBoxFormat.Text;
			Config.Save();
			DialogResult = DialogResult.OK;
		}
	}
}
