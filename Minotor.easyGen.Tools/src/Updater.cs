#region usings

using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Collections;
using DevPower.Net;
using ICSharpCode.SharpZipLib.Zip;

#endregion

namespace Minotor.easyGen.Tools
{
	/// <summary>
	/// Provides functions for finding and installing easyGen updates.
	/// </summary>
	public class Updater
	{
		#region Private Variables

				
			private Hashtable updates = new Hashtable();			//matching description and URL
			private Hashtable tmps = new Hashtable();				//location of temporary archives
			private Hashtable keyFiles = new Hashtable();			//assembly file location we'll need later
			
			// Variable for event synchrinasion (thread stop)
			private string m_path;
			private ManualResetEvent m_EventStop;
			private ManualResetEvent m_EventStopped;
			private Progress m_form;
		
			// Variable for failure on update, we'll need to restart.
			public bool failed = false;
		
		#endregion

		#region Public Functions

		/// <summary>
		/// Constructor: Store thread information in local variables
		/// </summary>
		public Updater(ManualResetEvent eventStop,
								ManualResetEvent eventStopped,
								Progress form,
								string path )
		{
			m_EventStop = eventStop;
			m_EventStopped = eventStopped;
			m_form = form;
			m_path = path;
		}

		/// <summary>
		/// Scans all the current assemblies and checks for updates.
		/// </summary>
		public void ScanAssemblies()
		{
			try
			{
				//Build arrayList of files to check
				ArrayList files = new ArrayList();
				files.AddRange(System.IO.Directory.GetFiles(m_path));
				
				foreach(string s in System.IO.Directory.GetDirectories(m_path))
				{
					// include the files of the sub-directories
					files.AddRange(System.IO.Directory.GetFiles(s));
				}
				
				// now sort, then remove any duplicates
				files.Sort();
				
				string prev = "";
				foreach(string n in files)
				{
					if(n == prev)
					{
						// remove duplicate
						files.Remove(n);
					}
					prev = n;
				}
				
				
				//Add plugin files from plugins.cfg
				//these may not be in the main directory
				XmlTextReader plugReader = new XmlTextReader(m_path + "\\PlugIns.cfg");
				plugReader.DtdProcessing = DtdProcessing.Ignore;
				while(plugReader.Read())
				{
					try
					{
						string s = plugReader.GetAttribute("dll");
						if(!files.Contains(s))
						{
							files.Add(s);
						}
					}
					catch {}
				}
				plugReader.Close();
				
				//Update progress bar
				m_form.Invoke(m_form.m_DelegateProgressMaximum,new object[]{files.Count});
				
				//Download update information file and load into document
				XmlDocument xDoc = new XmlDocument();
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.DtdProcessing = DtdProcessing.Ignore;
				string list = new IniFile(m_path + "\\easygen.ini").IniReadValue("UPDATES", "list");
				using(XmlReader updReader = XmlReader.Create(list != "" ? list : "http://www.updates.example/eg2_cfg/egn2_1_updates.xml", settings))
				{
					xDoc.Load(updReader);
				}

				//Check assemblies for required updates
				foreach(string a in files)
				{
					try
					{
						FileVersionInfo f = FileVersionInfo.GetVersionInfo(a);						
						XmlNodeList nodes = xDoc.SelectNodes("/updates/update[name = '"+ f.InternalName +"']");

						// Check to see if updates are required
						foreach(XmlNode n in nodes)
						{
							bool update = false;
							// Compare version and rev numbers to the installed files.
							// Major - matches
							// Minor - matches
							// 
							// refer to FileVersionInfo for more information
							if((int.Parse(n.SelectSingleNode("version/major").InnerText) == f.FileMajorPart) &&
								(int.Parse(n.SelectSingleNode("version/minor").InnerText) == f.FileMinorPart) &&
								(int.Parse(n.SelectSingleNode("version/build").InnerText) > f.FileBuildPart))
							{
								update = true;
							}
							else if((int.Parse(n.SelectSingleNode("version/major").InnerText) == f.FileMajorPart) &&
								(int.Parse(n.SelectSingleNode("version/minor").InnerText) == f.FileMinorPart) &&
								(int.Parse(n.SelectSingleNode("version/build").InnerText) == f.FileBuildPart) &&
								(int.Parse(n.SelectSingleNode("version/revision").InnerText) > f.FilePrivatePart))
							{
								update = true;
							}
							if(update)
							{
								string s = "Update found for " + n.SelectSingleNode("description").InnerText;
								m_form.Invoke(m_form.m_DelegateAddString,new object[]{s,Brushes.Black});
								// Add the update description (we can use this to find
								// out more information later when we add external updates)
								// and the URL for the update itself.
								updates.Add(n.SelectSingleNode("description").InnerText,n.SelectSingleNode("download").InnerText);
								keyFiles.Add(n.SelectSingleNode("description").InnerText,a);
							}						
						}
					}
					catch{}
					// Set progress.
					m_form.Invoke(m_form.m_DelegateProgressIncrease,new object[]{});
				}
			}
			catch(Exception e)
			{
				failed = true;
				string s = "The Updater could not complete the operation because an error occurred: -";
				m_form.Invoke(m_form.m_DelegateAddString,new object[]{s,Brushes.Red});
				s = e.Message;
				m_form.Invoke(m_form.m_DelegateAddString,new object[]{s,Brushes.Red});
				s = "Please try again later.";
				m_form.Invoke(m_form.m_DelegateAddString,new object[]{s,Brushes.Red});
				m_form.Invoke(m_form.m_DelegateThreadFinished,null);
			}			
		}
		
