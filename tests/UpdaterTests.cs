using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Minotor.easyGen.Tools;
using Xunit;

namespace Minotor.easyGen.Tests
{
	public class UpdaterTests
	{
		private static string NewFolder()
		{
			// The "N" format gives 32 hex digits without hyphens, so every run gets its own
			// folder.
			string dir = Path.Combine(Path.GetTempPath(), "upd" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "PlugIns.cfg"), "<plugins><toolbox><tool name=\"Form\" dll=\"internal::\"/></toolbox></plugins>");
			// The copy carries the file name the update list entry uses, taken from the assembly
			// that holds Preq.
			File.Copy(typeof(Preq).Assembly.Location, Path.Combine(dir, "MinotoreasyGen.dll"));
			return dir;
		}

		private static string[] Lines(Progress form)
		{
			ListBox list = (ListBox)form.Controls["lstDetails"];
			string[] lines = new string[list.Items.Count];
			list.Items.CopyTo(lines, 0);
			return lines;
		}

		internal static void ServeOnce(HttpListener listener, string body)
		{
			// GetContext blocks until one request arrives; only that one is answered, so the
			// serving thread then ends and callers can Join it.
			HttpListenerContext context = listener.GetContext();
			byte[] data = Encoding.UTF8.GetBytes(body);
			context.Response.OutputStream.Write(data, 0, data.Length);
			context.Response.Close();
		}

		private HttpListener listener;
		private Thread server;
		// a build newer than the program's 2.1.0.0 core library
		private const string List = "<updates><update><name>MinotoreasyGen.dll</name><description>core library</description><download>core.zip</download>"
			+ "<version><major>2</major><minor>1</minor><build>1</build><revision>0</revision></version></update></updates>";
		private Progress progress;
		private Thread ui;
		private bool offThread;
		private int listed;

		private void Serve()
		{
			ServeOnce(listener, List);
		}

		// Serves the list once on a port of 127.0.0.1; returns its address.
		private string ServeList()
		{
			// Next(20000) returns 0 to 19999, so the port falls in 20000 to 39999; if that port is
			// busy, Start throws.
			int port = 20000 + new Random().Next(20000);
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			// Serving on its own thread lets the scan on the test thread make the request.
			server = new Thread(new ThreadStart(Serve));
			server.Start();
			return "http://127.0.0.1:" + port + "/updates.xml";
		}

