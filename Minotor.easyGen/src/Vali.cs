using System;
using System.IO;

namespace Minotor.easyGen
{
	/// <summary>
	/// Validates the text typed into a dialog.
	/// </summary>
	public class Vali
	{
		public enum CheckType
		{
			FilePath,
			File
		}

		/// <summary>
		/// FilePath: a rooted, well-formed path (it need not exist). File: an existing file.
		/// </summary>
		public static bool Input(string text, CheckType type)
		{
			if(text == null || text.Trim() == "")
			{
				return false;
			}
			switch(type)
			{
				case CheckType.FilePath:
					try
					{
						if(text.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || !Path.IsPathRooted(text))
						{
							return false;
						}
						Path.GetFullPath(text);
						return true;
					}
					catch
					{
						return false;
					}
				case CheckType.File:
					return File.Exists(text);
			}
			return false;
		}
	}
}
