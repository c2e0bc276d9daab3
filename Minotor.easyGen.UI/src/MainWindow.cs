/*
 * Main MDI window of a web page editor built on Windows Forms, with Syncfusion menus, docking
 * panes and tabbed documents. Main shows a splash screen; the constructor loads the plug-in,
 * plug-in manager and settings documents into Preq and decides the online state, and
 * MainWindow_Load reads the registration data, builds the Tools and recent menus and opens the
 * start page. Menu and toolbar clicks go through CommandHandler by item ID, and start page links
 * go through the browser navigation handler. Project switches first close every page editor, then
 * load Preq.ProjectDom and enable the project commands through SetProjectCaptions. Each page runs
 * in a PageEditor child whose events keep the toolbox, properties inspector, action builder and
 * project explorer bound to the active page, while the static Preq documents, the encrypted
 * Registration table and the demoMode, registered and IsConnected flags are shared across all
 * these paths.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Xml;
using mshtml;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Syncfusion.Windows.Forms.Tools;
using AMS.Form;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// Besides the window itself, the class holds the program entry point, the trial and
	/// registration checks, and the upkeep of the recent pages and projects lists kept in the
	/// settings document.
	/// </summary>
	public class MainWindow : System.Windows.Forms.Form
	{
		#region "Variable declarations"

		/// <summary>
		/// Keys are Name, Company, Serial and Install, each value stored encrypted and decrypted
		/// only where it is read. It stays null until MainWindow_Load calls GetDetails, so the
		/// About, Support and Export commands depend on that having run; SetDetails rewrites it.
		/// </summary>
		private Hashtable Registration;
		//Registration data

		private Syncfusion.Windows.Forms.Tools.TabbedMDIManager tabbedMDIManager;
		//Manager for MDI forms

		private System.Windows.Forms.HelpProvider helpProvider1;
		//Provide help function.  Uses CHM file defined in Help Namespace

		private bool demoMode = false;
		//Application is using demo project

		public bool IsConnected = false;
		//Check if application can access easyGen web service

		private bool registered = false;
		//Chech if easyGen has been registered

		private bool newProjectWizard = true;
		//Use the project wizard or normal dialog

		private bool SetStartPage = false;
		//Load the project details into the start page

		private bool doUpdateSourceCheck = true;
		//Refresh the active page source when the window is entered

		#endregion

		#region "initialisation"

		private System.Windows.Forms.ImageList imageListEdit;
		/// <summary>
		/// Each list holds 16x16 icons for one menu group; an item's ImageIndex points into the
		/// list assigned to it, so reordering the images in a list changes the icon of every item
		/// using it.
		/// </summary>
		private System.Windows.Forms.ImageList imageListHelp;
		private System.Windows.Forms.ImageList imageListBrowser;
		private System.Windows.Forms.ImageList imageListWindow;
		private System.Windows.Forms.ImageList imageListProject;
		private System.Windows.Forms.ImageList imageListFile;
		private System.Windows.Forms.ImageList imageListView;

		/// <summary>
		/// Hosts the ToolBox, ProjectExplorer, ActionBuilder and PropertiesInspector panes.
		/// PersistState is on, so a layout the user changed comes back on the next run;
		/// MainWindow_Load therefore reads the real visibility back into the View menu checks
		/// instead of trusting their initial Checked values.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.DockingManager dockingManager1;
		/// <summary>
		/// Owns every menu and toolbar item. Items built at run time (Tools entries, recent pages
		/// and projects) are added both to this manager's Items and to their parent menu, and the
		/// rebuild methods remove them from here again before clearing the menu.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager mainFrameBarManager1;
		/// <summary>
		/// Saves and restores the window's location, size and state under its own section name.
		/// </summary>
		private AMS.Form.Placement placement1;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar bar1;
		private Syncfusion.Windows.Forms.Tools.StatusBarAdv statusBarAdv1;
		private Syncfusion.Windows.Forms.Tools.StatusBarAdvPanel statusBarAdvPanel1;
		/// <summary>
		/// The ID strings given to these items in InitializeComponent are the keys CommandHandler
		/// switches on; an ID changed without the matching case leaves the item doing nothing when
		/// clicked.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem NewPage;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Save;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Exit;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem FileMenu;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem EditMenu;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem ViewMenu;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem ToolsMenu;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem HelpMenu;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Cut;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Copy;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Paste;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Delete;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem SelectAll;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Cundo;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Credo;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Goto;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItem1;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem NewMenu;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem SaveAs;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Import;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem SaveAll;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem DataSourceManager;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem ProjectMenu;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem ExportLocations;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem AddBlankPage;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem AddBasicPage;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem AddPageTemplate;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem AddPageWizard;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Toolbox;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Properties;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem ActionBuilder;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem ProjectExplorer;
		/// <summary>
		/// Offers the list of toolbars in the View menu.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.XPMenus.ToolbarListBarItem toolbarListBarItem1;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Contents;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Index;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Search;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Homepage;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Support;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem OnLineHelp;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem FAQ;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem About;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem CheckForUpdates;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem WindowMenu;
		/// <summary>
		/// Lists the open MDI child windows at the bottom of the Window menu.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.XPMenus.MdiListBarItem mdiListBarItem1;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem ProjectSettings;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem PageProperties;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem StartPage;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem _NewProject;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem OpenFile;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItem4;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem _OpenProject;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem ExportProject;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar bar2;
		/// <summary>
		/// Its children are discarded and recreated from the settings document by BuildPagesList;
		/// it stays disabled until SetProjectCaptions enables it.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem RecentPages;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Options;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem CloseAllDocuments;
		/// <summary>
		/// Rebuilt by BuildProjectsList from the settings document, leaving out the project that is
		/// currently open.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem RecentProjects;
		/// <summary>
		/// Web Browser submenu; the constructor disables it together with the browser items when no
		/// connection was found.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItem2;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem ShowBrowser;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Back;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Forward;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Home;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem BrowserSearch;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Print;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem CloseDoc;
		/// <summary>
		/// InitializeComponent places this item and Options in no menu; BuildToolsMenu appends both
		/// to the Tools menu after the plug-in tool entries.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem PlugInsManager;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem WhatsThis;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem HTMLtags;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem SaveAsTemplate;
		/// <summary>
		/// The four docked panes. The constructor disables all but the toolbox, and the PageEditor
		/// event handlers enable, feed and clear them as pages open, activate and close.
		/// </summary>
		private Minotor.easyGen.UI.ToolBox toolBox1;
		private Minotor.easyGen.UI.ProjectExplorer projectExplorer1;
		private Minotor.easyGen.UI.ActionBuilder actionBuilder1;
		private Minotor.easyGen.UI.PropertiesInspector propertiesInspector1;
		/// <summary>
		/// Restores the docking layout stored in the resources through the Reset layout command.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem ResetLayout;
		/// <summary>
		/// Container for the components created in InitializeComponent; released in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Runs while the splash screen is up. The configuration documents are loaded first because
		/// IsWebAccessible reads the proxy settings from Preq.SettingsDom, and InitializeComponent
		/// has to finish before any menu item or pane is touched.
		/// </summary>
		public MainWindow()
		{
			// Each SetStatus call updates the splash screen that Main shows before this
			// constructor runs.
			SplashScreen.SetStatus("Initialize Plug-Ins...");

			// Plug-in definitions; ToolsMenuHandler later looks up a tool's assembly in this
			// document by the clicked item's ID.
			string pPlugIns = Application.StartupPath + "\\PlugIns.cfg";
			Preq.Load_PlugInsDom(pPlugIns);

			// Plug-in manager layout; BuildToolsMenu builds the Tools menu from its extras items.
			string pPlugInManager = Application.StartupPath + "\\PlugInManager.cfg";
			Preq.Load_PlugInManagerDom(pPlugInManager);

			SplashScreen.SetStatus("Loading Settings...");
			string psettings = Application.StartupPath + "\\Settings.cfg";
			// The settings feed the recent pages and projects lists, the proxy used by
			// IsWebAccessible and the project wizard flag.
			Preq.Load_SettingsDom(psettings);
			
			SplashScreen.SetStatus("Checking for Internet connection...");
			// The CONNECTION/check value decides the online state: "-1" forces offline and "0"
			// assumes online, both without any request, while "1" or any other value, including an
			// absent one, sends the test request.
			IniFile MyIni = new IniFile(Application.StartupPath + "\\easygen.ini");
			string CheckConnection = MyIni.IniReadValue("CONNECTION", "check");
			switch(CheckConnection)
			{
				case "-1" : IsConnected = false;break;
				case "0" : IsConnected = true;break;
				case "1" : IsConnected = IsWebAccessible();break;
				default : IsConnected = IsWebAccessible();break;
			}

			SplashScreen.SetStatus("Initialize Interface...");
			InitializeComponent();

			// Replaces the help file path set in InitializeComponent with the copy under the
			// application folder; the Contents, Index and What's This commands all read it from
			// here.
			helpProvider1.HelpNamespace = Application.StartupPath + "\\Help Files\\easyGen2Help.chm";

			SplashScreen.SetStatus("Creating Interface...");
			// Offline, every command that opens a web page is disabled. Nothing in this class
			// tests the connection again, so this lasts until restart, as the start page's offline
			// message also says.
			if(!IsConnected)
			{
				OnLineHelp.Enabled = false;
				Homepage.Enabled = false;
				CheckForUpdates.Enabled = false;
				Support.Enabled = false;
				parentBarItem2.Enabled = false;

				ShowBrowser.Enabled = false;
				Home.Enabled = false;
				BrowserSearch.Enabled = false;
			}
			
			// Shows MDI children (page editors, browsers, the start page) as tabs; it is attached
			// only after InitializeComponent has made this form an MDI container.
			tabbedMDIManager = new TabbedMDIManager();
			tabbedMDIManager.UseIconsInTabs = false;

			// The panes that act on a page start disabled; ed_PageOpened and ed_PageActivated
			// enable them once a PageEditor is showing.
			actionBuilder1.Enabled = false;
			projectExplorer1.Enabled = false;
			propertiesInspector1.Enabled = false;

			tabbedMDIManager.AttachToMdiContainer(this);
			tabbedMDIManager.ThemesEnabled = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose; on the finalizer path
			// only the base class runs.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainWindow));
			this.dockingManager1 = new Syncfusion.Windows.Forms.Tools.DockingManager(this.components);
			this.imageListView = new System.Windows.Forms.ImageList(this.components);
			this.toolBox1 = new Minotor.easyGen.UI.ToolBox();
			this.projectExplorer1 = new Minotor.easyGen.UI.ProjectExplorer();
			this.actionBuilder1 = new Minotor.easyGen.UI.ActionBuilder();
			this.propertiesInspector1 = new Minotor.easyGen.UI.PropertiesInspector();
			this.mainFrameBarManager1 = new Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager(this.components, this);
			this.bar1 = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.mainFrameBarManager1, "Main");
			this.FileMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.NewMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this._NewProject = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.imageListFile = new System.Windows.Forms.ImageList(this.components);
			this.NewPage = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.parentBarItem4 = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this._OpenProject = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.OpenFile = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.CloseDoc = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Save = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.SaveAs = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.SaveAsTemplate = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.SaveAll = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Import = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.ExportProject = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Print = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.RecentPages = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.RecentProjects = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.Exit = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.EditMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.Cundo = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.imageListEdit = new System.Windows.Forms.ImageList(this.components);
			this.Credo = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Cut = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Copy = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Paste = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Delete = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.SelectAll = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.parentBarItem1 = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.Goto = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.ViewMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.ProjectExplorer = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Properties = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.ActionBuilder = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Toolbox = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.parentBarItem2 = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.ShowBrowser = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.imageListBrowser = new System.Windows.Forms.ImageList(this.components);
			this.Back = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Forward = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Home = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.BrowserSearch = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.toolbarListBarItem1 = new Syncfusion.Windows.Forms.Tools.XPMenus.ToolbarListBarItem();
			this.ProjectMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.AddBlankPage = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.imageListProject = new System.Windows.Forms.ImageList(this.components);
			this.AddBasicPage = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.AddPageTemplate = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.AddPageWizard = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.DataSourceManager = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.ExportLocations = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.PageProperties = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.ProjectSettings = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.ToolsMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.WindowMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.CloseAllDocuments = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.imageListWindow = new System.Windows.Forms.ImageList(this.components);
			this.mdiListBarItem1 = new Syncfusion.Windows.Forms.Tools.XPMenus.MdiListBarItem();
			this.HelpMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.Contents = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.imageListHelp = new System.Windows.Forms.ImageList(this.components);
			this.Index = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Search = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.HTMLtags = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.WhatsThis = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Homepage = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.OnLineHelp = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.FAQ = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.StartPage = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.CheckForUpdates = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Support = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.About = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.bar2 = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.mainFrameBarManager1, "Standard");
			this.statusBarAdvPanel1 = new Syncfusion.Windows.Forms.Tools.StatusBarAdvPanel();
			this.PlugInsManager = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Options = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.placement1 = new AMS.Form.Placement();
			this.statusBarAdv1 = new Syncfusion.Windows.Forms.Tools.StatusBarAdv();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.ResetLayout = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();

			((System.ComponentModel.ISupportInitialize)(this.dockingManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mainFrameBarManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarAdv1)).BeginInit();
			this.statusBarAdv1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dockingManager1
			// 
			this.dockingManager1.DockLayoutStream = ((System.IO.MemoryStream)(resources.GetObject("dockingManager1.DockLayoutStream")));
			this.dockingManager1.HostControl = this;
			this.dockingManager1.ImageList = this.imageListView;
			this.dockingManager1.PersistState = true;
			this.dockingManager1.ThemesEnabled = true;
			this.dockingManager1.DockVisibilityChanged += new Syncfusion.Windows.Forms.Tools.DockVisibilityChangedEventHandler(this.dockingManager1_DockVisibilityChanged);
			this.dockingManager1.SetDockLabel(this.toolBox1, "ToolBox");
			this.dockingManager1.SetDockIcon(this.toolBox1, 1);
			this.dockingManager1.SetAutoHideOnLoad(this.toolBox1, true);
			this.dockingManager1.SetDockLabel(this.projectExplorer1, "Project Explorer");
			this.dockingManager1.SetDockIcon(this.projectExplorer1, 3);
			this.dockingManager1.SetDockLabel(this.actionBuilder1, "Action Builder");
			this.dockingManager1.SetDockIcon(this.actionBuilder1, 2);
			this.dockingManager1.SetDockLabel(this.propertiesInspector1, "Properties Inspector");
			this.dockingManager1.SetDockIcon(this.propertiesInspector1, 4);
			// 
			// imageListView
			// 
			this.imageListView.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListView.ImageStream")));
			this.imageListView.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolBox1
			// 
			this.dockingManager1.SetEnableDocking(this.toolBox1, true);
			this.toolBox1.Location = new System.Drawing.Point(1, 21);
			this.toolBox1.Name = "toolBox1";
			this.toolBox1.PageDom = null;
			this.toolBox1.PageId = 0;
			this.toolBox1.Size = new System.Drawing.Size(194, 262);
			this.toolBox1.TabIndex = 20;
			// 
			// projectExplorer1
			// 
			this.dockingManager1.SetEnableDocking(this.projectExplorer1, true);
			this.projectExplorer1.Location = new System.Drawing.Point(1, 21);
			this.projectExplorer1.Name = "projectExplorer1";
			this.projectExplorer1.Size = new System.Drawing.Size(282, 61);
			this.projectExplorer1.TabIndex = 22;
			this.projectExplorer1.RequestPageOpen += new Minotor.easyGen.UI.RequestPageOpenEvent(this.projectExplorer1_RequestPageOpen);
			this.projectExplorer1.RequestNewPage += new Minotor.easyGen.UI.RequestNewPageEvent(this.projectExplorer1_RequestNewPage);
			this.projectExplorer1.RequestPageClose += new Minotor.easyGen.UI.RequestPageCloseEvent(this.projectExplorer1_RequestPageClose);
			// 
			// actionBuilder1
			// 
			this.actionBuilder1.CurrentPageID = 0;
			this.actionBuilder1.ElementID = null;
			this.actionBuilder1.ElementType = null;
			this.dockingManager1.SetEnableDocking(this.actionBuilder1, true);
			this.actionBuilder1.Location = new System.Drawing.Point(1, 21);
			this.actionBuilder1.Name = "actionBuilder1";
			this.actionBuilder1.PageDom = null;
			this.actionBuilder1.Size = new System.Drawing.Size(282, 149);
			this.actionBuilder1.TabIndex = 24;
			this.actionBuilder1.RequestTmpSave += new Minotor.easyGen.UI.RequestTmpSaveEventHandler(this.actionBuilder1_RequestTmpSave);
			this.actionBuilder1.ActionListChanged += new Minotor.easyGen.UI.ActionListChangedEventHandler(this.actionBuilder1_ActionListChanged);
			// 
			// propertiesInspector1
			// 
			this.dockingManager1.SetEnableDocking(this.propertiesInspector1, true);
			this.propertiesInspector1.Location = new System.Drawing.Point(1, 21);
			this.propertiesInspector1.Name = "propertiesInspector1";
			this.propertiesInspector1.Properties = null;
			this.propertiesInspector1.SetPropertyPage = null;
			this.propertiesInspector1.Size = new System.Drawing.Size(282, 149);
			this.propertiesInspector1.TabIndex = 27;
			this.propertiesInspector1.Tag = "Properties Inspector";
			this.propertiesInspector1.PropertyPageChanged += new Minotor.easyGen.UI.PropertyPageChangedEventHandler(this.propertiesInspector1_PropertyPageChanged);
			this.propertiesInspector1.PropertyChanged += new Minotor.easyGen.UI.PropertyChangedEventHandler(this.propertiesInspector1_PropertyChanged);
			// 
			// mainFrameBarManager1
			// 
			this.mainFrameBarManager1.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("mainFrameBarManager1.BarPositionInfo")));
			this.mainFrameBarManager1.Bars.Add(this.bar1);
			this.mainFrameBarManager1.Bars.Add(this.bar2);
			this.mainFrameBarManager1.Categories.Add("File");
			this.mainFrameBarManager1.Categories.Add("Parents");
			this.mainFrameBarManager1.Categories.Add("Edit");
			this.mainFrameBarManager1.Categories.Add("Project");
			this.mainFrameBarManager1.Categories.Add("Tools");
			this.mainFrameBarManager1.Categories.Add("View");
			this.mainFrameBarManager1.Categories.Add("Help");
			this.mainFrameBarManager1.Categories.Add("Window");
			this.mainFrameBarManager1.Categories.Add("Browser");
			this.mainFrameBarManager1.CategoriesToIgnoreInCustDialog.AddRange(new int[] {
																							1});
			this.mainFrameBarManager1.CurrentBaseFormType = "System.Windows.Forms.Form";
			this.mainFrameBarManager1.Form = this;
			this.mainFrameBarManager1.ImageList = null;
			this.mainFrameBarManager1.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																											  this._NewProject,
																											  this.Contents,
																											  this.NewPage,
																											  this.Index,
																											  this._OpenProject,
																											  this.PlugInsManager,
																											  this.OpenFile,
																											  this.Search,
																											  this.CloseDoc,
																											  this.WhatsThis,
																											  this.Save,
																											  this.SaveAs,
																											  this.Homepage,
																											  this.SaveAsTemplate,
																											  this.OnLineHelp,
																											  this.SaveAll,
																											  this.Options,
																											  this.Import,
																											  this.FAQ,
																											  this.ExportProject,
																											  this.StartPage,
																											  this.Print,
																											  this.Exit,
																											  this.CheckForUpdates,
																											  this.Support,
																											  this.About,
																											  this.AddBlankPage,
																											  this.AddBasicPage,
																											  this.AddPageTemplate,
																											  this.AddPageWizard,
																											  this.DataSourceManager,
																											  this.ExportLocations,
																											  this.ProjectSettings,
																											  this.Cundo,
																											  this.Credo,
																											  this.Cut,
																											  this.Copy,
																											  this.Paste,
																											  this.Delete,
																											  this.SelectAll,
																											  this.FileMenu,
																											  this.EditMenu,
																											  this.ViewMenu,
																											  this.ToolsMenu,
																											  this.HelpMenu,
																											  this.Goto,
																											  this.parentBarItem1,
																											  this.NewMenu,
																											  this.RecentPages,
																											  this.RecentProjects,
																											  this.ProjectMenu,
																											  this.Toolbox,
																											  this.Properties,
																											  this.ActionBuilder,
																											  this.ProjectExplorer,
																											  this.toolbarListBarItem1,
																											  this.WindowMenu,
																											  this.mdiListBarItem1,
																											  this.PageProperties,
																											  this.parentBarItem4,
																											  this.CloseAllDocuments,
																											  this.parentBarItem2,
																											  this.ShowBrowser,
																											  this.Back,
																											  this.Forward,
																											  this.Home,
																											  this.BrowserSearch,
																											  this.HTMLtags,
																											  this.ResetLayout});
			this.mainFrameBarManager1.LargeImageList = null;
			this.mainFrameBarManager1.ResetCustomization = false;
			this.mainFrameBarManager1.ThemesEnabled = true;
			// 
			// bar1
			// 
			this.bar1.BarName = "Main";
			this.bar1.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)((((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.AllowQuickCustomizing | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.IsMainMenu) 
				| Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.RotateWhenVertical) 
				| Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.Visible) 
				| Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.DrawDragBorder));
			this.bar1.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																							  this.FileMenu,
																							  this.EditMenu,
																							  this.ViewMenu,
																							  this.ProjectMenu,
																							  this.ToolsMenu,
																							  this.WindowMenu,
																							  this.HelpMenu});
			this.bar1.Manager = this.mainFrameBarManager1;
			// 
			// FileMenu
			// 
			this.FileMenu.CategoryIndex = 1;
			this.FileMenu.ID = "File";
			this.FileMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																								  this.NewMenu,
																								  this.parentBarItem4,
																								  this.CloseDoc,
																								  this.Save,
																								  this.SaveAs,
																								  this.SaveAsTemplate,
																								  this.SaveAll,
																								  this.Import,
																								  this.ExportProject,
																								  this.Print,
																								  this.RecentPages,
																								  this.RecentProjects,
																								  this.Exit});
			this.FileMenu.SeparatorIndices.AddRange(new int[] {
																  3,
																  7,
																  9,
																  10,
																  12});
			this.FileMenu.Text = "&File";
			// 
			// NewMenu
			// 
			this.NewMenu.CategoryIndex = 1;
			this.NewMenu.ID = "New";
			this.NewMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																								 this._NewProject,
																								 this.NewPage});
			this.NewMenu.Text = "&New";
			// 
			// _NewProject
			// 
			this._NewProject.CategoryIndex = 0;
			this._NewProject.ID = "New Project";
			this._NewProject.ImageIndex = 0;
			this._NewProject.ImageList = this.imageListFile;
			this._NewProject.LargeImageList = this.imageListFile;
			this._NewProject.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftN;
			this._NewProject.Text = "Pro&ject...";
			this._NewProject.Click += new System.EventHandler(this.CommandHandler);
			// 
			// imageListFile
			// 
			this.imageListFile.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListFile.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListFile.ImageStream")));
			this.imageListFile.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// NewPage
			// 
			this.NewPage.CategoryIndex = 0;
			this.NewPage.Enabled = false;
			this.NewPage.ID = "New Page";
			this.NewPage.ImageIndex = 1;
			this.NewPage.ImageList = this.imageListFile;
			this.NewPage.LargeImageList = this.imageListFile;
			this.NewPage.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.NewPage.Text = "&Page...";
			this.NewPage.Click += new System.EventHandler(this.CommandHandler);
			// 
			// parentBarItem4
			// 
			this.parentBarItem4.CategoryIndex = 1;
			this.parentBarItem4.ID = "Open_1";
			this.parentBarItem4.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																										this._OpenProject,
																										this.OpenFile});
			this.parentBarItem4.Text = "&Open";
			// 
			// _OpenProject
			// 
			this._OpenProject.CategoryIndex = 0;
			this._OpenProject.ID = "Open Project";
			this._OpenProject.ImageIndex = 7;
			this._OpenProject.ImageList = this.imageListFile;
			this._OpenProject.LargeImageList = this.imageListFile;
			this._OpenProject.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftO;
			this._OpenProject.Text = "Project...";
			this._OpenProject.Click += new System.EventHandler(this.CommandHandler);
			// 
			// OpenFile
			// 
			this.OpenFile.CategoryIndex = 0;
			this.OpenFile.Enabled = false;
			this.OpenFile.ID = "Open File";
			this.OpenFile.ImageIndex = 2;
			this.OpenFile.ImageList = this.imageListFile;
			this.OpenFile.LargeImageList = this.imageListFile;
			this.OpenFile.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.OpenFile.Text = "&File...";
			this.OpenFile.Click += new System.EventHandler(this.CommandHandler);
			// 
			// CloseDoc
			// 
			this.CloseDoc.CategoryIndex = 0;
			this.CloseDoc.Enabled = false;
			this.CloseDoc.ID = "Close";
			this.CloseDoc.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.CloseDoc.Text = "&Close";
			this.CloseDoc.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Save
			// 
			this.Save.CategoryIndex = 0;
			this.Save.Enabled = false;
			this.Save.ID = "Save";
			this.Save.ImageIndex = 3;
			this.Save.ImageList = this.imageListFile;
			this.Save.LargeImageList = this.imageListFile;
			this.Save.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.Save.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.Save.Text = "&Save";
			this.Save.Click += new System.EventHandler(this.CommandHandler);
			// 
			// SaveAs
			// 
			this.SaveAs.CategoryIndex = 0;
			this.SaveAs.Enabled = false;
			this.SaveAs.ID = "Save As";
			this.SaveAs.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.SaveAs.Text = "Save &As...";
			this.SaveAs.Click += new System.EventHandler(this.CommandHandler);
			// 
			// SaveAsTemplate
			// 
			this.SaveAsTemplate.CategoryIndex = 0;
			this.SaveAsTemplate.Enabled = false;
			this.SaveAsTemplate.ID = "Save as Template";
			this.SaveAsTemplate.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.SaveAsTemplate.Text = "Save as &Template";
			// 
			// SaveAll
			// 
			this.SaveAll.CategoryIndex = 0;
			this.SaveAll.Enabled = false;
			this.SaveAll.ID = "Save All";
			this.SaveAll.ImageIndex = 4;
			this.SaveAll.ImageList = this.imageListFile;
			this.SaveAll.LargeImageList = this.imageListFile;
			this.SaveAll.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
			this.SaveAll.Text = "Save A&ll";
			this.SaveAll.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Import
			// 
			this.Import.CategoryIndex = 0;
			this.Import.Enabled = false;
			this.Import.ID = "Import";
			this.Import.ImageIndex = 5;
			this.Import.ImageList = this.imageListFile;
			this.Import.LargeImageList = this.imageListFile;
			this.Import.Text = "&Import...";
			this.Import.Click += new System.EventHandler(this.CommandHandler);
			// 
			// ExportProject
			// 
			this.ExportProject.CategoryIndex = 0;
			this.ExportProject.Enabled = false;
			this.ExportProject.ID = "Export";
			this.ExportProject.ImageIndex = 6;
			this.ExportProject.ImageList = this.imageListFile;
			this.ExportProject.LargeImageList = this.imageListFile;
			this.ExportProject.Text = "&Export...";
			this.ExportProject.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Print
			// 
			this.Print.CategoryIndex = 0;
			this.Print.Enabled = false;
			this.Print.ID = "Print";
			this.Print.ImageIndex = 8;
			this.Print.ImageList = this.imageListFile;
			this.Print.LargeImageList = this.imageListFile;
			this.Print.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.Print.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.Print.Text = "&Print...";
			// 
			// RecentPages
			// 
			this.RecentPages.CategoryIndex = 1;
			this.RecentPages.Enabled = false;
			this.RecentPages.ID = "Recent Pages";
			this.RecentPages.Text = "Recent Pages";
			// 
			// RecentProjects
			// 
			this.RecentProjects.CategoryIndex = 1;
			this.RecentProjects.ID = "Recent Projects";
			this.RecentProjects.Text = "Recent Projects";
			// 
			// Exit
			// 
			this.Exit.CategoryIndex = 0;
			this.Exit.ID = "Exit";
			this.Exit.Text = "E&xit";
			this.Exit.Click += new System.EventHandler(this.CommandHandler);
			// 
			// EditMenu
			// 
			this.EditMenu.CategoryIndex = 1;
			this.EditMenu.ID = "Edit";
			this.EditMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																								  this.Cundo,
																								  this.Credo,
																								  this.Cut,
																								  this.Copy,
																								  this.Paste,
																								  this.Delete,
																								  this.SelectAll,
																								  this.parentBarItem1,
																								  this.Goto});
			this.EditMenu.SeparatorIndices.AddRange(new int[] {
																  2,
																  6,
																  7});
			this.EditMenu.Text = "&Edit";
			// 
			// Cundo
			// 
			this.Cundo.CategoryIndex = 2;
			this.Cundo.Enabled = false;
			this.Cundo.ID = "Can\'t Undo";
			this.Cundo.ImageIndex = 5;
			this.Cundo.ImageList = this.imageListEdit;
			this.Cundo.LargeImageList = this.imageListEdit;
			this.Cundo.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.Cundo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.Cundo.Text = "&Undo";
			// 
			// imageListEdit
			// 
			this.imageListEdit.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListEdit.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListEdit.ImageStream")));
			this.imageListEdit.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// Credo
			// 
			this.Credo.CategoryIndex = 2;
			this.Credo.Enabled = false;
			this.Credo.ID = "Can\'t Redo";
			this.Credo.ImageIndex = 6;
			this.Credo.ImageList = this.imageListEdit;
			this.Credo.LargeImageList = this.imageListEdit;
			this.Credo.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.Credo.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
			this.Credo.Text = "&Redo";
			// 
			// Cut
			// 
			this.Cut.CategoryIndex = 2;
			this.Cut.Enabled = false;
			this.Cut.ID = "Cut";
			this.Cut.ImageIndex = 0;
			this.Cut.ImageList = this.imageListEdit;
			this.Cut.LargeImageList = this.imageListEdit;
			this.Cut.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.Cut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.Cut.Text = "Cu&t";
			// 
			// Copy
			// 
			this.Copy.CategoryIndex = 2;
			this.Copy.Enabled = false;
			this.Copy.ID = "Copy";
			this.Copy.ImageIndex = 1;
			this.Copy.ImageList = this.imageListEdit;
			this.Copy.LargeImageList = this.imageListEdit;
			this.Copy.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.Copy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.Copy.Text = "&Copy";
			// 
			// Paste
			// 
			this.Paste.CategoryIndex = 2;
			this.Paste.Enabled = false;
			this.Paste.ID = "Paste";
			this.Paste.ImageIndex = 2;
			this.Paste.ImageList = this.imageListEdit;
			this.Paste.LargeImageList = this.imageListEdit;
			this.Paste.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.Paste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.Paste.Text = "&Paste";
			// 
			// Delete
			// 
			this.Delete.CategoryIndex = 2;
			this.Delete.Enabled = false;
			this.Delete.ID = "Delete";
			this.Delete.ImageIndex = 3;
			this.Delete.ImageList = this.imageListEdit;
			this.Delete.LargeImageList = this.imageListEdit;
			this.Delete.MergeOrder = 1;
			this.Delete.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.Delete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.Delete.Text = "&Delete";
			// 
			// SelectAll
			// 
			this.SelectAll.CategoryIndex = 2;
			this.SelectAll.Enabled = false;
			this.SelectAll.ID = "Select All";
			this.SelectAll.MergeOrder = 1;
			this.SelectAll.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.SelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.SelectAll.Text = "Select &All";
			// 
			// parentBarItem1
			// 
			this.parentBarItem1.CategoryIndex = 1;
			this.parentBarItem1.Enabled = false;
			this.parentBarItem1.ID = "Find  Replace";
			this.parentBarItem1.MergeOrder = 1;
			this.parentBarItem1.Text = "&Find and Replace";
			// 
			// Goto
			// 
			this.Goto.CategoryIndex = 2;
			this.Goto.Enabled = false;
			this.Goto.ID = "Go To...";
			this.Goto.MergeOrder = 1;
			this.Goto.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.Goto.Shortcut = System.Windows.Forms.Shortcut.CtrlG;
			this.Goto.Text = "Go To...";
			// 
			// ViewMenu
			// 
			this.ViewMenu.CategoryIndex = 1;
			this.ViewMenu.ID = "View";
			this.ViewMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																								  this.ProjectExplorer,
																								  this.Properties,
																								  this.ActionBuilder,
																								  this.Toolbox,
																								  this.parentBarItem2,
																								  this.toolbarListBarItem1});
			this.ViewMenu.SeparatorIndices.AddRange(new int[] {
																  0,
																  5});
			this.ViewMenu.Text = "&View";
			// 
			// ProjectExplorer
			// 
			this.ProjectExplorer.CategoryIndex = 5;
			this.ProjectExplorer.Checked = true;
			this.ProjectExplorer.ID = "Project Explorer";
			this.ProjectExplorer.ImageIndex = 3;
			this.ProjectExplorer.ImageList = this.imageListView;
			this.ProjectExplorer.LargeImageList = this.imageListView;
			this.ProjectExplorer.MergeOrder = 1;
			this.ProjectExplorer.Text = "Project &Explorer";
			this.ProjectExplorer.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Properties
			// 
			this.Properties.CategoryIndex = 5;
			this.Properties.Checked = true;
			this.Properties.ID = "Properties";
			this.Properties.ImageIndex = 4;
			this.Properties.ImageList = this.imageListView;
			this.Properties.LargeImageList = this.imageListView;
			this.Properties.MergeOrder = 1;
			this.Properties.Text = "&Properties";
			this.Properties.Click += new System.EventHandler(this.CommandHandler);
			// 
			// ActionBuilder
			// 
			this.ActionBuilder.CategoryIndex = 5;
			this.ActionBuilder.Checked = true;
			this.ActionBuilder.ID = "Action Builder";
			this.ActionBuilder.ImageIndex = 2;
			this.ActionBuilder.ImageList = this.imageListView;
			this.ActionBuilder.LargeImageList = this.imageListView;
			this.ActionBuilder.MergeOrder = 1;
			this.ActionBuilder.Text = "&Action Builder";
			this.ActionBuilder.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Toolbox
			// 
			this.Toolbox.CategoryIndex = 5;
			this.Toolbox.Checked = true;
			this.Toolbox.ID = "Toolbox";
			this.Toolbox.ImageIndex = 1;
			this.Toolbox.ImageList = this.imageListView;
			this.Toolbox.LargeImageList = this.imageListView;
			this.Toolbox.MergeOrder = 1;
			this.Toolbox.Text = "Toolbo&x";
			this.Toolbox.Click += new System.EventHandler(this.CommandHandler);
			// 
			// parentBarItem2
			// 
			this.parentBarItem2.CategoryIndex = 1;
			this.parentBarItem2.ID = "Web Brow&ser";
			this.parentBarItem2.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																										this.ShowBrowser,
																										this.Back,
																										this.Forward,
																										this.Home,
																										this.BrowserSearch});
			this.parentBarItem2.MergeOrder = 1;
			this.parentBarItem2.SeparatorIndices.AddRange(new int[] {
																		1,
																		3});
			this.parentBarItem2.Text = "W&eb Browser";
			// 
			// ShowBrowser
			// 
			this.ShowBrowser.CategoryIndex = 8;
			this.ShowBrowser.ID = "Show Browser";
			this.ShowBrowser.ImageIndex = 7;
			this.ShowBrowser.ImageList = this.imageListBrowser;
			this.ShowBrowser.LargeImageList = this.imageListBrowser;
			this.ShowBrowser.Text = "&Show Browser";
			this.ShowBrowser.Click += new System.EventHandler(this.CommandHandler);
			// 
			// imageListBrowser
			// 
			this.imageListBrowser.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListBrowser.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBrowser.ImageStream")));
			this.imageListBrowser.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// Back
			// 
			this.Back.CategoryIndex = 8;
			this.Back.Enabled = false;
			this.Back.ID = "Back";
			this.Back.ImageIndex = 0;
			this.Back.ImageList = this.imageListBrowser;
			this.Back.LargeImageList = this.imageListBrowser;
			this.Back.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.Back.Text = "&Back";
			this.Back.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Forward
			// 
			this.Forward.CategoryIndex = 8;
			this.Forward.Enabled = false;
			this.Forward.ID = "Forward";
			this.Forward.ImageIndex = 1;
			this.Forward.ImageList = this.imageListBrowser;
			this.Forward.LargeImageList = this.imageListBrowser;
			this.Forward.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.Forward.Text = "&Forward";
			this.Forward.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Home
			// 
			this.Home.CategoryIndex = 8;
			this.Home.ID = "Home";
			this.Home.ImageIndex = 4;
			this.Home.ImageList = this.imageListBrowser;
			this.Home.LargeImageList = this.imageListBrowser;
			this.Home.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.Home.Text = "&Home";
			this.Home.Click += new System.EventHandler(this.CommandHandler);
			// 
			// BrowserSearch
			// 
			this.BrowserSearch.CategoryIndex = 8;
			this.BrowserSearch.ID = "Search";
			this.BrowserSearch.ImageIndex = 6;
			this.BrowserSearch.ImageList = this.imageListBrowser;
			this.BrowserSearch.LargeImageList = this.imageListBrowser;
			this.BrowserSearch.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.BrowserSearch.Text = "S&earch";
			this.BrowserSearch.Click += new System.EventHandler(this.CommandHandler);
			// 
			// toolbarListBarItem1
			// 
			this.toolbarListBarItem1.CategoryIndex = 1;
			this.toolbarListBarItem1.ID = "Toolbars";
			this.toolbarListBarItem1.MergeOrder = 1;
			this.toolbarListBarItem1.Text = "&Toolbars";
			// 
			// ProjectMenu
			// 
			this.ProjectMenu.CategoryIndex = 1;
			this.ProjectMenu.ID = "Project";
			this.ProjectMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																									 this.AddBlankPage,
																									 this.AddBasicPage,
																									 this.AddPageTemplate,
																									 this.AddPageWizard,
																									 this.DataSourceManager,
																									 this.ExportLocations,
																									 this.PageProperties,
																									 this.ProjectSettings});
			this.ProjectMenu.SeparatorIndices.AddRange(new int[] {
																	 4,
																	 5,
																	 6});
			this.ProjectMenu.Text = "&Project";
			this.ProjectMenu.Visible = false;
			// 
			// AddBlankPage
			// 
			this.AddBlankPage.CategoryIndex = 3;
			this.AddBlankPage.ID = "Add Blank Page";
			this.AddBlankPage.ImageIndex = 0;
			this.AddBlankPage.ImageList = this.imageListProject;
			this.AddBlankPage.LargeImageList = this.imageListProject;
			this.AddBlankPage.Text = "Add Blank &Page...";
			this.AddBlankPage.Click += new System.EventHandler(this.CommandHandler);
			// 
			// imageListProject
			// 
			this.imageListProject.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListProject.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListProject.ImageStream")));
			this.imageListProject.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// AddBasicPage
			// 
			this.AddBasicPage.CategoryIndex = 3;
			this.AddBasicPage.ID = "Add Basic Page";
			this.AddBasicPage.ImageIndex = 1;
			this.AddBasicPage.ImageList = this.imageListProject;
			this.AddBasicPage.LargeImageList = this.imageListProject;
			this.AddBasicPage.Text = "Add &Basic Page...";
			this.AddBasicPage.Click += new System.EventHandler(this.CommandHandler);
			// 
			// AddPageTemplate
			// 
			this.AddPageTemplate.CategoryIndex = 3;
			this.AddPageTemplate.ID = "Add Page with Template";
			this.AddPageTemplate.ImageIndex = 2;
			this.AddPageTemplate.ImageList = this.imageListProject;
			this.AddPageTemplate.LargeImageList = this.imageListProject;
			this.AddPageTemplate.Text = "Add Page with &Template...";
			this.AddPageTemplate.Click += new System.EventHandler(this.CommandHandler);
			// 
			// AddPageWizard
			// 
			this.AddPageWizard.CategoryIndex = 3;
			this.AddPageWizard.ID = "Add Page with Wizard";
			this.AddPageWizard.ImageIndex = 3;
			this.AddPageWizard.ImageList = this.imageListProject;
			this.AddPageWizard.LargeImageList = this.imageListProject;
			this.AddPageWizard.Text = "Add Page with &Wizard...";
			this.AddPageWizard.Click += new System.EventHandler(this.CommandHandler);
			// 
			// DataSourceManager
			// 
			this.DataSourceManager.CategoryIndex = 3;
			this.DataSourceManager.ID = "Data Source Manager";
			this.DataSourceManager.Text = "&Data Source Manager...";
			this.DataSourceManager.Click += new System.EventHandler(this.CommandHandler);
			// 
			// ExportLocations
			// 
			this.ExportLocations.CategoryIndex = 3;
			this.ExportLocations.ID = "Export Locations";
			this.ExportLocations.Text = "&Export Locations...";
			this.ExportLocations.Click += new System.EventHandler(this.CommandHandler);
			// 
			// PageProperties
			// 
			this.PageProperties.CategoryIndex = 3;
			this.PageProperties.Enabled = false;
			this.PageProperties.ID = "Page Properties";
			this.PageProperties.ImageIndex = 4;
			this.PageProperties.ImageList = this.imageListProject;
			this.PageProperties.LargeImageList = this.imageListProject;
			this.PageProperties.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.PageProperties.Text = "&Page Properties...";
			// 
			// ProjectSettings
			// 
			this.ProjectSettings.CategoryIndex = 3;
			this.ProjectSettings.ID = "Project Settings";
			this.ProjectSettings.Text = "Project &Settings...";
			this.ProjectSettings.Click += new System.EventHandler(this.CommandHandler);
			// 
			// ToolsMenu
			// 
			this.ToolsMenu.CategoryIndex = 1;
			this.ToolsMenu.ID = "Tools";
			this.ToolsMenu.MergeOrder = 1;
			this.ToolsMenu.Text = "&Tools";
			// 
			// WindowMenu
			// 
			this.WindowMenu.CategoryIndex = 1;
			this.WindowMenu.ID = "&Window";
			this.WindowMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																									this.ResetLayout,
																									this.CloseAllDocuments,
																									this.mdiListBarItem1});
			this.WindowMenu.MergeOrder = 1;
			this.WindowMenu.SeparatorIndices.AddRange(new int[] {
																	1,
																	2});
			this.WindowMenu.Text = "&Window";
			// 
			// CloseAllDocuments
			// 
			this.CloseAllDocuments.CategoryIndex = 7;
			this.CloseAllDocuments.ID = "Close all Documents";
			this.CloseAllDocuments.ImageIndex = 0;
			this.CloseAllDocuments.ImageList = this.imageListWindow;
			this.CloseAllDocuments.LargeImageList = this.imageListWindow;
			this.CloseAllDocuments.Text = "&Close all Documents";
			this.CloseAllDocuments.Click += new System.EventHandler(this.CommandHandler);
			// 
			// imageListWindow
			// 
			this.imageListWindow.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListWindow.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListWindow.ImageStream")));
			this.imageListWindow.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// mdiListBarItem1
			// 
			this.mdiListBarItem1.CategoryIndex = 1;
			this.mdiListBarItem1.ID = "Window List";
			// 
			// HelpMenu
			// 
			this.HelpMenu.CategoryIndex = 1;
			this.HelpMenu.ID = "Help";
			this.HelpMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																								  this.Contents,
																								  this.Index,
																								  this.Search,
																								  this.HTMLtags,
																								  this.WhatsThis,
																								  this.Homepage,
																								  this.OnLineHelp,
																								  this.FAQ,
																								  this.StartPage,
																								  this.CheckForUpdates,
																								  this.Support,
																								  this.About});
			this.HelpMenu.MergeOrder = 1;
			this.HelpMenu.SeparatorIndices.AddRange(new int[] {
																  5,
																  8,
																  11});
			this.HelpMenu.Text = "&Help";
			// 
			// Contents
			// 
			this.Contents.CategoryIndex = 6;
			this.Contents.ID = "Contents";
			this.Contents.ImageIndex = 0;
			this.Contents.ImageList = this.imageListHelp;
			this.Contents.LargeImageList = this.imageListHelp;
			this.Contents.Shortcut = System.Windows.Forms.Shortcut.CtrlF1;
			this.Contents.Text = "&Contents...";
			this.Contents.Click += new System.EventHandler(this.CommandHandler);
			// 
			// imageListHelp
			// 
			this.imageListHelp.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListHelp.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListHelp.ImageStream")));
			this.imageListHelp.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// Index
			// 
			this.Index.CategoryIndex = 6;
			this.Index.ID = "Index";
			this.Index.ImageIndex = 2;
			this.Index.ImageList = this.imageListHelp;
			this.Index.LargeImageList = this.imageListHelp;
			this.Index.Shortcut = System.Windows.Forms.Shortcut.CtrlF2;
			this.Index.Text = "&Index...";
			this.Index.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Search
			// 
			this.Search.CategoryIndex = 6;
			this.Search.ID = "SearchHelp";
			this.Search.ImageIndex = 4;
			this.Search.ImageList = this.imageListHelp;
			this.Search.LargeImageList = this.imageListHelp;
			this.Search.Shortcut = System.Windows.Forms.Shortcut.CtrlF3;
			this.Search.Text = "&Search...";
			this.Search.Visible = false;
			this.Search.Click += new System.EventHandler(this.CommandHandler);
			// 
			// HTMLtags
			// 
			this.HTMLtags.CategoryIndex = 6;
			this.HTMLtags.ID = "HTMLTags";
			this.HTMLtags.ImageIndex = 7;
			this.HTMLtags.ImageList = this.imageListHelp;
			this.HTMLtags.LargeImageList = this.imageListHelp;
			this.HTMLtags.Text = "HTML Tags Reference...";
			this.HTMLtags.Click += new System.EventHandler(this.CommandHandler);
			// 
			// WhatsThis
			// 
			this.WhatsThis.CategoryIndex = 6;
			this.WhatsThis.ID = "Whats This";
			this.WhatsThis.Shortcut = System.Windows.Forms.Shortcut.ShiftF1;
			this.WhatsThis.Text = "What\'s This?";
			this.WhatsThis.Visible = false;
			this.WhatsThis.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Homepage
			// 
			this.Homepage.CategoryIndex = 6;
			this.Homepage.ID = "Homepage";
			this.Homepage.ImageIndex = 1;
			this.Homepage.ImageList = this.imageListHelp;
			this.Homepage.LargeImageList = this.imageListHelp;
			this.Homepage.Text = "&Homepage";
			this.Homepage.Click += new System.EventHandler(this.CommandHandler);
			// 
			// OnLineHelp
			// 
			this.OnLineHelp.CategoryIndex = 6;
			this.OnLineHelp.ID = "OnLine Help";
			this.OnLineHelp.ImageIndex = 3;
			this.OnLineHelp.ImageList = this.imageListHelp;
			this.OnLineHelp.LargeImageList = this.imageListHelp;
			this.OnLineHelp.Text = "&OnLine Help";
			this.OnLineHelp.Click += new System.EventHandler(this.CommandHandler);
			// 
			// FAQ
			// 
			this.FAQ.CategoryIndex = 6;
			this.FAQ.ID = "F.A.Q.";
			this.FAQ.Text = "&F.A.Q.";
			this.FAQ.Visible = false;
			this.FAQ.Click += new System.EventHandler(this.CommandHandler);
			// 
			// StartPage
			// 
			this.StartPage.CategoryIndex = 6;
			this.StartPage.ID = "Show Start Page";
			this.StartPage.ImageIndex = 5;
			this.StartPage.ImageList = this.imageListHelp;
			this.StartPage.LargeImageList = this.imageListHelp;
			this.StartPage.Text = "Sh&ow Start Page";
			this.StartPage.Click += new System.EventHandler(this.CommandHandler);
			// 
			// CheckForUpdates
			// 
			this.CheckForUpdates.CategoryIndex = 6;
			this.CheckForUpdates.ID = "Check For Updates";
			this.CheckForUpdates.Text = "Chec&k For Updates";
			this.CheckForUpdates.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Support
			// 
			this.Support.CategoryIndex = 6;
			this.Support.ID = "Support";
			this.Support.ImageIndex = 6;
			this.Support.ImageList = this.imageListHelp;
			this.Support.LargeImageList = this.imageListHelp;
			this.Support.Text = "S&upport";
			this.Support.Click += new System.EventHandler(this.CommandHandler);
			// 
			// About
			// 
			this.About.CategoryIndex = 6;
			this.About.ID = "About";
			this.About.Text = "&About easyGen...";
			this.About.Click += new System.EventHandler(this.CommandHandler);
			// 
			// bar2
			// 
			this.bar2.BarName = "Standard";
			this.bar2.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)(((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.AllowQuickCustomizing | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.RotateWhenVertical) 
				| Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.Visible) 
				| Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.DrawDragBorder));
			this.bar2.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																							  this.NewPage,
																							  this.OpenFile,
																							  this.Save,
																							  this.SaveAll,
																							  this.Cut,
																							  this.Copy,
																							  this.Paste,
																							  this.Cundo,
																							  this.Credo,
																							  this.PageProperties,
																							  this.ProjectExplorer,
																							  this.Properties,
																							  this.ActionBuilder,
																							  this.Toolbox});
			this.bar2.Manager = this.mainFrameBarManager1;
			this.bar2.SeparatorIndices.AddRange(new int[] {
															  4,
															  7,
															  9,
															  10});
			// 
			// PlugInsManager
			// 
			this.PlugInsManager.CategoryIndex = 4;
			this.PlugInsManager.ID = "Plug-Ins Manager";
			this.PlugInsManager.Text = "Plug-Ins Manager...";
			this.PlugInsManager.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Options
			// 
			this.Options.CategoryIndex = 4;
			this.Options.ID = "Options";
			this.Options.MergeOrder = 2;
			this.Options.Text = "&Options...";
			this.Options.Click += new System.EventHandler(this.CommandHandler);
			// 
			// placement1
			// 
			this.placement1.Form = this;
			this.placement1.RestoreLocation = true;
			this.placement1.RestoreSize = true;
			this.placement1.RestoreState = true;
			this.placement1.Section = "easyGenMainWindow";
			// 
			// statusBarAdv1
			// 
			this.statusBarAdv1.Border3DStyle = System.Windows.Forms.Border3DStyle.Flat;
			this.statusBarAdv1.BorderColor = System.Drawing.Color.Black;
			this.statusBarAdv1.BorderSingle = System.Windows.Forms.ButtonBorderStyle.None;
			this.statusBarAdv1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.statusBarAdv1.Controls.Add(this.statusBarAdvPanel1);
			this.statusBarAdv1.CustomLayoutBounds = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.statusBarAdv1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.statusBarAdv1.DockPadding.All = 3;
			this.statusBarAdv1.Location = new System.Drawing.Point(0, 342);
			this.statusBarAdv1.Name = "statusBarAdv1";
			this.statusBarAdv1.Size = new System.Drawing.Size(632, 24);
			this.statusBarAdv1.Spacing = new System.Drawing.Size(2, 2);
			this.statusBarAdv1.TabIndex = 18;
			this.statusBarAdv1.ThemesEnabled = true;
			// 
			// statusBarAdvPanel1
			// 
			this.statusBarAdvPanel1.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.statusBarAdvPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.statusBarAdvPanel1.BackColor = System.Drawing.SystemColors.Control;
			this.statusBarAdvPanel1.Border3DStyle = System.Windows.Forms.Border3DStyle.Flat;
			this.statusBarAdvPanel1.BorderColor = System.Drawing.Color.Black;
			this.statusBarAdvPanel1.HAlign = Syncfusion.Windows.Forms.Tools.HorzFlowAlign.Justify;
			this.statusBarAdvPanel1.Location = new System.Drawing.Point(0, 2);
			this.statusBarAdvPanel1.Name = "statusBarAdvPanel1";
			this.statusBarAdvPanel1.PreferredSize = new System.Drawing.Size(527, 20);
			this.statusBarAdvPanel1.Size = new System.Drawing.Size(618, 20);
			this.statusBarAdvPanel1.TabIndex = 0;
			this.statusBarAdvPanel1.Text = "Ready";
			this.statusBarAdvPanel1.ThemesEnabled = true;
			// 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio .NET 2003\\Common7\\IDE\\Help Files\\easyGe" +
				"n2Help.chm";
			// 
			// ResetLayout
			// 
			this.ResetLayout.CategoryIndex = 7;
			this.ResetLayout.ID = "Reset layout";
			this.ResetLayout.Text = "Reset &layout";
			this.ResetLayout.Click += new System.EventHandler(this.CommandHandler);
			// 
			// MainWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 366);
			this.Controls.Add(this.statusBarAdv1);
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.MinimumSize = new System.Drawing.Size(600, 400);
			this.Name = "MainWindow";
			this.Text = "Minotor easyGen";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainWindow_Closing);
			this.Load += new System.EventHandler(this.MainWindow_Load);
			this.Activated += new System.EventHandler(this.MainWindow_Enter);
			this.Leave += new System.EventHandler(this.MainWindow_Leave);
			this.Enter += new System.EventHandler(this.MainWindow_Enter);
			this.Deactivate += new System.EventHandler(this.MainWindow_Leave);
			((System.ComponentModel.ISupportInitialize)(this.dockingManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mainFrameBarManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarAdv1)).EndInit();
			this.statusBarAdv1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region "Startup"

		/// <summary>
		/// Windows Forms with the embedded WebBrowser COM control needs a single-threaded apartment
		/// on the UI thread.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// The splash screen is shown before the window is built so the constructor's SetStatus
			// calls have somewhere to appear; DoEvents lets it paint before the slow constructor
			// holds up the message loop.
			SplashScreen.ShowSplashScreen();
			Application.DoEvents();
			// MainWindow_Load closes the splash screen once loading has finished.
			Application.Run(new MainWindow());
		}

		#endregion

		#region "Interface events"

		/// <summary>
		/// Uses the last access time of Updater.exe in the application folder as the date of the
		/// last update check. Nothing is asked while an Updater process runs. Otherwise, when that
		/// date is more than 30 days old or skipCheck is true, the user is asked: Yes starts the
		/// updater, No backdates the access time to 25 days ago, so the question returns once more
		/// than five further days have passed (25 + 5 reaches the 30-day limit).
		/// </summary>
		private void RemindUpdateCheck(bool skipCheck)
		{
			if(System.Diagnostics.Process.GetProcessesByName("Updater").Length < 1)
			{
				if(File.GetLastAccessTime(Application.StartupPath + "\\Updater.exe").AddDays(30) < DateTime.Today || skipCheck)
				{
					DialogResult check = MessageBox.Show("Do you want to check if new updates are available?", "Check for updates?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if(check == DialogResult.Yes)
					{
						System.Diagnostics.Process.Start(Path.Combine(Application.StartupPath, "Updater.exe"));
					}
					else
					{
						File.SetLastAccessTime(Application.StartupPath + "\\Updater.exe",DateTime.Today.Subtract(TimeSpan.FromDays(25)));
					}
				}
			}
		}

		/// <summary>
		/// Trial clock kept in the registry under a key named after the class GUID of MainWindow:
		/// "sic" holds the first-run time and "sin" the last-run time, both as UTC file times in
		/// 100-nanosecond ticks. Returns true while the 14-day trial runs and false when it has
		/// expired or anything fails, and OpenDemoProject opens the demo only on true.
		/// </summary>
		private bool CheckEvalTimeOut ()
		{
			try
			{
				string RegKey = System.Reflection.Assembly.GetExecutingAssembly().GetType("Minotor.easyGen.UI.MainWindow").GUID.ToString();
				if (Preq.Testing)
				{
					RegKey = "c4da95ec-5971-38b0-aee8-d9a11835d4z9";
				}
				// CreateSubKey opens the key when it exists and creates it otherwise, so the first
				// run finds it empty.
				Microsoft.Win32.RegistryKey reg = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey ("CLSID\\" + RegKey + "\\System32");
				long Now = System.DateTime.Now.ToFileTimeUtc();
				// A missing "sic" value falls back to Now, which is how the next line recognises
				// the first run.
				System.Int64 StartTime = System.Int64.Parse (reg.GetValue("sic",Now).ToString());
				if (StartTime == Now )
				{
					// First Run
					reg.SetValue ("sin", Now);		// Last time of run
					reg.SetValue ("sic", Now );		// Current time
					MessageBox.Show ("The easyGen Evaluation Project allows you to work with a single easyGen page that can be customised however you like and exported.  This is a fully functional page but you are limited to the one page only.  This functionality will expire after 14 days and you will need to purchase a license to export any more pages.", "Evaluation", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return true;
				} 
				else 
				{
					// End of the trial: 10,000,000 ticks per second x 86,400 seconds x 14 days =
					// 12,096,000,000,000 ticks after the start time.
					System.Int64 EvalTime =  StartTime + 10000000L * (((60L * 60L * 24L))*14L);
					System.Int64 LastRun = System.Int64.Parse (reg.GetValue("sin",Now).ToString());
					// A last-run time later than now, as after the clock is set back, counts the
					// same as an expired trial.
					if (Now >= EvalTime || LastRun > Now )
					{
						// Evaluation Expired
						MessageBox.Show ("The evaluation period for easyGen has expired, you can continue to use easyGen but you can no longer use this evaluation project or export pages until you purchase a license!", "Evaluation Period Expired", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return false;
					}
					else 
					{
						// Only a run inside the trial moves the last-run stamp forward.
						reg.SetValue ("sin", Now);		// Last time of run
						// Whole days left, truncated: with 3 days and 20 hours remaining the
						// message says 3.
						System.Int64 RS = (EvalTime-Now)/(10000000L * (60L * 60L * 24L));
						MessageBox.Show ("You can evaluate easyGen using this evaluation project for another " + RS.ToString () + " days.  The easyGen Evaluation Project allows you to work with a single easyGen page that can be customised however you like and exported.  This is a fully functional page but you are limited to the one page only.  When the trial period is up, you will need to purchase a license for easyGen before you can export any more pages.","Evaluation",MessageBoxButtons.OK,MessageBoxIcon.Information);
						return true;
					}
				}
			} 
			catch (Exception ex)
			{
				// Any registry or parse error is shown and treated as an expired trial.
				MessageBox.Show (ex.Message, "Oops!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return false;
			}
		}

		/// <summary>
		/// Builds a one-page evaluation project in the temp folder from the embedded demo resources
		/// and opens it. It runs only when every page editor has closed and CheckEvalTimeOut allows
		/// it; demoMode is set first, so LaunchPageEditor captions the editor as the demo page and
		/// AddProjectToProjectsList keeps the temporary project out of the recent list.
		/// </summary>
		private void OpenDemoProject()
		{
			if (CloseAllPageWindows () && CheckEvalTimeOut())
			{
				demoMode = true;
				// The resource set supplies three strings: the page HTML, the page DOM and the
				// project DOM.
				System.Resources.ResourceManager Resource = new System.Resources.ResourceManager ("Minotor.easyGen.UI.demo", System.Reflection.Assembly.GetExecutingAssembly ());

				string HTML = Resource.GetString ("html");

				XmlDocument PageDom = new XmlDocument();
				PageDom.LoadXml(Resource.GetString("page"));

				XmlDocument ProjectDom = new XmlDocument();
				ProjectDom.LoadXml (Resource.GetString ("project"));

				// Set the working directory
				ProjectDom.SelectSingleNode("/project/working").InnerText = Path.GetTempPath();

				XmlNode pnew = ProjectDom.SelectSingleNode ("/project/exports");

				string EXPORTDIR = "";
				// The export folder is a subfolder of the local web root when that folder exists,
				// otherwise a folder under My Documents; it is created up front and substituted
				// for the {EXPORTDIR} placeholder in the HTML.
				if (Directory.Exists ("C:\\Inetpub\\wwwroot"))
				{
					EXPORTDIR = "C:\\Inetpub\\wwwroot\\easyGenEvaluationProject";
				} 
				else 
				{
					EXPORTDIR = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\easyGenEvaluationProjectExport";
				}
				Directory.CreateDirectory (EXPORTDIR);
				HTML = HTML.Replace ("{EXPORTDIR}", EXPORTDIR);

				// Export location 1, named after its folder.
				XmlElement pbod = ProjectDom.CreateElement ("export");
				pbod.SetAttribute ("exid", "1");

				XmlElement pname = ProjectDom.CreateElement("name");
				pname.InnerText = "Default (" + EXPORTDIR + ")"; 
				pbod.AppendChild(pname);

				XmlElement ppath = ProjectDom.CreateElement("path");
				ppath.InnerText = EXPORTDIR; 
				pbod.AppendChild(ppath);

				XmlElement pdef = ProjectDom.CreateElement("default");
				pdef.InnerText = "1"; 

				XmlElement pusing = ProjectDom.CreateElement("using");
				pusing.InnerText = "1"; 

				// The default and using elements are appended to the exports node beside the
				// export element, not inside it.
				pnew.AppendChild(pbod);
				pnew.AppendChild(pdef);
				pnew.AppendChild(pusing);

				string CurrentDate = System.DateTime.Now.ToLongDateString();
				// The page HTML, the page DOM and the project file all go to the temp folder; the
				// project's page entry and the page DOM's source node point at these paths.
				string PageFilename = Path.GetTempPath() + "\\easyGenEvaluation_Page.html";
				string PageDomFilename = Path.GetTempPath() + "\\easyGenEvaluation_Page.egp";
				XmlNode ppages = ProjectDom.SelectSingleNode ("/project/pages");
				XmlElement ppage = ProjectDom.CreateElement("page");
				ppage.SetAttribute("id","1");
				ppage.SetAttribute("modified",CurrentDate);
				ppage.InnerText=PageDomFilename;
				ppages.AppendChild(ppage);

				StreamWriter sw = new StreamWriter (PageFilename,false);
				sw.Write (HTML);
				sw.Flush ();
				sw.Close ();

				PageDom.SelectSingleNode("/page/source").InnerText=PageFilename;

				PageDom.Save (PageDomFilename);
				ProjectDom.Save (Path.GetTempPath() + "\\easyGenEvaluationProject.egproj");

				// Preq.ProjectDom now holds the demo project read back from the file just saved.
				Minotor.easyGen.Preq.Load_ProjectDom(Path.GetTempPath() + "\\easyGenEvaluationProject.egproj");
				statusBarAdvPanel1.Text = "Creating the easyGen Evaluation Project...";
				
				if (Preq.ProjectDom != null)
				{
					AddProjectToProjectsList (Preq.ProjectDom.BaseURI);
				}

				projectExplorer1.NewProject();
				LaunchPageEditor (HTML, PageDom, 1);

				// Registers the page name with id 1 so the name-collision check in
				// OpenExistingFile sees it.
				Preq.PageNames.Add ("index", 1);
				// SetProjectCaptions enables the project commands and the lines after it switch
				// most of them off again, limiting the demo to its single page; calling them in
				// the other order would leave the commands enabled.
				SetProjectCaptions ("easyGen Evaluation Project");
				
				BuildProjectsList();
				projectExplorer1.Enabled = false;

				ExportLocations.Enabled = false;
				AddBasicPage.Enabled = false;
				AddBlankPage.Enabled = false;
				AddPageTemplate.Enabled = false;
				AddPageWizard.Enabled = false;
				Import.Enabled = false;
				OpenFile.Enabled = false;
				NewPage.Enabled = false;
				SaveAll.Enabled = false;
			}
		}

		/// <summary>
		/// Fills the Tools menu from the extras items of the plug-in manager document, then appends
		/// the Plug-Ins Manager and Options items with a group separator before them. Nothing is
		/// cleared first, and it is called once, from MainWindow_Load.
		/// </summary>
		private void BuildToolsMenu()
		{
			XmlNodeList xItems = Preq.PlugInManagerDom.SelectNodes ("/plugin_manager/extras/item");
				
			AddToolsToList(xItems,ToolsMenu.Items);
			ToolsMenu.Items.Add (PlugInsManager);
			ToolsMenu.Items.Add (Options);
			ToolsMenu.BeginGroupAt(PlugInsManager);
		}

		/// <summary>
		/// Turns item nodes into menu entries recursively. A node with more than one child node is
		/// a submenu: its parent child gives the caption and its nested item nodes are added
		/// beneath it. A node with one child (its text) or none is a leaf captioned by its text;
		/// only a leaf with attributes gets an ID from its name attribute and a click handler, so a
		/// leaf without attributes shows but does nothing when clicked.
		/// </summary>
		private void AddToolsToList (XmlNodeList xList, BarItems bItems)
		{
			foreach (XmlNode xNode in xList)
			{
				if (xNode.ChildNodes.Count > 1) 
				{
					ParentBarItem pbItem = new ParentBarItem();
					pbItem.Text = xNode.SelectSingleNode ("parent").InnerText;
					mainFrameBarManager1.Items.Add (pbItem);
					bItems.Add (pbItem);
					AddToolsToList (xNode.SelectNodes("item"), pbItem.Items);
				} 
				else 
				{
					BarItem tbItem = new BarItem();
					tbItem.CategoryIndex = -1;
					tbItem.Text = xNode.InnerText;
					if (xNode.Attributes != null && xNode.Attributes.Count > 0)
					{
						tbItem.ID = xNode.Attributes["name"].Value;
						tbItem.Click += new EventHandler (ToolsMenuHandler);
					}
					mainFrameBarManager1.Items.Add (tbItem);
					bItems.Add (tbItem);
				}
			}
		}

		/// <summary>
		/// Runs a plug-in tool: the clicked item's ID selects an extra in Preq.PlugInsDom, its dll
		/// attribute gives the assembly path, and the Tool type named below is created and its
		/// ShowDialog called through reflection with a page DOM and a page id. With no PageEditor
		/// active, an empty XmlDocument and 0 are passed.
		/// </summary>
		private void ToolsMenuHandler (object sender, EventArgs e)
		{
			BarItem ti = (BarItem)sender;
			XmlNode nExtra = Preq.PlugInsDom.SelectSingleNode ("/plugins/extras/extra[@name='" + ti.ID + "']");
			Assembly asm = Assembly.LoadFrom (nExtra.Attributes["dll"].Value);

			Object[] toolArgs;
			toolArgs = new Object [2]{new XmlDocument (),0};
			// The active page is first saved to its temporary copy so the tool receives the page
			// as currently edited.
			if (base.ActiveMdiChild != null && base.ActiveMdiChild.GetType().Name=="PageEditor")
			{
				((PageEditor)base.ActiveMdiChild).SaveTmpPage ();
				toolArgs = new Object [2]{((PageEditor)base.ActiveMdiChild).PageDom,((PageEditor)base.ActiveMdiChild).PageId};
			} 

			Type toolType = asm.GetType ("Minotor.easyGen.PlugIns.Tools.Tool");

			object plugIn = Activator.CreateInstance (toolType);
			// InvokeMember binds by name at run time, so a Tool type without a matching ShowDialog
			// fails only when the item is clicked.
			DialogResult dr = (DialogResult)toolType.InvokeMember("ShowDialog", System.Reflection.BindingFlags.InvokeMethod, null,plugIn,toolArgs);
		}

		/// <summary>
		/// Single Click handler for nearly all menu and toolbar items set up in
		/// InitializeComponent, dispatching on BarItem.ID rather than on the caption, so captions
		/// can change freely; an ID with no case here does nothing.
		/// </summary>
		private void CommandHandler(Object sender, EventArgs e)
		{
			BarItem btn = (BarItem)sender;

			switch (btn.ID)
			{
					//NEW PROJECT
				case "New Project":
					CreateNewProject();
					break;
					//NEW PAGE
				case "New Page":
					// New Page and Add Blank Page pass the same arguments. Going by the cases
					// below, the first argument picks the dialog kind (0 plain, 1 template, 2
					// wizard) and the second the starting index (1 for the basic page).
					AddNewPage(0,0,null);
					break;
					//OPEN PROJECT
				case "Open Project":
					OpenExistingProject();
					break;
					//OPEN FILE
				case "Open File":
					OpenExistingFile();
					break;
					//SAVE ALL
				case "Save All":
					SaveProjectAll();
					break;
					//IMPORT
				case "Import":
					ImportFiles();
					break;
					//EXPORT
				case "Export":
					Export();
					break;
					// EXIT easyGen
				case "Exit":
					Application.Exit();
					break;
					//TOOLBOX
				case "Toolbox":
					// The View toggles flip the check mark and apply it as pane visibility;
					// dockingManager1_DockVisibilityChanged then sets the mark from the pane's
					// actual state.
					Toolbox.Checked=!Toolbox.Checked;
					dockingManager1.SetDockVisibility (toolBox1,Toolbox.Checked);
					break;
				case "Project Explorer":
					ProjectExplorer.Checked=!ProjectExplorer.Checked;
					dockingManager1.SetDockVisibility (projectExplorer1,ProjectExplorer.Checked);
					break;
				case "Properties":
					Properties.Checked=!Properties.Checked;
					dockingManager1.SetDockVisibility (propertiesInspector1,Properties.Checked);
					break;
				case "Action Builder":
					ActionBuilder.Checked=!ActionBuilder.Checked;
					dockingManager1.SetDockVisibility (actionBuilder1,ActionBuilder.Checked);
					break;
					//SHOW BROWSER
				case "Show Browser":
					// Each browser command opens a new Browser window; browser_Activated is hooked
					// so that activating it detaches the panes from any page editor.
					Browser browserShow = new Browser (this);
					browserShow.Show();
					browserShow.Activated += new EventHandler (browser_Activated);
					break;
					// BROWSER HOME
				case "Home":
					Browser browserHome = new Browser (this);
					browserHome.Show();
					browserHome.AxWebBrowser.GoHome();
					browserHome.Activated += new EventHandler (browser_Activated);
					break;
					// BROWSER SEARCH
				case "Search":
					Browser browserSearch = new Browser (this);
					browserSearch.Show();
					browserSearch.AxWebBrowser.GoSearch();
					browserSearch.Activated += new EventHandler (browser_Activated);
					break;
					//ADD BLANK PAGE
				case "Add Blank Page":
					AddNewPage (0,0,null);
					break;
					//ADD BASIC PAGE
				case "Add Basic Page":
					AddNewPage (0,1,null);
					break;
					//ADD PAGE WITH TEMPLATE
				case "Add Page with Template":
					AddNewPage (1,0,null);
					break;
					//ADD PAGE WITH WIZARD
				case "Add Page with Wizard":
					AddNewPage (2,0,null);
					break;
					//DATA SOURCE MANAGER
				case "Data Source Manager":
					Minotor.easyGen.DataSources.Manager dm = new Minotor.easyGen.DataSources.Manager ();
					dm.ShowDialog ();
					break;
					//EXPORT LOCATIONS
				case "Export Locations":
					Minotor.easyGen.Export.Locations el = new Minotor.easyGen.Export.Locations ();
					el.ShowDialog ();
					break;
					//PROJECT SETTINGS
				case "Project Settings":
					ProjectSettings ps = new ProjectSettings ();
					// In demo mode the settings dialog is switched into its demo mode before it is
					// shown.
					if (demoMode)
						ps.DemoMode();
					ps.ShowDialog();
					break;
					//OPTIONS
				case "Options":
					Options opt = new Options ();
					opt.ShowDialog ();
					break;
					//PLUG-INS MANAGER
				case "Plug-Ins Manager":
					PlugInManager plg = new PlugInManager();
					plg.ShowDialog();
					// RefreshActions reports plug-in changes that need the action builder's images
					// rebuilt. The dialog is disposed here because a form shown with ShowDialog is
					// not disposed when it closes.
					if (plg.RefreshActions)
					{
						actionBuilder1.CreateImageList();
					}
					plg.Dispose();
					break;
					//LAYOUT RESET
				case "Reset layout":
					// Restores the layout stored in the resources, replacing whatever layout
					// PersistState brought back.
					dockingManager1.LoadDesignerDockState();
					break;
				case "Close all Documents":
					// MdiChildren returns an array, so closing windows inside the loop does not
					// disturb it. A window still visible after Close refused to close and is left
					// open; errors from one window are swallowed so the others still close.
					foreach (Form cform in this.MdiChildren)
					{
						try 
						{
							if (cform.GetType().Name=="PageEditor" || cform.GetType().Name=="Browser")
							{
								cform.Close();
								if (!cform.Visible)
								{
									cform.Dispose();
								}
							}
						} 
						catch {}
					}
					break;
					//CONTENTS HELP
				case "Contents":
					Help.ShowHelp(this,helpProvider1.HelpNamespace,HelpNavigator.TableOfContents);
					break;
					//INDEX
				case "Index":
					Help.ShowHelp(this,helpProvider1.HelpNamespace,HelpNavigator.Index);
					break;
					//HTML-LAYOUTREF
				case "HTMLTags":
					Help.ShowHelp(this,Application.StartupPath + "\\Help Files\\htmlref.chm",HelpNavigator.TableOfContents);
					break;
					//WHAT'S THIS
				case "Whats This":
					Help.ShowHelp(this,helpProvider1.HelpNamespace);
					break;
					//HOMEPAGE
				case "Homepage":
					Browser browserHomepage = new Browser (this);
					browserHomepage.Show();
					browserHomepage.LoadDocument ("http://www.webeditor.example/eg2_cfg");
					browserHomepage.Activated += new EventHandler (browser_Activated);
					break;
					//ONLINE HELP
				case "OnLine Help":
					Browser browserHelp = new Browser (this);
					browserHelp.Show();
					browserHelp.LoadDocument("http://www.webeditor.example/eg2_cfg/help");
					browserHelp.Activated += new EventHandler (browser_Activated);
					break;
					//FAQ
				case "F.A.Q.":
					Browser browserFAQ = new Browser (this);
					browserFAQ.Show();
					browserFAQ.LoadDocument ("http://www.webeditor.example/eg2_cfg/faq");
					browserFAQ.Activated += new EventHandler (browser_Activated);
					break;
				case "Show Start Page":
					ShowStartPage();
					break;
				case "Check For Updates":
					System.Diagnostics.Process.Start (Path.Combine(Application.StartupPath, "Updater.exe"));
					break;
				case "Support":
					Browser browserSupport = new Browser (this);
					browserSupport.Show();
					// A registered copy opens the support page with the install code and the
					// decrypted serial as query parameters and the browser controls hidden;
					// otherwise the plain support page is loaded.
					if (registered)
					{
						browserSupport.HideControls();
						string code = GetInstallCode();
						string serial = Minotor.ToolBox.Encryption.Decrypt(Registration["Serial"].ToString());
						browserSupport.LoadDocument ("http://www.webeditor.example/eg2_cfg/support/?installCode=" + code + "&serialNo=" + serial);
					} 
					else 
					{
						browserSupport.LoadDocument("http://www.webeditor.example/eg2_cfg/support");
					}
					browserSupport.Activated += new EventHandler (browser_Activated);
					break;
				case "About":
					// The About dialog receives the registration table with its values still
					// encrypted.
					About aboutForm = new About(Registration);
					aboutForm.ShowDialog();
					break;
			}
		}	

		/// <summary>
		/// Saves every modified page and the project first, then shows the import dialog; on OK the
		/// project explorer is cleared and its page list rebuilt so the imported pages appear.
		/// </summary>
		private void ImportFiles ()
		{
			this.SaveProjectAll();
			ImportFiles importPages = new ImportFiles();
			statusBarAdvPanel1.Text = "Import web pages";
			if(importPages.ShowDialog(this) == DialogResult.OK)
			{
				projectExplorer1.NewProject();
				projectExplorer1.BuildProjectPagesList();
			}
		}

		/// <summary>
		/// Opens the export dialog only for a licensed copy or in demo mode. Because &amp;&amp;
		/// binds tighter than ||, the test reads (registration file exists and the stored install
		/// code matches this machine) or demoMode, and in demo mode the dialog is switched to
		/// DemoMode. Otherwise the user is told a license is needed and, when online, a purchase
		/// page opens.
		/// </summary>
		private void Export ()
		{
			string Reg = Application.StartupPath + "\\kernal.dll";
			statusBarAdvPanel1.Text = "Preparing to export...";
			if (File.Exists(Reg) && Minotor.ToolBox.Encryption.Decrypt(Registration["Install"].ToString())==GetInstallCode() || demoMode)
			{
				// All modified pages and the project are saved before the dialog opens.
				SaveProjectAll ();
				Minotor.easyGen.Export.Export ex = new Minotor.easyGen.Export.Export();
				if(demoMode)
					ex.DemoMode();
				ex.ShowDialog(this);
			} 
			else 
			{
				statusBarAdvPanel1.Text = "Unregistered!";
				MessageBox.Show ("You must purchase a license and register easyGen before you can export projects.", "License Required", MessageBoxButtons.OK, MessageBoxIcon.Information);
				if (IsConnected)
				{
					Browser purchase = new Browser (this);
					purchase.Show();
					purchase.LoadDocument("http://www.webeditor.example/purchase");
					purchase.Activated += new EventHandler (browser_Activated);
				}
			}
			statusBarAdvPanel1.Text = "Ready";
		}

		/// <summary>
		/// Saves only the page editors whose caption ends with "*", the unsaved-changes marker,
		/// writing both the page and its temporary copy; the project DOM is saved every time,
		/// changed or not.
		/// </summary>
		public void SaveProjectAll ()
		{
			statusBarAdvPanel1.Text = "Saving...";
			foreach (Form f in this.MdiChildren)
			{
				if (f.GetType().Name=="PageEditor" && f.Text.EndsWith("*"))
				{
					((PageEditor)f).SavePage ();
					((PageEditor)f).SaveTmpPage ();
				}
			}
			Preq.Save_ProjectDom ();
			statusBarAdvPanel1.Text = "Ready";
		}

		/// <summary>
		/// Seeds the new-page dialog with HTML: the active page editor's current source when a page
		/// editor is active, and the html argument only when no MDI child is active at all; with a
		/// browser or the start page active, neither is used. On OK the page opens in an editor and
		/// is added to the explorer under the name in its DOM.
		/// </summary>
		public void AddNewPage (int page, int index, string html)
		{
			NewPage np = new NewPage(page,index);

			if (this.ActiveMdiChild != null)
			{
				if (this.ActiveMdiChild.GetType().Name == "PageEditor")
				{
					PageEditor pe = (PageEditor)this.ActiveMdiChild;
					np.PageHTML = pe.PageDocumentSource;
				}
			} 
			else  
			{
				if (html != null)
				{
					np.PageHTML = html;
				}
			}


			if (np.ShowDialog(this) == DialogResult.OK)
			{
				LaunchPageEditor(np.PageHTML,np.PageDom,np.PageID);
				projectExplorer1.AddNewPage (np.PageID, np.PageDom.SelectSingleNode("/page/name").InnerText, np.PageDomFilename);
			}
		}

		/// <summary>
		/// Asks every page editor to close and returns false at the first one still visible
		/// afterwards, which means it refused; editors closed before that stay closed and the rest
		/// stay open. Closed editors are disposed at once, and layout is resumed on both exits. The
		/// new, open and demo project paths go ahead only on true.
		/// </summary>
		private bool CloseAllPageWindows ()
		{
			this.SuspendLayout();
			foreach (Form f in this.MdiChildren)
			{
				if (f.GetType().Name=="PageEditor")
				{
					f.Close();
					if (f.Visible)
					{
						this.ResumeLayout();
						return false;
					} 
					else 
					{
						f.Dispose();
					}
				}
			}
			this.ResumeLayout();
			return true;
		}

		/// <summary>
		/// Puts the project name in the explorer pane label and the window title and enables the
		/// commands that need a project, including the Project menu. OpenFile and RecentPages stay
		/// disabled until this first runs, which keeps OpenExistingFile from being reached without
		/// a loaded project.
		/// </summary>
		private void SetProjectCaptions (string projectName)
		{
			dockingManager1.SetDockLabel (projectExplorer1, projectName + " - Project Explorer");
			this.Text = projectName + " - Minotor easyGen";
			SaveAll.Enabled = true;
			ProjectMenu.Visible = true;
			OpenFile.Enabled = true;
			NewPage.Enabled = true;
			Import.Enabled = true;
			ExportProject.Enabled = true;
			RecentPages.Enabled = true;
			ExportLocations.Enabled = true;
			AddBasicPage.Enabled = true;
			AddBlankPage.Enabled = true;
			AddPageTemplate.Enabled = true;
			AddPageWizard.Enabled = true;
		}

		/// <summary>
		/// Lets the user pick a page DOM (.egp) or an HTML file and hands the path to the overload
		/// below.
		/// </summary>
		private void OpenExistingFile ()
		{
			System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
			dlg.AddExtension = true;
			dlg.CheckFileExists = true;
			dlg.CheckPathExists = true;
			dlg.DefaultExt = ".egp";
			dlg.Filter = "easyGen Pages (*.egp)|*.egp|HTML pages (*.htm; *.html)|*.htm;*.html|All Files|*.*";
			dlg.FilterIndex = 0;
			dlg.Multiselect = false;
			dlg.ShowReadOnly=false;
			
			dlg.Title = "Open a file...";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				OpenExistingFile (dlg.FileName);
			}
		}

		/// <summary>
		/// Opens a page by file type. An .egp file already open in an editor (DomURI compared
		/// without case) is only activated; otherwise its DOM is loaded, matched to or added to the
		/// project, and its source HTML opened. An .htm or .html file is imported into the project
		/// first, and any other type is refused. Preq.ProjectDom must be loaded.
		/// </summary>
		private void OpenExistingFile (string filename)
		{
			statusBarAdvPanel1.Text = "Opening...";
			if (filename.ToLower().EndsWith(".egp"))
			{
				bool opd = false;
				foreach(Form f in this.MdiChildren)
				{
					if (f.GetType().Name=="PageEditor" && ((PageEditor)f).DomURI.ToLower()==filename.ToLower())
					{
						f.Activate();
						opd = true;
					}
				}
				if (!opd)
				{
					try
					{
						XmlDocument dom = new XmlDocument();
						dom.Load (filename);
						string name = dom.SelectSingleNode("/page/name").InnerText;
						statusBarAdvPanel1.Text = "Opening " + name + "...";
						int index; 
						// XPath 1.0 string literals have no escape, so the path is quoted with
						// apostrophes unless it contains one, and then with double quotes:
						// C:\Site\A'B.egp becomes "C:\Site\A'B.egp".
						string quotedFile = filename.IndexOf('\'') < 0 ? "'" + filename + "'" : "\"" + filename + "\"";
						XmlNode m =  Preq.ProjectDom.SelectSingleNode("/project/pages/page[.=" + quotedFile + "]");
						if (m != null)
						{
							index = int.Parse(m.Attributes["id"].Value);
						} 
						else 
						{
							// A page not yet in the project gets a unique name: the base name,
							// then _1, _2 and so on until Preq.PageNames lacks it. With Home and
							// Home_1 taken, the page becomes Home_2; the name is written into the
							// DOM before AddPageToProject records it.
							int i = 1;
							string appendname="";
							while (Preq.PageNames.Contains (name + appendname))
							{
								appendname = "_" + i++;
							}
							name = name + appendname;
							dom.SelectSingleNode("/page/name").InnerText=name;
							index = AddPageToProject (name,filename);
						}

						// A missing source file is looked for under the same file name beside the
						// .egp; the new path is changed in the DOM in memory only.
						XmlNode source = dom.SelectSingleNode("/page/source");
						if (!File.Exists(source.InnerText))
						{
							string alt = Path.GetDirectoryName(filename) + "\\" + Path.GetFileName(source.InnerText);
							if (File.Exists(alt))
							{
								source.InnerText = alt;
							}
						}

						StreamReader sr = new StreamReader (source.InnerText);
						LaunchPageEditor (sr.ReadToEnd(),dom,index);
						sr.Close();

					}
					catch (Exception ex)
					{
						// Any load, XPath or file error on this path ends up in this message; the
						// status text is still reset below.
						MessageBox.Show(ex.Message, "Open Page Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}

			} 
			else if (filename.ToLower().EndsWith(".htm") || filename.ToLower().EndsWith(".html"))
			{
				statusBarAdvPanel1.Text = "Importing " + Path.GetFileName(filename) + "...";
				try
				{
					// The import dialog takes a one-file list, leaves the file in place and closes
					// itself when done.
					Minotor.easyGen.Import.Progress prog = new Minotor.easyGen.Import.Progress();
					ArrayList pages = new ArrayList ();
					pages.Add (filename);
					prog.ImportPages = pages;
					prog.CopyToWorking = false;
					prog.AutoClose = true;

					if (prog.ShowDialog() == DialogResult.OK)
					{
						XmlDocument df = new XmlDocument();
						// The imported page is taken to be the last page entry in the project; its
						// DOM, name and id are read from there, while the editor shows the chosen
						// file's HTML.
						string t  = Preq.ProjectDom.SelectSingleNode ("/project/pages/page[position()=last()]").InnerText;
						df.Load (t);
						string name = df.SelectSingleNode ("/page/name").InnerText;
						int index = int.Parse (Preq.ProjectDom.SelectSingleNode ("/project/pages/page[position()=last()]").Attributes["id"].Value);
						projectExplorer1.AddNewPage (index, name, t);
						StreamReader sr = new StreamReader (filename);
						LaunchPageEditor (sr.ReadToEnd(),df,index);
						sr.Close ();
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("Page could not be opened." + "\n\n" + ex.Message, "Open Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
			else 
			{
				MessageBox.Show("The selected file is not of a recognised format.  The file cannot be opened in easyGen.", "Cannot Open File", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			statusBarAdvPanel1.Text = "Ready";
		}

		/// <summary>
		/// Gives the page the next id after the largest existing one (1 for an empty project; ids
		/// 1, 4 and 2 give 5), appends a page entry with today's long date and the DOM path, and
		/// adds the page to the explorer. The project DOM changes in memory only until the next
		/// Preq.Save_ProjectDom.
		/// </summary>
		private int AddPageToProject (string name, string filename)
		{
			int id = 0;
			XmlNodeList nList = Preq.ProjectDom.SelectNodes ("/project/pages/page");
			foreach (XmlNode n in nList)
			{
				int i = int.Parse (n.Attributes["id"].Value);
				id = (i > id)?i:id;
			}
			id++;
			string dt = System.DateTime.Now.ToLongDateString();
			XmlElement xPage = Preq.ProjectDom.CreateElement("page");
			xPage.SetAttribute("id",id.ToString());
			xPage.SetAttribute ("modified",dt);
			xPage.InnerText=filename;

			Preq.ProjectDom.SelectSingleNode("/project/pages").AppendChild(xPage);
			projectExplorer1.AddNewPage (id, name, filename);
			return id;
		}

		/// <summary>
		/// Keeps the recent pages list at no more than four paths. The DOM's BaseURI is a URI and
		/// is turned into a local path; an empty one stays empty, fails the existence test and
		/// leaves the list untouched.
		/// </summary>
		private void AddPageToPagesList (string page)
		{
			page=(page.Length > 0 ? new Uri(page).LocalPath : page).Trim();
			if (File.Exists(page))
			{
				ArrayList Pages = new ArrayList();
				foreach (XmlNode x in Preq.SettingsDom.SelectNodes("/settings/recent_pages/page"))
				{
					Pages.Add (x.InnerText);
				}
				// A new path goes to the front, while one already listed keeps its place:
				// [A,B,C,D] plus E gives [E,A,B,C], and reopening B afterwards changes nothing.
				if(!Pages.Contains(page))
				{
					Pages.Insert (0,page);
				}

				// At most one path is inserted per call, so dropping index 4 is enough to keep
				// four.
				if (Pages.Count > 4)
				{
					Pages.RemoveAt (4);
				}
				// The settings node is emptied and refilled in list order, then saved, and the
				// menu is rebuilt from it.
				Preq.SettingsDom.SelectSingleNode("/settings/recent_pages").RemoveAll();

				// REBUILD SETTINGS DOM
				foreach (string p in Pages)
				{
					XmlElement x = Preq.SettingsDom.CreateElement("page");
					x.InnerText = p;
					Preq.SettingsDom.SelectSingleNode("/settings/recent_pages").AppendChild(x);
				}
			
				// SAVE SETTINGS
				Preq.Save_SettingsDom();

				// REBUILD SETTINGS MENU
				BuildPagesList();
			}
		}
		
		/// <summary>
		/// Recreates the Recent Pages submenu from the settings, skipping files that no longer
		/// exist. Each caption comes from the name in the page DOM and each ID is the file path
		/// that OpenPageFromList opens. Old items are removed from the bar manager too, so they do
		/// not pile up there over rebuilds.
		/// </summary>
		private void BuildPagesList ()
		{
			foreach (BarItem bItem in RecentPages.Items)
			{
				mainFrameBarManager1.Items.Remove (bItem);
			}
			RecentPages.Items.Clear();
			XmlDocument pDom=new XmlDocument(); 
			foreach (XmlNode x in Preq.SettingsDom.SelectNodes("/settings/recent_pages/page"))
			{
				if (File.Exists(x.InnerText))
				{
					BarItem itm = new BarItem();
					itm.CategoryIndex = -1;
					pDom.Load (x.InnerText);
					itm.Text = pDom.SelectSingleNode("/page/name").InnerText;
					itm.ID = x.InnerText;
					itm.Click += new EventHandler (OpenPageFromList);
					mainFrameBarManager1.Items.Add (itm);
					RecentPages.Items.Add (itm);
				}
			}	
			pDom = null;
		}

		/// <summary>
		/// Records a project in the recent projects list with the same keep-four, new-at-front rule
		/// as the pages list, skipped in demo mode so the temporary demo project never appears
		/// there. Every stored entry must carry a modified attribute and no path may be listed
		/// twice, since Hashtable.Add throws on a duplicate key.
		/// </summary>
		private void AddProjectToProjectsList (string project)
		{
			if (!demoMode)
			{
				project=(project.Length > 0 ? new Uri(project).LocalPath : project).Trim();
				if (File.Exists(project))
				{
					ArrayList Projects = new ArrayList();
					Hashtable projmod = new Hashtable();
					foreach (XmlNode x in Preq.SettingsDom.SelectNodes("/settings/recent_projects/project"))
					{
						Projects.Add (x.InnerText);
						projmod.Add (x.InnerText, x.Attributes["modified"].Value);
					}
					if(!Projects.Contains(project))
					{
						Projects.Insert (0,project);
					}

					if (Projects.Count > 4)
					{
						Projects.RemoveAt (4);
					}
					Preq.SettingsDom.SelectSingleNode("/settings/recent_projects").RemoveAll();

					// REBUILD SETTINGS DOM
					string today = System.DateTime.Today.ToLongDateString();
					foreach (string p in Projects)
					{
						XmlElement x = Preq.SettingsDom.CreateElement("project");
						// Other entries keep their stored date; the project passed in is stamped
						// with today's date whether it was new or already listed.
						if (projmod.Contains (p) && p != project)
						{
							x.SetAttribute ("modified", projmod[p].ToString());
						} 
						else 
						{
							x.SetAttribute ("modified",today);
						}
						x.InnerText = p;
						Preq.SettingsDom.SelectSingleNode("/settings/recent_projects").AppendChild(x);
					}
			
					// SAVE SETTINGS
					Preq.Save_SettingsDom();
				}
			}
		}

		/// <summary>
		/// Recreates the Recent Projects submenu, leaving out missing files and the project now in
		/// Preq.ProjectDom (compared as a local path). It therefore has to run after a new project
		/// is loaded, as the open, new and demo paths do. Captions come from each project's name
		/// node, and IDs hold the paths for OpenProjectFromList.
		/// </summary>
		private void BuildProjectsList ()
		{
			foreach (BarItem bItem in RecentProjects.Items)
			{
				mainFrameBarManager1.Items.Remove (bItem);
			}
			RecentProjects.Items.Clear();

			string currentProject="";
			if (Preq.ProjectDom != null)
			{
				currentProject = (Preq.ProjectDom.BaseURI.Length > 0 ? new Uri(Preq.ProjectDom.BaseURI).LocalPath : "");
			}
			XmlDocument pDom=new XmlDocument(); 
			foreach (XmlNode x in Preq.SettingsDom.SelectNodes("/settings/recent_projects/project"))
			{
				if (File.Exists(x.InnerText) && x.InnerText != currentProject)
				{
					BarItem itm = new BarItem();
					itm.CategoryIndex = -1;
					pDom.Load (x.InnerText);
					itm.Text = pDom.SelectSingleNode("/project/name").InnerText;
					itm.ID = x.InnerText;
					itm.Click += new EventHandler (OpenProjectFromList);
					mainFrameBarManager1.Items.Add (itm);
					RecentProjects.Items.Add (itm);
				}
			}	
			pDom = null;
		}

		/// <summary>
		/// Shows the project picker and opens the chosen file.
		/// </summary>
		private void OpenExistingProject()
		{
			OpenProject prj = new OpenProject();
			if (prj.ShowDialog(this) == DialogResult.OK)
			{
				OpenExistingProject(prj.FileName);
			}
		}

		/// <summary>
		/// Switches to another project, doing nothing if a page editor refuses to close. The
		/// outgoing project is recorded in the recent list while Preq.ProjectDom still holds it,
		/// the explorer is cleared, the new project is loaded and its paths brought up to date, and
		/// only then are the page list, captions and recent menu built from it; demo mode ends
		/// here.
		/// </summary>
		private void OpenExistingProject(string filename)
		{
			if (CloseAllPageWindows())
			{
				this.Cursor = Cursors.WaitCursor;
				statusBarAdvPanel1.Text = "Opening project...";
				projectExplorer1.Enabled=false;
				if (Preq.ProjectDom != null)
				{
					AddProjectToProjectsList (Preq.ProjectDom.BaseURI);
				}
			
				projectExplorer1.NewProject();

				// if the working directory for this project is missing then prompt to update the project to the new file structure

				Preq.Load_ProjectDom(filename);
				
				// Brings file paths up to date when the recorded working directory is gone; see
				// UpdateFileReferances.
				UpdateFileReferances();
				
				projectExplorer1.BuildProjectPagesList();
				SetProjectCaptions(Preq.ProjectDom.SelectSingleNode("/project/name").InnerText);
				BuildProjectsList();
				projectExplorer1.Enabled=true;
				demoMode = false;
				statusBarAdvPanel1.Text = "Ready";
				this.Cursor = Cursors.Arrow;
			}
		}

		/// <summary>
		/// Runs when the project's recorded working directory no longer exists. With the user's
		/// consent, the folder holding the project file becomes the new working directory, and data
		/// source files, database paths in their connection strings, export folders, page DOMs and
		/// page sources that no longer resolve are pointed into it by file name. Problems are
		/// collected and listed at the end, and the status text and cursor are restored.
		/// </summary>
		private void UpdateFileReferances()
		{
			string working = Preq.ProjectDom.SelectSingleNode ("/project/working").InnerText;
			if(!Directory.Exists(working))
			{
				// Ask to update project to the new structure
				DialogResult change = MessageBox.Show ("The working directory for this project does not exist!\n\nDo you want to update the references in this project with the current file structure?","Update links",MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (change == DialogResult.Yes)
				{
					Cursor pointer = this.Cursor;
					this.Cursor = Cursors.WaitCursor;
					string original = statusBarAdvPanel1.Text;
					statusBarAdvPanel1.Text = "Please wait, updating project...";

					ArrayList Errors = new ArrayList();

				
					string newWorking = Path.GetDirectoryName(new Uri(Preq.ProjectDom.BaseURI).LocalPath);

					// change the working directory in the main project file
					Preq.ProjectDom.SelectSingleNode ("/project/working").InnerText = newWorking;

					// Both folders get a trailing separator so the prefix test on export paths
					// matches whole folder names: with an old folder C:\Site, an export under
					// C:\Site2 does not count as inside it.
					newWorking = newWorking + Path.DirectorySeparatorChar;
					working = working + Path.DirectorySeparatorChar;

					string path;

					statusBarAdvPanel1.Text = "Please wait, updating data source paths...";
					// UPDATE PATH TO DATASOURCES IN PROJECT
					foreach (XmlNode nDataSource in Preq.ProjectDom.SelectNodes("/project/datasources/datasource"))
					{
						// Data source files are looked for directly in the new folder, not in a
						// subfolder.
						if (!File.Exists(nDataSource.InnerText))
						{
							// DataSources are stored in the Project directory not a subfolder of the project directory
							path = newWorking + Path.GetFileName(nDataSource.InnerText);
							if (File.Exists(path))
							{
								// UPDATE PROJECT
								nDataSource.InnerText = path;

								// NOW WE CAN OPEN THE DATASOURCE AND UPDATE DATABASE PATH
								try
								{
									XmlDocument pkg = new XmlDocument();
									pkg.Load (path);
									XmlNode n = pkg.SelectSingleNode("/datasource/connection");
									string Conn = n.InnerText;
									// Only a connection string that holds a drive path, found by
									// its ':\' sequence, is examined.
									if (Conn.IndexOf(":\\") > -1)
									{
										string Name = pkg.SelectSingleNode("/datasource/name").InnerText;
										statusBarAdvPanel1.Text = "Please wait, updating data source paths...  [" + Name + "]";
										// Replace old with new..
										int i = (Conn.IndexOf (";",Conn.IndexOf (":\\"))>-1)?Conn.IndexOf(";", Conn.IndexOf(":\\")) - Conn.IndexOf(":\\"):Conn.Length - Conn.IndexOf(":\\");
										string originalPath = Conn.Substring (Conn.IndexOf (":\\")-1,i+1);
										// A database path that still exists is left alone; a
										// missing one is replaced by the same file name in the new
										// folder, and the data source file is saved only in that
										// case.
										if (!File.Exists (originalPath))
										{
											string altered  = newWorking + Path.GetFileName (originalPath);
											if (File.Exists (altered))
											{
												n.InnerText = Conn.Replace (originalPath,altered);
												pkg.Save (path);
											} 
											else 
											{
												Errors.Add ("Could not find data source application file for " + Name);
											}
										}
									}
									pkg = null;
								}
								catch (Exception ex)
								{
									Errors.Add (ex.Message);
								}
							} 
							else 
							{
								Errors.Add ("Could not find data source '" + Path.GetFileName(nDataSource.InnerText) + "'");
							}
						}
					}

					statusBarAdvPanel1.Text = "Please wait, updating export paths...";
					// UPDATE PATH TO EXPORTS IN PROJECT
					foreach (XmlNode path2 in Preq.ProjectDom.SelectNodes("/project/exports/export/path"))
					{
						// A missing export folder is moved only if it lay under the old working
						// folder, by swapping that prefix for the new one: with C:\Old becoming
						// D:\New, C:\Old\out becomes D:\New\out.
						if (!Directory.Exists(path2.InnerText))
						{
							if (path2.InnerText.StartsWith(working))
							{
								path2.InnerText = path2.InnerText.Replace(working,newWorking);
							} 
							else 
							{
								Errors.Add ("Could not find a suitable match for export directory '" + path2.InnerText + "'");
							}
						}
					}

					statusBarAdvPanel1.Text = "Please wait, updating page paths...";
					foreach (XmlNode nPage in Preq.ProjectDom.SelectNodes("/project/pages/page"))
					{
						statusBarAdvPanel1.Text = "Please wait, updating page paths...";
						// A missing page DOM is looked for by file name in the new folder; when
						// found, its source HTML path is updated the same way and the DOM saved at
						// its new location.
						if (!File.Exists(nPage.InnerText))
						{
							// Page DOM filenames are stored in the Project directory as ???????????.egp not a subfolder of the project directory
							path = newWorking + Path.GetFileName(nPage.InnerText);
							if (File.Exists(path))
							{
								try
								{
									nPage.InnerText = path;
									XmlDocument DOM = new XmlDocument();
									DOM.Load (path);
									XmlNode n = DOM.SelectSingleNode("/page/source");
									string name = DOM.SelectSingleNode("/page/name").InnerText;
									statusBarAdvPanel1.Text = "Please wait, updating page paths...  [" + name + "]";

									if (!File.Exists(n.InnerText))
									{
										path = newWorking + Path.GetFileName(n.InnerText);
										if (File.Exists(path))
										{
											n.InnerText = path;
											DOM.Save (nPage.InnerText);
										} 
										else 
										{
											Errors.Add ("Could not find source file for " + name);
										}
									}
						
								} 
								catch (Exception ex)
								{
									Errors.Add (ex.Message);
								}
							} 
							else 
							{
								Errors.Add ("Could not find page " + Path.GetFileName(nPage.InnerText));
							}
						}
					}

					// The project is saved even when some references could not be updated; the
					// message below lists those.
					Preq.Save_ProjectDom();
					
					statusBarAdvPanel1.Text = "All Done!";
					this.Cursor = Cursors.Arrow;

					if (Errors.Count > 0)
					{
						string output="";
						foreach(string e in Errors)
						{
							output = output+ "  - " + e + "\n";
						}
						MessageBox.Show ("The project has been updated!\n\nThe update encountered the following problems:\n" + output + "\n\nYou should update these references before working on or exporting the project.","Update Complete!", MessageBoxButtons.OK, MessageBoxIcon.Information);
					} 
					else 
					{
						MessageBox.Show ("The project has been successfully updated!","Update Complete!", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}

					statusBarAdvPanel1.Text = original;
					this.Cursor = pointer;
				}
			}
		}

		/// <summary>
		/// Creates a project through the project wizard or the simple dialog, chosen by
		/// newProjectWizard, which SetStartDetails sets from the settings each time the start page
		/// is drawn. Both branches then do the same steps: record the project Preq.ProjectDom holds
		/// at that point in the recent list, leave demo mode, reset the explorer, open the dialog's
		/// first page and rebuild the page list, captions and recent menu. Nothing happens unless
		/// all page editors close.
		/// </summary>
		private void CreateNewProject()
		{
			if (CloseAllPageWindows())
			{
				if (newProjectWizard)
				{
					ProjectWizard dlg = new ProjectWizard();
					if (dlg.ShowDialog(this) == DialogResult.OK)
					{
						statusBarAdvPanel1.Text="Creating project " + dlg.NewProjectName + "...";
                        if (Preq.ProjectDom != null)
						{
							AddProjectToProjectsList (Preq.ProjectDom.BaseURI);
						}

						demoMode = false;
						projectExplorer1.NewProject ();
						LaunchPageEditor(dlg.PageHTML,dlg.PageDom,dlg.PageID);
	
						projectExplorer1.BuildProjectPagesList();
						SetProjectCaptions(dlg.NewProjectName);

						BuildProjectsList();
						projectExplorer1.Enabled=true;
					}
				} 
				else 
				{
					NewProject dlg = new NewProject();
					if (dlg.ShowDialog(this) == DialogResult.OK)
					{
						statusBarAdvPanel1.Text="Creating project " + dlg.NewProjectName + "...";
						if (Preq.ProjectDom != null)
						{
							AddProjectToProjectsList (Preq.ProjectDom.BaseURI);
						}

						demoMode = false;
						projectExplorer1.NewProject ();
						LaunchPageEditor(dlg.PageHTML,dlg.PageDom,dlg.PageID);
	
						projectExplorer1.BuildProjectPagesList();
						SetProjectCaptions(dlg.NewProjectName);

						BuildProjectsList();
						projectExplorer1.Enabled=true;
					}
				}
				statusBarAdvPanel1.Text = "Ready";
			}
		}

		/// <summary>
		/// Probes the service's web site with one HTTP request and returns true only for a 200 OK
		/// answer; any exception, including a timeout, gives false. It runs from the constructor
		/// while the splash screen shows, so startup can wait up to the 10-second timeout.
		/// </summary>
		private bool IsWebAccessible()
		{
				System.Net.HttpWebRequest wReq;
				System.Net.HttpWebResponse wResp;
				string szUrl = "http://www.webeditor.example/";
				bool funcReturn = false;

				try 
				{
					wReq = (System.Net.HttpWebRequest) System.Net.WebRequest.Create(szUrl);
					// A proxy node in the settings must contain address and port children, joined
					// as host:port/ (host H and port 8080 give H:8080/); the mere presence of a
					// bypass node sets WebProxy's bypass-on-local flag.
					if (Preq.SettingsDom.SelectSingleNode("/settings/proxy") != null) 
					{
						string host = Preq.SettingsDom.SelectSingleNode("/settings/proxy/address").InnerText;
						string port = Preq.SettingsDom.SelectSingleNode("/settings/proxy/port").InnerText;
						bool bypass = (Preq.SettingsDom.SelectSingleNode("/settings/proxy/bypass") != null) ? true : false;

						System.Net.WebProxy myProxy = new System.Net.WebProxy(host + ":" + port + "/", bypass);
						wReq.Proxy = myProxy;
					} 
					wReq.Timeout=10000;
					wResp = (System.Net.HttpWebResponse) wReq.GetResponse();
					
					if (wResp.StatusCode == System.Net.HttpStatusCode.OK) 
					{
						funcReturn = true;
					}
					// Closing the response returns its connection to the pool.
					wResp.Close();
				} 
				catch (System.Net.WebException)
				{
					funcReturn = false; 
				} 
				catch (System.Exception) 
				{
					funcReturn = false;
				} 
				finally 
				{
					wReq = null;
					wResp = null;
				}
            
				return funcReturn;
		} 

		/// <summary>
		/// Finishes startup once the form exists: syncs the View checks with the dock layout that
		/// PersistState restored, reads the registration data, builds the Tools and recent menus,
		/// opens the start page, sets the registered flag and closes the splash screen. GetDetails
		/// has to come before the registered test because that test reads Registration.
		/// </summary>
		private void MainWindow_Load(object sender, System.EventArgs e)
		{
			statusBarAdvPanel1.Text = "Please wait...";
			this.SuspendLayout();
			Toolbox.Checked = dockingManager1.GetDockVisibility(toolBox1);
			Properties.Checked = dockingManager1.GetDockVisibility(propertiesInspector1);
			ProjectExplorer.Checked = dockingManager1.GetDockVisibility(projectExplorer1);
			ActionBuilder.Checked = dockingManager1.GetDockVisibility(actionBuilder1);

			GetDetails();

			BuildToolsMenu();

			BuildPagesList ();
			BuildProjectsList();
			ShowStartPage();
			SplashScreen.SetStatus("Checking for valid license...");
			// A copy counts as registered when the stored install code decrypts to this machine's
			// install code. GetDetails stores a value that cannot match when the registration file
			// is missing, unreadable or rejected, so those cases stay unregistered.
			if (Minotor.ToolBox.Encryption.Decrypt(Registration["Install"].ToString())==GetInstallCode())
			{
				registered = true;
			}
			statusBarAdvPanel1.Text = "Ready";
			this.Activate();
			SplashScreen.CloseForm();
			this.ResumeLayout();

		}

		/// <summary>
		/// Records the open project in the recent list before exit and may offer the update check;
		/// the close is not cancelled here.
		/// </summary>
		private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			statusBarAdvPanel1.Text = "Closing easyGen, please wait...";
			
			if (Preq.ProjectDom != null)
			{
				AddProjectToProjectsList (Preq.ProjectDom.BaseURI);
			}
			this.RemindUpdateCheck(false);
		}

		#endregion 

		/// <summary>
		/// Activates the MDI child whose caption is Start Page if there is one. Otherwise it opens
		/// a Browser without its controls and navigates it to about:blank with SetStartPage set, so
		/// the DocumentComplete handler writes the start page into it, and it hooks the navigation
		/// handler that turns the page's links into commands.
		/// </summary>
		private void ShowStartPage()
		{
			statusBarAdvPanel1.Text = "Accessing start page...";
			bool f = false;
			foreach (Form fm in this.MdiChildren)
			{
				if (fm.Text=="Start Page")
				{
					fm.Activate();
					f = true;
				}
			}

			if (!f)
			{
				this.Cursor = Cursors.WaitCursor;
				Browser bstartPage = new Browser (this);
				bstartPage.Show ();
				object sEmpty = "";
				bstartPage.AxWebBrowser.Navigate ("about:blank", ref sEmpty, ref sEmpty, ref sEmpty, ref sEmpty);
				SetStartPage = true;
				bstartPage.HideControls();
				bstartPage.AxWebBrowser.BeforeNavigate2 += new AxSHDocVw.DWebBrowserEvents2_BeforeNavigate2EventHandler(AxWebBrowser_StartPage_BeforeNavigate2);
				bstartPage.AxWebBrowser.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler (AxWebBrowser_StartPage_DocumentComplete);
				bstartPage.Activated += new EventHandler (browser_Activated);
				this.Cursor = Cursors.Arrow;
			}
			statusBarAdvPanel1.Text = "Ready";
		}

		/// <summary>
		/// Writes the start page into the blank document: the template chosen by registration
		/// state, placeholders for the program folder, install code and (when registered) serial,
		/// up to four recent projects, the wizard setting and, when online, news text from the
		/// service.
		/// </summary>
		private void SetStartDetails (AxSHDocVw.AxWebBrowser ax)
		{
			XmlDocument dDom = new XmlDocument ();
			// Rows hold name, modified date and path. The loop relies on the recent list never
			// holding more than four projects, which AddProjectToProjectsList maintains; rows with
			// no project stay null.
			string[,] recentProjects = new string[4,3];
			int i = 0;
			foreach (XmlNode r in Preq.SettingsDom.SelectNodes("/settings/recent_projects/project"))
			{
				if (File.Exists(r.InnerText))
				{
					dDom.Load (r.InnerText);
					recentProjects[i,0] = dDom.SelectSingleNode("/project/name").InnerText;
					recentProjects[i,1] = r.Attributes["modified"].Value;
					recentProjects[i,2] = r.InnerText;
					i++;
				}
			}
			dDom = null;

			System.Resources.ResourceManager Resource = new System.Resources.ResourceManager ("Minotor.easyGen.UI.html", System.Reflection.Assembly.GetExecutingAssembly ());
			string HTML;
			if (registered)
			{
				HTML = Resource.GetString("start.html");
				HTML = HTML.Replace("{SERIALNO}", Minotor.ToolBox.Encryption.Decrypt (Registration["Serial"].ToString()));
			} 
			else 
			{
				HTML = Resource.GetString("evaluation.html");
			}
			HTML = HTML.Replace("{DIR}",Application.StartupPath);
			HTML = HTML.Replace("{INSTALLCODE}",GetInstallCode());
			IHTMLDocument2 hdoc = (IHTMLDocument2)ax.Document;
			hdoc.write (HTML);
			hdoc.close();

			HTMLDocument hDoc = (HTMLDocument)ax.Document;
			
			IHTMLElement hhref1;
			IHTMLAnchorElement anchor1;
			hhref1 = hDoc.getElementById("quickLaunch1");
			hhref1.innerHTML = recentProjects[0,0];
			anchor1 = (IHTMLAnchorElement)hhref1;
			// Each quick-launch link points at #<project path>; a click navigates to
			// about:blank#<path>, which AxWebBrowser_StartPage_BeforeNavigate2 cancels and opens
			// as a project.
			anchor1.href = "#" + recentProjects[0,2];
			hDoc.getElementById("date1").innerHTML = recentProjects[0,1];
			IHTMLElement hhref2;
			IHTMLAnchorElement anchor2;
			hhref2 = hDoc.getElementById("quickLaunch2");
			hhref2.innerHTML = recentProjects[1,0];
			anchor2 = (IHTMLAnchorElement)hhref2;
			anchor2.href = "#" +  recentProjects[1,2];
			hDoc.getElementById("date2").innerHTML = recentProjects[1,1];
			IHTMLElement hhref3;
			IHTMLAnchorElement anchor3;
			hhref3 = hDoc.getElementById("quickLaunch3");
			hhref3.innerHTML = recentProjects[2,0];
			anchor3 = (IHTMLAnchorElement)hhref3;
			anchor3.href = "#" +  recentProjects[2,2];
			hDoc.getElementById("date3").innerHTML = recentProjects[2,1];
			IHTMLElement hhref4;
			IHTMLAnchorElement anchor4;
			hhref4 = hDoc.getElementById("quickLaunch4");
			hhref4.innerHTML = recentProjects[3,0];
			anchor4 = (IHTMLAnchorElement)hhref4;
			anchor4.href = "#" +  recentProjects[3,2];
			hDoc.getElementById("date4").innerHTML = recentProjects[3,1];

			IHTMLElement settings;
			settings = hDoc.getElementById ("useprojectwizard");
			// newProjectWizard is refreshed here from the presence of the settings flag, and the
			// element shows one of two marker characters; CreateNewProject reads the value set
			// here.
			if (Preq.SettingsDom.SelectSingleNode ("/settings/use_project_wizard") != null)
			{
				newProjectWizard = true;
				settings.innerHTML="ü";
			} 
			else 
			{
				newProjectWizard = false;
				settings.innerHTML="û";
			}

			if (this.IsConnected)
			{
				XmlTextReader reader = null;
				try
				{
					// The news file is read as a stream: each element with an id attribute names a
					// target, and the first text node after it becomes that element's text on the
					// page, so an element with id news1 containing Hello puts Hello into the
					// element news1. DTDs are ignored, unknown ids are skipped, and a read error
					// leaves the page as it is.
					reader = new XmlTextReader ("http://www.webeditor.example/eg2_cfg/egn2notes.xml");
					reader.DtdProcessing = DtdProcessing.Ignore;
					string id = string.Empty;
					bool foundtext = false;
					while (reader.Read())
					{
						if (reader.GetAttribute ("id") != null)
						{
							id = reader.GetAttribute("id");
							foundtext = false;
						}
						if (reader.NodeType == XmlNodeType.Text && id != string.Empty && !foundtext)
						{
							IHTMLElement entry = hDoc.getElementById (id);
							if (entry != null)
							{
								entry.innerText = reader.Value;
							}
							foundtext = true;
							id = string.Empty;
						}
					}
				} 
				catch (Exception)
				{}
				finally
				{
					if (reader != null)
					{
						reader.Close();
					}
				}
			}
		}

		/// <summary>
		/// Turns start page links into commands. Any navigation outside the service's web site is
		/// cancelled and read from its about:blank# fragment as ChangeProjectWizard, Demo,
		/// NewProject, OpenProject, StartPage or, failing those, a project path from a quick-launch
		/// link. Links into the site proceed when online and are blocked with a message when
		/// offline.
		/// </summary>
		private void AxWebBrowser_StartPage_BeforeNavigate2(object sender, AxSHDocVw.DWebBrowserEvents2_BeforeNavigate2Event e)
		{
			if (!e.uRL.ToString().StartsWith("http://www.webeditor.example"))
			{
				e.cancel = true;
				if (e.uRL.ToString().StartsWith("about:blank#ChangeProjectWizard"))
				{
					// The wizard setting is the presence of the use_project_wizard node; toggling
					// adds or removes it, saves the settings and redraws the start page by
					// navigating to about:blank with SetStartPage set.
					if (Preq.SettingsDom.SelectSingleNode("/settings/use_project_wizard") != null)
					{
						Preq.SettingsDom.SelectSingleNode("/settings/use_project_wizard").ParentNode.RemoveChild(Preq.SettingsDom.SelectSingleNode("/settings/use_project_wizard"));
					} 
					else 
					{
						XmlElement e1 = Preq.SettingsDom.CreateElement("use_project_wizard");
						Preq.SettingsDom.SelectSingleNode("/settings").AppendChild(e1);
					}
					Preq.Save_SettingsDom();
					object sEmpty = "";
					SetStartPage = true;
					((AxSHDocVw.AxWebBrowser)sender).Navigate ("about:blank", ref sEmpty, ref sEmpty, ref sEmpty, ref sEmpty);
				}
				else if (e.uRL.ToString().StartsWith("about:blank#Demo"))
				{
					OpenDemoProject();
				} 
				else if (e.uRL.ToString().StartsWith("about:blank#NewProject"))
				{
					CreateNewProject();
				}
				else if (e.uRL.ToString().StartsWith("about:blank#OpenProject"))
				{
					OpenExistingProject();
				}
				else if (e.uRL.ToString().StartsWith("about:blank#StartPage"))
				{
					SetStartDetails ((AxSHDocVw.AxWebBrowser)sender);
				}
				else 
				{
					string fn = e.uRL.ToString();
					if (fn.EndsWith ("about:blank"))
					{
						fn = fn.Remove (fn.Length-13 , 13);
					}
					// What remains after the prefix is the project path:
					// about:blank#C:\Site\site.egproj opens C:\Site\site.egproj.
					fn = fn.Replace("about:blank#","");
					OpenExistingProject (fn);
				}
			} 
			else if (!IsConnected)
			{
				MessageBox.Show ("easyGen could not connect to the easyGen web service, the service may be unavailable or you are not connected to the internet!\n\nYou will need to restart easyGen before a new connection attempt will be made!", "Service Unavailable", MessageBoxButtons.OK, MessageBoxIcon.Information);
				e.cancel = true;
			}
		}

		/// <summary>
		/// The first completed load after SetStartPage was set draws the start page and clears the
		/// flag, so later loads in this browser leave its content alone. It also watches for the
		/// service's registration page addressed with this machine's install code.
		/// </summary>
		private void AxWebBrowser_StartPage_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			if (SetStartPage)
			{
				SetStartDetails ((AxSHDocVw.AxWebBrowser)sender);
				SetStartPage = false;
			}
			if (e.uRL.ToString()== "http://www.webeditor.example/eg2_cfg/register/?installCode=" + GetInstallCode())
			{
				HTMLDocument hDoc = new HTMLDocument();
				hDoc = (HTMLDocument)((AxSHDocVw.AxWebBrowser)sender).Document;
				IHTMLElement install = ((DispHTMLDocument)hDoc).getElementById("install");
				if (install != null)
				{
					// Registration is accepted only when the page's install element repeats this
					// machine's install code. The name, company and serial shown on the page are
					// written to the registration file through SetDetails, the copy is marked
					// registered and the update check is offered at once.
					if (install.innerText == GetInstallCode())
					{
						statusBarAdvPanel1.Text = "Registering easyGen...";
						string name = ((DispHTMLDocument)hDoc).getElementById("name").innerText;
						string comp = ((DispHTMLDocument)hDoc).getElementById("company").innerText;
						if (comp == null)
							comp = "";
						string serial = ((DispHTMLDocument)hDoc).getElementById("serial").innerText;
						SetDetails (name, comp, serial, GetInstallCode());
						registered = true;
                        RemindUpdateCheck (true);
						statusBarAdvPanel1.Text = "Ready";
					}
				}
			}
		}

		/// <summary>
		/// Opens a page chosen in the explorer. An MDI child whose caption, without the " *"
		/// unsaved marker, equals the page name is activated instead; this compares the captions of
		/// all children, not only page editors. Otherwise the page DOM is loaded from e.Url and its
		/// source HTML opened, with an error shown when the source file is gone.
		/// </summary>
		private void projectExplorer1_RequestPageOpen(object sender, Minotor.easyGen.UI.RequestPageOpenEventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			statusBarAdvPanel1.Text = "Opening Page " + e.Name + "...";
			bool opd = false;
			foreach(Form f in this.MdiChildren)
			{
				if (f.Text.Replace (" *","")==e.Name)
				{
					f.Activate();
					opd = true;
				}
			}
			if (!opd)
			{
				XmlDocument dom = new XmlDocument();
				dom.Load (e.Url);
				string source = dom.SelectSingleNode("/page/source").InnerText;
				if (File.Exists(source))
				{
					StreamReader sr = new StreamReader (source);
					LaunchPageEditor (sr.ReadToEnd(),dom,e.Id);
					sr.Close();
				} 
				else 
				{
					MessageBox.Show ("The source file for this page is missing or not accessible!\n\nPlease ensure the file '" + source + "' is available and try again.","Cannot find source file",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
			this.Cursor = Cursors.Arrow;
		}

		private void projectExplorer1_RequestNewPage(object sender, Minotor.easyGen.UI.RequestNewPageEventArgs e)
		{
			// Forwards the explorer's request with its type, index and HTML to AddNewPage.
			AddNewPage(e.Type,e.Index,e.HTML);
		}

		/// <summary>
		/// Creates a PageEditor for the HTML and page DOM and wires its nine events to this window
		/// before showing it, so the panes, explorer and status bar follow the editor from the
		/// start. In demo mode the caption becomes Demo Page. A failure while creating or showing
		/// the editor is reported, and the cursor and layout are restored either way.
		/// </summary>
		private void LaunchPageEditor (string html, XmlDocument dom, int id)
		{
			Cursor = Cursors.WaitCursor;
			this.SuspendLayout();
			try
			{

				PageEditor childForm = new PageEditor (this,html,dom, id);
				childForm.ElementChanged += new ElementChangedEventHandler (ed_ElementChanged);
				childForm.PageOpened += new PageOpenedEventHandler (ed_PageOpened);
				childForm.PageSaved += new PageSavedEventHandler (ed_PageSaved);
				childForm.PageClosed += new PageClosedEventHandler (ed_PageClosed);
				childForm.PageActivated += new PageActivatedEventHandler (ed_PageActivated);
				childForm.ContentChanged += new ContentChangedEventHandler (ed_ContentChanged);
				childForm.EditorModeChanged += new EditorModeChangedEventHandler (ed_EditorModeChanged);
				childForm.PageSavedAs += new PageSavedAsEventHandler (ed_PageSavedAs);
				childForm.Message += new MessageEventHandler (ed_Message);
				childForm.Show();
				if (demoMode)
				{
					childForm.Text = "Demo Page";
				}
			} 
			catch(Exception)
			{
				Cursor = Cursors.Arrow;
				MessageBox.Show("There was a problem trying to open the page, please try again!", "Page Open Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			this.ResumeLayout();
			Cursor = Cursors.Arrow;
		}

		/// <summary>
		/// Points the properties inspector and action builder at the selected element. The pane
		/// label names the tag in capitals, so div gives Properties &lt;DIV&gt;; a null tag name
		/// means no element and restores the plain label.
		/// </summary>
		private void ed_ElementChanged (object sender, ElementChangedEventArgs e)
		{
			propertiesInspector1.Properties = e.Properties;
			propertiesInspector1.SetPropertyPage = e.PropertyPage;
			actionBuilder1.ElementType = e.TagName;
			actionBuilder1.ElementID = e.ElementId;
			if (e.TagName != null)
			{
				dockingManager1.SetDockLabel (propertiesInspector1, "Properties <" + e.TagName.ToUpper() + ">");
			} 
			else 
			{
				dockingManager1.SetDockLabel (propertiesInspector1, "Properties Inspector");
			}
		}

		/// <summary>
		/// Binds the panes and toolbox to the page just opened. The toolbox editor is taken from
		/// ActiveMdiChild, so the new editor has to be the active child when it raises this event.
		/// </summary>
		private void ed_PageOpened (object sender, PageOpenedEventArgs e)
		{
			this.SuspendLayout();
			actionBuilder1.Enabled = true;
			propertiesInspector1.Enabled = true;
			actionBuilder1.PageDom = e.PageDom;
			actionBuilder1.CurrentPageID = e.PageId;
			projectExplorer1.ShowPageOpened (e.PageName);
			toolBox1.Editor = ((PageEditor)this.ActiveMdiChild);
			toolBox1.PageDom = e.PageDom;
			toolBox1.PageId = e.PageId;
			statusBarAdvPanel1.Text = "Ready";
			this.ResumeLayout();
		}

		private void ed_PageSaved (object sender, PageSavedEventArgs e)
		{
			projectExplorer1.ShowPageSaved (e.PageName, e.PageFilename);
			statusBarAdvPanel1.Text = "Ready";
		}

		/// <summary>
		/// Detaches the panes from the closed page, marks it closed in the explorer and records its
		/// DOM file in the recent pages list.
		/// </summary>
		private void ed_PageClosed (object sender, PageClosedEventArgs e)
		{
			this.SuspendLayout();
			this.actionBuilder1.Enabled = false;
			propertiesInspector1.Enabled = false;
			propertiesInspector1.Properties = null;
			actionBuilder1.PageDom = null;
			toolBox1.Editor = null;
			dockingManager1.SetDockLabel (propertiesInspector1, "Properties Inspector");
			projectExplorer1.ShowPageClosed (e.PageName);
			AddPageToPagesList(e.PageDom.BaseURI);
			statusBarAdvPanel1.Text = "Ready";
			this.ResumeLayout();
		}

		/// <summary>
		/// Rebinds the panes to the page that became active and sets doUpdateSourceCheck, so the
		/// next Enter or Activated of this window refreshes that page's source once.
		/// </summary>
		private void ed_PageActivated (object sender, PageActivatedEventArgs e)
		{
			this.SuspendLayout();
			actionBuilder1.Enabled = true;
			propertiesInspector1.Enabled = true;
			actionBuilder1.PageDom = e.PageDom;
			actionBuilder1.CurrentPageID = e.PageId;
			if (this.ActiveMdiChild != null)
			{
				toolBox1.Editor = ((PageEditor)this.ActiveMdiChild);
				toolBox1.PageDom = e.PageDom;
				toolBox1.PageId = e.PageId;
			}
			doUpdateSourceCheck = true;
			this.ResumeLayout();
		}

		/// <summary>
		/// When the page name in the event differs from the active editor's caption without " *",
		/// the explorer entry is renamed from the caption to the new name: caption "Home *" with
		/// page name Start renames Home to Start.
		/// </summary>
		private void ed_ContentChanged (object sender, ContentChangedEventArgs e)
		{
			projectExplorer1.ShowPageChanged (e.PageName);
			if (e.PageName != ((PageEditor)this.ActiveMdiChild).Text.Replace(" *",""))
			{
				projectExplorer1.ChangePageName (((PageEditor)this.ActiveMdiChild).Text.Replace(" *",""), e.PageName);
			}
		}

		/// <summary>
		/// Editor mode 0 is the one in which the toolbox, inspector and action builder work; every
		/// other mode detaches and disables them and clears the selection.
		/// </summary>
		private void ed_EditorModeChanged (object sender, EditorModeChangedEventArgs e)
		{
			if (e.EditMode == 0)
			{
				toolBox1.Editor = ((PageEditor)sender);
				propertiesInspector1.Enabled = true;
				actionBuilder1.Enabled = true;
			} 
			else 
			{
				toolBox1.Editor = null;
				propertiesInspector1.Properties = null;
				propertiesInspector1.Enabled = false;
				actionBuilder1.ElementID = null;
				actionBuilder1.Enabled = false;
			}
		}

		private void ed_Message (object sender, MessageEventArgs e)
		{
			statusBarAdvPanel1.Text = e.Message;
		}

		/// <summary>
		/// After Save As the old name is shown closed and the page is added again under its new
		/// name, id and file.
		/// </summary>
		private void ed_PageSavedAs (object sender, PageSavedAsEventArgs e)
		{
			projectExplorer1.ShowPageClosed (e.OldName);
			projectExplorer1.AddNewPage (e.PageId, e.PageName, e.PageFilename);
			statusBarAdvPanel1.Text = "Ready";
		}

		/// <summary>
		/// The active child is cast without a type check, so this relies on the inspector raising
		/// the event only while a page editor is active.
		/// </summary>
		private void propertiesInspector1_PropertyPageChanged (object sender, Minotor.easyGen.UI.PropertyPageChangedEventArgs e)
		{
			PageEditor pageEdit = (PageEditor)this.ActiveMdiChild;
			pageEdit.UpdatePageName();
		}

		/// <summary>
		/// Marks the active page edited after a property value changes.
		/// </summary>
		private void propertiesInspector1_PropertyChanged(object sender, PropertyValueChangedEventArgs e)
		{
			if (this.ActiveMdiChild != null && this.ActiveMdiChild.GetType().Name == "PageEditor")
			{
				PageEditor pageEdit = (PageEditor)this.ActiveMdiChild;
				pageEdit.PageEdited();
			}
		}

		/// <summary>
		/// The item's ID holds the page DOM path stored by BuildPagesList.
		/// </summary>
		private void OpenPageFromList (object sender, EventArgs e)
		{
			BarItem bi = (BarItem)sender;
			OpenExistingFile(bi.ID);
		}

		/// <summary>
		/// The item's ID holds the project file path stored by BuildProjectsList.
		/// </summary>
		private void OpenProjectFromList (object sender, EventArgs e)
		{
			BarItem bi = (BarItem)sender;
			OpenExistingProject (bi.ID);
		}

		/// <summary>
		/// Saves the active page to its temporary copy when the action builder asks for it.
		/// </summary>
		private void actionBuilder1_RequestTmpSave(object sender, Minotor.easyGen.UI.RequestTmpSaveEventArgs e)
		{
			if (this.ActiveMdiChild != null && this.ActiveMdiChild.GetType().Name == "PageEditor")
			{
				((PageEditor)this.ActiveMdiChild).SaveTmpPage ();
			}
		}

		/// <summary>
		/// Fills Registration from the registration file next to the executable. A readable file
		/// whose stored install code matches this machine and, when online, whose serial is not on
		/// the service's published list is kept as it is. A mismatch or a listed serial marks a
		/// failure, an unreadable file gets placeholder values, and no file gives unregistered
		/// placeholders; the status text is restored at the end.
		/// </summary>
		private void GetDetails()
		{
			string current = statusBarAdvPanel1.Text;
			statusBarAdvPanel1.Text = "Checking license information...";
			bool Failure = false;
			string Reg = Application.StartupPath + "\\kernal.dll";
			if (File.Exists(Reg))
			{
				Stream RegFile = null;
				try
				{
					RegFile = File.Open (Reg,FileMode.Open);
					BinaryFormatter bF = new BinaryFormatter ();
					// The binder lets only a Hashtable through; any other type name in the file
					// throws and lands in the catch below.
					bF.Binder = new RegistrationBinder ();
					Registration = (Hashtable)bF.Deserialize (RegFile);

					if (Minotor.ToolBox.Encryption.Decrypt (Registration["Install"].ToString()) != GetInstallCode())
					{
						Failure = true;
					} 
					else 
					{
						if (IsConnected)
						{
							// Online, every node value of the published list is compared with the
							// serial, ignoring case, and a match marks the registration failed;
							// read errors leave the result unchanged.
							string Serial = Minotor.ToolBox.Encryption.Decrypt (Registration["Serial"].ToString());
							XmlTextReader xmlRead = null;
							try
							{
								xmlRead = new System.Xml.XmlTextReader ("http://www.webeditor.example/eg2_cfg/egn2devact.xml");
								xmlRead.DtdProcessing = DtdProcessing.Ignore;
								while (xmlRead.Read())
								{
									if (xmlRead.Value.ToUpper() == Serial.ToUpper())
									{
										Failure = true;
                                        break;
									}
								}
							} 
							catch (Exception) 
							{

							} 
							finally 
							{
								if (xmlRead != null) 
								{
									xmlRead.Close();
								}
							}
						}
					}
				} 
				catch
				{
					// An unreadable file is replaced in memory by placeholder values whose install
					// code cannot match, so the copy runs unregistered; the file itself is left
					// untouched.
					MessageBox.Show ("easyGen was unable to read your license file, please re-register your copy of easyGen!", "License Failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
					Registration = new Hashtable ();
					Registration.Add ("Name", Minotor.ToolBox.Encryption.Encrypt ("LICENSE FAILURE"));
					Registration.Add ("Company", Minotor.ToolBox.Encryption.Encrypt ("Please re-register this copy of easyGen"));
					Registration.Add ("Serial", Minotor.ToolBox.Encryption.Encrypt ("xxxx-xxxx-xxxx-xxxx"));
					Registration.Add ("Install", Minotor.ToolBox.Encryption.Encrypt ("LICENSE FAILURE"));

				} 
				finally 
				{
					// RegFile is still null when File.Open failed; the empty catch absorbs the
					// error that Close then raises.
					try 
					{
						RegFile.Close ();
					} 
					catch {}
				}
				// On failure the splash screen is closed so the dialog is visible, an e-mail draft
				// with the still-encrypted registration values can be opened, and the file is
				// rewritten with the same name, company and serial but an install value that
				// cannot match, so the check also fails on later starts.
				if (Failure)
				{
					SplashScreen.CloseForm();
					DialogResult EmailIT = MessageBox.Show ("There are problems with your license details which no longer appear to be valid.  You will not be able to Export your projects!\n\nDo you want to contact Minotor now about this problem?","License Not Valid",MessageBoxButtons.YesNo, MessageBoxIcon.Information);
					
					if (EmailIT == DialogResult.Yes)
					{
						
						// %0D%0A is a URL-encoded line break for the mailto body.
						string CRLF = "%0D%0A"	;
						string mTo		= "support@webeditor.example";
						string mSub		= "License has become invalid";
						string mBody	= CRLF + CRLF + CRLF + "DO NOT DELETE THIS INFORMATION!" + CRLF + "=============================" + CRLF;
						mBody = mBody + "#N" + Registration["Name"].ToString();
						mBody = mBody + "#C" + Registration["Company"].ToString();
						mBody = mBody + "#S" + Registration["Serial"].ToString();
						mBody = mBody + "#I" + Registration["Install"].ToString();
						mBody = mBody + "#R" + Minotor.ToolBox.Encryption.Encrypt(GetInstallCode());
						mBody = mBody + CRLF + CRLF + "The information above relates to your copy of easyGen only, we have not collected any personal data or any information about your machine or other software on the machine.";
						string mailstr  = string.Format ("mailto:{0}?subject={1}&body={2}",mTo, mSub, mBody);
						System.Diagnostics.Process.Start(mailstr);
					}
					
					string Name = Minotor.ToolBox.Encryption.Decrypt (Registration["Name"].ToString());
					string Company = Minotor.ToolBox.Encryption.Decrypt (Registration["Company"].ToString());
					string Serial = Minotor.ToolBox.Encryption.Decrypt (Registration["Serial"].ToString());

					SetDetails (Name,Company,Serial,"INVALID LICENSE");
				}
			} 
			else 
			{
				// Without a registration file, placeholder values are used and the copy stays
				// unregistered.
				Registration = new Hashtable ();
				Registration.Add ("Name", Minotor.ToolBox.Encryption.Encrypt ("Unregistered"));
				Registration.Add ("Company", Minotor.ToolBox.Encryption.Encrypt ("Please register this copy of easyGen"));
				Registration.Add ("Serial", Minotor.ToolBox.Encryption.Encrypt ("For evaluation use only"));
				Registration.Add ("Install", Minotor.ToolBox.Encryption.Encrypt ("EVALEGN2"));
			}
			statusBarAdvPanel1.Text = current;
		}

		/// <summary>
		/// Builds the install code from the volume serial number of the drive the program runs
		/// from, read through WMI: a startup path under C: gives drive C:, and a volume serial of
		/// 1A2B3C4D gives EGN21A2B3C4D. If WMI fails, the user is told and the process ends with
		/// exit code 0. Each call queries WMI again.
		/// </summary>
		private string GetInstallCode ()
		{
			string ret="";
			// Get installation Code from Volume Serial... 
			try 
			{
				string FullPath = Application.StartupPath;
				FullPath=FullPath.Substring(0,2);
				System.Management.ManagementObject dsk = new System.Management.ManagementObject(@"win32_logicaldisk.deviceid=""" + FullPath +@"""");
				dsk.Get();

				ret = "EGN2" + dsk["VolumeSerialNumber"].ToString();
			} 
			catch 
			{
				MessageBox.Show ("Windows Management Instrumentation (WMI) CORE is not present on your system.  Please download and install this from Microsoft before using easyGen.", "WMI Core", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				Environment.Exit (0);
			}
			return ret;
		}
		
		/// <summary>
		/// Stores all four values encrypted in Registration and writes the table to the
		/// registration file. The file is kept hidden; its attributes are reset first because
		/// opening a hidden file with FileMode.Create fails, and it is hidden again after writing.
		/// File errors are not caught here.
		/// </summary>
		private void SetDetails (string name, string company, string serial, string install)
		{
			Registration["Name"] = Minotor.ToolBox.Encryption.Encrypt (name);
			Registration["Company"] = Minotor.ToolBox.Encryption.Encrypt (company);
			Registration["Serial"] = Minotor.ToolBox.Encryption.Encrypt (serial);
			Registration["Install"] = Minotor.ToolBox.Encryption.Encrypt (install);
			string Reg = Application.StartupPath + "\\kernal.dll";
			if (File.Exists(Reg))
			{
				File.SetAttributes (Reg,FileAttributes.Normal);
			}
			Stream RegFile = File.Open (Reg, FileMode.Create, FileAccess.Write);
			BinaryFormatter bF = new BinaryFormatter ();
			bF.Serialize (RegFile, Registration);
			RegFile.Close ();
			File.SetAttributes (Reg,FileAttributes.Hidden);
		}

		/// <summary>
		/// A browser has no editable elements, so activating one disables and empties the inspector
		/// and action builder and releases the toolbox from any editor.
		/// </summary>
		private void browser_Activated (object sender, EventArgs e)
		{
			actionBuilder1.Enabled = false;
			propertiesInspector1.Enabled = false;
			if (propertiesInspector1.Properties!=null)
			{
				propertiesInspector1.Properties = null;
			}
			actionBuilder1.PageDom = null;
			toolBox1.Editor = null;
			dockingManager1.SetDockLabel (propertiesInspector1, "Properties Inspector");
		}

		/// <summary>
		/// Marks the active page edited when its action list changes.
		/// </summary>
		private void actionBuilder1_ActionListChanged(object sender, Minotor.easyGen.UI.ActionListChangedEventArgs e)
		{
			if (this.ActiveMdiChild != null && this.ActiveMdiChild.GetType().Name == "PageEditor")
			{
				((PageEditor)this.ActiveMdiChild).PageEdited();
			}
		}

		/// <summary>
		/// Bound to both Enter and Activated. The source refresh runs once per page activation: the
		/// flag set by ed_PageActivated is cleared before UpdateSource, so later activations do
		/// nothing until a page is activated again.
		/// </summary>
		private void MainWindow_Enter (object sender, EventArgs e)
		{
			if (this.ActiveMdiChild != null && doUpdateSourceCheck)
			{
				if (this.ActiveMdiChild.GetType().Name == "PageEditor")
				{
					doUpdateSourceCheck = false;
					((PageEditor)this.ActiveMdiChild).UpdateSource();
				}
			}
			statusBarAdvPanel1.Text = "Ready";
		}

		/// <summary>
		/// Bound to Leave and Deactivate; the status text is blank while the window is inactive and
		/// goes back to Ready on return.
		/// </summary>
		private void MainWindow_Leave(object sender, EventArgs e)
		{
			statusBarAdvPanel1.Text = "";
		}

		/// <summary>
		/// Force-closes the first page editor whose caption without " *" equals the requested name.
		/// </summary>
		private void projectExplorer1_RequestPageClose(object sender, Minotor.easyGen.UI.RequestPageCloseEventArgs e)
		{
			foreach (Form f in this.MdiChildren)
			{
				if (f.GetType().Name=="PageEditor" && f.Text.Replace(" *","")==e.Name)
				{
					((PageEditor)f).ForceClose();
					return;
				}
			}
		}

		/// <summary>
		/// Keeps the View menu checks in step with the panes when they are shown or hidden through
		/// the docking UI. It matches on the Name values set in InitializeComponent, so renaming a
		/// pane control means changing its case here.
		/// </summary>
		private void dockingManager1_DockVisibilityChanged(object sender, Syncfusion.Windows.Forms.Tools.DockVisibilityChangedEventArgs arg)
		{
			switch (arg.Control.Name)
			{
				case "propertiesInspector1": Properties.Checked=propertiesInspector1.Visible; break;
				case "projectExplorer1" : ProjectExplorer.Checked=projectExplorer1.Visible; break;
				case "toolBox1": Toolbox.Checked=toolBox1.Visible; break;
				case "actionBuilder1": ActionBuilder.Checked=actionBuilder1.Visible; break;
			}
		}

		/// <summary>
		/// Type filter for reading the registration file: only the full name of Hashtable is
		/// resolved, and every other type name raises SerializationException, which GetDetails
		/// treats as an unreadable file.
		/// </summary>
		private sealed class RegistrationBinder : System.Runtime.Serialization.SerializationBinder
		{
			public override Type BindToType (string assemblyName, string typeName)
			{
				if (typeName == typeof(Hashtable).FullName)
				{
					return typeof(Hashtable);
				}
				throw new System.Runtime.Serialization.SerializationException ("Unexpected type in license file: " + typeName);
			}
		}
	}
}
