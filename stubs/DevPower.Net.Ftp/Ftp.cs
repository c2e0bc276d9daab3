// Stand-in for the DevPower.Net FTP component (DevPower.Net.Ftp), which no package registry
// serves. Only the members the Updater calls; the work is handed on to the framework's
// FtpWebRequest, so files really are listed and downloaded.
using System;
using System.IO;
using System.Net;

namespace DevPower.Net
{
	public class Ftp
	{
		private string host;
		private NetworkCredential credential;

		/// <summary>
		/// Remembers the server (host or host:port) and the login, and checks that the server
		/// answers by asking for its root listing.
		/// </summary>
		public void Connect(string server, string user, string password)
		{
			host = server;
			credential = new NetworkCredential(user, password);
			List();
		}

		/// <summary>
		/// The names in the server's root folder.
		/// </summary>
		public string[] List()
		{
			FtpWebRequest request = Request("", WebRequestMethods.Ftp.ListDirectory);
			using(FtpWebResponse response = (FtpWebResponse)request.GetResponse())
			using(StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				return reader.ReadToEnd().Split(new char[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
			}
		}

		/// <summary>
		/// Downloads the remote file into the local folder under the same name.
		/// </summary>
		public void GetFile(string remoteFile, string localFolder)
		{
			FtpWebRequest request = Request(remoteFile, WebRequestMethods.Ftp.DownloadFile);
			using(FtpWebResponse response = (FtpWebResponse)request.GetResponse())
			using(Stream input = response.GetResponseStream())
			using(FileStream output = File.Create(Path.Combine(localFolder, Path.GetFileName(remoteFile))))
			{
				input.CopyTo(output);
			}
		}

		public void Disconnect()
		{
			host = null;
		}

		private FtpWebRequest Request(string file, string method)
		{
			if(host == null)
			{
				throw new InvalidOperationException("Not connected.");
			}
			FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + host + "/" + file);
			request.Method = method;
			request.Credentials = credential;
			request.UsePassive = true;
			return request;
		}
	}
}