		[Fact]
		public void FindsANewerBuildOnTheListAndReplacesTheFileFromItsZip()
		{
			string dir = NewFolder();
			File.WriteAllText(Path.Combine(dir, "easygen.ini"), "[UPDATES]\nlist=" + ServeList() + "\n");

			Progress form = new Progress();
			// Reading Handle creates the form's window handle before the updater writes to the
			// form.
			IntPtr handle = form.Handle;
			Updater upd = new Updater(new ManualResetEvent(false), new ManualResetEvent(false), form, dir);
			upd.ScanAssemblies();
			// Joining before the asserts makes sure the request was answered; Stop then frees the
			// port.
			server.Join();
			listener.Stop();
			Assert.False(upd.failed);
			Assert.Equal(new string[] {"Update found for core library"}, Lines(form));

			string zip = Path.Combine(dir, "core.zip");
			using(ZipOutputStream s = new ZipOutputStream(File.Create(zip)))
			{
				s.PutNextEntry(new ZipEntry("MinotoreasyGen.dll"));
				byte[] data = Encoding.ASCII.GetBytes("new build");
				s.Write(data, 0, data.Length);
			}
			// The private tmps table maps a description to a downloaded archive path; the test
			// fills it directly instead of downloading.
			Hashtable tmps = (Hashtable)typeof(Updater).GetField("tmps", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(upd);
			tmps.Add("core library", zip);
			Assert.True(upd.ExtractFile("core library"));
			Assert.Equal("new build", File.ReadAllText(Path.Combine(dir, "MinotoreasyGen.dll")));
			// A successful extraction also deletes the archive.
			Assert.False(File.Exists(zip));

			// an archive whose entry fails its CRC check leaves the installed copy as it was
			using(ZipOutputStream s = new ZipOutputStream(File.Create(zip)))
			{
				ZipEntry entry = new ZipEntry("MinotoreasyGen.dll");
				// Stored keeps the bytes uncompressed, so the text can be found and altered inside
				// the file.
				entry.CompressionMethod = CompressionMethod.Stored;
				s.PutNextEntry(entry);
				byte[] data = Encoding.ASCII.GetBytes("broken build");
				s.Write(data, 0, data.Length);
			}
			byte[] bytes = File.ReadAllBytes(zip);
			// ASCII decoding yields one character per byte, so the string index is the byte
			// offset; XOR 1 turns the first 'b' (0x62) into 'c' (0x63), and the entry's CRC no
			// longer matches.
			bytes[Encoding.ASCII.GetString(bytes).IndexOf("broken build")] ^= 1;
			File.WriteAllBytes(zip, bytes);
			tmps["core library"] = zip;
			Assert.False(upd.ExtractFile("core library"));
			Assert.Equal("new build", File.ReadAllText(Path.Combine(dir, "MinotoreasyGen.dll")));
			Assert.False(File.Exists(Path.Combine(dir, "MinotoreasyGen.bak")));
			form.Dispose();
			Directory.Delete(dir, true);
		}

		[Fact]
		public void AnUnreachableSiteIsReportedInRed()
		{
			string dir = NewFolder();
			// Nothing listens on port 1 here, so the scan fails without any server.
			File.WriteAllText(Path.Combine(dir, "easygen.ini"), "[UPDATES]\nlist=http://127.0.0.1:1/updates.xml\n");
			Progress form = new Progress();
			IntPtr handle = form.Handle;
			Updater upd = new Updater(new ManualResetEvent(false), new ManualResetEvent(false), form, dir);
			upd.ScanAssemblies();
			Assert.True(upd.failed);
			Assert.Equal("The Updater could not complete the operation because an error occurred: -", Lines(form)[0]);
			form.Dispose();
			Directory.Delete(dir, true);
		}

		// A line added off the form's thread shows as a new count seen there.
		private void Listed(object sender, InvalidateEventArgs e)
		{
			int count = ((ListBox)sender).Items.Count;
			// Once true it stays true; an invalidation with an unchanged count, such as a plain
			// repaint, changes nothing.
			offThread = offThread || (count != listed && Thread.CurrentThread != ui);
			listed = count;
		}

		// Answers the worker's message boxes with OK on their own thread; closes the form once
		// the worker has ended.
		private void Answer(object sender, EventArgs e)
		{
			// The loop walks a copy of OpenForms, so forms closing meanwhile don't alter what is
			// being enumerated.
			foreach (Form f in new ArrayList(Application.OpenForms))
			{
				if (f.GetType().Name == "MessageBoxForm" && f.Visible)
				{
					// BeginInvoke posts the click to the box's own thread without blocking this
					// tick; at most one box is answered per tick.
					f.BeginInvoke(new MethodInvoker(f.AcceptButton.PerformClick));
					return;
				}
			}
			// The field is null before the job starts; the dialog closes only after the worker has
			// ended, so no line arrives later.
			Thread worker = (Thread)typeof(Progress).GetField("m_WorkerThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(progress);
			if (worker != null && !worker.IsAlive)
			{
				((System.Windows.Forms.Timer)sender).Stop();
				progress.Close();
			}
		}

		// The update job as Main runs it, with the list and FTP site of easygen.ini beside the
		// program: its worker reports each line through the form's own thread, "All Done!" too.
		[Fact]
		public void TheUpdateJobListsEveryLineThroughTheFormsThread()
		{
			string dir = NewFolder();
			// The job reads both files beside the running program; the extras entry points at the
			// temp folder's library copy.
			string ini = Path.Combine(Application.StartupPath, "easygen.ini");
			string cfg = Path.Combine(Application.StartupPath, "PlugIns.cfg");
			File.WriteAllText(ini, "[UPDATES]\nlist=" + ServeList() + "\nftp=127.0.0.1:1\n");
			File.WriteAllText(cfg, "<plugins><extras><extra name=\"core\" dll=\"" + Path.Combine(dir, "MinotoreasyGen.dll") + "\"/></extras></plugins>");
			try
			{
				progress = new Progress();
				ui = Thread.CurrentThread;
				progress.Controls["lstDetails"].Invalidated += new InvalidateEventHandler(Listed);
				System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
				t.Interval = 200;
				t.Tick += new EventHandler(Answer);
				t.Start();
				// ShowDialog runs a message loop on this thread until Answer closes the form; the
				// timer ticks and Listed run inside that loop.
				progress.ShowDialog();
				t.Dispose();
			}
			finally
			{
				// The program-folder files are removed and the server joined even if the dialog
				// throws.
				File.Delete(ini);
				File.Delete(cfg);
				server.Join();
				listener.Stop();
			}
			// A form closed after ShowDialog is not disposed, so its list can still be read.
			string[] lines = Lines(progress);
			Assert.Equal("Update found for core library", lines[0]);
			Assert.Equal("All Done!", lines[lines.Length - 1]);
			Assert.False(offThread);
			Directory.Delete(dir, true);
		}
	}
}
