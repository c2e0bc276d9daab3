/*
 * Runs an easyGen update on a worker thread and shows its progress, colored log lines and a
 * Cancel/Close button. When the form loads it starts a worker that builds an Updater, handing it
 * the stop events and the form itself. The Updater scans, downloads and extracts, and reports back
 * by calling Invoke with the public delegate fields, so every list, label and bar change happens
 * on the UI thread. Between phases the worker checks UpdateStopped, where it can be paused while
 * the user confirms a cancel, or told to stop.
 */
#region using

using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using DevPower.Net;
using ICSharpCode.SharpZipLib.Zip;

#endregion

namespace Minotor.easyGen.Tools
{
	// Delegate Types
	public delegate void DelegateAddString(string s, Brush b);
	public delegate void DelegateProgressIncrease();
	public delegate void DelegateProgressMaximum(int v);
	public delegate void DelegateCaption(string s, Color c);
	public delegate void DelegateThreadFinished();
	
	/// <summary>
	/// Shows the progress of the update process.
	/// </summary>
	public class Progress : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblUpd;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.ProgressBar progBar;
		private System.Windows.Forms.ListBox lstDetails;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Button btnOk;
		private System.ComponentModel.Container components = null;
		private Thread m_WorkerThread;
		/// <summary>
		/// Set once the user confirms a cancel; the worker polls it without blocking, and it is
		/// also handed to the Updater.
		/// </summary>
		private ManualResetEvent m_EventStopThread;
		/// <summary>
		/// StopThread waits on this, 100 ms at a time, while the worker is still alive.
		/// </summary>
		private ManualResetEvent m_EventThreadStopped;
		/// <summary>
		/// Starts signaled so UpdateStopped passes straight through; the Cancel handler resets it
		/// while its question is on screen.
		/// </summary>
		private ManualResetEvent m_EventRunThread = new ManualResetEvent(true);
		
		/// <summary>
		/// Public so the Updater, running on the worker thread, can pass them to Control.Invoke and
		/// have the UI methods below run on the UI thread.
		/// </summary>
		public DelegateAddString m_DelegateAddString;
		public DelegateProgressIncrease m_DelegateProgressIncrease;
		public DelegateProgressMaximum m_DelegateProgressMaximum;
		public DelegateCaption m_DelegateCaption;
		public DelegateThreadFinished m_DelegateThreadFinished;
		/// <summary>
		/// Set only when running easyGen processes were closed, so the form closes itself when the
		/// work ends; cleared again on any failure.
		/// </summary>
		private bool autoClose = false;
		/// <summary>
		/// Kept parallel to lstDetails.Items: entry i is the brush used to draw item i.
		/// </summary>
		private ArrayList brushColours = new ArrayList();
		
		public Progress()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Find the application path and create our help file reference
			this.helpProvider1.HelpNamespace = System.Windows.Forms.Application.StartupPath+"\\Help Files\\easyGen2Help.chm";
			
			m_DelegateAddString = new DelegateAddString(AddString);
			m_DelegateProgressIncrease = new DelegateProgressIncrease(ProgressIncrease);
			m_DelegateProgressMaximum = new DelegateProgressMaximum(ProgressMaximum);
			m_DelegateCaption = new DelegateCaption(SetCaption);
			m_DelegateThreadFinished = new DelegateThreadFinished(ThreadFinished);
			
