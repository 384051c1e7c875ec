/*
 * Lays out the parts that the settings dialogs share on rows 28 pixels apart, with labels in a
 * left column starting at y 40. AddButtons places OK and Cancel and sizes the dialog from the row
 * count, so each form passes the number of rows it filled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LinePrinter
{
	// What the settings dialogs share: a column of labels, and the OK and Cancel buttons under the rows.
	public class DialogLayout
	{
		public static void AddLabels(Form form, string[] asText)
		{
			for (int i = 0; i < asText.Length; i++)
			{
				Label label = new Label();
				label.Text = asText[i];
				label.SetBounds(8, 40 + i * 28, 120, 20);
				form.Controls.Add(label);
			}
		}

		public static void AddButtons(Form form, string sTitle, int nRows, EventHandler okClick)
		{
			Button buttonOK = new Button();
			buttonOK.Text = "OK";
			// With 6 rows the buttons sit at y 48 + 168 = 216, and the client area is 80 + 168 =
			// 248 high.
			buttonOK.SetBounds(136, 48 + nRows * 28, 72, 24);
			// OK has no DialogResult of its own, so the dialog stays open until the handler sets
			// one, which lets a form reject bad input.
			buttonOK.Click += okClick;
			Button buttonCancel = new Button();
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.SetBounds(216, 48 + nRows * 28, 72, 24);
			form.Controls.Add(buttonOK);
			form.Controls.Add(buttonCancel);
			form.AcceptButton = buttonOK;
			form.CancelButton = buttonCancel;
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.MaximizeBox = false;
			form.MinimizeBox = false;
			form.ClientSize = new Size(296, 80 + nRows * 28);
			form.Text = sTitle;
		}
	}
}
