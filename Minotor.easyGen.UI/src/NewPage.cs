/*
 * Creates a page from HTML chosen on one of three tabs that offer the same choices. The
 * constructor's page and index select the tab that opens and the item in that tab's list. Load
 * builds templateFiles alongside the Templates list and prepares the first wizard step. The wizard
 * records its choices in wizKind and wizTemplate. OK checks the name, ChosenHTML resolves the HTML
 * from whichever tab is selected, and CreatePage writes the files and registers the page. PageDom,
 * PageID and PageDomFilename are set only after a successful OK.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Minotor.easyGen;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// Adds a page to the current project: tab 0 Pages (Blank, Basic), tab 1 Templates (the
	/// current page when PageHTML is set before showing, then Templates\*.html beside the
	/// program), tab 2 Wizard (the same choices one step at a time).
	/// </summary>
	public class NewPage : System.Windows.Forms.Form
	{
		public const string BlankHTML = "<html>\r\n<head>\r\n<title></title>\r\n</head>\r\n<body>\r\n</body>\r\n</html>";
		public const string BasicHTML = "<html>\r\n<head>\r\n<title>New Page</title>\r\n</head>\r\n<body>\r\n<h1>Heading</h1>\r\n<p>Your text here.</p>\r\n</body>\r\n</html>";

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPages;
		private System.Windows.Forms.TabPage tabTemplates;
		private System.Windows.Forms.TabPage tabWizard;
		private System.Windows.Forms.ListBox lstPages;
		private System.Windows.Forms.ListBox lstTemplates;
		private System.Windows.Forms.Label lblStep;
		private System.Windows.Forms.ListBox lstWizard;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// page is the tab to open (0 to 2) and index is the item to select in that tab's list; an
		/// index past the list's end is ignored.
		/// </summary>
		private int page;
		private int index;
		/// <summary>
		/// Kept in step with lstTemplates: entry i is the path behind item i, or null for the
		/// "Current Page" item.
		/// </summary>
		private ArrayList templateFiles = new ArrayList();
		/// <summary>
		/// wizStep is the shown step (0 to 2), or -1 while ShowStep rebuilds the list; wizKind 0, 1
		/// and 2 mean blank, basic and template; wizTemplate indexes templateFiles.
		/// </summary>
		private int wizStep = 0;
		private int wizKind = 0;
		private int wizTemplate = 0;

		private string pageHTML;
		private XmlDocument pageDom;
		private int pageID;
		private string pageDomFilename;

		public NewPage(int page, int index)
		{
			InitializeComponent();
			this.page = page;
			this.index = index;
		}

		public string PageHTML
		{
			get { return pageHTML; }
			set { pageHTML = value; }
		}

		public XmlDocument PageDom
		{
			get { return pageDom; }
		}

		public int PageID
		{
			get { return pageID; }
		}

		public string PageDomFilename
		{
			get { return pageDomFilename; }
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
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPages = new System.Windows.Forms.TabPage();
			this.tabTemplates = new System.Windows.Forms.TabPage();
			this.tabWizard = new System.Windows.Forms.TabPage();
			this.lstPages = new System.Windows.Forms.ListBox();
			this.lstTemplates = new System.Windows.Forms.ListBox();
			this.lblStep = new System.Windows.Forms.Label();
			this.lstWizard = new System.Windows.Forms.ListBox();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabPages.SuspendLayout();
			this.tabTemplates.SuspendLayout();
			this.tabWizard.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPages);
			this.tabControl1.Controls.Add(this.tabTemplates);
			this.tabControl1.Controls.Add(this.tabWizard);
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.Size = new System.Drawing.Size(376, 216);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPages
			// 
			this.tabPages.Controls.Add(this.lstPages);
			this.tabPages.Name = "tabPages";
			this.tabPages.Text = "Pages";
			// 
			// lstPages
			// 
			this.lstPages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstPages.Items.AddRange(new object[] {
														  "Blank Page",
														  "Basic Page"});
			this.lstPages.Name = "lstPages";
			this.lstPages.TabIndex = 0;
			// 
			// tabTemplates
			// 
			this.tabTemplates.Controls.Add(this.lstTemplates);
			this.tabTemplates.Name = "tabTemplates";
			this.tabTemplates.Text = "Templates";
			// 
			// lstTemplates
			// 
			this.lstTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstTemplates.Name = "lstTemplates";
			this.lstTemplates.TabIndex = 0;
			// 
			// tabWizard
			// 
			this.tabWizard.Controls.Add(this.lblStep);
			this.tabWizard.Controls.Add(this.lstWizard);
			this.tabWizard.Controls.Add(this.btnBack);
			this.tabWizard.Controls.Add(this.btnNext);
			this.tabWizard.Name = "tabWizard";
			this.tabWizard.Text = "Wizard";
			// 
			// lblStep
			// 
			this.lblStep.Location = new System.Drawing.Point(8, 8);
			this.lblStep.Name = "lblStep";
			this.lblStep.Size = new System.Drawing.Size(352, 32);
			this.lblStep.TabIndex = 0;
			// 
			// lstWizard
			// 
			this.lstWizard.Location = new System.Drawing.Point(8, 40);
			this.lstWizard.Name = "lstWizard";
			this.lstWizard.Size = new System.Drawing.Size(352, 108);
			this.lstWizard.TabIndex = 1;
			this.lstWizard.SelectedIndexChanged += new System.EventHandler(this.lstWizard_SelectedIndexChanged);
			// 
			// btnBack
			// 
			this.btnBack.Location = new System.Drawing.Point(200, 156);
			this.btnBack.Name = "btnBack";
			this.btnBack.TabIndex = 2;
			this.btnBack.Text = "< &Back";
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(284, 156);
			this.btnNext.Name = "btnNext";
			this.btnNext.TabIndex = 3;
			this.btnNext.Text = "&Next >";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(8, 236);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(72, 20);
			this.lblName.TabIndex = 1;
			this.lblName.Text = "Page &name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(80, 232);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(304, 20);
			this.txtName.TabIndex = 2;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(228, 264);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(309, 264);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// NewPage
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(392, 296);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewPage";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Page";
			this.Load += new System.EventHandler(this.NewPage_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPages.ResumeLayout(false);
			this.tabTemplates.ResumeLayout(false);
			this.tabWizard.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void NewPage_Load(object sender, System.EventArgs e)
		{
			if (pageHTML != null)
			{
				// The null entry must go in first so its index matches "Current Page"; ChosenHTML
				// returns pageHTML for it.
				templateFiles.Add (null);
				lstTemplates.Items.Add ("Current Page");
			}
			string dir = Path.Combine(Application.StartupPath, "Templates");
			if (Directory.Exists(dir))
			{
				foreach (string f in Directory.GetFiles(dir, "*.html"))
				{
					templateFiles.Add (f);
					lstTemplates.Items.Add (Path.GetFileNameWithoutExtension(f));
				}
			}
			// The wizard list is filled before the starting selection is applied, so a starting
			// index on tab 2 selects a step-1 item.
			ShowStep (0);
			tabControl1.SelectedIndex = page;
			ListBox list = page == 0 ? lstPages : (page == 1 ? lstTemplates : lstWizard);
			if (index < list.Items.Count)
			{
				list.SelectedIndex = index;
			}
			this.ActiveControl = txtName;
		}

		private void ShowStep(int step)
		{
			// The earlier choice is saved before Clear, which can raise SelectedIndexChanged;
			// setting wizStep to -1 makes the handler ignore those events so wizKind and
			// wizTemplate survive the rebuild.
			int keep = step == 0 ? wizKind : wizTemplate;
			wizStep = -1;
			lstWizard.Items.Clear();
			if (step == 0)
			{
				lblStep.Text = "Step 1: What kind of page do you want?";
				lstWizard.Items.AddRange (new object[] {"Blank Page", "Basic Page", "Page from a Template"});
			}
			else if (step == 1)
			{
				lblStep.Text = "Step 2: Which template should the page start from?";
				foreach (object o in lstTemplates.Items)
				{
					lstWizard.Items.Add (o);
				}
			}
			else
			{
				lblStep.Text = "Last step: type the page's name below and click OK.";
				txtName.Focus();
			}
			wizStep = step;
			// At step 2 the list is empty and hidden, so nothing is reselected.
			lstWizard.Visible = step < 2;
			if (keep >= 0 && keep < lstWizard.Items.Count)
			{
				lstWizard.SelectedIndex = keep;
			}
			btnBack.Enabled = step > 0;
			btnNext.Enabled = step < 2;
		}

		private void lstWizard_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (wizStep == 0)
			{
				wizKind = lstWizard.SelectedIndex;
			}
			else if (wizStep == 1)
			{
				wizTemplate = lstWizard.SelectedIndex;
			}
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			// A blank or basic kind skips the template step; for example, wizKind 1 at step 0 goes
			// straight to step 2, while wizKind 2 goes to step 1.
			ShowStep ((wizStep == 0 && wizKind != 2) ? 2 : wizStep + 1);
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			// Back from step 2 returns to step 0 unless the template kind was chosen, which
			// returns to step 1.
			ShowStep ((wizStep == 2 && wizKind != 2) ? 0 : wizStep - 1);
		}

		private string ChosenHTML()
		{
			// The wizard's choices apply when tab 2 is selected; the Pages tab replaces the kind,
			// and the Templates tab forces kind 2 with its own selection.
			int kind = wizKind;
			int template = wizTemplate;
			if (tabControl1.SelectedIndex == 0)
			{
				kind = lstPages.SelectedIndex;
			}
			else if (tabControl1.SelectedIndex == 1)
			{
				kind = 2;
				template = lstTemplates.SelectedIndex;
			}
			if (kind == 0)
			{
				return BlankHTML;
			}
			if (kind == 1)
			{
				return BasicHTML;
			}
			// No template selected (-1) or no templates listed gives null, which btnOK_Click
			// reports to the user.
			if (template < 0 || template >= templateFiles.Count)
			{
				return null;
			}
			if (templateFiles[template] == null)
			{
				return pageHTML;
			}
			// Each template file is read from disk when OK is clicked.
			StreamReader sr = new StreamReader ((string)templateFiles[template]);
			string html = sr.ReadToEnd();
			sr.Close();
			return html;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string name = txtName.Text.Trim();
			if (name == "")
			{
				MessageBox.Show ("Please enter a name for the new page.", "New Page", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// The name is checked against the project before any HTML is resolved or any file is
			// written.
			if (PageEditor.PageExists(name))
			{
				MessageBox.Show ("A page called '" + name + "' already exists in this project. Please choose another name.", "New Page", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			string html = ChosenHTML();
			if (html == null)
			{
				MessageBox.Show ("Please choose a page or a template.", "New Page", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// PageHTML now holds the HTML actually used, for the caller to read.
			pageHTML = html;
			pageID = CreatePage (name, html, out pageDom, out pageDomFilename);
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Writes [working]/[name].html and [name].egp, adds the page to the project with the next
		/// id and today's date, saves the project and returns the page's id.
		/// </summary>
		public static int CreatePage(string name, string html, out XmlDocument dom, out string filename)
		{
			string working = Preq.ProjectDom.SelectSingleNode("/project/working").InnerText;
			string source = Path.Combine(working, name + ".html");
			filename = Path.Combine(working, name + ".egp");

			// With append set to false, an existing [name].html in the working folder is replaced.
			StreamWriter sw = new StreamWriter (source, false);
			sw.Write (html);
			sw.Close ();

			dom = new XmlDocument();
			dom.LoadXml ("<page><name/><source/></page>");
			dom.SelectSingleNode("/page/name").InnerText = name;
			dom.SelectSingleNode("/page/source").InnerText = source;
			dom.Save (filename);
			// The returned document is the one read back from the saved file.
			dom.Load (filename);

			int id = PageEditor.AddPage (name, filename);
			// The project is saved right after the page is added, so the new page is stored even
			// when the caller does nothing further.
			Preq.Save_ProjectDom();
			return id;
		}
	}
}
