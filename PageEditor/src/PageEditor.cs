/*
 * Hosts one page as an MDI child with two views of the same HTML: a tree of parsed nodes in design
 * mode (editMode 0) and the source text in HTML mode (editMode 1). Switching tabs converts between
 * them, serialising the tree into the text box or reparsing the text into html. PageDocumentSource
 * reads from whichever view is current. One list of whole-page HTML strings drives undo and redo
 * in both modes. Saving writes the HTML to the source path and the page document to its .egp. The
 * source file's write time is kept so a change made outside is reloaded when this window or the
 * main window is activated.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using HtmlAgilityPack;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Minotor.easyGen;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// MDI child editing one page: the design mode shows a tree of the page's HTML elements, the
	/// HTML mode its source text. PageDom is the page file (.egp); /page/source names the HTML.
	/// </summary>
	public class PageEditor : System.Windows.Forms.Form
	{
		private Syncfusion.Windows.Forms.Tools.XPMenus.ChildFrameBarManager childFrameBarManager1;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar bar1;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem FileMenu;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem EditMenu;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem ProjectMenu;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Save;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem SaveAs;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem SaveAsTemplate;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem CloseDoc;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Print;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Undo;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Redo;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Cut;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Copy;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Paste;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Delete;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem SelectAll;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Goto;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem ExternalEditor;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem PageProperties;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabDesign;
		private System.Windows.Forms.TabPage tabHtml;
		private System.Windows.Forms.TreeView treeElements;
		private System.Windows.Forms.RichTextBox txtSource;
		private System.Windows.Forms.Panel lineNumbers;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// /page/name and /page/source are read from this document on each use rather than cached.
		/// </summary>
		private XmlDocument pageDom;
		private int pageId;
		/// <summary>
		/// Replaced whole on every parse, so HtmlNode references taken before a reparse no longer
		/// belong to it.
		/// </summary>
		private HtmlAgilityPack.HtmlDocument html;
		private PageProperties pageProperties;
		/// <summary>
		/// Always an element or null; SelectElement keeps it, properties and elementId in step.
		/// </summary>
		private HtmlNode selected;
		private ElementProperties properties;
		/// <summary>
		/// The id last reported with ElementChanged; PageEdited compares against it to notice an id
		/// change.
		/// </summary>
		private string elementId;
		/// <summary>
		/// 0 is the Design tab and 1 the HTML tab, matching tabControl1.SelectedIndex once a switch
		/// is done.
		/// </summary>
		private int editMode = 0;
		private bool modified = false;
		private bool forceClose = false;
		/// <summary>
		/// Makes PageOpened fire only on the first activation.
		/// </summary>
		private bool opened = false;
		/// <summary>
		/// True while ShowSource fills the text box, so the TextChanged this causes is not taken as
		/// typing.
		/// </summary>
		private bool loading = false;
		/// <summary>
		/// Remember that a warning was shown, for the Once setting that Warn reads.
		/// </summary>
		private bool idWarned = false;
		private bool formWarned = false;
		/// <summary>
		/// Write time of the source file when the editor last read or wrote it; UpdateSource
		/// compares against it.
		/// </summary>
		private DateTime sourceTime;
		// Undo in both modes: the page's HTML after each change; historyIndex is the one shown.
		private ArrayList history = new ArrayList();
		private int historyIndex = 0;
		/// <summary>
		/// The history entry the current typing burst overwrites, or -1 before any typing.
		/// </summary>
		private int typingIndex = -1;
		private DateTime lastTyping;
		/// <summary>
		/// The printed text split into lines, with the index of the next line, kept across
		/// PrintPage calls.
		/// </summary>
		private string[] printLines;
		private int printLine;

		public event ElementChangedEventHandler ElementChanged;
		public event PageOpenedEventHandler PageOpened;
		public event PageSavedEventHandler PageSaved;
		public event PageClosedEventHandler PageClosed;
		public event PageActivatedEventHandler PageActivated;
		public event ContentChangedEventHandler ContentChanged;
		public event EditorModeChangedEventHandler EditorModeChanged;
		public event PageSavedAsEventHandler PageSavedAs;
		public event MessageEventHandler Message;

		public PageEditor(Form parent, string html, XmlDocument dom, int id)
		{
			InitializeComponent();
			this.MdiParent = parent;
			// Subscribed here and removed in OnClosed.
			parent.Activated += new EventHandler(parent_Activated);
			pageDom = dom;
			pageId = id;
			pageProperties = new PageProperties(PageName);
			// The size is parsed with the invariant culture, so the setting uses '.' as its
			// decimal point on any locale.
			txtSource.Font = new Font(Setting("editor/font"), float.Parse(Setting("editor/size"), CultureInfo.InvariantCulture));
			lineNumbers.Visible = Preq.SettingsDom.SelectSingleNode("/settings/editor/show_line_numbers") != null;
			// An empty external editor setting disables the menu item.
			ExternalEditor.Enabled = Setting("external_editor") != "";
			LoadHtml(html);
			// The write time is taken after loading, so the UpdateSource of the first activation
			// does not reload the page just opened.
			ReadSourceTime();
			UpdateCaption();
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
			this.components = new System.ComponentModel.Container();
			this.childFrameBarManager1 = new Syncfusion.Windows.Forms.Tools.XPMenus.ChildFrameBarManager(this.components, this);
			this.bar1 = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.childFrameBarManager1, "Main");
			this.FileMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.EditMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.ProjectMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.Save = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.SaveAs = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.SaveAsTemplate = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.CloseDoc = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Print = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Undo = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Redo = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Cut = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Copy = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Paste = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Delete = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.SelectAll = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Goto = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.ExternalEditor = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.PageProperties = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabDesign = new System.Windows.Forms.TabPage();
			this.tabHtml = new System.Windows.Forms.TabPage();
			this.treeElements = new System.Windows.Forms.TreeView();
			this.txtSource = new System.Windows.Forms.RichTextBox();
			this.lineNumbers = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.childFrameBarManager1)).BeginInit();
			this.tabControl1.SuspendLayout();
			this.tabDesign.SuspendLayout();
			this.tabHtml.SuspendLayout();
			this.SuspendLayout();
			// 
			// childFrameBarManager1
			// 
			this.childFrameBarManager1.Bars.Add(this.bar1);
			this.childFrameBarManager1.Form = this;
			this.childFrameBarManager1.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																				this.FileMenu,
																				this.EditMenu,
																				this.ProjectMenu,
																				this.Save,
																				this.SaveAs,
																				this.SaveAsTemplate,
																				this.CloseDoc,
																				this.Print,
																				this.Undo,
																				this.Redo,
																				this.Cut,
																				this.Copy,
																				this.Paste,
																				this.Delete,
																				this.SelectAll,
																				this.Goto,
																				this.ExternalEditor,
																				this.PageProperties});
			// 
			// bar1
			// 
			this.bar1.BarName = "Main";
			this.bar1.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.IsMainMenu | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.Visible)));
			this.bar1.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																this.FileMenu,
																this.EditMenu,
																this.ProjectMenu});
			this.bar1.Manager = this.childFrameBarManager1;
			// 
			// FileMenu
			// 
			this.FileMenu.ID = "File";
			this.FileMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																	this.CloseDoc,
																	this.Save,
																	this.SaveAs,
																	this.SaveAsTemplate,
																	this.Print});
			this.FileMenu.Text = "&File";
			// 
			// CloseDoc
			// 
			this.CloseDoc.ID = "Close";
			this.CloseDoc.Text = "&Close";
			this.CloseDoc.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Save
			// 
			this.Save.ID = "Save";
			this.Save.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.Save.Text = "&Save";
			this.Save.Click += new System.EventHandler(this.CommandHandler);
			// 
			// SaveAs
			// 
			this.SaveAs.ID = "Save As";
			this.SaveAs.Text = "Save &As...";
			this.SaveAs.Click += new System.EventHandler(this.CommandHandler);
			// 
			// SaveAsTemplate
			// 
			this.SaveAsTemplate.ID = "Save as Template";
			this.SaveAsTemplate.Text = "Save as &Template";
			this.SaveAsTemplate.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Print
			// 
			this.Print.ID = "Print";
			this.Print.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.Print.Text = "&Print...";
			this.Print.Click += new System.EventHandler(this.CommandHandler);
			// 
			// EditMenu
			// 
			this.EditMenu.ID = "Edit";
			this.EditMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																	this.Undo,
																	this.Redo,
																	this.Cut,
																	this.Copy,
																	this.Paste,
																	this.Delete,
																	this.SelectAll,
																	this.Goto,
																	this.ExternalEditor});
			this.EditMenu.Text = "&Edit";
			// 
			// Undo
			// 
			this.Undo.ID = "Can\'t Undo";
			this.Undo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.Undo.Text = "&Undo";
			this.Undo.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Redo
			// 
			this.Redo.ID = "Can\'t Redo";
			this.Redo.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
			this.Redo.Text = "&Redo";
			this.Redo.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Cut
			// 
			this.Cut.ID = "Cut";
			this.Cut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.Cut.Text = "Cu&t";
			this.Cut.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Copy
			// 
			this.Copy.ID = "Copy";
			this.Copy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.Copy.Text = "&Copy";
			this.Copy.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Paste
			// 
			this.Paste.ID = "Paste";
			this.Paste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.Paste.Text = "&Paste";
			this.Paste.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Delete
			// 
			this.Delete.ID = "Delete";
			this.Delete.Text = "&Delete";
			this.Delete.Click += new System.EventHandler(this.CommandHandler);
			// 
			// SelectAll
			// 
			this.SelectAll.ID = "Select All";
			this.SelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.SelectAll.Text = "Select &All";
			this.SelectAll.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Goto
			// 
			this.Goto.ID = "Go To...";
			this.Goto.Shortcut = System.Windows.Forms.Shortcut.CtrlG;
			this.Goto.Text = "Go To...";
			this.Goto.Click += new System.EventHandler(this.CommandHandler);
			// 
			// ExternalEditor
			// 
			this.ExternalEditor.ID = "External Editor";
			this.ExternalEditor.Text = "Open in E&xternal Editor";
			this.ExternalEditor.Click += new System.EventHandler(this.CommandHandler);
			// 
			// ProjectMenu
			// 
			this.ProjectMenu.ID = "Project";
			this.ProjectMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																	this.PageProperties});
			this.ProjectMenu.Text = "&Project";
			// 
			// PageProperties
			// 
			this.PageProperties.ID = "Page Properties";
			this.PageProperties.Text = "&Page Properties...";
			this.PageProperties.Click += new System.EventHandler(this.CommandHandler);
			// 
			// tabControl1
			// 
			this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.tabControl1.Controls.Add(this.tabDesign);
			this.tabControl1.Controls.Add(this.tabHtml);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.TabIndex = 0;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabDesign
			// 
			this.tabDesign.Controls.Add(this.treeElements);
			this.tabDesign.Name = "tabDesign";
			this.tabDesign.Text = "Design";
			// 
			// treeElements
			// 
			this.treeElements.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeElements.HideSelection = false;
			this.treeElements.Name = "treeElements";
			this.treeElements.TabIndex = 0;
			this.treeElements.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeElements_AfterSelect);
			// 
			// tabHtml
			// 
			this.tabHtml.Controls.Add(this.txtSource);
			this.tabHtml.Controls.Add(this.lineNumbers);
			this.tabHtml.Name = "tabHtml";
			this.tabHtml.Text = "HTML";
			// 
			// txtSource
			// 
			this.txtSource.AcceptsTab = true;
			this.txtSource.DetectUrls = false;
			this.txtSource.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtSource.HideSelection = false;
			this.txtSource.Name = "txtSource";
			this.txtSource.ShortcutsEnabled = false;
			this.txtSource.TabIndex = 0;
			this.txtSource.WordWrap = false;
			this.txtSource.TextChanged += new System.EventHandler(this.txtSource_TextChanged);
			this.txtSource.VScroll += new System.EventHandler(this.txtSource_VScroll);
			// 
			// lineNumbers
			// 
			this.lineNumbers.Dock = System.Windows.Forms.DockStyle.Left;
			this.lineNumbers.Name = "lineNumbers";
			this.lineNumbers.Width = 40;
			this.lineNumbers.Paint += new System.Windows.Forms.PaintEventHandler(this.lineNumbers_Paint);
			// 
			// PageEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 400);
			this.Controls.Add(this.tabControl1);
			this.Name = "PageEditor";
			this.Text = "PageEditor";
			((System.ComponentModel.ISupportInitialize)(this.childFrameBarManager1)).EndInit();
			this.tabDesign.ResumeLayout(false);
			this.tabHtml.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Page
		public XmlDocument PageDom
		{
			get { return pageDom; }
		}

		public int PageId
		{
			get { return pageId; }
		}

		/// <summary>
		/// The page file's path: where PageDom was loaded from, else the project's entry for it.
		/// </summary>
		public string DomURI
		{
			get
			{
				// BaseURI is empty for a document not loaded from a file; the project's page entry
				// for pageId then gives the path.
				if (pageDom.BaseURI != "")
				{
					return new Uri(pageDom.BaseURI).LocalPath;
				}
				return Preq.ProjectDom.SelectSingleNode("/project/pages/page[@id='" + pageId + "']").InnerText;
			}
		}

		/// <summary>
		/// The page's HTML as it is now in the editor.
		/// </summary>
		public string PageDocumentSource
		{
			get
			{
				// In HTML mode the text box may hold edits not yet parsed into html, so it is the
				// current source.
				if (editMode == 1)
				{
					return txtSource.Text;
				}
				return html.DocumentNode.OuterHtml;
			}
		}

		private string PageName
		{
			get { return pageDom.SelectSingleNode("/page/name").InnerText; }
		}

		private string Source
		{
			get { return pageDom.SelectSingleNode("/page/source").InnerText; }
		}

		private static string Setting(string path)
		{
			// SelectSingleNode gives null for an absent path, so every setting read through here
			// must exist in the settings document.
			return Preq.SettingsDom.SelectSingleNode("/settings/" + path).InnerText;
		}

		private void UpdateCaption()
		{
			this.Text = PageName + (modified ? " *" : "");
		}

		private void ReadSourceTime()
		{
			if (File.Exists(Source))
			{
				sourceTime = File.GetLastWriteTime(Source);
			}
		}

		private void WriteFile(string path, string text)
		{
			// The false argument overwrites an existing file rather than appending.
			StreamWriter sw = new StreamWriter(path, false);
			sw.Write(text);
			sw.Close();
		}

		/// <summary>
		/// Takes a change made to the page from outside (the inspector's attribute edit, the
		/// action builder's commands) into the page, marks it modified and raises ContentChanged.
		/// </summary>
		public void PageEdited()
		{
			if (editMode == 0 && selected != null)
			{
				// The tree label follows edits to the element's id.
				treeElements.SelectedNode.Text = Label(selected);
				if (selected.GetAttributeValue("id", null) != elementId)
				{
					// The action builder follows the element's new id.
					elementId = selected.GetAttributeValue("id", null);
					OnElementChanged();
				}
			}
			// In design mode this also records the new HTML as an undo step.
			Changed();
		}

		/// <summary>
		/// Takes the name edited in the page's properties into /page/name and the caption.
		/// ContentChanged carries the new name while the caption still shows the old one.
		/// </summary>
		public void UpdatePageName()
		{
			string name = pageProperties.Name;
			pageDom.SelectSingleNode("/page/name").InnerText = name;
			// Only the modified flag changes; no undo step is recorded, since the name is kept in
			// PageDom and not in the HTML.
			modified = true;
			if (ContentChanged != null)
			{
				ContentChanged(this, new ContentChangedEventArgs(name));
			}
			UpdateCaption();
		}

		/// <summary>
		/// Writes the HTML to /page/source and PageDom to DomURI.
		/// </summary>
		public void SavePage()
		{
			OnMessage("Saving " + PageName + "...");
			// The source is written before the page file. ReadSourceTime afterwards keeps this
			// write from being taken later as an outside change and reloaded.
			WriteFile(Source, PageDocumentSource);
			pageDom.Save(DomURI);
			ReadSourceTime();
			modified = false;
			UpdateCaption();
			if (PageSaved != null)
			{
				PageSaved(this, new PageSavedEventArgs(PageName, DomURI));
			}
		}

		/// <summary>
		/// Writes the current HTML to the source path plus ".tmp" for plug-ins to read.
		/// </summary>
		public void SaveTmpPage()
		{
			WriteFile(Source + ".tmp", PageDocumentSource);
		}

		/// <summary>
		/// Reloads the source when its file was written since the editor read it.
		/// </summary>
		public void UpdateSource()
		{
			// Any difference in write time, earlier or later, counts as changed.
			if (File.Exists(Source) && File.GetLastWriteTime(Source) != sourceTime)
			{
				StreamReader sr = new StreamReader(Source);
				string text = sr.ReadToEnd();
				sr.Close();
				ReadSourceTime();
				// LoadHtml also clears the undo history, leaving the reloaded text as its only
				// entry.
				LoadHtml(text);
				if (editMode == 0)
				{
					// The old selection belonged to the replaced html document, so it is cleared.
					SelectElement(null);
				}
				OnMessage("Reloaded " + Source);
			}
		}

		/// <summary>
		/// Closes without asking to save.
		/// </summary>
		public void ForceClose()
		{
			// OnClosing reads this to skip the save prompt.
			forceClose = true;
			this.Close();
		}

		private void SavePageAs(string name)
		{
			if (PageExists(name))
			{
				MessageBox.Show("A page called '" + name + "' is already in the project.", "Save As", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			string oldName = PageName;
			string working = Preq.ProjectDom.SelectSingleNode("/project/working").InnerText;
			string egp = Path.Combine(working, name + ".egp");
			// The name and source path are changed before anything is written, so WriteFile below
			// writes the new .html in the working folder.
			pageDom.SelectSingleNode("/page/name").InnerText = name;
			pageDom.SelectSingleNode("/page/source").InnerText = Path.Combine(working, name + ".html");
			pageProperties.Name = name;
			// A new project entry is appended; the entry of the page saved from stays.
			pageId = AddPage(name, egp);
			Preq.Save_ProjectDom();

			WriteFile(Source, PageDocumentSource);
			pageDom.Save(egp);
			// Loading the saved file makes DomURI follow it; the dock panels keep this document.
			pageDom.Load(egp);
			ReadSourceTime();
			modified = false;
			UpdateCaption();
			if (PageSavedAs != null)
			{
				PageSavedAs(this, new PageSavedAsEventArgs(oldName, pageId, name, egp));
			}
		}

		/// <summary>
		/// A page name is taken when the project has a page of that name or its .egp or .html is in the working folder.
		/// </summary>
		public static bool PageExists(string name)
		{
			string working = Preq.ProjectDom.SelectSingleNode("/project/working").InnerText;
			return Preq.PageNames.Contains(name) || File.Exists(Path.Combine(working, name + ".egp")) || File.Exists(Path.Combine(working, name + ".html"));
		}

		/// <summary>
		/// Adds /project/pages/page (next id, today's date, the .egp path) and the page name; returns the id.
		/// </summary>
		public static int AddPage(string name, string domFilename)
		{
			// Example: page ids 1, 4 and 2 give a maximum of 4, so the new page gets 5; with no
			// pages the first id is 1. Every page element must carry an integer id, or int.Parse
			// throws.
			int id = 0;
			foreach (XmlNode n in Preq.ProjectDom.SelectNodes("/project/pages/page"))
			{
				int i = int.Parse(n.Attributes["id"].Value);
				id = (i > id) ? i : id;
			}
			id++;
			XmlElement xPage = Preq.ProjectDom.CreateElement("page");
			xPage.SetAttribute("id", id.ToString());
			xPage.SetAttribute("modified", DateTime.Now.ToLongDateString());
			xPage.InnerText = domFilename;
			Preq.ProjectDom.SelectSingleNode("/project/pages").AppendChild(xPage);
			Preq.PageNames[name] = id;
			return id;
		}

		private void SaveTemplate(string name)
		{
			string folder = Path.Combine(Application.StartupPath, "Templates");
			// CreateDirectory does nothing when the folder exists, and a template of the same name
			// is overwritten.
			Directory.CreateDirectory(folder);
			WriteFile(Path.Combine(folder, name + ".html"), PageDocumentSource);
			OnMessage("Template " + name + " saved");
		}
		#endregion

		#region Design mode
		private void LoadHtml(string text)
		{
			ParseHtml(text);
			// Loading starts a fresh history whose only entry is the loaded text, so Undo cannot
			// go back past it.
			history.Clear();
			history.Add(text);
			historyIndex = 0;
			if (editMode == 1)
			{
				ShowSource(text);
			}
		}

		private void ParseHtml(string text)
		{
			html = new HtmlAgilityPack.HtmlDocument();
			// Keeps the tag names' original case when html is written back out.
			html.OptionOutputOriginalCase = true;
			html.LoadHtml(text);
			BuildTree();
		}

		private void BuildTree()
		{
			// BeginUpdate and EndUpdate stop the tree repainting as each node is added.
			treeElements.BeginUpdate();
			treeElements.Nodes.Clear();
			AddNodes(html.DocumentNode, treeElements.Nodes);
			treeElements.ExpandAll();
			treeElements.EndUpdate();
		}

		private void AddNodes(HtmlNode parent, TreeNodeCollection nodes)
		{
			foreach (HtmlNode child in parent.ChildNodes)
			{
				// Comments and whitespace-only text are left out of the tree, but they stay in
				// html and in its output.
				if (child.NodeType == HtmlNodeType.Element || (child.NodeType == HtmlNodeType.Text && child.InnerText.Trim() != ""))
				{
					TreeNode tn = new TreeNode(Label(child));
					tn.Tag = child;
					nodes.Add(tn);
					AddNodes(child, tn.Nodes);
				}
			}
		}

		private static string Label(HtmlNode node)
		{
			if (node.NodeType == HtmlNodeType.Text)
			{
				string text = node.InnerText.Trim();
				// Example: a 50-character text shows its first 40 characters followed by "...",
				// inside quotes.
				return "\"" + (text.Length > 40 ? text.Substring(0, 40) + "..." : text) + "\"";
			}
			string id = node.GetAttributeValue("id", "");
			// Example: a div with id nav shows as <div id="nav">, and one without an id as <div>.
			return "<" + node.OriginalName + (id != "" ? " id=\"" + id + "\"" : "") + ">";
		}

		private TreeNode FindNode(TreeNodeCollection nodes, HtmlNode node)
		{
			foreach (TreeNode tn in nodes)
			{
				// Nodes are compared by reference, so only nodes of the current html document are
				// found.
				if (tn.Tag == node)
				{
					return tn;
				}
				TreeNode found = FindNode(tn.Nodes, node);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private void treeElements_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			SelectElement(e.Node == null ? null : (HtmlNode)e.Node.Tag);
		}

		/// <summary>
		/// Makes node (an element, else none) the chosen element and raises ElementChanged.
		/// </summary>
		private void SelectElement(HtmlNode node)
		{
			// Text nodes can be picked in the tree, but only elements get properties.
			if (node != null && node.NodeType != HtmlNodeType.Element)
			{
				node = null;
			}
			selected = node;
			properties = (node == null) ? null : new ElementProperties(node);
			elementId = (node == null) ? null : node.GetAttributeValue("id", null);
			OnElementChanged();
		}

		/// <summary>
		/// Inserts HTML (an internal ToolBox tool's) into the selected element, after it when it
		/// holds no content, or into the body when none is selected; in HTML mode at the caret.
		/// Warns as designer/warn_form says when a form control lands outside a form.
		/// </summary>
		public void InsertHtml(string text)
		{
			if (editMode == 1)
			{
				// The text replaces the selection at the caret; the undo step comes from
				// txtSource_TextChanged.
				txtSource.SelectedText = text;
				return;
			}
			// The tree's selection may be a text node, which the branch below handles.
			HtmlNode target = treeElements.SelectedNode == null ? null : (HtmlNode)treeElements.SelectedNode.Tag;
			if (target == null)
			{
				target = html.DocumentNode.SelectSingleNode("//body");
			}
			if (target == null)
			{
				target = html.DocumentNode;
			}
			HtmlNode node = HtmlNode.CreateNode(text);
			HtmlNode parent = target;
			// Text nodes and void elements such as img or br cannot hold children, so the new node
			// goes after them, in their parent.
			if (target.NodeType == HtmlNodeType.Text || HtmlNode.IsEmptyElement(target.Name))
			{
				parent = target.ParentNode;
				parent.InsertAfter(node, target);
			}
			else
			{
				target.AppendChild(node);
			}
			// The form check starts from the node the insert went into. Example: an input added
			// under a td with no form above it warns, while one added inside a form does not.
			if ("|input|select|textarea|button|".IndexOf("|" + node.Name + "|") >= 0 && parent.SelectSingleNode("ancestor-or-self::form") == null)
			{
				Warn("warn_form", ref formWarned, "The " + node.Name.ToUpper() + " element is not inside a FORM, so its value will not be sent with a form.");
			}
			// The tree is rebuilt whole, so the new node is found again by reference and selected,
			// which raises ElementChanged for it through AfterSelect.
			BuildTree();
			Changed();
			SelectElement(null);
			treeElements.SelectedNode = FindNode(treeElements.Nodes, node);
		}

		/// <summary>
		/// Shows a warning unless the setting (Always, Once, Never) says it was given enough.
		/// </summary>
		private void Warn(string setting, ref bool warned, string text)
		{
			string how = Setting("designer/" + setting);
			// Once warns a single time for each editor through the flag, and any value other than
			// Never or Once warns every time.
			if (how == "Never" || (how == "Once" && warned))
			{
				return;
			}
			warned = true;
			MessageBox.Show(text, "easyGen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		private void Remember(string text)
		{
			// Text equal to the shown entry adds nothing. Otherwise entries past historyIndex, the
			// redo steps, are dropped. Example: history A, B, C with B shown (index 1) and new
			// text D gives A, B, D with index 2.
			if (text != (string)history[historyIndex])
			{
				history.RemoveRange(historyIndex + 1, history.Count - historyIndex - 1);
				history.Add(text);
				historyIndex++;
			}
		}

		private void Changed()
		{
			if (editMode == 0)
			{
				// In HTML mode txtSource_TextChanged records the history, so only design edits are
				// stored here.
				Remember(html.DocumentNode.OuterHtml);
			}
			Touched();
		}

		private void Touched()
		{
			modified = true;
			UpdateCaption();
			if (ContentChanged != null)
			{
				ContentChanged(this, new ContentChangedEventArgs(PageName));
			}
		}

		private void ShowHistory(int index)
		{
			// Indexes out of range do nothing, so Undo at the first entry and Redo at the last are
			// ignored.
			if (index < 0 || index >= history.Count)
			{
				return;
			}
			historyIndex = index;
			// The page counts as modified even when undo returns to the saved text.
			Touched();
			if (editMode == 1)
			{
				// ShowSource sets loading, so restoring the text adds no history entry. The caret
				// stays where it was, limited to the new text's length.
				int at = txtSource.SelectionStart;
				ShowSource((string)history[index]);
				txtSource.SelectionStart = Math.Min(at, txtSource.TextLength);
				return;
			}
			// Reparsing replaces every node, so the selection is cleared.
			ParseHtml((string)history[index]);
			SelectElement(null);
		}

		private void DesignCommand(string id)
		{
			HtmlNode node = treeElements.SelectedNode == null ? null : (HtmlNode)treeElements.SelectedNode.Tag;
			switch (id)
			{
				case "Copy":
				case "Cut":
				case "Delete":
					if (node == null)
					{
						return;
					}
					// Copy and Cut put the node's outer HTML on the clipboard as text, and Cut and
					// Delete remove it from the page.
					if (id != "Delete")
					{
						Clipboard.SetDataObject(node.OuterHtml, true);
					}
					if (id != "Copy")
					{
						node.Remove();
						BuildTree();
						Changed();
						SelectElement(null);
					}
					break;
				case "Paste":
					IDataObject data = Clipboard.GetDataObject();
					if (data != null && data.GetDataPresent(DataFormats.Text))
					{
						// Pasted text goes through InsertHtml, so it is placed as a tool's HTML
						// would be.
						InsertHtml((string)data.GetData(DataFormats.Text));
					}
					break;
				case "Select All":
					if (treeElements.Nodes.Count > 0)
					{
						// Select All picks the first top-level node, not every node.
						treeElements.SelectedNode = treeElements.Nodes[0];
					}
					break;
			}
		}
		#endregion

		#region HTML mode
		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Setting SelectedIndex from code, as GotoLine does, also arrives here; a tab equal to
			// the current mode is ignored.
			if (tabControl1.SelectedIndex == editMode)
			{
				return;
			}
			if (tabControl1.SelectedIndex == 1)
			{
				Warn("warn_id", ref idWarned, "Changing or removing the ID of an element in the HTML breaks the actions and scripts attached to it.");
				// The box is filled from the parsed tree, so it shows the serialised html rather
				// than the text as it was loaded.
				ShowSource(html.DocumentNode.OuterHtml);
				txtSource.Focus();
				editMode = 1;
			}
			else
			{
				editMode = 0;
				// The edited text is reparsed and recorded; Remember adds nothing when it equals
				// the shown history entry.
				ParseHtml(txtSource.Text);
				Remember(txtSource.Text);
			}
			if (EditorModeChanged != null)
			{
				EditorModeChanged(this, new EditorModeChangedEventArgs(editMode));
			}
			if (editMode == 0)
			{
				// The reparse replaced the nodes of the old tree, so the selection is cleared
				// after the mode event.
				SelectElement(null);
			}
		}

		private void ShowSource(string text)
		{
			loading = true;
			txtSource.Text = text;
			loading = false;
			lineNumbers.Invalidate();
		}

		private void txtSource_TextChanged(object sender, System.EventArgs e)
		{
			lineNumbers.Invalidate();
			if (loading)
			{
				return;
			}
			// A burst of typing (no pause of a second) is one undo step.
			if (typingIndex == historyIndex && typingIndex == history.Count - 1 && DateTime.Now - lastTyping < TimeSpan.FromSeconds(1))
			{
				// Example: keystrokes half a second apart keep overwriting the same entry. A pause
				// of a second, or an undo that moves historyIndex, starts a new entry through
				// Remember.
				history[historyIndex] = txtSource.Text;
			}
			else
			{
				Remember(txtSource.Text);
				typingIndex = historyIndex;
			}
			lastTyping = DateTime.Now;
			// Touched runs only on the first change, so ContentChanged is not raised for every
			// keystroke.
			if (!modified)
			{
				Touched();
			}
		}

		private void txtSource_VScroll(object sender, System.EventArgs e)
		{
			lineNumbers.Invalidate();
		}

		private void lineNumbers_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The line under the box's top-left corner is the first one visible; numbers are drawn
			// at each line's y until one falls below the panel.
			int first = txtSource.GetLineFromCharIndex(txtSource.GetCharIndexFromPosition(new Point(1, 1)));
			int count = txtSource.Lines.Length;
			for (int line = first; line < count; line++)
			{
				int y = txtSource.GetPositionFromCharIndex(txtSource.GetFirstCharIndexFromLine(line)).Y;
				if (y > lineNumbers.Height)
				{
					break;
				}
				e.Graphics.DrawString((line + 1).ToString(), txtSource.Font, Brushes.Gray, 2, y);
			}
		}

		private void GotoLine()
		{
			tabControl1.SelectedIndex = 1;
			string answer = Ask("Go To", "Line number:", "1");
			int line;
			// Only numbers from 1 to the count of lines move the caret; anything else, or Cancel,
			// does nothing.
			if (answer != null && int.TryParse(answer, out line) && line >= 1 && line <= txtSource.Lines.Length)
			{
				// A zero-length selection puts the caret at the start of the line.
				txtSource.Select(txtSource.GetFirstCharIndexFromLine(line - 1), 0);
				txtSource.ScrollToCaret();
				txtSource.Focus();
			}
		}

		private void TextCommand(TextBoxBase box, string id)
		{
			switch (id)
			{
				case "Cut":
					box.Cut();
					break;
				case "Copy":
					box.Copy();
					break;
				case "Paste":
					box.Paste();
					break;
				case "Delete":
					box.SelectedText = "";
					break;
				case "Select All":
					box.SelectAll();
					break;
			}
		}

		// The text box holding the focus anywhere in the window, e.g. the inspector's.
		private static TextBoxBase FocusedBox(Control c)
		{
			// Only the branch that contains the focus is searched; null comes back when the
			// focused control is not a text box.
			foreach (Control child in c.Controls)
			{
				if (child.Focused)
				{
					return child as TextBoxBase;
				}
				if (child.ContainsFocus)
				{
					return FocusedBox(child);
				}
			}
			return null;
		}
		#endregion

		#region Commands
		private void CommandHandler(object sender, System.EventArgs e)
		{
			// Commands are dispatched on the item IDs, so Undo and Redo arrive as "Can't Undo" and
			// "Can't Redo".
			BarItem item = (BarItem)sender;
			string answer;
			switch (item.ID)
			{
				case "Close":
					this.Close();
					break;
				case "Save":
					SavePage();
					break;
				case "Save As":
					answer = Ask("Save As", "New page name:", PageName);
					if (answer != null && answer != "")
					{
						SavePageAs(answer);
					}
					break;
				case "Save as Template":
					answer = Ask("Save as Template", "Template name:", PageName);
					if (answer != null && answer != "")
					{
						SaveTemplate(answer);
					}
					break;
				case "Print":
					PrintSource();
					break;
				case "Go To...":
					GotoLine();
					break;
				case "Can't Undo":
					ShowHistory(historyIndex - 1);
					break;
				case "Can't Redo":
					ShowHistory(historyIndex + 1);
					break;
				case "Page Properties":
					// Clearing the selection sends ElementChanged with no element, along with the
					// page's properties.
					treeElements.SelectedNode = null;
					SelectElement(null);
					break;
				case "External Editor":
					// A modified page is saved first so the external editor opens the current
					// text; the path is quoted in case it has spaces.
					if (modified)
					{
						SavePage();
					}
					Process.Start(Setting("external_editor"), "\"" + Source + "\"");
					break;
				default:
					// The shortcuts of another text box (the inspector's) stay with it.
					TextBoxBase box = FocusedBox(MdiParent);
					// Only Cut, Copy, Paste and Select All go to another focused box; Undo, Redo
					// and Delete stay with the page.
					if (box != null && box != txtSource && "|Cut|Copy|Paste|Select All|".IndexOf("|" + item.ID + "|") >= 0)
					{
						TextCommand(box, item.ID);
					}
					else if (editMode == 1)
					{
						TextCommand(txtSource, item.ID);
					}
					else
					{
						DesignCommand(item.ID);
					}
					break;
			}
		}

		private void PrintSource()
		{
			PrintDocument doc = new PrintDocument();
			doc.DocumentName = PageName;
			doc.PrintPage += new PrintPageEventHandler(doc_PrintPage);
			PrintDialog dlg = new PrintDialog();
			dlg.Document = doc;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				// The lines are taken from the current view once printing is confirmed. Dropping
				// \r makes \r\n and \n endings split the same way.
				printLines = PageDocumentSource.Replace("\r", "").Split('\n');
				printLine = 0;
				doc.Print();
			}
		}

		private void doc_PrintPage(object sender, PrintPageEventArgs e)
		{
			float y = e.MarginBounds.Top;
			float height = txtSource.Font.GetHeight(e.Graphics);
			// Each page takes as many whole lines as fit between the margins, and HasMorePages
			// asks for another call until all are printed. Example: a line height of 10 with 200
			// between margins gives 20 lines a page.
			while (printLine < printLines.Length && y + height <= e.MarginBounds.Bottom)
			{
				e.Graphics.DrawString(printLines[printLine++], txtSource.Font, Brushes.Black, e.MarginBounds.Left, y);
				y += height;
			}
			e.HasMorePages = printLine < printLines.Length;
		}

		/// <summary>
		/// Asks for one line of text; null when cancelled.
		/// </summary>
		private string Ask(string title, string prompt, string value)
		{
			Form dlg = new Form();
			Label label = new Label();
			TextBox text = new TextBox();
			Button ok = new Button();
			Button cancel = new Button();
			label.Text = prompt;
			label.SetBounds(8, 8, 264, 16);
			text.Name = "txtValue";
			text.Text = value;
			text.SetBounds(8, 28, 264, 20);
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(116, 58, 75, 23);
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(197, 58, 75, 23);
			dlg.Text = title;
			dlg.ClientSize = new Size(280, 90);
			dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
			dlg.StartPosition = FormStartPosition.CenterParent;
			dlg.MinimizeBox = false;
			dlg.MaximizeBox = false;
			dlg.ShowInTaskbar = false;
			dlg.Controls.AddRange(new Control[] {label, text, ok, cancel});
			dlg.AcceptButton = ok;
			dlg.CancelButton = cancel;
			string answer = null;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				// The answer is trimmed, so text of only spaces comes back empty and the callers
				// ignore it.
				answer = text.Text.Trim();
			}
			dlg.Dispose();
			return answer;
		}
		#endregion

		#region Events
		private void OnElementChanged()
		{
			if (ElementChanged != null)
			{
				ElementChanged(this, new ElementChangedEventArgs(selected == null ? null : selected.Name, elementId, properties, pageProperties));
			}
		}

		private void OnMessage(string text)
		{
			if (Message != null)
			{
				Message(this, new MessageEventArgs(text));
			}
		}

		// Coming back to the program (e.g. from the external editor) reloads a changed source.
		private void parent_Activated(object sender, System.EventArgs e)
		{
			// Only the active child reloads, so activating the main window checks one page.
			if (MdiParent != null && MdiParent.ActiveMdiChild == this)
			{
				UpdateSource();
			}
		}

		protected override void OnActivated(System.EventArgs e)
		{
			base.OnActivated(e);
			// UpdateSource runs first so the events below describe the reloaded page.
			UpdateSource();
			if (!opened)
			{
				opened = true;
				if (PageOpened != null)
				{
					PageOpened(this, new PageOpenedEventArgs(pageDom, pageId, PageName));
				}
			}
			if (PageActivated != null)
			{
				PageActivated(this, new PageActivatedEventArgs(pageDom, pageId));
			}
			// HTML mode has no element to report, so the mode event is sent again instead of
			// ElementChanged.
			if (editMode == 1)
			{
				if (EditorModeChanged != null)
				{
					EditorModeChanged(this, new EditorModeChangedEventArgs(1));
				}
			}
			else
			{
				OnElementChanged();
			}
		}

		/// <summary>
		/// A modified page asks Save, Don't Save or Cancel; Cancel keeps it open.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (modified && !forceClose)
			{
				// Yes saves and closes, No closes without saving, and Cancel stops the close.
				DialogResult dr = MessageBox.Show("Save the changes to '" + PageName + "'?\n\nYes: Save    No: Don't Save    Cancel: keep it open", "Close Page", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (dr == DialogResult.Cancel)
				{
					e.Cancel = true;
					return;
				}
				if (dr == DialogResult.Yes)
				{
					SavePage();
				}
			}
			base.OnClosing(e);
		}

		protected override void OnClosed(System.EventArgs e)
		{
			base.OnClosed(e);
			// A new delegate for the same target and method removes the handler added in the
			// constructor.
			MdiParent.Activated -= new EventHandler(parent_Activated);
			if (PageClosed != null)
			{
				PageClosed(this, new PageClosedEventArgs(PageName, pageDom));
			}
			// Mono activates the next page before this one raises PageClosed: join the dock panels to it again.
			PageEditor active = MdiParent.ActiveMdiChild as PageEditor;
			// A different active page is activated again by hand, so its events follow this page's
			// PageClosed.
			if (active != null && active != this)
			{
				active.OnActivated(EventArgs.Empty);
			}
		}
		#endregion
	}
}