			m_EventStopThread = new ManualResetEvent(false);
			m_EventThreadStopped = new ManualResetEvent(false);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Progress));
			this.lblMessage = new System.Windows.Forms.Label();
			this.progBar = new System.Windows.Forms.ProgressBar();
			this.lblUpd = new System.Windows.Forms.Label();
			this.lstDetails = new System.Windows.Forms.ListBox();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.btnOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(8, 8);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(328, 16);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "Checking installed components...";
			// 
			// progBar
			// 
			this.progBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.progBar.Location = new System.Drawing.Point(8, 24);
			this.progBar.Name = "progBar";
			this.progBar.Size = new System.Drawing.Size(328, 24);
			this.progBar.TabIndex = 1;
			// 
			// lblUpd
			// 
			this.lblUpd.Location = new System.Drawing.Point(8, 56);
			this.lblUpd.Name = "lblUpd";
			this.lblUpd.Size = new System.Drawing.Size(328, 16);
			this.lblUpd.TabIndex = 2;
			this.lblUpd.Text = "Details:";
			// 
			// lstDetails
			// 
			this.lstDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lstDetails.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.helpProvider1.SetHelpKeyword(this.lstDetails, "Updater");
			this.helpProvider1.SetHelpNavigator(this.lstDetails, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.helpProvider1.SetHelpString(this.lstDetails, "A list of all the available updates that can be applied to your copy of easyGen.  " +
				"It is strongly recommended that you download and update your system as soon as p" +
				"ossible");
			this.lstDetails.IntegralHeight = false;
			this.lstDetails.Location = new System.Drawing.Point(8, 72);
			this.lstDetails.Name = "lstDetails";
			this.helpProvider1.SetShowHelp(this.lstDetails, true);
			this.lstDetails.Size = new System.Drawing.Size(328, 134);
			this.lstDetails.TabIndex = 3;
			this.lstDetails.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lstDetails_DrawItem);
			this.helpProvider1.HelpNamespace = @"C:\Program Files\Microsoft Visual Studio .NET 2003\Common7\IDE\Help Files\easyGen2Help.chm";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOk.Location = new System.Drawing.Point(248, 216);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(88, 24);
			this.btnOk.TabIndex = 4;
			this.btnOk.Text = "Cancel";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// Progress
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(344, 248);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOk,
																		  this.lstDetails,
																		  this.lblUpd,
																		  this.progBar,
																		  this.lblMessage});
			this.HelpButton = true;
			this.helpProvider1.SetHelpKeyword(this, "Updater");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(352, 282);
			this.Name = "Progress";
			this.helpProvider1.SetShowHelp(this, true);
			this.Text = "Update Manager";
			this.Load += new System.EventHandler(this.Progress_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Progress());
		}

		/// <summary>
		/// Both stop events are reset before the worker starts, so each run begins in the running
		/// state.
		/// </summary>
		private void Progress_Load(object sender, System.EventArgs e)
		{
			// Use the wait event handles to run the downloading in a seperate
			// thread
			m_EventStopThread.Reset();
			m_EventThreadStopped.Reset();
			
			// get the worker thread going
			m_WorkerThread = new Thread(new ThreadStart(this.WorkerThreadFunction));
			m_WorkerThread.Name = "Worker Thread Update";
			m_WorkerThread.Start();
		}

		private void WorkerThreadFunction()
		{			
			// Create the updater instance
			Updater upd = new Updater(m_EventStopThread, m_EventThreadStopped, this, System.Windows.Forms.Application.StartupPath);
			
			// First: find out which updates are needed
			upd.ScanAssemblies();
			if(UpdateStopped())
			{
				return;
			}
			
			// Check to see if any updates were found
			if (lstDetails.Items.Count > 0 && !upd.failed)
			{
				// At least one update found
				// Check for running instances of easyGen
				bool running = false;
				// The process name is given without its extension.
				Process[] eg = Process.GetProcessesByName("easyGen2");
				DialogResult dr;
				if(eg.Length > 0)
				{
					// easyGen is running, close it down to update it!
					autoClose = true;
					running = true;
					dr = MessageBox.Show(this,"easyGen has found new updates, easyGen will now be closed, please save any work and click OK to continue!","Updates available",MessageBoxButtons.OKCancel,MessageBoxIcon.Warning);
				}
				else
				{
					// no easyGen running, continue
					dr = MessageBox.Show(this,"easyGen has found new updates, click OK to continue!","Updates available",MessageBoxButtons.OKCancel,MessageBoxIcon.Information);
				}
				
				//OK to continue
				if(dr == DialogResult.OK)
				{
					if(running)
					{
						foreach (Process proc in eg)
						{
							// CloseMainWindow only asks the window to close, so the loop below
							// polls every 100 ms until the process exits.
							proc.CloseMainWindow();
							// easyGen may stay open (its user cancels the save prompt), so the
							// wait also ends when the user cancels the update
							while(!proc.WaitForExit(100))
							{
								// A zero timeout makes this a plain check of the stop event that
								// never blocks.
								if(m_EventStopThread.WaitOne(0, false))
								{
									return;
								}
							}
							proc.Close();
						}					
					}
					// Runs Control.Update on the UI thread so the form repaints before the
					// download begins.
					this.Invoke(new MethodInvoker(this.Update));
					
					if(UpdateStopped())
					{
						return;
					}
					// download the updates and save to temp directory
					upd.DownloadFiles();			
					if(UpdateStopped())
					{
						return;
					}
					// extract the files from the archives and write over current files
					upd.ExtractFiles();
					
					this.Invoke(m_DelegateAddString,new object[]{"All Done!",Brushes.Black});
					// failed gathers failures from the scan, download and extract steps, so one
					// failed archive gives the partial-completion message.
					if(!upd.failed)
					{
						MessageBox.Show(this,"Updates have been installed, your copy of easyGen is now up-to-date!","Update Complete",MessageBoxButtons.OK,MessageBoxIcon.Information);
					}
					else
					{
						MessageBox.Show(this,"easyGen was unable to update one or more components, please try again later!\nIf the problem persists, please contact easyGen support.","Update Partially Completed",MessageBoxButtons.OK,MessageBoxIcon.Information);
					}
					
					// Restart easyGen
					if(running)
					{
						// easyGen is restarted only if this run closed it.
						Process.Start(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "easyGen2.exe"));
					}				
				}				
			}
			else if (!upd.failed)
			{
				// no updates found
				MessageBox.Show(this,"Your copy of easyGen is up-to-date, there are no updates currently available!","No Updates",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			
			// Keep the form open if failed
			if(upd.failed)
			{
				// Keeping the form open leaves the red error lines on screen for the user.
				autoClose = false;
			}
			
			// Exit the thread function
			this.Invoke(m_DelegateThreadFinished,null);
		}
		
		// The worker waits here while the user is asked whether to stop the update; true once
		// the user has stopped it.
		private bool UpdateStopped()
		{
			// Blocks here for as long as the Cancel question is open, then checks the stop event
			// without waiting.
			m_EventRunThread.WaitOne();
			return m_EventStopThread.WaitOne(0, false);
		}
		
		/// <summary>
		/// Runs on the UI thread. Between each 100 ms wait it calls DoEvents, so a worker blocked
		/// in Invoke can still finish its call instead of waiting on a UI thread that is itself
		/// waiting.
		/// </summary>
		private void StopThread()
		{
			if (( m_WorkerThread != null ) && 
				( m_WorkerThread.IsAlive ))
				{
					m_EventStopThread.Set();
				
					while (m_WorkerThread.IsAlive)
					{
						WaitHandle[] events = new WaitHandle[1];
						events[0] = m_EventThreadStopped;
                    
						if (WaitHandle.WaitAll(events, 100, true))
							return;
	
						Application.DoEvents();
					}
				}
		}

		// UI methods
		private void AddString(string s, Brush b)
		{
			// The item and its brush are added together so their indexes stay the same for
			// lstDetails_DrawItem.
			lstDetails.Items.Add(s);
			brushColours.Add(b);
			// Scrolls so the newest line is visible.
			lstDetails.TopIndex = lstDetails.Items.Count-1;
		}
		
		private void SetCaption(string s, Color c)
		{
			lblMessage.Text = s;
			lblMessage.ForeColor = c;
		}
		
		private void ProgressIncrease()
		{
			// Increment stops at Maximum, so extra calls leave the bar full.
			progBar.Increment(1);
		}
		
		private void ProgressMaximum(int v)
		{
			// Each phase restarts the bar at zero: the scan sets it to the number of files, the
			// download to the number of updates, and the extract to the number of downloaded
			// archives.
			progBar.Maximum = v;
			progBar.Value = 0;
		}
		
		private void ThreadFinished()
		{
			// The button's text is what btnOk_Click checks to choose between cancelling and
			// closing.
			btnOk.Text = "Close";
			if(autoClose)
			{
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
				this.Dispose();				
			}
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			if(btnOk.Text == "Cancel")
			{
				// Resetting first makes the worker stop at its next UpdateStopped check while the
				// question is shown.
				m_EventRunThread.Reset();
				if(DialogResult.Yes == MessageBox.Show("easyGen has not finished updating, stop update now?","Cancel Update",MessageBoxButtons.YesNo,MessageBoxIcon.Question))
				{
					// Stop is set before the run event is released, so the paused worker wakes and
					// sees the stop; StopThread then waits for the worker.
					m_EventStopThread.Set();
					m_EventRunThread.Set();
					StopThread();
					this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
					this.Close();
					this.Dispose();
				}
				else
				{
					// Answering No releases the paused worker.
					m_EventRunThread.Set();
				}
			}
			else
			{
				// Once the work is over, the button simply closes the form with OK.
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
				this.Dispose();
			}
		}

		private void lstDetails_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// An empty list can still raise a draw with Index -1; the empty catch leaves such
			// calls undrawn.
			try
			{
				// Draw the background
				lstDetails.DrawMode = DrawMode.OwnerDrawFixed;
			
				e.DrawBackground();
			
				// Create a new font and brush
				Font drawFont = new Font(e.Font.FontFamily,e.Font.Size,FontStyle.Regular);
				// Uses the brush stored at the same index by AddString.
				Brush drawBrush= (Brush)brushColours[e.Index];
			
				// Draw the string
				e.Graphics.DrawString(lstDetails.Items[e.Index].ToString(),drawFont,drawBrush,e.Bounds,StringFormat.GenericDefault);
				drawFont.Dispose();
			
				// Draw Focus
				e.DrawFocusRectangle();
			}
			catch {}
		}
	}
}
