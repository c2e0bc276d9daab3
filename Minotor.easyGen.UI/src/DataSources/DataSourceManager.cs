/*
 * A dialog over the project's data sources: each /project/datasources/datasource node holds the
 * path of a small XML file with name and connection elements. BuildList reads each such file into
 * the list box and keeps its path in the files list at the same index. A list index therefore
 * picks the file for ChangeConnection and RemoveDataSource. Adding writes a new file under the
 * working folder, registers it and saves the project; removing unregisters it and deletes the
 * file; changing only rewrites the file.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Minotor.easyGen;

namespace Minotor.easyGen.DataSources
{
	/// <summary>
	/// Adds, changes and removes the project's data sources (files &lt;working&gt;/&lt;name&gt;.xml).
	/// </summary>
	public class Manager : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox List;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox SourceName;
		private System.Windows.Forms.TextBox Connection;
		private System.Windows.Forms.Button Add;
		private System.Windows.Forms.Button Change;
		private System.Windows.Forms.Button Remove;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		// the data source file of each entry in List
		private ArrayList files = new ArrayList();

		public Manager()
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
			this.SourceName = new System.Windows.Forms.TextBox();
			this.Connection = new System.Windows.Forms.TextBox();
			this.Add = new System.Windows.Forms.Button();
			this.Change = new System.Windows.Forms.Button();
			this.Remove = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// List
			// 
			this.List.Location = new System.Drawing.Point(8, 8);
			this.List.Name = "List";
			this.List.Size = new System.Drawing.Size(320, 134);
			this.List.TabIndex = 0;
			this.List.SelectedIndexChanged += new System.EventHandler(this.List_SelectedIndexChanged);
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
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 155);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Name:";
			// 
			// SourceName
			// 
			this.SourceName.Location = new System.Drawing.Point(80, 152);
			this.SourceName.Name = "SourceName";
			this.SourceName.Size = new System.Drawing.Size(248, 20);
			this.SourceName.TabIndex = 3;
			this.SourceName.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 183);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 16);
			this.label2.TabIndex = 4;
			this.label2.Text = "Connection:";
			// 
			// Connection
			// 
			this.Connection.Location = new System.Drawing.Point(80, 180);
			this.Connection.Name = "Connection";
			this.Connection.Size = new System.Drawing.Size(248, 20);
			this.Connection.TabIndex = 5;
			this.Connection.Text = "";
			// 
			// Add
			// 
			this.Add.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Add.Location = new System.Drawing.Point(336, 150);
			this.Add.Name = "Add";
			this.Add.Size = new System.Drawing.Size(88, 23);
			this.Add.TabIndex = 6;
			this.Add.Text = "&Add";
			this.Add.Click += new System.EventHandler(this.Add_Click);
			// 
			// Change
			// 
			this.Change.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Change.Location = new System.Drawing.Point(336, 178);
			this.Change.Name = "Change";
			this.Change.Size = new System.Drawing.Size(88, 23);
			this.Change.TabIndex = 7;
			this.Change.Text = "&Change";
			this.Change.Click += new System.EventHandler(this.Change_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(336, 216);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(88, 23);
			this.btnClose.TabIndex = 8;
			this.btnClose.Text = "Close";
			// 
			// Manager
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(432, 248);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.Change);
			this.Controls.Add(this.Add);
			this.Controls.Add(this.Connection);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.SourceName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.Remove);
			this.Controls.Add(this.List);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Manager";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Data Source Manager";
			this.ResumeLayout(false);
		}
		#endregion

		private void BuildList()
		{
			List.Items.Clear();
			files.Clear();
			foreach (XmlNode x in Preq.ProjectDom.SelectNodes("/project/datasources/datasource"))
			{
				// If the file cannot be loaded or lacks a name, the entry falls back to the file
				// name with the error appended, for example "sales (message)".
				string name = Path.GetFileNameWithoutExtension(x.InnerText);
				try
				{
					XmlDocument pkg = new XmlDocument();
					pkg.Load(x.InnerText);
					name = pkg.SelectSingleNode("/datasource/name").InnerText;
				}
				catch (Exception ex)
				{
					name = name + " (" + ex.Message + ")";
				}
				List.Items.Add(name);
				// The path is added outside the try, so files stays aligned with List even for
				// broken entries.
				files.Add(x.InnerText);
			}
		}

		private void List_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (List.SelectedIndex > -1)
			{
				SourceName.Text = (string)List.SelectedItem;
				// Cleared first, so a failed load leaves the connection box empty instead of
				// showing the previous source's value.
				Connection.Text = "";
				try
				{
					XmlDocument pkg = new XmlDocument();
					pkg.Load((string)files[List.SelectedIndex]);
					Connection.Text = pkg.SelectSingleNode("/datasource/connection").InnerText;
				}
				catch (Exception ex)
				{
				}
			}
		}

		private void Add_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The name is trimmed but the connection string is passed as typed.
				if (!AddDataSource(SourceName.Text.Trim(), Connection.Text))
				{
					MessageBox.Show("Enter a name not used by another data source.", "Data Source Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Data Source Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void Change_Click(object sender, System.EventArgs e)
		{
			if (List.SelectedIndex > -1)
			{
				try
				{
					// Only the connection is changed; the Name box is ignored here.
					ChangeConnection(List.SelectedIndex, Connection.Text);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Data Source Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		private void Remove_Click(object sender, System.EventArgs e)
		{
			if (List.SelectedIndex > -1)
			{
				RemoveDataSource(List.SelectedIndex);
			}
		}

		/// <summary>
		/// Writes &lt;working&gt;/&lt;name&gt;.xml, lists it in /project/datasources and saves the project;
		/// false when the name is empty or already used.
		/// </summary>
		public bool AddDataSource(string name, string connection)
		{
			if (name.Length == 0)
			{
				return false;
			}
			// Duplicates are checked case-insensitively against the displayed names, so "Sales"
			// and "sales" clash. An entry shown with an error suffix does not match its bare name.
			foreach (string n in List.Items)
			{
				if (n.ToLower() == name.ToLower())
				{
					return false;
				}
			}
			XmlDocument dom = Preq.ProjectDom;
			// The file is named after the data source, for example working folder C:\proj and name
			// Sales give C:\proj\Sales.xml. Save overwrites any existing file of that name.
			string file = Path.Combine(dom.SelectSingleNode("/project/working").InnerText, name + ".xml");
			XmlDocument pkg = new XmlDocument();
			pkg.LoadXml("<datasource><name/><connection/></datasource>");
			pkg.SelectSingleNode("/datasource/name").InnerText = name;
			pkg.SelectSingleNode("/datasource/connection").InnerText = connection;
			pkg.Save(file);
			XmlNode sources = dom.SelectSingleNode("/project/datasources");
			if (sources == null)
			{
				sources = dom.DocumentElement.AppendChild(dom.CreateElement("datasources"));
			}
			sources.AppendChild(dom.CreateElement("datasource")).InnerText = file;
			Preq.Save_ProjectDom();
			BuildList();
			return true;
		}

		/// <summary>
		/// Rewrites the data source file at index with a new connection string.
		/// </summary>
		public void ChangeConnection(int index, string connection)
		{
			XmlDocument pkg = new XmlDocument();
			// The file must still load and contain /datasource/connection; otherwise the exception
			// goes to the caller, which Change_Click shows.
			pkg.Load((string)files[index]);
			pkg.SelectSingleNode("/datasource/connection").InnerText = connection;
			pkg.Save((string)files[index]);
		}

		/// <summary>
		/// Removes the data source at index from the project, deletes its file and saves the project.
		/// </summary>
		public void RemoveDataSource(int index)
		{
			string file = (string)files[index];
			foreach (XmlNode x in Preq.ProjectDom.SelectNodes("/project/datasources/datasource"))
			{
				// Matches project entries by their stored path.
				if (x.InnerText == file)
				{
					x.ParentNode.RemoveChild(x);
				}
			}
			// The file is deleted only if it exists, so the entry of a source whose file is
			// already gone can still be removed.
			if (File.Exists(file))
			{
				File.Delete(file);
			}
			Preq.Save_ProjectDom();
			BuildList();
		}
	}
}
