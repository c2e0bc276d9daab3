/*
 * Collects file paths from a multi-select file dialog without repeats, then on OK passes them to
 * the import progress dialog together with the copy choice and auto-close. Once that dialog
 * returns, this one closes with OK.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// Chooses HTML files to import into the project and whether to copy them to its working folder.
	/// </summary>
	public class ImportFiles : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox Files;
		private System.Windows.Forms.Button Browse;
		private System.Windows.Forms.CheckBox CopyFiles;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.ComponentModel.Container components = null;

		public ImportFiles()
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
			this.label1 = new System.Windows.Forms.Label();
			this.Files = new System.Windows.Forms.ListBox();
			this.Browse = new System.Windows.Forms.Button();
			this.CopyFiles = new System.Windows.Forms.CheckBox();
			this.OK = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(320, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Web pages to import:";
			// 
			// Files
			// 
			this.Files.HorizontalScrollbar = true;
			this.Files.Location = new System.Drawing.Point(8, 24);
			this.Files.Name = "Files";
			this.Files.Size = new System.Drawing.Size(320, 134);
			this.Files.TabIndex = 1;
			// 
			// Browse
			// 
			this.Browse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Browse.Location = new System.Drawing.Point(336, 24);
			this.Browse.Name = "Browse";
			this.Browse.TabIndex = 2;
			this.Browse.Text = "&Browse...";
			this.Browse.Click += new System.EventHandler(this.Browse_Click);
			// 
			// CopyFiles
			// 
			this.CopyFiles.Checked = true;
			this.CopyFiles.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CopyFiles.Location = new System.Drawing.Point(8, 164);
			this.CopyFiles.Name = "CopyFiles";
			this.CopyFiles.Size = new System.Drawing.Size(320, 20);
			this.CopyFiles.TabIndex = 3;
			this.CopyFiles.Text = "&Copy the files into the project's working folder";
			// 
			// OK
			// 
			this.OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OK.Location = new System.Drawing.Point(256, 192);
			this.OK.Name = "OK";
			this.OK.TabIndex = 4;
			this.OK.Text = "OK";
			this.OK.Click += new System.EventHandler(this.OK_Click);
			// 
			// Cancel
			// 
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Cancel.Location = new System.Drawing.Point(336, 192);
			this.Cancel.Name = "Cancel";
			this.Cancel.TabIndex = 5;
			this.Cancel.Text = "Cancel";
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "HTML pages (*.htm; *.html)|*.htm;*.html|All Files|*.*";
			this.openFileDialog1.Multiselect = true;
			this.openFileDialog1.Title = "Import web pages...";
			// 
			// ImportFiles
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.Cancel;
			this.ClientSize = new System.Drawing.Size(418, 224);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.CopyFiles);
			this.Controls.Add(this.Browse);
			this.Controls.Add(this.Files);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImportFiles";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import Web Pages";
			this.ResumeLayout(false);
		}
		#endregion

		private void Browse_Click(object sender, System.EventArgs e)
		{
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				foreach (string file in openFileDialog1.FileNames)
				{
					// Paths are compared as strings, so picking the same path twice lists it once,
					// while the same file spelled with different case is listed twice.
					if (!Files.Items.Contains(file))
					{
						Files.Items.Add(file);
					}
				}
			}
		}

		private void OK_Click(object sender, System.EventArgs e)
		{
			// With an empty list OK does nothing and the dialog stays open.
			if (Files.Items.Count == 0)
			{
				return;
			}
			Minotor.easyGen.Import.Progress prog = new Minotor.easyGen.Import.Progress();
			// The import gets its own copy of the list rather than the control's collection.
			prog.ImportPages = new ArrayList(Files.Items);
			prog.CopyToWorking = CopyFiles.Checked;
			prog.AutoClose = true;
			prog.ShowDialog(this);
			prog.Dispose();
			// The progress dialog's result is not read, so this dialog reports OK whether or not
			// every file imported.
			this.DialogResult = DialogResult.OK;
		}
	}
}
