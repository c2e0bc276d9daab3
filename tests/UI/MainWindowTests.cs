/*
 * Runs the main window in this process on copies of the shipped config files in a temp folder,
 * reaching its private members by reflection. Commands go through CommandHandler, with the
 * window's own menu items as sender; other jobs go through methods such as OpenExistingProject.
 * Before each call a 100 ms timer starts, and its Drive handler records each new modal form in
 * shown, then hands it to the current Answer or closes it. The timer keeps ticking inside the
 * modal loops the call opens. Two classes of this assembly are loaded as plug-ins: Install below
 * and the Stamp extra.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Minotor.easyGen;
using Minotor.easyGen.UI;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Xunit;

namespace Minotor.easyGen.PlugIns.Installer
{
	// Stands in for a plug-in's installer: unseen, it adds its action to the plug-in file in use.
	public class Install
	{
		/// <summary>
		/// Reached through the plug-in manager's Add on Mail.plgn, a copy of this assembly. It
		/// appends a Mail action with this assembly as its dll and saves the file, so Mail shows up
		/// in the second grid snapshot and in PlugIns.cfg.
		/// </summary>
		public DialogResult ShowDialog()
		{
			XmlElement a = Preq.PlugInsDom.CreateElement("action");
			a.SetAttribute("name", "Mail");
			a.SetAttribute("dll", typeof(Install).Assembly.Location);
			Preq.PlugInsDom.SelectSingleNode("/plugins/actions").AppendChild(a);
			Preq.Save_PlugInsDom();
			return DialogResult.OK;
		}
	}
}

namespace Minotor.easyGen.Tests.UI
{
	// The jobs of the main window as Main joins them: commands through MainWindow.CommandHandler
	// with the window's own menu items; every dialog is answered or closed by a timer.
	public class MainWindowTests : IDisposable
	{
		private delegate void Answer(Form f);
		/// <summary>
		/// A fresh folder for each test, since xUnit makes a new instance per test. Dispose deletes
		/// it.
		/// </summary>
		private string dir = Path.Combine(Path.GetTempPath(), "mw" + Guid.NewGuid().ToString("N"));
		private MainWindow mw;
		private Answer answer;
		/// <summary>
		/// Every modal form Drive has handled, in the order seen. Drive skips forms already listed,
		/// and tests read their titles through Shown.
		/// </summary>
		private ArrayList shown = new ArrayList();
		/// <summary>
		/// Ticks of the current Call's timer. Past 100, about 10 s at 100 ms, Drive closes any
		/// modal form still open.
		/// </summary>
		private int ticks;
		/// <summary>
		/// Set by Manage when the plug-in manager dialog appears. The scripts click its buttons
		/// through it.
		/// </summary>
		private PlugInManager manager;
		/// <summary>
		/// Work for the manager dialog, queued with BeginInvoke so that it runs inside the
		/// manager's modal loop.
		/// </summary>
		private MethodInvoker script;
		private ArrayList lists = new ArrayList();
		/// <summary>
		/// When true, Manage switches tab in CustomiseLists and then ends it with Cancel.
		/// </summary>
		private bool cancel;

		// Copies of the shipped config files (plus a Tools-menu plug-in from this assembly, the
		// Tool of PageEditorTests) that the tests may change before Start.
		public MainWindowTests()
		{
			Directory.CreateDirectory(dir);
			foreach (string cfg in new string[] {"Settings.cfg", "PlugIns.cfg", "PlugInManager.cfg"})
			{
				// File.Copy without overwrite would throw if a copy existed, but the folder is
				// new.
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, cfg), Cfg(cfg));
			}
			// New projects then go under the temp folder.
			Edit("Settings.cfg", "/settings/projects_directory", dir);
			Edit("PlugIns.cfg", "/plugins/extras", "<extra name=\"Stamp\" dll=\"" + typeof(MainWindowTests).Assembly.Location + "\"/>");
			Edit("PlugInManager.cfg", "/plugin_manager/extras", "<item name=\"Stamp\">Stamp the page</item>");
			// Preq is static, so a project left open by an earlier test would otherwise be seen
			// here.
			Preq.ProjectDom = null;
		}

		public void Dispose()
		{
			// mw is null unless Start ran.
			if (mw != null)
			{
				mw.Dispose();
			}
			Directory.Delete(dir, true);
		}

		private string Cfg(string name)
		{
			return Path.Combine(dir, name);
		}

		private void Edit(string cfg, string xpath, string xml)
		{
			XmlDocument d = new XmlDocument();
			d.Load(Cfg(cfg));
			// InnerXml replaces all children of the node the XPath finds. An XPath that finds
			// nothing throws.
			d.SelectSingleNode(xpath).InnerXml = xml;
			d.Save(Cfg(cfg));
		}

		// Main's start with the settings and plug-in files of the temp folder (the test host's
		// StartupPath has none), so MainWindow_Load runs on them.
		private void Start()
		{
			mw = new MainWindow();
			// Each load must succeed before Show raises the window's Load event.
			Assert.True(Preq.Load_SettingsDom(Cfg("Settings.cfg")));
			Assert.True(Preq.Load_PlugInsDom(Cfg("PlugIns.cfg")));
			Assert.True(Preq.Load_PlugInManagerDom(Cfg("PlugInManager.cfg")));
			mw.Show();
			// Runs the messages queued by Show, so the start page is up before the test goes on.
			Application.DoEvents();
		}

		private object Field(string name)
		{
			return typeof(MainWindow).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mw);
		}

		private void Call(string method, Answer a, params object[] args)
		{
			Call(mw, method, a, args);
		}

		// Calls a private method of the window (or of a page in it) while a timer hands each new
		// modal form to the answer (none: close it); a form still open after 10 s is closed.
		private void Call(Form target, string method, Answer a, object[] args)
		{
			// answer and ticks are fields shared with Drive, so Calls must not nest.
			answer = a;
			ticks = 0;
			Timer t = new Timer();
			t.Interval = 100;
			t.Tick += new EventHandler(Drive);
			t.Start();
			// Types picks the overload. Invoke blocks while any dialog the method opens runs its
			// own message loop, and in that loop the timer still ticks and Drive answers the
			// dialog.
			target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, Types(args), null).Invoke(target, args);
			// Stopped and disposed at once, so this timer cannot touch the dialogs of a later
			// call.
			t.Stop();
			t.Dispose();
			Application.DoEvents();
		}

		private static Type[] Types(object[] args)
		{
			Type[] types = new Type[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				// BarItem senders are matched as object, the parameter type of the handlers. Other
				// arguments match by their run-time type, e.g. a path as string and
				// EventArgs.Empty as EventArgs. No argument may be null.
				types[i] = args[i] is BarItem ? typeof(object) : args[i].GetType();
			}
			return types;
		}

		private void Command(string item, Answer a)
		{
			// Field gives the window's own menu item, so CommandHandler acts as if that item had
			// been clicked.
			Call("CommandHandler", a, Field(item), EventArgs.Empty);
		}

		private void Drive(object sender, EventArgs e)
		{
			ticks++;
			// Iterates a copy, since closing a form changes OpenForms.
			foreach (Form f in new ArrayList(Application.OpenForms))
			{
				// Each modal form is handled once. Example: a form answered at tick 3 that is
				// still open at tick 101 comes round again and is closed. Modeless forms, such as
				// MDI children, are never touched.
				if (f.Modal && (!shown.Contains(f) || ticks > 100))
				{
					shown.Add(f);
					// A null answer closes each new dialog at once. Where the window asks whether
					// to save changes, closing the prompt counts as Cancel, which the
					// CloseAllDocuments test relies on.
					if (answer != null && ticks <= 100)
					{
						answer(f);
					}
					else
					{
						f.Close();
					}
				}
			}
		}

		private static Control Part(Form f, string name)
		{
			// Searches all nested controls. A missing name throws at the index.
			return f.Controls.Find(name, true)[0];
		}

		private void NameAndOK(Form f)
		{
			// Drive adds the form to shown before answering it. In a test with no earlier dialog,
			// the first NewPage is therefore named page1 and the next page2; other forms get Site.
			Part(f, "txtName").Text = f is NewPage ? "page" + shown.Count : "Site";
			// The wizard is stepped on twice before OK.
			if (f is ProjectWizard)
			{
				((Button)Part(f, "btnNext")).PerformClick();
				((Button)Part(f, "btnNext")).PerformClick();
			}
			((Button)Part(f, "btnOK")).PerformClick();
		}

		/// <summary>
		/// An answer that leaves the form alone, so it can close itself. If it does not, Drive
		/// closes it after 100 ticks.
		/// </summary>
		private static void Keep(Form f)
		{
		}

		private string Shown(int i)
		{
			return ((Form)shown[i]).Text;
		}

		private static void Pump()
		{
			// About 300 ms of message pumping with short sleeps, for browser navigation and the
			// events it raises.
			for (int i = 0; i < 30; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		private static string Saved(string file, string xpath)
		{
			XmlDocument d = new XmlDocument();
			d.Load(file);
			XmlNode n = d.SelectSingleNode(xpath);
			// null when the XPath matches nothing, so a test can check that an element is gone.
			return n == null ? null : n.InnerText;
		}

		private void Navigate(string url)
		{
			// Navigate's optional ref arguments need object variables, so an empty string goes in
			// each.
			object none = "";
			((Browser)mw.ActiveMdiChild).AxWebBrowser.Navigate(url, ref none, ref none, ref none, ref none);
			Pump();
		}

		private string Project(string name)
		{
			// Builds a one-page project: index.html, index.egp pointing at it, and a project file
			// with that page as id 1. It also has one export location, site, into an Export
			// subfolder, set as both default and in use.
			string folder = Path.Combine(dir, name);
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "index.html"), "<html><body><p>" + name + "</p></body></html>");
			File.WriteAllText(Path.Combine(folder, "index.egp"), "<page><name>index</name><source>" + Path.Combine(folder, "index.html") + "</source></page>");
			string file = Path.Combine(folder, name + ".egproj");
			File.WriteAllText(file, "<project><name>" + name + "</name><working>" + folder + "</working><pages><page id=\"1\" modified=\"x\">" + Path.Combine(folder, "index.egp") +
				"</page></pages><exports><export exid=\"1\"><name>site</name><path>" + Path.Combine(folder, "Export") + "</path></export><default>1</default><using>1</using></exports><datasources/></project>");
			return file;
		}

		private TreeNodeCollection Explorer()
		{
			// Root nodes of the project explorer's tree, one per page in these tests.
			return ((TreeView)((Control)Field("projectExplorer1")).Controls.Find("treeView1", true)[0]).Nodes;
		}

		private PageEditor Page()
		{
			// The cast throws when the active child is not a page editor.
			return (PageEditor)mw.ActiveMdiChild;
		}

		[Fact]
		public void StartsUnregisteredWithTheStartPage()
		{
			Start();
			Assert.True(mw.Visible);
			Assert.Equal("Start Page", mw.ActiveMdiChild.Text);
			// A null answer closes About once it is recorded, so its labels are read from the
			// closed form.
			Command("About", null);
			Assert.IsType<About>(shown[0]);
			Assert.Equal("Unregistered", Part((Form)shown[0], "lblName").Text);
			Assert.Equal("For evaluation use only", Part((Form)shown[0], "lblSerial").Text);
		}

		[Fact]
		public void NewProjectRunsTheWizardAndOpensTheFirstPage()
		{
			Start();
			Command("_NewProject", new Answer(NameAndOK));
			Assert.IsType<ProjectWizard>(shown[0]);
			// The title starts with the project name NameAndOK typed.
			Assert.StartsWith("Site - Minotor easyGen", mw.Text);
			Assert.Equal("index", Page().Text);
			Assert.Equal("index", Explorer()[0].Text);
		}

		[Fact]
		public void TheStartPageToggleMakesNewProjectUseTheDialog()
		{
			Start();
			// Following the start page link with this anchor removes use_project_wizard from
			// Settings.cfg. New Project then shows the NewProject dialog instead of the wizard.
			Navigate("about:blank#ChangeProjectWizard");
			Assert.Null(Saved(Cfg("Settings.cfg"), "/settings/use_project_wizard"));
			Command("_NewProject", new Answer(NameAndOK));
			Assert.IsType<NewProject>(shown[0]);
			Assert.Equal("index", Page().Text);
		}

		private HttpListener notes;

		// Answers the start page's request for the notes, which comes through the proxy.
		private void ServeNotes()
		{
			// Any exception, such as one thrown when the listener is stopped in the test's
			// finally, ends the thread quietly so Join returns.
			try
			{
				UpdaterTests.ServeOnce(notes, "<notes><note id=\"date1\">&lt;b&gt;new&lt;/b&gt; release</note></notes>");
			}
			catch (Exception)
			{
			}
		}

		// Online (check=0 in easygen.ini beside the program), the notes of the web service fill
		// the start page as text, whatever markup they hold.
		[Fact]
		public void OnlineTheStartPageShowsTheNotesOfTheWebServiceAsText()
		{
			string ini = Path.Combine(Application.StartupPath, "easygen.ini");
			// Written before Start and deleted in finally, so later tests find no ini.
			File.WriteAllText(ini, "[CONNECTION]\ncheck=0\n");
			// A random port from 20000 to 39999.
			int port = 20000 + new Random().Next(20000);
			notes = new HttpListener();
			// The * prefix accepts any host name, because a request sent through a proxy still
			// names the web service's host.
			notes.Prefixes.Add("http://*:" + port + "/");
			notes.Start();
			System.Threading.Thread server = new System.Threading.Thread(new System.Threading.ThreadStart(ServeNotes));
			server.Start();
			IWebProxy proxy = WebRequest.DefaultWebProxy;
			// Every WebRequest that uses the default proxy now goes to the listener. The old proxy
			// is put back in finally.
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
			try
			{
				Start();
			}
			finally
			{
				WebRequest.DefaultWebProxy = proxy;
				File.Delete(ini);
				notes.Stop();
				// Waits for the server thread, which ends after one answer or when Stop makes it
				// throw.
				server.Join();
			}
			mshtml.IHTMLElement date = ((mshtml.DispHTMLDocument)((Browser)mw.ActiveMdiChild).AxWebBrowser.Document).getElementById("date1");
			// The tags arrive escaped in the XML, and innerText shows them as literal text, not as
			// bold.
			Assert.Equal("<b>new</b> release", date.innerText);
		}

		[Fact]
		public void QuickLaunchOnTheStartPageOpensARecentProject()
		{
			string a = Project("Alpha");
			// One recent project gives the start page a quickLaunch1 link labelled Alpha.
			Edit("Settings.cfg", "/settings/recent_projects", "<project modified=\"today\">" + a + "</project>");
			Start();
			mshtml.IHTMLElement link = ((mshtml.DispHTMLDocument)((Browser)mw.ActiveMdiChild).AxWebBrowser.Document).getElementById("quickLaunch1");
			Assert.Equal("Alpha", link.innerText);
			// The link's href is appended to about:blank, so the start page's own navigation
			// handling opens the project.
			Navigate("about:blank" + ((mshtml.IHTMLAnchorElement)link).href);
			Assert.StartsWith("Alpha - Minotor easyGen", mw.Text);
			Assert.Equal("index", Explorer()[0].Text);
		}

		[Fact]
		public void OpenedProjectsJoinTheRecentProjectsList()
		{
			string a = Project("Alpha");
			Start();
			Call("OpenExistingProject", null, a);
			Call("OpenExistingProject", null, Project("Beta"));
			// With Beta open, the first saved recent entry is Alpha. After Alpha is reopened from
			// the menu Beta heads the list, so the project replaced most recently comes first.
			Assert.Equal(a, Saved(Cfg("Settings.cfg"), "/settings/recent_projects/project"));
			BarItems recent = ((ParentBarItem)Field("RecentProjects")).Items;
			Assert.Equal("Alpha", recent[0].Text);
			Call("OpenProjectFromList", null, recent[0], EventArgs.Empty);
			Assert.StartsWith("Alpha - Minotor easyGen", mw.Text);
			Assert.Equal("Beta", recent[0].Text);
		}

		[Fact]
		public void OpenFileOpensAPageImportsHtmlAndRefusesOtherFiles()
		{
			Start();
			Call("OpenExistingProject", null, Project("Alpha"));
			Project("Beta");
			// A page from another project whose name is already taken here joins this project as
			// index_1.
			Call("OpenExistingFile", null, Path.Combine(Path.Combine(dir, "Beta"), "index.egp"));
			Assert.Equal("index_1", Page().Text);
			string html = Path.Combine(dir, "news.html");
			File.WriteAllText(html, "<html><body>news</body></html>");
			// An HTML file is imported as a page named after it. Keep leaves the import dialog to
			// finish.
			Call("OpenExistingFile", new Answer(Keep), html);
			Assert.Equal("news", Page().Text);
			Assert.Equal(3, Explorer().Count);
			// A file that is neither a page nor HTML gets the Cannot Open File message and adds no
			// page.
			Call("OpenExistingFile", null, Cfg("Settings.cfg"));
			Assert.Equal("Cannot Open File", Shown(shown.Count - 1));
			Assert.Equal(3, Preq.ProjectDom.SelectNodes("/project/pages/page").Count);
		}

		[Fact]
		public void NewPageAndAddBasicPageOpenTheNewPages()
		{
			string a = Project("Alpha");
			Start();
			Call("OpenExistingProject", null, a);
			Command("NewPage", new Answer(NameAndOK));
			Assert.Equal("page1", Page().Text);
			Command("AddBasicPage", new Answer(NameAndOK));
			Assert.Equal("page2", Page().Text);
			// AddBasicPage writes NewPage.BasicHTML into the new page's HTML file in the working
			// folder.
			Assert.Equal(NewPage.BasicHTML, File.ReadAllText(Path.Combine(Path.Combine(dir, "Alpha"), "page2.html")));
			Assert.Equal(3, Explorer().Count);
		}

		[Fact]
		public void SaveAllSavesTheChangedPages()
		{
			Start();
			Call("OpenExistingProject", null, Project("Alpha"));
			Call("OpenExistingFile", null, Path.Combine(Path.Combine(dir, "Alpha"), "index.egp"));
			Page().InsertHtml("<hr>");
			// An unsaved edit adds " *" to the page's caption. SaveAll removes it and writes the
			// HTML file.
			Assert.Equal("index *", Page().Text);
			Command("SaveAll", null);
			Assert.Equal("index", Page().Text);
			Assert.Contains("<hr>", File.ReadAllText(Path.Combine(Path.Combine(dir, "Alpha"), "index.html")));
		}

		[Fact]
		public void CloseAllDocumentsThenShowStartPage()
		{
			Start();
			Call("OpenExistingProject", null, Project("Alpha"));
			Call("OpenExistingFile", null, Path.Combine(Path.Combine(dir, "Alpha"), "index.egp"));
			Assert.Equal(2, mw.MdiChildren.Length);
			// Cancel to "save the changes?" keeps the page open with its edit.
			Page().InsertHtml("<hr>");
			Command("CloseAllDocuments", null);
			Assert.Equal("index *", Page().Text);
			// With nothing unsaved, the next CloseAllDocuments closes both documents without
			// asking.
			Command("SaveAll", null);
			Command("CloseAllDocuments", null);
			Assert.Empty(mw.MdiChildren);
			Command("StartPage", null);
			Assert.Equal("Start Page", mw.MdiChildren[0].Text);
		}

		// The page left open after the active one closes keeps the ToolBox.
		[Fact]
		public void ClosingTheActivePageLeavesTheToolBoxOnThePageLeftOpen()
		{
			Start();
			Call("OpenExistingProject", null, Project("Alpha"));
			Call("OpenExistingFile", null, Path.Combine(Path.Combine(dir, "Alpha"), "index.egp"));
			PageEditor index = Page();
			Command("NewPage", new Answer(NameAndOK));
			// The page editor's own Close item is the sender, so its CommandHandler closes the
			// active, new page.
			object close = typeof(PageEditor).GetField("CloseDoc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Page());
			Call(Page(), "CommandHandler", null, new object[] {close, EventArgs.Empty});
			Assert.Same(index, Page());
			ToolStrip tools = (ToolStrip)((Control)Field("toolBox1")).Controls.Find("toolStrip1", true)[0];
			// Clicking Form inserts into index and marks it changed, which shows the ToolBox now
			// serves that page.
			tools.Items["Form"].PerformClick();
			Assert.Contains("<form>", index.PageDocumentSource.ToLower());
			Assert.Equal("index *", index.Text);
		}

		[Fact]
		public void ViewItemsToggleTheDockPanelsAndResetLayoutShowsThemAll()
		{
			Start();
			Syncfusion.Windows.Forms.Tools.DockingManager dm = (Syncfusion.Windows.Forms.Tools.DockingManager)Field("dockingManager1");
			string[] items = {"Toolbox", "ProjectExplorer", "Properties", "ActionBuilder"};
			string[] panels = {"toolBox1", "projectExplorer1", "propertiesInspector1", "actionBuilder1"};
			for (int i = 0; i < 4; i++)
			{
				// Each View item starts checked. Its command unchecks it and hides its dock panel.
				Assert.True(((BarItem)Field(items[i])).Checked);
				Command(items[i], null);
				Assert.False(((BarItem)Field(items[i])).Checked);
				Assert.False(dm.GetDockVisibility((Control)Field(panels[i])));
			}
			// ResetLayout checks all four items and shows all four panels again.
			Command("ResetLayout", null);
			for (int i = 0; i < 4; i++)
			{
				Assert.True(((BarItem)Field(items[i])).Checked);
				Assert.True(dm.GetDockVisibility((Control)Field(panels[i])));
			}
		}

		[Fact]
		public void ExportWhenUnregisteredShowsTheLicenceMessageOnly()
		{
			Start();
			Call("OpenExistingProject", null, Project("Alpha"));
			Command("ExportProject", null);
			// Only the licence message appears, and no Export folder is made for the project.
			Assert.Single(shown);
			Assert.Equal("License Required", Shown(0));
			Assert.False(Directory.Exists(Path.Combine(Path.Combine(dir, "Alpha"), "Export")));
		}

		private void SaveAsAndExport(Form f)
		{
			if (f is Minotor.easyGen.Export.Export)
			{
				// Presses the Export button, then closes the Export dialog.
				Click(f, "btnExport");
				f.Close();
			}
			else if (f.Text == "Save As")
			{
				// The page is saved under the temp folder's name, which the last check uses to
				// show that this page was not exported.
				Part(f, "txtValue").Text = Path.GetFileName(dir);
				f.AcceptButton.PerformClick();
			}
			else
			{
				f.Close();
			}
		}

		// The evaluation project, after its trial check (on a key of the tests' own), exports its
		// own page only, though the editor's Save As added another.
		[Fact]
		public void TheEvaluationProjectExportsItsOwnPageOnly()
		{
			// The export goes to a fixed folder under the user's Personal folder.
			string export = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "easyGenEvaluationProjectExport");
			Preq.Testing = true;
			Start();
			Call("OpenDemoProject", null);
			Assert.Equal("Evaluation", Shown(0));
			object saveAs = typeof(PageEditor).GetField("SaveAs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Page());
			Call(Page(), "CommandHandler", new Answer(SaveAsAndExport), new object[] {saveAs, EventArgs.Empty});
			Assert.Equal(2, Preq.ProjectDom.SelectNodes("/project/pages/page").Count);
			// Deleted first, so the existence check proves this run wrote the file.
			File.Delete(Path.Combine(export, "easyGenEvaluation_Page.html"));
			Command("ExportProject", new Answer(SaveAsAndExport));
			// Reset before the checks, so a failed check still leaves Testing false for later
			// tests.
			Preq.Testing = false;
			Assert.True(File.Exists(Path.Combine(export, "easyGenEvaluation_Page.html")));
			Assert.False(File.Exists(Path.Combine(export, Path.GetFileName(dir) + ".html")));
			File.Delete(Path.Combine(export, "easyGenEvaluation_Page.html"));
		}

		[Fact]
		public void AToolsMenuPlugInRunsOnTheOpenPage()
		{
			Start();
			// The first Tools item comes from the Stamp extra, with its label taken from
			// PlugInManager.cfg.
			BarItem tool = ((ParentBarItem)Field("ToolsMenu")).Items[0];
			Assert.Equal("Stamp the page", tool.Text);
			Call("OpenExistingProject", null, Project("Alpha"));
			Call("OpenExistingFile", null, Path.Combine(Path.Combine(dir, "Alpha"), "index.egp"));
			Page().InsertHtml("<p>unsaved</p>");
			Call("ToolsMenuHandler", null, tool, EventArgs.Empty);
			// The file holds the unsaved edit followed by the tool's hr before </body>, so the
			// page is saved before the tool works on the file.
			Assert.Contains("<p>unsaved</p><hr id=\"tool1\"></body>", File.ReadAllText(Path.Combine(Path.Combine(dir, "Alpha"), "index.html")));
		}

		[Fact]
		public void ExitClosesTheWindowAndKeepsTheOpenProjectInTheRecentList()
		{
			string a = Project("Alpha");
			Start();
			Call("OpenExistingProject", null, a);
			// While an Updater runs (here a copy of sleep of that name) closing does not remind.
			File.Copy("/bin/sleep", Path.Combine(dir, "Updater"));
			// Argument 60 keeps it running through Exit. It is killed and waited for in finally.
			System.Diagnostics.Process updater = System.Diagnostics.Process.Start(Path.Combine(dir, "Updater"), "60");
			try
			{
				Command("Exit", null);
			}
			finally
			{
				updater.Kill();
				updater.WaitForExit();
			}
			Assert.True(mw.IsDisposed);
			// No dialog appears on Exit, and the open project stays in the recent list.
			Assert.Empty(shown);
			Assert.Equal(a, Saved(Cfg("Settings.cfg"), "/settings/recent_projects/project"));
		}

		private static object Private(Type t, object o, string name)
		{
			// Reads a private instance field declared on t, including the platform's FileDialog
			// internals.
			return t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		private static void Click(Form f, string button)
		{
			((Button)Part(f, button)).PerformClick();
		}

		// The manager runs its script once its dialog loop runs; the dialogs it opens are answered
		// as a user would: the .plgn file chosen, the removal confirmed, Mail put into the menu.
		private void Manage(Form f)
		{
			if (f is PlugInManager)
			{
				manager = (PlugInManager)f;
				// BeginInvoke queues the script until the manager's modal loop runs, so its clicks
				// happen inside that loop.
				f.BeginInvoke(script);
			}
			else if (f is CustomiseLists)
			{
				((ListBox)Private(typeof(CustomiseLists), f, "lb")).SelectedIndex = 3;
				// Adds the entry selected at index 3 of lb.
				Click(f, "btnAdd");
				// Leaving the first tab before Cancel is the case the second run of the
				// CustomiseMenus test checks.
				if (cancel)
				{
					((TabControl)Private(typeof(CustomiseLists), f, "tabControl1")).SelectedIndex = 1;
				}
				Click(f, cancel ? "btnCancel" : "btnOK");
			}
			else if (f.GetType().Name == "MessageBoxForm")
			{
				// The platform's message box form, matched by type name. Its accept button
				// confirms the removal.
				f.AcceptButton.PerformClick();
			}
			else
			{
				// Any other dialog is taken to be the manager's open-file dialog. The file name
				// goes into its private combo box, and its Open button is pressed.
				object d = Private(typeof(PlugInManager), manager, "openFileDialog1");
				((Control)Private(typeof(FileDialog), d, "fileNameComboBox")).Text = Path.Combine(dir, "Mail.plgn");
				((Button)Private(typeof(FileDialog), d, "openSaveButton")).PerformClick();
			}
		}

		private void List()
		{
			SourceGrid.Grid grid = (SourceGrid.Grid)Part(manager, "grid1");
			string names = "";
			// Row 0 is the header. Each snapshot is the first column joined, with a trailing comma
			// after each name.
			for (int r = 1; r < grid.Rows; r++)
			{
				names += grid[r, 0].Value + ",";
			}
			lists.Add(names);
		}

		private void AddAndRemove()
		{
			List();
			Click(manager, "btnAdd");
			List();
			SourceGrid.Grid grid = (SourceGrid.Grid)Part(manager, "grid1");
			// Focusing the first data row, Gone, makes it the row Remove acts on.
			grid.SetFocusCell(grid[1, 0]);
			Click(manager, "btnRemove");
			List();
			manager.Close();
		}

		private void CustomiseAndClose()
		{
			// Opens CustomiseLists, which Manage answers, then closes the manager.
			Click(manager, "btnCustomise");
			manager.Close();
		}

		// Add reloads the plug-in files from StartupPath, under the test host the SDK's folder:
		// while the manager runs, links there lead to the temp copies.
		private void Link(bool on)
		{
			foreach (string cfg in new string[] {"PlugIns.cfg", "PlugInManager.cfg"})
			{
				string at = Path.Combine(Application.StartupPath, cfg);
				if (on)
				{
					// ln -s links the name under StartupPath to the temp copy. WaitForExit makes
					// sure the link exists before Add runs.
					System.Diagnostics.Process.Start("ln", "-s " + Cfg(cfg) + " " + at).WaitForExit();
				}
				else
				{
					// Deletes only the link, not the temp copy it points to.
					File.Delete(at);
				}
			}
			if (!on)
			{
				// Reloads Preq's plug-in documents from the temp copies' own paths.
				Assert.True(Preq.Load_PlugInsDom(Cfg("PlugIns.cfg")) && Preq.Load_PlugInManagerDom(Cfg("PlugInManager.cfg")));
			}
		}

		[Fact]
		public void PlugInsManagerListsAddsThroughTheInstallerAndRemoves()
		{
			string gone = Path.Combine(dir, "Gone.dll");
			// An empty file serves as the Gone data source's dll, and removing Gone must delete
			// it.
			File.WriteAllText(gone, "");
			Edit("PlugIns.cfg", "/plugins/datasources", "<datasource name=\"Gone\" dll=\"" + gone + "\"/>");
			Edit("PlugInManager.cfg", "/plugin_manager/datasource", "<item name=\"Gone\">Gone</item>");
			// Mail.plgn is this assembly, whose Install class adds Mail when it is installed.
			File.Copy(typeof(MainWindowTests).Assembly.Location, Path.Combine(dir, "Mail.plgn"));
			Start();
			script = new MethodInvoker(AddAndRemove);
			Link(true);
			try
			{
				Command("PlugInsManager", new Answer(Manage));
			}
			finally
			{
				Link(false);
			}
			// Snapshots taken before Add, after Add and after Remove: Mail joins after Stamp, then
			// Gone leaves.
			Assert.Equal(new string[] {"Gone,Stamp,Form,Text Box,Check Box,Radio Button,List,Button,", "Gone,Stamp,Mail,Form,Text Box,Check Box,Radio Button,List,Button,",
				"Stamp,Mail,Form,Text Box,Check Box,Radio Button,List,Button,"}, lists.ToArray());
			Assert.False(File.Exists(gone));
			// The manager and the two dialogs it opened.
			Assert.Equal(3, shown.Count);
			Assert.Null(Saved(Cfg("PlugInManager.cfg"), "/plugin_manager/datasource/item"));
			Assert.Equal("Mail", Saved(Cfg("PlugIns.cfg"), "/plugins/actions/action/@name"));
		}

		[Fact]
		public void CustomiseMenusPutsTheNewActionIntoTheActionBuilder()
		{
			Edit("PlugIns.cfg", "/plugins/actions", "<action name=\"Mail\" dll=\"" + typeof(MainWindowTests).Assembly.Location + "\"/>");
			Start();
			ToolStrip strip = (ToolStrip)((Control)Field("actionBuilder1")).Controls["toolStrip1"];
			ToolStripMenuItem actions = (ToolStripMenuItem)((ToolStripDropDownItem)strip.Items["btnAdd"]).DropDownItems["menuActions"];
			// No Mail item yet: PlugIns.cfg has the action, but PlugInManager.cfg does not list
			// it.
			Assert.Empty(actions.DropDownItems);
			script = new MethodInvoker(CustomiseAndClose);
			Command("PlugInsManager", new Answer(Manage));
			Assert.Equal("Mail", Saved(Cfg("PlugInManager.cfg"), "/plugin_manager/actions/item[@name='Mail']"));
			Assert.Equal("Mail", actions.DropDownItems[0].Text);

			// Cancel ignores the new item, though the tab left before it had written it
			cancel = true;
			Command("PlugInsManager", new Answer(Manage));
			// Still one item, because the cancelled run added nothing.
			Assert.Equal(1, actions.DropDownItems.Count);
		}

		private static void Browse(Browser b, string item)
		{
			// Invokes the browser's CommandHandler with its own private bar item as sender, then
			// pumps messages so the navigation ends.
			typeof(Browser).GetMethod("CommandHandler", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b, new object[] {Private(typeof(Browser), b, item), EventArgs.Empty});
			Pump();
		}

		private void Go(Browser b, string title)
		{
			string page = Path.Combine(dir, title + ".html");
			File.WriteAllText(page, "<html><head><title>" + title + "</title></head><body>" + title + "</body></html>");
			((ComboBoxBarItem)Private(typeof(Browser), b, "Address")).TextBoxValue = new Uri(page).AbsoluteUri;
			// The address box now holds the file's URI, and Go loads it.
			Browse(b, "Go");
		}

		// Under the test host no easygen.ini lies beside StartupPath, so the item is disabled; the
		// command itself is given as the enabled item would give it.
		[Fact]
		public void ShowBrowserOpensABrowserThatGoesBackAndForward()
		{
			Start();
			Command("ShowBrowser", null);
			Browser b = (Browser)mw.ActiveMdiChild;
			Go(b, "First");
			Go(b, "Second");
			// The browser's caption follows the page title.
			Assert.Equal("Second", b.Text);
			Browse(b, "Back");
			Assert.Equal("First", b.Text);
			Assert.True(((BarItem)Private(typeof(Browser), b, "Forward")).Enabled);
			Browse(b, "Forward");
			Assert.Equal("Second", b.Text);

			// Stop is on while a page loads; then Refresh and Print are
			BarItem stop = (BarItem)Private(typeof(Browser), b, "Stop");
			object none = "";
			b.AxWebBrowser.Navigate(Path.Combine(dir, "First.html"), ref none, ref none, ref none, ref none);
			// Checked right after Navigate, before any message is pumped.
			Assert.True(stop.Enabled);
			Pump();
			Assert.False(stop.Enabled);
			Assert.True(((BarItem)Private(typeof(Browser), b, "RefreshBrowser")).Enabled);
			Assert.True(((BarItem)Private(typeof(Browser), b, "Print")).Enabled);
		}
	}
}
