/*
 * Lists the project files found one folder below the configured projects directory, and also lets
 * the user browse for any other file. The files list and the list box items are filled in the same
 * order, so a selected index maps straight to a path. Open, a double-click on the list, or a
 * successful Browse sets FileName and closes the dialog with OK.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Minotor.easyGen;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// Lists the .egproj files in the folders under Settings.cfg's projects_directory; Browse
	/// picks any other. FileName is the chosen project file.
	/// </summary>
	public class OpenProject : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox lstProjects;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Entry i holds the full path for lstProjects.Items[i]. The list box shows only the file
		/// name and its folder.
		/// </summary>
		private ArrayList files = new ArrayList();
		private string fileName;

		public OpenProject()
		{
			InitializeComponent();
			string dir = Preq.SettingsDom.SelectSingleNode("/settings/projects_directory").InnerText;
			// A missing directory leaves the list empty instead of throwing.
			if (Directory.Exists(dir))
			{
				foreach (string d in Directory.GetDirectories(dir))
				{
					// Only direct subfolders are searched, so a file in dir itself or deeper is
					// not listed. For example, dir\Shop\Shop.egproj appears as "Shop  (dir\Shop)".
					foreach (string f in Directory.GetFiles(d, "*.egproj"))
					{
						files.Add (f);
						lstProjects.Items.Add (Path.GetFileNameWithoutExtension(f) + "  (" + d + ")");
					}
				}
			}
			if (files.Count > 0)
			{
				// Preselecting the first project lets Open or Enter work immediately.
				lstProjects.SelectedIndex = 0;
			}
		}

		public string FileName
		{
			get { return fileName; }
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
			this.label1 = new System.Windows.Forms.Label();
			this.lstProjects = new System.Windows.Forms.ListBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(360, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Projects:";
			// 
			// lstProjects
			// 
			this.lstProjects.Location = new System.Drawing.Point(8, 28);
			this.lstProjects.Name = "lstProjects";
			this.lstProjects.Size = new System.Drawing.Size(360, 160);
			this.lstProjects.TabIndex = 1;
			this.lstProjects.DoubleClick += new System.EventHandler(this.btnOK_Click);
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(8, 200);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "B&rowse...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(212, 200);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "&Open";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(293, 200);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "easyGen Projects (*.egproj)|*.egproj";
			this.openFileDialog1.Title = "Open a project...";
			// 
			// OpenProject
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(376, 232);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lstProjects);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OpenProject";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Open Project";
			this.ResumeLayout(false);
		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// With an empty list nothing is selected, and Open does nothing.
			if (lstProjects.SelectedIndex >= 0)
			{
				fileName = (string)files[lstProjects.SelectedIndex];
				this.DialogResult = DialogResult.OK;
			}
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				// A file chosen by browsing closes the dialog at once, bypassing the list.
				fileName = openFileDialog1.FileName;
				this.DialogResult = DialogResult.OK;
			}
		}
	}
}