		/// <summary>
		/// Downloads the update archives from the updates site via FTP into a
		/// temporary folder on the local drive.
		/// </summary>		
		public void DownloadFiles()
		{			
			// Get the temp directory
			string TempUp = Path.GetTempPath();
			
			// Create a sub-folder for our temp files
			System.IO.Directory.CreateDirectory(TempUp+"\\easyGen Updates");
			TempUp += "\\easyGen Updates";
			
			// Set progress bar to update file list
			m_form.Invoke(m_form.m_DelegateProgressMaximum,new object[]{updates.Count});
			
			String s = "Connecting to updates site...";
			m_form.Invoke(m_form.m_DelegateCaption,new object[]{s,Color.Black});
			
			Ftp ftpClient = new Ftp();
			
			try
			{
				string host = new IniFile(m_path + "\\easygen.ini").IniReadValue("UPDATES", "ftp");
				ftpClient.Connect(host != "" ? host : "www.updates.example", "FTP_USER", "FTP_PASSWORD");
				ftpClient.List();
				
				s = "Downloading files...";
				m_form.Invoke(m_form.m_DelegateCaption,new object[]{s,Color.Black});

				//Download into temporary directory
				foreach(string description in updates.Keys)
				{
					try
					{
						s = "Downloading "+ description +"...";
						m_form.Invoke(m_form.m_DelegateAddString,new object[]{s,Brushes.DarkBlue});

						ftpClient.GetFile(updates[description].ToString(),TempUp);								
					
						//Create hashtable for extraction later
						//hashing the temporary archive's location
						tmps.Add(description,TempUp + "\\" + updates[description].ToString());

						s = "Success!";
						m_form.Invoke(m_form.m_DelegateAddString,new object[]{s,Brushes.Gray});
					
						m_form.Invoke(m_form.m_DelegateProgressIncrease,new object[]{});
					}
					catch
					{
						failed = true;
						s = "Failed.";
						m_form.Invoke(m_form.m_DelegateAddString,new object[]{s,Brushes.Red});
					}
				}					
				
			}
			catch(Exception e)
			{
				failed = true;
				s = "The Updater could not complete the operation because an error occurred: -";
				m_form.Invoke(m_form.m_DelegateAddString,new object[]{s,Brushes.Red});
				s = e.Message;
				m_form.Invoke(m_form.m_DelegateAddString,new object[]{s,Brushes.Red});
				s = "Please try again later.";
				m_form.Invoke(m_form.m_DelegateAddString,new object[]{s,Brushes.Red});
				m_form.Invoke(m_form.m_DelegateThreadFinished,null);
			}
			finally
			{
				ftpClient.Disconnect();
				ftpClient = null;
			}
		}
		
		/// <summary>
		/// Extracts the archives into a holding directory
		/// </summary>
		public void ExtractFiles()
		{
			//Set progress
			m_form.Invoke(m_form.m_DelegateProgressMaximum,new object[]{tmps.Count});
			
			string s = "Updating files...";
			m_form.Invoke(m_form.m_DelegateCaption,new object[]{s,Color.Black});
			
			foreach(string description in tmps.Keys)
			{
				//inform
				s = "Updating " + description + "...";
				m_form.Invoke(m_form.m_DelegateAddString,new object[]{s,Brushes.Blue});
								
				//extract
				if(ExtractFile(description))
				{
					s = "Success!";
					m_form.Invoke(m_form.m_DelegateAddString,new object[]{s,Brushes.Gray});
				}
				else
				{
					failed = true;
					s = "Failed.";
					m_form.Invoke(m_form.m_DelegateAddString,new object[]{s,Brushes.Red});
				}
				
				// Progres
				m_form.Invoke(m_form.m_DelegateProgressIncrease,new object[]{});				
			}
		}
		
		/// <summary>
		/// Extracts the assemblies from safe storage and writes them over the current
		/// update files
		/// </summary>
		/// <param name="description">The file to extract</param>
		/// <returns>Whether or not the extraction/update was successful.</returns>
		public bool ExtractFile(string description)
		{
			FileStream streamOut = null;

			ZipInputStream s = new ZipInputStream(File.Open(tmps[description].ToString(),FileMode.Open));
			
			ZipEntry theEntry;
			while ((theEntry = s.GetNextEntry()) != null) 
			{				
				if (Path.GetFileName(theEntry.Name)!= String.Empty) 
				{
					string bak = Path.ChangeExtension(keyFiles[description].ToString(), "bak");
					
					try
					{
						//try to backup/copy current assembly
						File.Copy(keyFiles[description].ToString(), bak,true);
						
						//IF we can replace it, then let's delete it
						File.Delete(keyFiles[description].ToString());

						//create file for writing
						streamOut = File.Create(keyFiles[description].ToString());
					}
					catch
					{
						//this means the file extraction and replace failed
						s.Close();
						return false;
					}
			
					//write file
					int size = 2048;
					byte[] data = new byte[2048];
					try
					{
						while (true) 
						{
							size = s.Read(data, 0, data.Length);
							if (size > 0) 
							{
								streamOut.Write(data, 0, size);
							} 
							else 
							{
								break;
							}
						}
					}
					catch
					{
						//the archive could not be read, so the backup goes back in place of
						//the part written: we need to keep a functioning copy of the software installed...
						streamOut.Close();
						s.Close();
						File.Copy(bak, keyFiles[description].ToString(), true);
						File.Delete(bak);
						return false;
					}
					
					//Close the archive
					streamOut.Close();

					//the new copy is written, so the backup is no longer needed
					File.Delete(bak);
				}
			}
			//Close archive stream
			s.Close();
			
			//Delete the temporary __archive__ file
			File.Delete(tmps[description].ToString());
			
			//return true when done (assume success - if exception caught there ya go! fail)
			return true;
		}
		#endregion
	}
}
