/*
 * A dialog that edits /project/exports. Each export element has a numeric exid attribute and name
 * and path children, and an optional default element holds the exid of the default location.
 * BuildList shows each location as its name and folder, marks the default, and keeps the exids in
 * a list at matching indexes, so a list index maps to an export for RemoveLocation and SetDefault.
 * Each add, remove or default change saves the project and rebuilds the list.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using Minotor.easyGen;

namespace Minotor.easyGen.Export
{
	/// <summary>
	/// Lists, adds and removes the project's export locations and chooses the default.
	/// </summary>
	public class Locations : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox List;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox LocationName;
		private System.Windows.Forms.TextBox LocationPath;
		private System.Windows.Forms.Button Browse;
		private System.Windows.Forms.Button Add;
		private System.Windows.Forms.Button Remove;
		private System.Windows.Forms.Button MakeDefault;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.ComponentModel.Container components = null;

		// the exid of each entry in List
		private ArrayList exids = new ArrayList();

		public Locations()
		{
			InitializeComponent();
			BuildList();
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
			this.List = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.LocationName = new System.Windows.Forms.TextBox();
			this.LocationPath = new System.Windows.Forms.TextBox();
			this.Browse = new System.Windows.Forms.Button();
			this.Add = new System.Windows.Forms.Button();
			this.Remove = new System.Windows.Forms.Button();
			this.MakeDefault = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.SuspendLayout();
			// 
			// List
			// 
			this.List.HorizontalScrollbar = true;
			this.List.Location = new System.Drawing.Point(8, 8);
			this.List.Name = "List";
			this.List.Size = new System.Drawing.Size(320, 134);
			this.List.TabIndex = 0;
			// 
			// Remove
			// 
			this.Remove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Remove.Location = new System.Drawing.Point(336, 8);
			this.Remove.Name = "Remove";
			this.Remove.Size = new System.Drawing.Size(88, 23);
			this.Remove.TabIndex = 1;
			this.Remove.Text = "&Remove";
			this.Remove.Click += new System.EventHandler(this.Remove_Click);
			// 
			// MakeDefault
			// 
			this.MakeDefault.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.MakeDefault.Location = new System.Drawing.Point(336, 40);
			this.MakeDefault.Name = "MakeDefault";
			this.MakeDefault.Size = new System.Drawing.Size(88, 23);
			this.MakeDefault.TabIndex = 2;
			this.MakeDefault.Text = "Make &Default";
			this.MakeDefault.Click += new System.EventHandler(this.MakeDefault_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 155);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "Name:";
			// 
			// LocationName
			// 
			this.LocationName.Location = new System.Drawing.Point(56, 152);
			this.LocationName.Name = "LocationName";
			this.LocationName.Size = new System.Drawing.Size(272, 20);
			this.LocationName.TabIndex = 4;
			this.LocationName.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 183);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 16);
			this.label2.TabIndex = 5;
			this.label2.Text = "Folder:";
			// 
			// LocationPath
			// 
			this.LocationPath.Location = new System.Drawing.Point(56, 180);
			this.LocationPath.Name = "LocationPath";
			this.LocationPath.Size = new System.Drawing.Size(200, 20);
			this.LocationPath.TabIndex = 6;
			this.LocationPath.Text = "";
			// 
			// Browse
			// 
			this.Browse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Browse.Location = new System.Drawing.Point(260, 179);
			this.Browse.Name = "Browse";
			this.Browse.Size = new System.Drawing.Size(68, 22);
			this.Browse.TabIndex = 7;
			this.Browse.Text = "&Browse...";
			this.Browse.Click += new System.EventHandler(this.Browse_Click);
			// 
			// Add
			// 
			this.Add.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Add.Location = new System.Drawing.Point(336, 178);
			this.Add.Name = "Add";
			this.Add.Size = new System.Drawing.Size(88, 23);
			this.Add.TabIndex = 8;
			this.Add.Text = "&Add";
			this.Add.Click += new System.EventHandler(this.Add_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(336, 216);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(88, 23);
			this.btnClose.TabIndex = 9;
			this.btnClose.Text = "Close";
			// 
			// folderBrowserDialog1
			// 
			this.folderBrowserDialog1.Description = "Choose the folder to export the project to.";
			// 
			// Locations
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(432, 248);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.Add);
			this.Controls.Add(this.Browse);
			this.Controls.Add(this.LocationPath);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.LocationName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.MakeDefault);
			this.Controls.Add(this.Remove);
			this.Controls.Add(this.List);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Locations";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export Locations";
			this.ResumeLayout(false);
		}
		#endregion

		private void BuildList()
		{
			List.Items.Clear();
			exids.Clear();
			XmlNode d = Preq.ProjectDom.SelectSingleNode("/project/exports/default");
			foreach (XmlNode x in Preq.ProjectDom.SelectNodes("/project/exports/export"))
			{
				string exid = x.Attributes["exid"].Value;
				// Example entry: "Site  -  C:\out", or "(default) Site  -  C:\out" for the default
				// location.
				string text = x.SelectSingleNode("name").InnerText + "  -  " + x.SelectSingleNode("path").InnerText;
				if (d != null && d.InnerText == exid)
				{
					text = "(default) " + text;
				}
				List.Items.Add(text);
				exids.Add(exid);
			}
		}

		private void Browse_Click(object sender, System.EventArgs e)
		{
			// Browsing starts from the folder already typed.
			folderBrowserDialog1.SelectedPath = LocationPath.Text;
			if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
			{
				LocationPath.Text = folderBrowserDialog1.SelectedPath;
			}
		}

		private void Add_Click(object sender, System.EventArgs e)
		{
			// Both values are trimmed, and the fields are cleared only after a successful add.
			if (AddLocation(LocationName.Text.Trim(), LocationPath.Text.Trim()))
			{
				LocationName.Text = "";
				LocationPath.Text = "";
			}
			else
			{
				MessageBox.Show("Enter a name and a folder for the export location.", "Export Locations", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void Remove_Click(object sender, System.EventArgs e)
		{
			if (List.SelectedIndex > -1)
			{
				RemoveLocation(List.SelectedIndex);
			}
		}

		private void MakeDefault_Click(object sender, System.EventArgs e)
		{
			if (List.SelectedIndex > -1)
			{
				SetDefault(List.SelectedIndex);
			}
		}

		/// <summary>
		/// Adds /project/exports/export (next exid, name, path) and saves the project; false when a value is empty.
		/// </summary>
		public bool AddLocation(string name, string path)
		{
			if (name.Length == 0 || path.Length == 0)
			{
				return false;
			}
			XmlDocument dom = Preq.ProjectDom;
			XmlNode exports = dom.SelectSingleNode("/project/exports");
			if (exports == null)
			{
				exports = dom.DocumentElement.AppendChild(dom.CreateElement("exports"));
			}
			// The new exid is the highest existing one plus one. For example, exids 1 and 4 give
			// 5, and no exports give 1. Gaps left by removals are not reused, and each exid must
			// parse as an integer.
			int id = 0;
			foreach (XmlNode x in exports.SelectNodes("export"))
			{
				int i = int.Parse(x.Attributes["exid"].Value);
				id = (i > id) ? i : id;
			}
			id++;
			XmlElement ex = dom.CreateElement("export");
			ex.SetAttribute("exid", id.ToString());
			ex.AppendChild(dom.CreateElement("name")).InnerText = name;
			ex.AppendChild(dom.CreateElement("path")).InnerText = path;
			exports.AppendChild(ex);
			Preq.Save_ProjectDom();
			BuildList();
			return true;
		}

		/// <summary>
		/// Removes the location at index (and the default when it was that one); saves the project.
		/// </summary>
		public void RemoveLocation(int index)
		{
			string exid = (string)exids[index];
			XmlNode exports = Preq.ProjectDom.SelectSingleNode("/project/exports");
			exports.RemoveChild(exports.SelectSingleNode("export[@exid='" + exid + "']"));
			XmlNode d = exports.SelectSingleNode("default");
			// The default is dropped along with its location, so it never names a location that
			// has been removed.
			if (d != null && d.InnerText == exid)
			{
				exports.RemoveChild(d);
			}
			Preq.Save_ProjectDom();
			BuildList();
		}

		/// <summary>
		/// Makes the location at index the default (/project/exports/default); saves the project.
		/// </summary>
		public void SetDefault(int index)
		{
			// exports is present whenever the list has an entry, because BuildList reads the
			// entries from it.
			XmlNode exports = Preq.ProjectDom.SelectSingleNode("/project/exports");
			XmlNode d = exports.SelectSingleNode("default");
			if (d == null)
			{
				d = exports.AppendChild(Preq.ProjectDom.CreateElement("default"));
			}
			d.InnerText = (string)exids[index];
			Preq.Save_ProjectDom();
			BuildList();
		}
	}
}
