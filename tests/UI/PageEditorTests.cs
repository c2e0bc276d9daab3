/*
 * Exercises the MDI PageEditor form against a throwaway project in a fresh temp folder. The
 * constructor writes index.html, its index.egp page file and p.egproj, loads them into Preq, and
 * supplies settings and plug-in XML, including a toolbox entry whose dll is this test assembly so
 * that the Tool class below plays an outside plug-in. Open creates an editor under a shown MDI
 * parent and logs each page event as a text line in events, which the tests match against. A 100
 * ms timer runs throughout and answers whatever modal dialog is open using the answer and button
 * fields, logging the dialog titles in dialogs. Commands run by reflection through the editor's
 * bar-item fields and its private CommandHandler.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Minotor.easyGen;
using Minotor.easyGen.UI;
using Xunit;

namespace Minotor.easyGen.PlugIns.Tools
{
	// Stands in for an outside ToolBox plug-in: it rewrites the page's source from the copy the
	// editor left for it.
	public class Tool
	{
		/// <summary>
		/// The Stamp tool entry loads this assembly, so this method stands for the plug-in. It
		/// rebuilds the source file from the editor's .tmp copy, adding a marker before
		/// &lt;/body&gt;: with pageId 7 it writes &lt;hr id="tool7"&gt; there.
		/// </summary>
		public DialogResult ShowDialog(XmlDocument pageDom, int pageId)
		{
			string source = pageDom.SelectSingleNode("/page/source").InnerText;
			File.WriteAllText(source, File.ReadAllText(source + ".tmp").Replace("</body>", "<hr id=\"tool" + pageId + "\"></body>"));
			// Moving the write time a minute ahead makes the file look newer than the editor's
			// copy, which is what makes the editor reload the source.
			File.SetLastWriteTime(source, DateTime.Now.AddMinutes(1));
			return DialogResult.OK;
		}
	}
}

namespace Minotor.easyGen.Tests.UI
{
	/// <summary>
	/// xUnit creates a new instance for each test and calls Dispose after it, so every test gets
	/// its own folder, MDI parent, timer and logs.
	/// </summary>
	public class PageEditorTests : IDisposable
	{
		private const string Html = "<html><body><h1>Welcome</h1><p><font face=\"Arial\">Hi</font></p><form><input type=\"text\"></form></body></html>";
		/// <summary>
		/// The "N" GUID format is 32 hex digits without hyphens, which gives each instance a unique
		/// folder name.
		/// </summary>
		private string dir = Path.Combine(Path.GetTempPath(), "pe" + Guid.NewGuid().ToString("N"));
		private string html, egp;
		private Form main = new Form();
		private Timer timer = new Timer();
		private ArrayList events = new ArrayList();
		private ArrayList dialogs = new ArrayList();
		/// <summary>
		/// Text typed into any prompt's txtValue box; tests set it before a command that asks for a
		/// name or number.
		/// </summary>
		private string answer = null;
		/// <summary>
		/// Caption of the button to press, compared with its &amp; mnemonic markers removed.
		/// </summary>
		private string button = "OK";
		/// <summary>
		/// Arguments of the last ElementChanged event; tests read the selected element through
		/// them.
		/// </summary>
		private ElementChangedEventArgs element;

		public PageEditorTests()
		{
			Directory.CreateDirectory(dir);
			html = Path.Combine(dir, "index.html");
			egp = Path.Combine(dir, "index.egp");
			File.WriteAllText(html, Html);
			File.WriteAllText(egp, "<page><name>index</name><source>" + html + "</source></page>");
			File.WriteAllText(Path.Combine(dir, "p.egproj"), "<project><name>p</name><working>" + dir + "</working><pages><page id=\"1\" modified=\"x\">" + egp + "</page></pages></project>");
			Preq.Load_ProjectDom(Path.Combine(dir, "p.egproj"));
			Preq.PageNames = new LowerCaseHash();
			Preq.PageNames.Add("index", 1);
			// Both designer warnings start at Always; tests that need other behaviour call
			// Settings again.
			Settings("Always", "Always", "");
			Preq.PlugInsDom = new XmlDocument();
			// Text Box is an internal tool whose content is the escaped HTML of a text input;
			// Stamp points at this test assembly, so it runs the Tool class above.
			Preq.PlugInsDom.LoadXml("<plugins><toolbox><tool name=\"Text Box\" dll=\"internal::\">&lt;input type=\"text\"&gt;</tool><tool name=\"Stamp\" dll=\"" + typeof(PageEditorTests).Assembly.Location + "\"/></toolbox></plugins>");
			Preq.PlugInManagerDom = new XmlDocument();
			// Toolbar layout: Text Box, a separator, then a More drop-down holding Stamp.
			// ClickTool relies on the drop-down being item 2.
			Preq.PlugInManagerDom.LoadXml("<plugin_manager><toolbox><item name=\"Text Box\">Text Box</item><item>-</item><item><parent>More</parent><item name=\"Stamp\">Stamp</item></item></toolbox></plugin_manager>");
			// The editors are created with main as their parent, and Dispose finds them through
			// MdiChildren, so main must be an MDI container.
			main.IsMdiContainer = true;
			main.Show();
			timer.Interval = 100;
			timer.Tick += new EventHandler(AnswerDialogs);
			timer.Start();
		}

		public void Dispose()
		{
			timer.Stop();
			// ForceClose is used because Close on a modified page stops for the Close Page prompt.
			foreach (Form f in main.MdiChildren)
			{
				((PageEditor)f).ForceClose();
			}
			main.Dispose();
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Replaces SettingsDom on each call. Its fonts_list is where the inspector's face choices
		/// such as Verdana come from.
		/// </summary>
		private static void Settings(string warnForm, string warnId, string editor)
		{
			Preq.SettingsDom = new XmlDocument();
			Preq.SettingsDom.LoadXml("<settings><designer><warn_form>" + warnForm + "</warn_form><warn_id>" + warnId + "</warn_id></designer>" +
				"<editor><font>Courier New</font><size>10</size><show_line_numbers/></editor><external_editor>" + editor + "</external_editor>" +
				"<fonts_list><font>Arial, Helvetica</font><font>Verdana</font></fonts_list></settings>");
		}

		// Answers every modal dialog: types the answer into a prompt and clicks the chosen button.
		private void AnswerDialogs(object sender, EventArgs e)
		{
			// The forms are copied first because clicking a dialog's button closes it, which
			// changes OpenForms during the loop.
			foreach (Form f in new ArrayList(Application.OpenForms))
			{
				if (f.Modal)
				{
					// The title is logged on every tick that the dialog is still open, so a dialog
					// that outlives one tick is counted again.
					dialogs.Add(f.Text);
					// The search is recursive, so a prompt's value box is found even inside
					// containers; a dialog without one gets no text.
					Control[] value = f.Controls.Find("txtValue", true);
					if (value.Length > 0)
					{
						value[0].Text = answer;
					}
					// Only the dialog's top-level controls are checked for the button to press.
					foreach (Control c in f.Controls)
					{
						if (c is Button && c.Text.Replace("&", "") == button)
						{
							((Button)c).PerformClick();
						}
					}
				}
			}
		}

		private PageEditor Open()
		{
			XmlDocument dom = new XmlDocument();
			dom.Load(egp);
			PageEditor pe = new PageEditor(main, File.ReadAllText(html), dom, 1);
			pe.ElementChanged += new ElementChangedEventHandler(pe_ElementChanged);
			pe.PageOpened += new PageOpenedEventHandler(pe_PageOpened);
			pe.PageSaved += new PageSavedEventHandler(pe_PageSaved);
			pe.PageClosed += new PageClosedEventHandler(pe_PageClosed);
			pe.ContentChanged += new ContentChangedEventHandler(pe_ContentChanged);
			pe.PageSavedAs += new PageSavedAsEventHandler(pe_PageSavedAs);
			pe.Show();
			// Runs the queued window messages so the editor has finished loading, and PageOpened
			// has been logged, before the test acts on it.
			Application.DoEvents();
			return pe;
		}

		private void pe_ElementChanged(object sender, ElementChangedEventArgs e)
		{
			element = e;
		}

		private void pe_PageOpened(object sender, PageOpenedEventArgs e)
		{
			events.Add("PageOpened:" + e.PageName + ":" + e.PageId);
		}

		private void pe_PageSaved(object sender, PageSavedEventArgs e)
		{
			events.Add("PageSaved:" + e.PageName + ":" + e.PageFilename);
		}

		private void pe_PageClosed(object sender, PageClosedEventArgs e)
		{
			events.Add("PageClosed:" + e.PageName);
		}

		private void pe_ContentChanged(object sender, ContentChangedEventArgs e)
		{
			// Logs the caption at the moment the event fires, so a test can tell whether the
			// caption changed before or after the event.
			events.Add("ContentChanged:" + e.PageName + ":" + ((Form)sender).Text);
		}

		private void pe_PageSavedAs(object sender, PageSavedAsEventArgs e)
		{
			events.Add("PageSavedAs:" + e.OldName + ":" + e.PageId + ":" + e.PageName + ":" + e.PageFilename);
		}

		private static Control Part(Control c, string name)
		{
			// Takes the first match at any depth; a missing name throws IndexOutOfRangeException.
			return c.Controls.Find(name, true)[0];
		}

		// Runs a command as its bar item would: through the editor's CommandHandler.
		private static void Click(PageEditor pe, string item)
		{
			object bi = typeof(PageEditor).GetField(item, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pe);
			// The bar item itself is passed as the sender, which is how CommandHandler tells the
			// commands apart.
			typeof(PageEditor).GetMethod("CommandHandler", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pe, new object[] {bi, EventArgs.Empty});
		}

		/// <summary>
		/// Depth-first search that returns the first node, in tree order, whose text begins with
		/// start; for example "&lt;h1" finds the page's first h1.
		/// </summary>
		private static TreeNode Find(TreeNodeCollection nodes, string start)
		{
			foreach (TreeNode tn in nodes)
			{
				if (tn.Text.StartsWith(start))
				{
					return tn;
				}
				TreeNode found = Find(tn.Nodes, start);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private static void Select(PageEditor pe, string start)
		{
			TreeView tree = (TreeView)Part(pe, "treeElements");
			// Changing the selected node makes the editor raise ElementChanged with the chosen
			// element.
			tree.SelectedNode = Find(tree.Nodes, start);
		}

		private static void Mode(PageEditor pe, int mode)
		{
			((TabControl)Part(pe, "tabControl1")).SelectedIndex = mode;
		}

		private void SetAttribute(string name, string value)
		{
			// Sets the value through its PropertyDescriptor, the way a property grid would, so the
			// editor's own attribute handling runs.
			TypeDescriptor.GetProperties(element.Properties)[name].SetValue(element.Properties, value);
		}

		private static void ClickTool(Minotor.easyGen.UI.ToolBox tb, string name)
		{
			ToolStripItemCollection items = ((ToolStrip)Part(tb, "toolStrip1")).Items;
			// A tool is looked up by name among the top-level items first, then inside the More
			// drop-down.
			ToolStripItem item = items[name] != null ? items[name] : ((ToolStripMenuItem)items[2]).DropDownItems[name];
			item.PerformClick();
		}

		[Fact]
		public void AnAttributeEditedInTheInspectorMarksThePageAndChangesItsHtml()
		{
			PageEditor pe = Open();
			Assert.Contains("PageOpened:index:1", events.ToArray());
			Select(pe, "<font");
			Assert.Equal("font", element.TagName);
			// The face attribute's standard values include the fonts from the settings'
			// fonts_list.
			Assert.True(new ArrayList(TypeDescriptor.GetProperties(element.Properties)["face"].Converter.GetStandardValues()).Contains("Verdana"));

			SetAttribute("id", "greet");
			SetAttribute("face", "Verdana");
			// Commits the inspector edits; the caption then gains the " *" modified marker.
			pe.PageEdited();

			Assert.Equal("index *", pe.Text);
			// Attributes are written face first, then id.
			Assert.Contains("<font face=\"Verdana\" id=\"greet\">Hi</font>", pe.PageDocumentSource);
			Assert.Equal("greet", element.ElementId);
			Assert.Contains("ContentChanged:index:index *", events.ToArray());
			Mode(pe, 1);
			Assert.Contains("id=\"greet\"", ((RichTextBox)Part(pe, "txtSource")).Text);
		}

		[Fact]
		public void UpdatePageNameRenamesThePageWhileTheCaptionStillShowsTheOldName()
		{
			PageEditor pe = Open();
			Click(pe, "PageProperties");
			// Page properties have no element attributes; the page-level editor comes through
			// PropertyPage instead.
			Assert.Null(element.Properties);
			((PageProperties)element.PropertyPage).Name = "home";

			pe.UpdatePageName();

			// The event carries the new name while the logged caption is still the old one, so
			// ContentChanged fires before the caption is updated.
			Assert.Contains("ContentChanged:home:index", events.ToArray());
			Assert.Equal("home *", pe.Text);
			Assert.Equal("home", pe.PageDom.SelectSingleNode("/page/name").InnerText);
		}

		[Fact]
		public void SavePageWritesTheHtmlAndThePageFile()
		{
			PageEditor pe = Open();
			Select(pe, "<h1");
			SetAttribute("id", "title");
			pe.PageEdited();

			pe.SavePage();

			Assert.Equal("index", pe.Text);
			Assert.Contains("<h1 id=\"title\">", File.ReadAllText(html));
			Assert.Contains("PageSaved:index:" + egp, events.ToArray());
			Assert.Equal(egp, pe.DomURI);
		}

		[Fact]
		public void SaveTmpPageWritesOnlyTheTemporaryCopy()
		{
			PageEditor pe = Open();
			pe.InsertHtml("<hr>");

			pe.SaveTmpPage();

			// The temporary copy sits next to the source as html + ".tmp".
			Assert.Contains("<hr>", File.ReadAllText(html + ".tmp"));
			Assert.Equal(Html, File.ReadAllText(html));
			Assert.Equal("index *", pe.Text);
		}

		[Fact]
		public void UpdateSourceReloadsTheSourceOnlyWhenItsFileChanged()
		{
			PageEditor pe = Open();
			pe.InsertHtml("<hr>");
			// The file is unchanged here, so UpdateSource keeps the inserted <hr> rather than
			// reloading.
			pe.UpdateSource();
			Assert.Contains("<hr>", pe.PageDocumentSource);

			File.WriteAllText(html, "<html><body><p>changed</p></body></html>");
			// The newer write time is what makes the second UpdateSource replace the editor's
			// content with the file.
			File.SetLastWriteTime(html, DateTime.Now.AddMinutes(1));
			pe.UpdateSource();

			Assert.Equal("<html><body><p>changed</p></body></html>", pe.PageDocumentSource);
		}

		[Fact]
		public void ClosingAModifiedPageAsksAndCancelKeepsItOpenWhileForceCloseDoesNot()
		{
			PageEditor pe = Open();
			pe.InsertHtml("<hr>");
			button = "Cancel";
			pe.Close();
			Assert.True(pe.Visible);
			Assert.Equal(new string[] {"Close Page"}, dialogs.ToArray());

			pe.ForceClose();

			Assert.False(pe.Visible);
			Assert.Single(dialogs);
			Assert.Contains("PageClosed:index", events.ToArray());
			// Neither closing path saved the edit to disk.
			Assert.Equal(Html, File.ReadAllText(html));
		}

		[Theory]
		[InlineData("Always", 2)]
		[InlineData("Once", 1)]
		[InlineData("Never", 0)]
		public void AToolBoxInputOutsideAFormWarnsAsSet(string warnForm, int warnings)
		{
			// warn_id is off, so only the outside-a-form warnings are counted. The first click,
			// made before an editor is attached, inserts nothing; the two clicks on h1 can warn,
			// while the one inside the form does not. So Always gives 2 warnings, Once gives 1 and
			// Never gives 0.
			Settings(warnForm, "Never", "");
			PageEditor pe = Open();
			Minotor.easyGen.UI.ToolBox tb = new Minotor.easyGen.UI.ToolBox();
			ClickTool(tb, "Text Box");
			tb.Editor = pe;
			tb.PageDom = pe.PageDom;
			tb.PageId = pe.PageId;
			Select(pe, "<h1");
			ClickTool(tb, "Text Box");
			// h1 is selected again because inserting the input selects the new element.
			Select(pe, "<h1");
			ClickTool(tb, "Text Box");
			Select(pe, "<form");
			ClickTool(tb, "Text Box");

			Assert.Equal(warnings, dialogs.Count);
			Assert.Contains("<h1>Welcome<input type=\"text\"><input type=\"text\"></h1>", pe.PageDocumentSource);
			// The form already held one input, so a single insertion makes two.
			Assert.Contains("<form><input type=\"text\"><input type=\"text\"></form>", pe.PageDocumentSource);
			Assert.Equal("input", element.TagName);
		}

		[Fact]
		public void AnExternalToolRunsOnTheTemporaryCopyAndTheEditorReloads()
		{
			PageEditor pe = Open();
			Minotor.easyGen.UI.ToolBox tb = new Minotor.easyGen.UI.ToolBox();
			tb.Editor = pe;
			tb.PageDom = pe.PageDom;
			tb.PageId = 7;
			// Unsaved content that shows up in the reloaded source proves the tool read a copy
			// written just before it ran.
			pe.InsertHtml("<p>unsaved</p>");

			ClickTool(tb, "Stamp");

			Assert.Contains("<p>unsaved</p><hr id=\"tool7\"></body>", pe.PageDocumentSource);
		}

		[Fact]
		public void SaveAsMakesANewPageInTheProject()
		{
			PageEditor pe = Open();
			answer = "index";
			Click(pe, "SaveAs");
			// A name that is already taken is refused: two Save As dialogs are logged and the
			// project keeps its single page.
			Assert.Equal(new string[] {"Save As", "Save As"}, dialogs.ToArray());
			Assert.Equal(1, Preq.ProjectDom.SelectNodes("/project/pages/page").Count);
			// The files of a page renamed in the inspector keep its old name; they are not overwritten.
			string before = File.ReadAllText(Path.Combine(dir, "p.egproj"));
			File.WriteAllText(Path.Combine(dir, "home.html"), "home");
			answer = "home";
			Click(pe, "SaveAs");
			Assert.Equal(4, dialogs.Count);
			Assert.Equal("home", File.ReadAllText(Path.Combine(dir, "home.html")));
			Assert.False(File.Exists(Path.Combine(dir, "home.egp")));
			Assert.Equal(before, File.ReadAllText(Path.Combine(dir, "p.egproj")));

			answer = "contact";
			Click(pe, "SaveAs");

			string contact = Path.Combine(dir, "contact.egp");
			// The saved copy becomes page 2, the next id after index, and the editor switches to
			// it.
			Assert.Contains("PageSavedAs:index:2:contact:" + contact, events.ToArray());
			Assert.Equal(Html, File.ReadAllText(Path.Combine(dir, "contact.html")));
			Assert.Equal(contact, pe.DomURI);
			Assert.Equal("contact", pe.Text);
			XmlDocument project = new XmlDocument();
			project.Load(Path.Combine(dir, "p.egproj"));
			Assert.Equal(contact, project.SelectSingleNode("/project/pages/page[@id='2']").InnerText);
		}

		[Fact]
		public void SaveAsTemplateWritesTheHtmlIntoTheTemplatesFolder()
		{
			PageEditor pe = Open();
			answer = "t" + Guid.NewGuid().ToString("N");
			// A random name keeps this template from clashing with existing ones, and the file is
			// deleted afterwards.
			string template = Path.Combine(Path.Combine(Application.StartupPath, "Templates"), answer + ".html");

			Click(pe, "SaveAsTemplate");

			Assert.Equal(Html, File.ReadAllText(template));
			File.Delete(template);
		}

		[Fact]
		public void UndoAndRedoWorkInBothModesAndGoToFindsALine()
		{
			PageEditor pe = Open();
			pe.InsertHtml("<hr>");
			Click(pe, "Undo");
			Assert.Equal(Html, pe.PageDocumentSource);
			Click(pe, "Redo");
			Assert.Contains("<hr>", pe.PageDocumentSource);

			Settings("Never", "Never", "");
			Mode(pe, 1);
			RichTextBox text = (RichTextBox)Part(pe, "txtSource");
			string before = text.Text;
			// Typing through the selection, not assigning Text, makes the edit one that the
			// editor's Undo and Redo handle.
			text.Select(0, 0);
			text.SelectedText = "<!-- x -->";
			Click(pe, "Undo");
			Assert.Equal(before, text.Text);
			Click(pe, "Redo");
			Assert.Equal("<!-- x -->" + before, text.Text);

			text.Text = "a\nb\nc";
			answer = "3";
			Click(pe, "Goto");
			Assert.Equal(4, text.SelectionStart);
		}

		[Fact]
		public void TheExternalEditorOpensTheSourceSavedFirst()
		{
			// touch updates the write time of the file it is given. The time is first set five
			// minutes back, then polled for up to 50 × 100 ms, showing that the editor launched
			// with the page's html file.
			Settings("Never", "Never", "/usr/bin/touch");
			PageEditor pe = Open();
			File.SetLastWriteTime(html, DateTime.Now.AddMinutes(-5));
			Click(pe, "ExternalEditor");
			for (int i = 0; i < 50 && File.GetLastWriteTime(html) < DateTime.Now.AddMinutes(-1); i++)
			{
				System.Threading.Thread.Sleep(100);
			}
			Assert.True(File.GetLastWriteTime(html) > DateTime.Now.AddMinutes(-1));

			// true exits without touching anything, so the saved marker and the <hr> on disk can
			// only come from the save the editor makes before launching.
			Settings("Never", "Never", "/bin/true");
			pe.InsertHtml("<hr>");
			Click(pe, "ExternalEditor");

			Assert.Equal("index", pe.Text);
			Assert.Contains("<hr>", File.ReadAllText(html));
		}
	}
}
