/*
 * Imports a list of files into the open project as pages as soon as the dialog is first shown.
 * ImportAll handles each file in turn: it picks a page name not yet in use, optionally copies the
 * file into the project's working folder, writes a small .egp page document that points at the
 * source, registers the page and logs one line. A failure is logged and counted but does not stop
 * the loop, and the project is saved once at the end. ImportPages, CopyToWorking and AutoClose
 * must be set before showing, because the import starts from the Shown event.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Minotor.easyGen;

namespace Minotor.easyGen.Import
{
	/// <summary>
	/// Imports HTML files into the open project as pages, showing a line per file.
	/// </summary>
	public class Progress : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.ListBox Results;
		private System.Windows.Forms.Button OK;
		private System.ComponentModel.Container components = null;

		private ArrayList importPages = new ArrayList();
		private bool copyToWorking = false;
		private bool autoClose = false;

		public Progress()
		{
			InitializeComponent();
		}

		public ArrayList ImportPages
		{
			get { return importPages; }
			set { importPages = value; }
		}

		public bool CopyToWorking
		{
			get { return copyToWorking; }
			set { copyToWorking = value; }
		}

		public bool AutoClose
		{
			get { return autoClose; }
			set { autoClose = value; }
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
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.Results = new System.Windows.Forms.ListBox();
			this.OK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(8, 8);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(400, 16);
			this.progressBar1.TabIndex = 0;
			// 
			// Results
			// 
			this.Results.HorizontalScrollbar = true;
			this.Results.Location = new System.Drawing.Point(8, 32);
			this.Results.Name = "Results";
			this.Results.Size = new System.Drawing.Size(400, 160);
			this.Results.TabIndex = 1;
			// 
			// OK
			// 
			this.OK.Enabled = false;
			this.OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OK.Location = new System.Drawing.Point(333, 200);
			this.OK.Name = "OK";
			this.OK.TabIndex = 2;
			this.OK.Text = "OK";
			// 
			// Progress
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 232);
			this.ControlBox = false;
			this.Controls.Add(this.OK);
			this.Controls.Add(this.Results);
			this.Controls.Add(this.progressBar1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Progress";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Importing pages...";
			this.Shown += new System.EventHandler(this.Progress_Shown);
			this.ResumeLayout(false);
		}
		#endregion

		private void Progress_Shown(object sender, System.EventArgs e)
		{
			// Shown fires after the form is first displayed, so the list and bar are already
			// visible while the import runs on the UI thread.
			bool allDone = ImportAll();
			if (allDone && autoClose)
			{
				// Setting DialogResult on a modal form closes it, so OK is never enabled on this
				// path.
				this.DialogResult = DialogResult.OK;
				return;
			}
			// A failure leaves the report open; closing it then says the import did not complete.
			OK.DialogResult = allDone ? DialogResult.OK : DialogResult.Cancel;
			OK.Enabled = true;
			OK.Focus();
		}

		/// <summary>
		/// Imports every file in ImportPages and saves the project. True when all were imported.
		/// </summary>
		public bool ImportAll()
		{
			// This lookup sits outside the per-file try, so a project without a working node
			// throws before any file is touched.
			string working = Preq.ProjectDom.SelectSingleNode("/project/working").InnerText;
			bool allDone = true;
			progressBar1.Maximum = importPages.Count;
			progressBar1.Value = 0;
			foreach (string file in importPages)
			{
				try
				{
					// The name is chosen before copying so the copy and the .egp share it; for
					// example, index.htm with a page "index" already present becomes index1.htm
					// and index1.egp.
					string name = UniquePageName(Path.GetFileNameWithoutExtension(file), working);
					string source = file;
					if (copyToWorking)
					{
						source = Path.Combine(working, name + Path.GetExtension(file));
						// Comparing full paths skips copying a file onto itself when it already
						// sits in the working folder under the chosen name.
						if (Path.GetFullPath(source) != Path.GetFullPath(file))
						{
							File.Copy(file, source, true);
						}
					}
					else if (!File.Exists(file))
					{
						// Without a copy the page points at the original path, so that path must
						// exist now.
						throw new FileNotFoundException("The file was not found.", file);
					}

					XmlDocument dom = new XmlDocument();
					dom.LoadXml("<page><name/><source/></page>");
					dom.SelectSingleNode("/page/name").InnerText = name;
					dom.SelectSingleNode("/page/source").InnerText = source;
					string domFilename = Path.Combine(working, name + ".egp");
					dom.Save(domFilename);

					Minotor.easyGen.UI.PageEditor.AddPage(name, domFilename);
					Results.Items.Add(Path.GetFileName(file) + " imported as " + name);
				}
				catch (Exception ex)
				{
					allDone = false;
					Results.Items.Add(Path.GetFileName(file) + " failed: " + ex.Message);
				}
				// The bar advances for failed files too, so it reaches Maximum after the last
				// file; the Refresh calls repaint because the loop does not pump messages.
				progressBar1.Value++;
				Results.Refresh();
				progressBar1.Refresh();
			}
			Preq.Save_ProjectDom();
			return allDone;
		}

		/// <summary>
		/// The name, or name1, name2... when a page of that name (or its .egp in the working folder) exists.
		/// </summary>
		public static string UniquePageName(string name, string working)
		{
			string unique = name;
			int i = 1;
			// Both registered page names and .egp files on disk count as taken; with "a"
			// registered and a1.egp on disk the result is "a2". The number is appended as is, so
			// the base "page1" gives "page11".
			while (Preq.PageNames.Contains(unique) || File.Exists(Path.Combine(working, unique + ".egp")))
			{
				unique = name + i++;
			}
			return unique;
		}
	}
}
