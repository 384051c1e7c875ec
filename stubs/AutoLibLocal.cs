// Stand-in for the maker's AutoLibLocal library: the alarm record, the shared-memory ring
// through which the alarm server hands alarms to the line printer, the UI language and the
// supervisor's heartbeat table.
using System;
using System.Globalization;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace AutoLibLocal
{
	[Serializable]
	public struct SYSTEMTIME
	{
		public int wYear, wMonth, wDay, wHour, wMinute, wSecond;
	}

	[Serializable]
	public struct ALARM_FILE_STRUCT
	{
		public SYSTEMTIME t;
		public string tag;
		public string description;
		public string msg;
		public int alarm_type;
	}

	// A ring of ring_count slots of ring_size bytes in a file-backed memory map under the temp folder,
	// so that one process can write and another read. The map starts with two counters, the items
	// read and the items written; a slot holds the length of the serialized item, then its bytes.
	public class RingSharedMemory
	{
		private MemoryMappedFile map;
		private MemoryMappedViewAccessor view;
		private int nRingCount;
		private int nRingSize;

		public void Create(string name, int ring_count, int ring_size)
		{
			nRingCount = ring_count;
			nRingSize = ring_size;
			map = MemoryMappedFile.CreateFromFile(Path.Combine(Path.GetTempPath(), name), FileMode.OpenOrCreate, null, 8 + (long)ring_count * ring_size);
			view = map.CreateViewAccessor();
		}

		public bool AddItem(object item)
		{
			int nWrite = view.ReadInt32(4);
			if (nWrite - view.ReadInt32(0) >= nRingCount) return false;
			MemoryStream stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, item);
			if (stream.Length + 4 > nRingSize) return false;
			long nOffset = 8 + (long)(nWrite % nRingCount) * nRingSize;
			view.Write(nOffset, (int)stream.Length);
			view.WriteArray(nOffset + 4, stream.GetBuffer(), 0, (int)stream.Length);
			view.Write(4, nWrite + 1);
			return true;
		}

		public object GetItem()
		{
			int nRead = view.ReadInt32(0);
			if (nRead == view.ReadInt32(4)) return null;
			long nOffset = 8 + (long)(nRead % nRingCount) * nRingSize;
			byte[] buf = new byte[view.ReadInt32(nOffset)];
			view.ReadArray(nOffset + 4, buf, 0, buf.Length);
			view.Write(0, nRead + 1);
			return new BinaryFormatter().Deserialize(new MemoryStream(buf));
		}

		public void Close()
		{
			view.Dispose();
			map.Dispose();
		}
	}

	public class LanguageTool
	{
		public static void ChangeUICulture()
		{
			Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
		}
	}

	public enum EnumWatchDogInfo
	{
		LinePrinter
	}

	// The supervisor's heartbeat table: a small file for each program under the temp folder
	// that holds the last value and time that the program set.
	public class WatchDogInfo
	{
		private static string sFile;

		public static void Init()
		{
			// the file is written by the first SetTimer
		}

		public static void SetTimer(EnumWatchDogInfo program, int value)
		{
			sFile = Path.Combine(Path.GetTempPath(), "WatchDog" + program + ".txt");
			File.WriteAllText(sFile, String.Format("{0} {1:yyyy-MM-dd HH:mm:ss}", value, DateTime.Now));
		}

		public static void UnInit()
		{
			if (sFile != null) File.Delete(sFile);
		}
	}
}
