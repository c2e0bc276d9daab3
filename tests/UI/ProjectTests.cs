/*
 * Tests the project and page dialogs and ProjectExplorer, joined together the way the main window
 * joins them. Each test gets a fresh temp folder, set as projects_directory in a new
 * Preq.SettingsDom. Private button handlers are called by reflection while a timer closes the
 * first modal box they open and records its title in refused. A refusal therefore shows as a
 * non-null refused together with an unchanged DialogResult. Results are checked by loading the
 * written .egproj and .egp files back as XML and by reading Preq.PageNames.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Minotor.easyGen;
using Minotor.easyGen.UI;
using Xunit;

namespace Minotor.easyGen.Tests.UI
{
	public class ProjectTests
	{
		private string dir;
		/// <summary>
		/// Title of the modal box closed during the last Click; null if none opened.
		/// </summary>
		private string refused;
		/// <summary>
		/// The explorer event handlers below record their last arguments in these fields.
		/// </summary>
		private RequestPageOpenEventArgs opened;
		private RequestNewPageEventArgs asked;
		private RequestPageCloseEventArgs closed;

		public ProjectTests()
		{
			dir = Path.Combine(Path.GetTempPath(), "pt" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Preq.SettingsDom = new XmlDocument();
			// The dialogs take their default location from here: the wizard shows it, and
			// OpenProject lists the projects found under it.
			Preq.SettingsDom.LoadXml("<settings><projects_directory>" + dir + "</projects_directory></settings>");
		}

		/// <summary>
		/// Takes any object so that it also reaches the explorer's fields, not only a form's.
		/// </summary>
		private static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		// Calls a private or protected handler as its control would; a MessageBox it shows is
		// closed by a timer and its text remembered in refused.
		private void Click(object o, string handler)
		{
			// Cleared so that a box from an earlier Click is not taken as a refusal.
			refused = null;
			Timer t = new Timer();
			t.Interval = 200;
			t.Tick += new EventHandler(CloseMessageBox);
			t.Start();
			// Runs synchronously with a null sender; a box the handler shows runs its own modal
			// loop, in which the timer ticks.
			o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });
			t.Stop();
		}

		private void CloseMessageBox(object sender, EventArgs e)
		{
			foreach (Form f in Application.OpenForms)
			{
				if (f.Modal)
				{
					refused = f.Text;
					((Timer)sender).Stop();
					f.Close();
					return;
				}
			}
		}

		// New Project as MainWindow.CreateNewProject joins it with the explorer.
		private ProjectExplorer Create(NewProject dlg, string name)
		{
			((TextBox)Field(dlg, "txtName")).Text = name;
			Click(dlg, "btnOK_Click");
			Assert.Equal(DialogResult.OK, dlg.DialogResult);
			// A new explorer reads the project the dialog has just created, so these calls must
			// come after the accepted OK.
			ProjectExplorer pe = new ProjectExplorer();
			pe.NewProject();
			pe.BuildProjectPagesList();
			return pe;
		}

		// File > New Page as MainWindow.AddNewPage joins it with the explorer.
		private NewPage AddPage(ProjectExplorer pe, int page, int index, string html, string name)
		{
			// In these tests page 0 with index 1 gives the basic HTML, while page 1 with index 0
			// keeps the HTML passed in PageHTML.
			NewPage np = new NewPage(page, index);
			np.PageHTML = html;
			np.Show();
			((TextBox)Field(np, "txtName")).Text = name;
			Click(np, "btnOK_Click");
			// A refused name leaves DialogResult at None, and such a page is not added to the
			// explorer.
			if (np.DialogResult == DialogResult.OK)
			{
				// The explorer gets the name stored in the page file, not the text box contents.
				pe.AddNewPage(np.PageID, np.PageDom.SelectSingleNode("/page/name").InnerText, np.PageDomFilename);
			}
			np.Close();
			return np;
		}

		private static XmlDocument Load(string file)
		{
			XmlDocument d = new XmlDocument();
			d.Load(file);
			return d;
		}

		[Fact]
		public void WizardRefusesAnEmptyNameThenCreatesTheProjectAndItsFirstPage()
		{
			ProjectWizard wiz = new ProjectWizard();
			wiz.Show();
			Assert.Equal(dir, ((TextBox)Field(wiz, "txtLocation")).Text);
			// With an empty name, Next shows a refusal and stays on the name step.
			Click(wiz, "btnNext_Click");
			Assert.NotNull(refused);
			Assert.True(((GroupBox)Field(wiz, "grpName")).Visible);
			((TextBox)Field(wiz, "txtName")).Text = "Site";
			Click(wiz, "btnNext_Click");
			Click(wiz, "btnNext_Click");
			((RadioButton)Field(wiz, "rbBasic")).Checked = true;
			// The wizard is passed where a NewProject is expected, so it derives from NewProject
			// and is finished through the same OK handler.
			ProjectExplorer pe = Create(wiz, "Site");
			wiz.Close();

			string folder = Path.Combine(dir, "Site");
			XmlDocument prj = Load(Path.Combine(folder, "Site.egproj"));
			Assert.Equal("Site", prj.SelectSingleNode("/project/name").InnerText);
			Assert.Equal(folder, prj.SelectSingleNode("/project/working").InnerText);
			// Export 1 points at the Export subfolder and is both the default and the one in use.
			Assert.Equal(Path.Combine(folder, "Export"), prj.SelectSingleNode("/project/exports/export[@exid='1']/path").InnerText);
			Assert.Equal("1", prj.SelectSingleNode("/project/exports/default").InnerText);
			Assert.Equal("1", prj.SelectSingleNode("/project/exports/using").InnerText);
			Assert.Equal(0, prj.SelectNodes("/project/datasources/datasource").Count);
			Assert.Equal(Path.Combine(folder, "index.egp"), prj.SelectSingleNode("/project/pages/page[@id='1']").InnerText);
			Assert.Equal(NewPage.BasicHTML, File.ReadAllText(Path.Combine(folder, "index.html")));
			Assert.Equal("Site", wiz.NewProjectName);
			Assert.Equal(1, wiz.PageID);
			Assert.Equal(Path.Combine(folder, "index.html"), wiz.PageDom.SelectSingleNode("/page/source").InnerText);
			Assert.Equal(1, Preq.PageNames["index"]);
		}

		[Fact]
		public void NewProjectDialogRefusesAnEmptyNameAndAnExistingFolder()
		{
			Directory.CreateDirectory(Path.Combine(dir, "Taken"));
			NewProject dlg = new NewProject();
			Click(dlg, "btnOK_Click");
			Assert.NotNull(refused);
			((TextBox)Field(dlg, "txtName")).Text = "Taken";
			Click(dlg, "btnOK_Click");
			Assert.NotNull(refused);
			// After a refusal the dialog stays open, and no project file is written into the
			// existing folder.
			Assert.Equal(DialogResult.None, dlg.DialogResult);
			Assert.False(File.Exists(Path.Combine(Path.Combine(dir, "Taken"), "Taken.egproj")));

			Create(dlg, "Fresh");
			// Without a choice of page kind, the first page gets the blank HTML.
			Assert.Equal(NewPage.BlankHTML, dlg.PageHTML);
			Assert.True(Preq.Load_ProjectDom(Path.Combine(Path.Combine(dir, "Fresh"), "Fresh.egproj")));
		}

		[Fact]
		public void NewPageAddsBasicAndTemplatePagesWithNextIdsAndRefusesTakenNames()
		{
			ProjectExplorer pe = Create(new NewProject(), "Pages");
			string working = Path.Combine(dir, "Pages");

			// "INDEX" is refused because index already exists, so names are compared regardless of
			// case.
			NewPage np = AddPage(pe, 0, 1, null, "INDEX");
			Assert.NotNull(refused);
			Assert.Equal(DialogResult.None, np.DialogResult);
			// A name of only whitespace is refused too.
			np = AddPage(pe, 0, 1, null, " ");
			Assert.NotNull(refused);

			np = AddPage(pe, 0, 1, null, "About");
			// The first added page gets id 2, after the project's index page.
			Assert.Equal(2, np.PageID);
			Assert.Equal(Path.Combine(working, "About.egp"), np.PageDomFilename);
			Assert.Equal(NewPage.BasicHTML, File.ReadAllText(Path.Combine(working, "About.html")));
			Assert.Equal(2, Preq.PageNames["about"]);
			// a renamed page keeps its files, so their name stays taken
			pe.ChangePageName("About", "AboutUs");
			np = AddPage(pe, 0, 1, null, "About");
			Assert.NotNull(refused);
			Assert.Equal(DialogResult.None, np.DialogResult);

			// Page kind 1 copies the given HTML and takes the next id, 3.
			np = AddPage(pe, 1, 0, "<html>current</html>", "Copy");
			Assert.Equal(3, np.PageID);
			Assert.Equal("<html>current</html>", np.PageHTML);
			Assert.Equal("<html>current</html>", File.ReadAllText(Path.Combine(working, "Copy.html")));

			XmlNode page = Load(Path.Combine(working, "Pages.egproj")).SelectSingleNode("/project/pages/page[@id='3']");
			Assert.Equal(np.PageDomFilename, page.InnerText);
			// The modified attribute holds today's long date string.
			Assert.Equal(DateTime.Now.ToLongDateString(), page.Attributes["modified"].Value);
			Assert.Equal("Copy", Load(np.PageDomFilename).SelectSingleNode("/page/name").InnerText);
		}

		[Fact]
		public void NewPageWizardAsksTheKindThenTheName()
		{
			ProjectExplorer pe = Create(new NewProject(), "Wiz");
			NewPage np = new NewPage(2, 0);
			np.Show();
			ListBox steps = (ListBox)Field(np, "lstWizard");
			// Index 1 picks the basic kind; Next then hides the list and moves on to the name
			// step.
			steps.SelectedIndex = 1;
			Click(np, "btnNext_Click");
			Assert.False(steps.Visible);
			((TextBox)Field(np, "txtName")).Text = "second";
			Click(np, "btnOK_Click");
			np.Close();
			// The id comes from the first constructor argument.
			Assert.Equal(2, np.PageID);
			Assert.Equal(NewPage.BasicHTML, np.PageHTML);
		}

		private void pe_RequestPageOpen(object sender, RequestPageOpenEventArgs e)
		{
			opened = e;
		}

		private void pe_RequestNewPage(object sender, RequestNewPageEventArgs e)
		{
			asked = e;
		}

		private void pe_RequestPageClose(object sender, RequestPageCloseEventArgs e)
		{
			closed = e;
		}

		[Fact]
		public void ExplorerRaisesOpenNewAndCloseAndFollowsThePagesState()
		{
			ProjectExplorer pe = Create(new NewProject(), "Ex");
			pe.RequestPageOpen += new RequestPageOpenEvent(pe_RequestPageOpen);
			pe.RequestNewPage += new RequestNewPageEvent(pe_RequestNewPage);
			pe.RequestPageClose += new RequestPageCloseEvent(pe_RequestPageClose);
			TreeView tree = (TreeView)Field(pe, "treeView1");
			tree.SelectedNode = tree.Nodes[0];

			Click(pe, "treeView1_DoubleClick");
			Assert.Equal("index", opened.Name);
			Assert.Equal(Path.Combine(Path.Combine(dir, "Ex"), "index.egp"), opened.Url);
			Assert.Equal(1, opened.Id);
			// New From asks for page kind 1 with the blank HTML, while plain New asks for kind 0
			// with no HTML.
			Click(pe, "menuNewFrom_Click");
			Assert.Equal(1, asked.Type);
			Assert.Equal(NewPage.BlankHTML, asked.HTML);
			Click(pe, "menuNew_Click");
			Assert.Equal(0, asked.Type);
			Assert.Null(asked.HTML);

			pe.ShowPageOpened("index");
			// A changed page shows " *" in the tree, and a rename keeps that marker while moving
			// the PageNames entry to the new name.
			pe.ShowPageChanged("index");
			Assert.Equal("index *", tree.Nodes[0].Text);
			pe.ChangePageName("index", "home");
			Assert.Equal("home *", tree.Nodes[0].Text);
			Assert.Equal(1, Preq.PageNames["home"]);
			Assert.False(Preq.PageNames.Contains("index"));
			Click(pe, "menuClose_Click");
			Assert.Equal("home", closed.Name);
			// Closing asks by page name; only ShowPageClosed removes the marker.
			pe.ShowPageClosed("home");
			Assert.Equal("home", tree.Nodes[0].Text);
		}

		[Fact]
		public void OpenProjectListsTheProjectsUnderTheProjectsDirectory()
		{
			Create(new NewProject(), "One");
			OpenProject op = new OpenProject();
			ListBox list = (ListBox)Field(op, "lstProjects");
			// The one project created in the folder is the only entry in the list.
			Assert.Single(list.Items);
			Click(op, "btnOK_Click");
			Assert.Equal(DialogResult.OK, op.DialogResult);
			Assert.Equal(Path.Combine(Path.Combine(dir, "One"), "One.egproj"), op.FileName);
		}

		[Fact]
		public void ProjectSettingsRenamesTheProject()
		{
			Create(new NewProject(), "Old");
			ProjectSettings ps = new ProjectSettings();
			((TextBox)Field(ps, "txtName")).Text = "New name";
			Click(ps, "btnOK_Click");
			// Only /project/name changes; the folder and the .egproj keep the old name.
			Assert.Equal("New name", Load(Path.Combine(Path.Combine(dir, "Old"), "Old.egproj")).SelectSingleNode("/project/name").InnerText);
		}
	}
}
