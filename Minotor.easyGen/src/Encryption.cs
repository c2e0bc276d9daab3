using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Minotor.ToolBox
{
	/// <summary>
	/// Symmetric (Triple DES) encryption of short strings, such as the values of the licence
	/// file. The result is Base64 text; Decrypt gives back the text Encrypt was given.
	/// </summary>
	public class Encryption
	{
		private static byte[] key = Encoding.ASCII.GetBytes("Minotor.easyGen.ToolBox.");
		private static byte[] iv = Encoding.ASCII.GetBytes("easyGen2");

		public static string Encrypt(string text)
		{
			TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
			byte[] data = Encoding.UTF8.GetBytes(text);
			byte[] result = des.CreateEncryptor(key, iv).TransformFinalBlock(data, 0, data.Length);
			return Convert.ToBase64String(result);
		}

		public static string Decrypt(string text)
		{
			TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
			byte[] data = Convert.FromBase64String(text);
			byte[] result = des.CreateDecryptor(key, iv).TransformFinalBlock(data, 0, data.Length);
			return Encoding.UTF8.GetString(result);
		}
	}
}
