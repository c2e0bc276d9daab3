/*
 * A dialog that copies each page's source file into a chosen export folder. The constructor fills
 * the location box from /project/exports/export, keeping each folder in paths at the same index,
 * and preselects the default location or else the first. When there are no locations, Export is
 * disabled. ExportPages walks the page entries matched by the pages XPath, reads each page file
 * for its name and source path, copies the source and reports each page in Results.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Minotor.easyGen;

namespace Minotor.easyGen.Export
{
	/// <summary>
	/// Writes the pages of the project into one of its export locations.
	/// </summary>
	public class Export : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cboLocation;
		private System.Windows.Forms.ListBox Results;
		private System.Windows.Forms.Button btnExport;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		// the export paths, in the order of the Location list
		private ArrayList paths = new ArrayList();
		// the pages that are exported
		private string pages = "/project/pages/page";

		public Export()
		{
			InitializeComponent();
			string def = "";
			XmlNode d = Preq.ProjectDom.SelectSingleNode("/project/exports/default");
			if (d != null)
			{
				def = d.InnerText;
			}
			foreach (XmlNode x in Preq.ProjectDom.SelectNodes("/project/exports/export"))
			{
				cboLocation.Items.Add(x.SelectSingleNode("name").InnerText);
				paths.Add(x.SelectSingleNode("path").InnerText);
				// The first export is always selected, since nothing is selected yet; a later
				// match on the default then moves the selection. For example, with exids 1, 2 and
				// 3 and default 2, the index goes to 0 and then to 1, and stays at 1.
				if (x.Attributes["exid"].Value == def || cboLocation.SelectedIndex < 0)
				{
					cboLocation.SelectedIndex = cboLocation.Items.Count - 1;
				}
			}
			if (paths.Count == 0)
			{
				Results.Items.Add("The project has no export location: add one under Export Locations.");
				btnExport.Enabled = false;
			}
		}

		/// <summary>
		/// The evaluation project exports only its own page (id 1), only to its own location.
		/// </summary>
		public void DemoMode()
		{
			// Must be called before Export is clicked. The disabled box keeps whatever location
			// the constructor selected.
			cboLocation.Enabled = false;
			pages = "/project/pages/page[@id='1']";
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
			this.cboLocation = new System.Windows.Forms.ComboBox();
			this.Results = new System.Windows.Forms.ListBox();
			this.btnExport = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Export location:";
			// 
			// cboLocation
			// 
			this.cboLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLocation.Location = new System.Drawing.Point(104, 8);
			this.cboLocation.Name = "cboLocation";
			this.cboLocation.Size = new System.Drawing.Size(304, 21);
			this.cboLocation.TabIndex = 1;
			// 
			// Results
			// 
			this.Results.HorizontalScrollbar = true;
			this.Results.Location = new System.Drawing.Point(8, 40);
			this.Results.Name = "Results";
			this.Results.Size = new System.Drawing.Size(400, 160);
			this.Results.TabIndex = 2;
			// 
			// btnExport
			// 
			this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnExport.Location = new System.Drawing.Point(253, 208);
			this.btnExport.Name = "btnExport";
			this.btnExport.TabIndex = 3;
			this.btnExport.Text = "&Export";
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(333, 208);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "Close";
			// 
			// Export
			// 
			this.AcceptButton = this.btnExport;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(416, 240);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.Results);
			this.Controls.Add(this.cboLocation);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Export";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export Project";
			this.ResumeLayout(false);
		}
		#endregion

		private void btnExport_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			ExportPages();
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Writes each page's HTML (its .egp's source) into the chosen location under the source's
		/// file name; lists each page and each one that could not be written. Returns the number written.
		/// </summary>
		public int ExportPages()
		{
			// Needs a selected location; the combo index doubles as the index into paths.
			string path = (string)paths[cboLocation.SelectedIndex];
			int written = 0;
			Results.Items.Clear();
			Results.Items.Add("Exporting to " + path);
			foreach (XmlNode nPage in Preq.ProjectDom.SelectNodes(pages))
			{
				string name = Path.GetFileNameWithoutExtension(nPage.InnerText);
				try
				{
					XmlDocument dom = new XmlDocument();
					dom.Load(nPage.InnerText);
					name = dom.SelectSingleNode("/page/name").InnerText;
					string source = dom.SelectSingleNode("/page/source").InnerText;
					// A missing source is reported and skipped, and it is not counted as written.
					if (!File.Exists(source))
					{
						Results.Items.Add(name + ": source missing (" + source + ")");
						continue;
					}
					// Creates the folder if needed; an existing folder is left alone.
					Directory.CreateDirectory(path);
					// The copy keeps the source's file name and overwrites, so two pages whose
					// sources share a file name leave only the last one at the destination.
					File.Copy(source, Path.Combine(path, Path.GetFileName(source)), true);
					Results.Items.Add(name + ": " + Path.GetFileName(source));
					written++;
				}
				catch (Exception ex)
				{
					Results.Items.Add(name + ": " + ex.Message);
				}
			}
			Results.Items.Add(written + " page(s) exported.");
			return written;
		}
	}
}
