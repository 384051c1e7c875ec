// Stand-ins for the maker's dialog libraries: ExceptionReport, DialogCommon and HelpLib
// (the HTML Help viewer, which this machine lacks).
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ExceptionReport
{
	public class FormExceptionReport : Form
	{
		private TextBox textBoxError;
		private Button buttonOK;

		public FormExceptionReport(Exception error)
		{
			InitializeComponent();
			textBoxError.Text = error.ToString();
		}

		private void InitializeComponent()
		{
			textBoxError = new TextBox();
			textBoxError.Multiline = true;
			textBoxError.ReadOnly = true;
			textBoxError.ScrollBars = ScrollBars.Both;
			textBoxError.SetBounds(8, 8, 464, 200);
			buttonOK = new Button();
			buttonOK.Text = "OK";
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.SetBounds(396, 216, 76, 24);
			Controls.Add(textBoxError);
			Controls.Add(buttonOK);
			AcceptButton = buttonOK;
			ClientSize = new Size(480, 248);
			Text = "Error";
		}
	}
}

namespace DialogCommon
{
	public class FormAbout : Form
	{
		private PictureBox pictureBoxIcon;
		private Label labelProduct;
		private Button buttonOK;

		public FormAbout()
		{
			InitializeComponent();
			labelProduct.Text = String.Format("{0}\nVersion {1}", Application.ProductName, Assembly.GetEntryAssembly().GetName().Version);
		}

		public Icon ProgramIcon
		{
			set { pictureBoxIcon.Image = value == null ? null : value.ToBitmap(); }
		}

		private void InitializeComponent()
		{
			pictureBoxIcon = new PictureBox();
			pictureBoxIcon.SetBounds(8, 8, 32, 32);
			labelProduct = new Label();
			labelProduct.SetBounds(48, 8, 216, 40);
			buttonOK = new Button();
			buttonOK.Text = "OK";
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.SetBounds(188, 56, 76, 24);
			Controls.Add(pictureBoxIcon);
			Controls.Add(labelProduct);
			Controls.Add(buttonOK);
			AcceptButton = buttonOK;
			ClientSize = new Size(272, 88);
			Text = "About";
		}
	}
}

namespace HelpLib
{
	public class ClassHelp
	{
		/// <summary>
		/// This stub opens no help file and ignores bIndex; it only names the file and topic in a
		/// message box.
		/// </summary>
		public static void ShowHelp(Control parent, string sHelpFile, string sTopic, bool bIndex)
		{
			MessageBox.Show(parent, String.Format("Help file: {0}\nTopic: {1}", sHelpFile, sTopic), "Help");
		}
	}
}
