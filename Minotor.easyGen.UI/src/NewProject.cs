/*
 * Collects a project name, a parent folder and a first-page choice, then builds the project on
 * disk. btnOK_Click validates the input with CanCreate, takes the page HTML from NewPage and calls
 * CreateProject. CreateProject writes the project file, hands it to Preq and creates the first
 * page. The results are kept in fields that the caller reads through the properties after the
 * dialog closes with OK. ProjectWizard reuses CanCreate and the protected controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Minotor.easyGen;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// Creates a project on one form: name, location (Settings.cfg's projects_directory) and
	/// first page. ProjectWizard asks the same one step at a time.
	/// </summary>
	public class NewProject : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.GroupBox grpName;
		protected System.Windows.Forms.TextBox txtName;
		protected System.Windows.Forms.GroupBox grpLocation;
		protected System.Windows.Forms.TextBox txtLocation;
		protected System.Windows.Forms.Button btnBrowse;
		protected System.Windows.Forms.GroupBox grpPage;
		protected System.Windows.Forms.RadioButton rbBlank;
		protected System.Windows.Forms.RadioButton rbBasic;
		protected System.Windows.Forms.Button btnOK;
		protected System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// These four are set only by btnOK_Click. After Cancel they keep their defaults: null, or
		/// 0 for pageID.
		/// </summary>
		private string newProjectName;
		private string pageHTML;
		private XmlDocument pageDom;
		private int pageID;

		public NewProject()
		{
			InitializeComponent();
			// Precondition: the settings must contain /settings/projects_directory, because
			// SelectSingleNode returns null when the node is missing and reading InnerText would
			// then throw.
			txtLocation.Text = Preq.SettingsDom.SelectSingleNode("/settings/projects_directory").InnerText;
		}

		public string NewProjectName
		{
			get { return newProjectName; }
		}

		public string PageHTML
		{
			get { return pageHTML; }
		}

		public XmlDocument PageDom
		{
			get { return pageDom; }
		}

		public int PageID
		{
			get { return pageID; }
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
			this.grpName = new System.Windows.Forms.GroupBox();
			this.txtName = new System.Windows.Forms.TextBox();
			this.grpLocation = new System.Windows.Forms.GroupBox();
			this.txtLocation = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.grpPage = new System.Windows.Forms.GroupBox();
			this.rbBlank = new System.Windows.Forms.RadioButton();
			this.rbBasic = new System.Windows.Forms.RadioButton();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.grpName.SuspendLayout();
			this.grpLocation.SuspendLayout();
			this.grpPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpName
			// 
			this.grpName.Controls.Add(this.txtName);
			this.grpName.Location = new System.Drawing.Point(8, 8);
			this.grpName.Name = "grpName";
			this.grpName.Size = new System.Drawing.Size(360, 56);
			this.grpName.TabIndex = 0;
			this.grpName.TabStop = false;
			this.grpName.Text = "Project name";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(12, 24);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(336, 20);
			this.txtName.TabIndex = 0;
			// 
			// grpLocation
			// 
			this.grpLocation.Controls.Add(this.txtLocation);
			this.grpLocation.Controls.Add(this.btnBrowse);
			this.grpLocation.Location = new System.Drawing.Point(8, 72);
			this.grpLocation.Name = "grpLocation";
			this.grpLocation.Size = new System.Drawing.Size(360, 56);
			this.grpLocation.TabIndex = 1;
			this.grpLocation.TabStop = false;
			this.grpLocation.Text = "Location (the project gets its own folder here)";
			// 
			// txtLocation
			// 
			this.txtLocation.Location = new System.Drawing.Point(12, 24);
			this.txtLocation.Name = "txtLocation";
			this.txtLocation.Size = new System.Drawing.Size(256, 20);
			this.txtLocation.TabIndex = 0;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(276, 22);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.TabIndex = 1;
			this.btnBrowse.Text = "B&rowse...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// grpPage
			// 
			this.grpPage.Controls.Add(this.rbBlank);
			this.grpPage.Controls.Add(this.rbBasic);
			this.grpPage.Location = new System.Drawing.Point(8, 136);
			this.grpPage.Name = "grpPage";
			this.grpPage.Size = new System.Drawing.Size(360, 56);
			this.grpPage.TabIndex = 2;
			this.grpPage.TabStop = false;
			this.grpPage.Text = "First page";
			// 
			// rbBlank
			// 
			this.rbBlank.Checked = true;
			this.rbBlank.Location = new System.Drawing.Point(12, 24);
			this.rbBlank.Name = "rbBlank";
			this.rbBlank.Size = new System.Drawing.Size(120, 20);
			this.rbBlank.TabIndex = 0;
			this.rbBlank.Text = "B&lank Page";
			// 
			// rbBasic
			// 
			this.rbBasic.Location = new System.Drawing.Point(140, 24);
			this.rbBasic.Name = "rbBasic";
			this.rbBasic.Size = new System.Drawing.Size(120, 20);
			this.rbBasic.TabIndex = 1;
			this.rbBasic.Text = "B&asic Page";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(212, 204);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(293, 204);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// NewProject
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(376, 236);
			this.Controls.Add(this.grpName);
			this.Controls.Add(this.grpLocation);
			this.Controls.Add(this.grpPage);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewProject";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Project";
			this.grpName.ResumeLayout(false);
			this.grpLocation.ResumeLayout(false);
			this.grpPage.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			// The folder browser starts at whatever path is typed, so the user can refine it
			// rather than start over.
			folderBrowserDialog1.SelectedPath = txtLocation.Text;
			if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
			{
				txtLocation.Text = folderBrowserDialog1.SelectedPath;
			}
		}

		protected void btnOK_Click(object sender, System.EventArgs e)
		{
			// On refusal DialogResult is left unset, so the dialog stays open for correction.
			if (!CanCreate(txtName.Text, txtLocation.Text))
			{
				return;
			}
			// CanCreate also checks the trimmed name, so the folder it tested is the folder that
			// gets created. For example, "  Shop " becomes "Shop".
			newProjectName = txtName.Text.Trim();
			pageHTML = rbBasic.Checked ? NewPage.BasicHTML : NewPage.BlankHTML;
			// pageDom is filled through the out parameter, and the page id comes back as the
			// return value.
			pageID = CreateProject (newProjectName, txtLocation.Text, pageHTML, out pageDom);
			// Setting DialogResult closes the modal form, and ShowDialog returns OK to the caller.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Refuses (with a message) an empty name and, when location is given, an existing
		/// project folder.
		/// </summary>
		protected static bool CanCreate(string name, string location)
		{
			if (name.Trim() == "")
			{
				MessageBox.Show ("Please enter a name for the new project.", "New Project", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			// A null location skips the folder test. ProjectWizard passes null on its name step,
			// before a location has been chosen.
			if (location != null && Directory.Exists(Path.Combine(location, name.Trim())))
			{
				MessageBox.Show ("The folder '" + Path.Combine(location, name.Trim()) + "' already exists. Please choose another name or location.", "New Project", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Creates [location]/[name]/[name].egproj with an export location [folder]/Export set as
		/// default and using, loads it into Preq and adds its first page "index".
		/// </summary>
		public static int CreateProject(string name, string location, string html, out XmlDocument pageDom)
		{
			string folder = Path.Combine(location, name);
			string export = Path.Combine(folder, "Export");
			// One CreateDirectory call makes both the project folder and Export, and it does not
			// fail on folders that already exist.
			Directory.CreateDirectory (export);

			XmlDocument prj = new XmlDocument();
			// The template holds a single export with exid 1, and both default and using refer to
			// it by that id.
			prj.LoadXml ("<project><name/><working/><pages/><exports><export exid=\"1\"><name/><path/></export><default>1</default><using>1</using></exports><datasources/></project>");
			prj.SelectSingleNode("/project/name").InnerText = name;
			prj.SelectSingleNode("/project/working").InnerText = folder;
			prj.SelectSingleNode("/project/exports/export/name").InnerText = "Default";
			prj.SelectSingleNode("/project/exports/export/path").InnerText = export;
			// For example, name "Shop" and location C:\P give the file C:\P\Shop\Shop.egproj and
			// the export path C:\P\Shop\Export.
			string file = Path.Combine(folder, name + ".egproj");
			prj.Save (file);
			// The project is saved and loaded before the first page is created. The method's
			// result is the id returned by CreatePage.
			Preq.Load_ProjectDom (file);

			string pageFile;
			return NewPage.CreatePage ("index", html, out pageDom, out pageFile);
		}
	}
}
