// Stand-in for System.Management's ManagementObject, the door to the Windows WMI service, for
// the one query MainWindow makes: a logical disk's VolumeSerialNumber. Mono's own
// System.Management throws NotImplementedException, so this assembly is named
// Management.StandIn. The answer comes from the file system the program runs on: the
// statfs() file-system id of the volume holding the disk's id taken as a path, or, where that
// is no folder here (a Windows drive such as "C:"), the volume holding the program's folder,
// folded to eight hex digits like a Windows volume serial.
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;

namespace System.Management
{
	public class ManagementObject
	{
		private string path;
		private Hashtable properties = new Hashtable();

		[DllImport("libc", SetLastError = true)]
		private static extern int statfs(string path, byte[] buf);

		/// <summary>
		/// path is a WMI object path such as win32_logicaldisk.deviceid="C:".
		/// </summary>
		public ManagementObject(string path)
		{
			this.path = path;
		}

		public object this[string propertyName]
		{
			get { return properties[propertyName]; }
		}

		/// <summary>
		/// Reads the disk's properties (VolumeSerialNumber) from the file system.
		/// </summary>
		public void Get()
		{
			string folder = path.Substring(path.IndexOf('"') + 1).TrimEnd('"');
			if(!Directory.Exists(folder))
				folder = AppDomain.CurrentDomain.BaseDirectory;
			// struct statfs starts with seven native words; f_fsid (two ints) follows them.
			byte[] buf = new byte[512];
			if(statfs(folder, buf) != 0)
				throw new IOException("statfs failed on " + folder + ", error " + Marshal.GetLastWin32Error());
			int at = 7 * IntPtr.Size;
			uint serial = BitConverter.ToUInt32(buf, at) ^ BitConverter.ToUInt32(buf, at + 4);
			properties["VolumeSerialNumber"] = serial.ToString("X8");
		}
	}
}
