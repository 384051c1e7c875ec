using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace LinePrinter
{
	// Writes a line to the configured port, opened as a file: a device, a link to one, or here a plain file.
	public class PrintGo
	{
		public static int PrintOneLineString(string line, string command)
		{
			string sPort = "LPT" + Config.lpt_no;
			if (Config.port_type == 1) sPort = "COM" + Config.com_no;
			else if (Config.port_type == 2) sPort = Config.sPrinterName;
			try
			{
				using (FileStream stream = new FileStream(sPort, FileMode.Append))
				{
					byte[] buf;
					if (Config.cEscFlag && command != "")
					{
						buf = CommandBytes(command);
						stream.Write(buf, 0, buf.Length);
					}
					buf = Encoding.Default.GetBytes(line + "\n\r");
					stream.Write(buf, 0, buf.Length);
				}
				return 1;
			}
			catch (Exception)
			{
				return 0;
			}
		}

		// An ESC command is kept as hexadecimal byte values separated by spaces, such as "1B 45".
		public static byte[] CommandBytes(string command)
		{
			string[] asByte = command.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			byte[] buf = new byte[asByte.Length];
			for (int i = 0; i < asByte.Length; i++) buf[i] = byte.Parse(asByte[i], NumberStyles.AllowHexSpecifier);
			return buf;
		}
	}
}
