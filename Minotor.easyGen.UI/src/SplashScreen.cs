/*
 * Keeps at most one splash window in a static field. ShowSplashScreen creates and paints it,
 * SetStatus rewrites its status label, and CloseForm disposes it and clears the field, so a later
 * ShowSplashScreen would build a new one. SetStatus and CloseForm do nothing while no window
 * exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// A small window shown while MainWindow starts. It is shown without a message loop of its
	/// own, so SetStatus paints each new line at once; MainWindow_Load closes it.
	/// </summary>
	public class SplashScreen : System.Windows.Forms.Form
	{
		/// <summary>
		/// Null means no splash is open; every static method here checks it first.
		/// </summary>
		private static SplashScreen splash = null;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblStatus;
		private System.ComponentModel.Container components = null;

		public SplashScreen()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Verdana", 16F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(16, 24);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(328, 32);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Minotor easyGen";
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(16, 88);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(328, 16);
			this.lblStatus.TabIndex = 1;
			this.lblStatus.Text = "Starting...";
			// 
			// SplashScreen
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(360, 120);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.ControlBox = false;
			this.Name = "SplashScreen";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "easyGen";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		public static void ShowSplashScreen()
		{
			if (splash == null)
			{
				splash = new SplashScreen();
				splash.Show();
				splash.Refresh();
			}
		}

		public static void SetStatus(string status)
		{
			if (splash != null)
			{
				splash.lblStatus.Text = status;
				splash.lblStatus.Refresh();
			}
		}

		public static void CloseForm()
		{
			if (splash != null)
			{
				splash.Close();
				splash.Dispose();
				splash = null;
			}
		}
	}
}
