// Stand-in for the alarm server: reads lines "alarm_type|tag|description|message[|yyyy-MM-dd HH:mm:ss]"
// from standard input and puts each alarm into the line printer's ring, waiting while the ring is full.
using System;
using System.Globalization;
using System.Threading;
using AutoLibLocal;

namespace AlarmFeeder
{
	class Program
	{
		static void Main()
		{
			RingSharedMemory ringSharedMemory = new RingSharedMemory();
			ringSharedMemory.Create("NetLinePrinterSharedMemory", 10, 1000);
			string sLine;
			while ((sLine = Console.ReadLine()) != null)
			{
				string[] asField = sLine.Split('|');
				if (asField.Length < 4) continue;
				DateTime time = asField.Length > 4 ? DateTime.ParseExact(asField[4], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : DateTime.Now;
				ALARM_FILE_STRUCT alarm = new ALARM_FILE_STRUCT();
				alarm.alarm_type = int.Parse(asField[0]);
				alarm.tag = asField[1];
				alarm.description = asField[2];
				alarm.msg = asField[3];
				alarm.t.wYear = time.Year;
				alarm.t.wMonth = time.Month;
				alarm.t.wDay = time.Day;
				alarm.t.wHour = time.Hour;
				alarm.t.wMinute = time.Minute;
				alarm.t.wSecond = time.Second;
				while (!ringSharedMemory.AddItem(alarm)) Thread.Sleep(100);
			}
			ringSharedMemory.Close();
		}
	}
}
