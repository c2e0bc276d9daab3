using System;
using System.IO;

namespace Minotor.easyGen
{
	/// <summary>
	/// Reads values from a Windows-style .ini file ([SECTION] and key=value lines).
	/// </summary>
	public class IniFile
	{
		public string path;

		public IniFile(string INIPath)
		{
			path = INIPath;
		}

		/// <summary>
		/// Returns the value of Key in Section, or "" when the file, section or key is absent.
		/// </summary>
		public string IniReadValue(string Section, string Key)
		{
			if(!File.Exists(path))
			{
				return "";
			}
			string current = "";
			foreach(string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if(line.StartsWith("[") && line.EndsWith("]"))
				{
					current = line.Substring(1, line.Length - 2).Trim();
				}
				else if(line.IndexOf("=") > 0 && String.Compare(current, Section, true) == 0)
				{
					string name = line.Substring(0, line.IndexOf("=")).Trim();
					if(String.Compare(name, Key, true) == 0)
					{
						return line.Substring(line.IndexOf("=") + 1).Trim();
					}
				}
			}
			return "";
		}
	}
}
