/*
 * An MDI child window that hosts the WebBrowser ActiveX control under a Syncfusion menu bar and a
 * "Browser" toolbar. Every menu and toolbar item sends its Click to CommandHandler, which picks
 * the browser call to make from the item's ID. Events from the control flow back into the UI:
 * command-state changes enable or disable Back, Forward, Refresh, Stop and Print, and the page
 * title becomes the window caption. A completed top-level page also puts its URL in the address
 * box and adds it to the box's history. LoadDocument either navigates to a web address or renders
 * the given string as HTML in a blank page.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Syncfusion.Collections;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using System.IO;
using System.Management;
using System.Net; 
using System.Net.Sockets;

namespace Minotor.easyGen.UI
{
	public class Browser: System.Windows.Forms.Form
	{
		private Syncfusion.Windows.Forms.Tools.XPMenus.ChildFrameBarManager childFrameBarManager1;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar bar1;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItem3;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar bar2;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem CloseBrowser;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Copy;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Find;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem SelectAll;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem FileMenu;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Back;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Forward;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Stop;
		private System.Windows.Forms.ImageList imageListEdit;
		private System.Windows.Forms.ImageList imageListBrowser;
		public AxSHDocVw.AxWebBrowser AxWebBrowser;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Go;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ComboBoxBarItem Address;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Home;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Search;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem Print;
		private System.Windows.Forms.ImageList imageListFile;
		private System.Windows.Forms.ImageList imageListView;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem RefreshBrowser;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem WebBrowser;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem EditMenu;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem ViewMenu;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The parent must be a MainWindow, or the casts throw InvalidCastException. Its
		/// IsConnected value is read once here to enable the Web Browser submenu, Home and Search.
		/// </summary>
		public Browser(Form parent)
		{
			InitializeComponent();
			// This runs after InitializeComponent so that it replaces the designer's fixed help
			// path with one under the application's startup folder.
			helpProvider1.HelpNamespace = Application.StartupPath + 
				"\\Help Files\\easyGen2Help.chm";
			this.MdiParent = parent;
			WebBrowser.Enabled = ((MainWindow)parent).IsConnected;
			Home.Enabled = ((MainWindow)parent).IsConnected;
			Search.Enabled = ((MainWindow)parent).IsConnected;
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

		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Browser));
			this.components = new System.ComponentModel.Container();
			this.childFrameBarManager1 = new Syncfusion.Windows.Forms.Tools.XPMenus.ChildFrameBarManager(this.components, this);
			this.bar1 = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.childFrameBarManager1, "Main");
			this.FileMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.CloseBrowser = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Print = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.imageListFile = new System.Windows.Forms.ImageList(this.components);
			this.EditMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.Copy = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.imageListEdit = new System.Windows.Forms.ImageList(this.components);
			this.SelectAll = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.parentBarItem3 = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.Find = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.ViewMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.WebBrowser = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.Back = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.imageListBrowser = new System.Windows.Forms.ImageList(this.components);
			this.Forward = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Home = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Search = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.bar2 = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.childFrameBarManager1, "Browser");
			this.Stop = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.RefreshBrowser = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.Address = new Syncfusion.Windows.Forms.Tools.XPMenus.ComboBoxBarItem();
			this.Go = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.imageListView = new System.Windows.Forms.ImageList(this.components);
			this.AxWebBrowser = new AxSHDocVw.AxWebBrowser();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			((System.ComponentModel.ISupportInitialize)(this.childFrameBarManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.AxWebBrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// childFrameBarManager1
			// 
			this.childFrameBarManager1.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("childFrameBarManager1.BarPositionInfo")));
			this.childFrameBarManager1.Bars.Add(this.bar1);
			this.childFrameBarManager1.Bars.Add(this.bar2);
			this.childFrameBarManager1.Categories.Add("Parents");
			this.childFrameBarManager1.Categories.Add("File");
			this.childFrameBarManager1.Categories.Add("Edit");
			this.childFrameBarManager1.Categories.Add("Browser");
			this.childFrameBarManager1.CategoriesToIgnoreInCustDialog.AddRange(new int[] {
																0});
			this.childFrameBarManager1.CurrentBaseFormType = "System.Windows.Forms.Form";
			this.childFrameBarManager1.Form = this;
			this.childFrameBarManager1.ImageList = null;
			this.childFrameBarManager1.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																				this.Copy,
																				this.CloseBrowser,
																				this.SelectAll,
																				this.Find,
																				this.Back,
																				this.Forward,
																				this.Stop,
																				this.RefreshBrowser,
																				this.Address,
																				this.FileMenu,
																				this.EditMenu,
																				this.parentBarItem3,
																				this.Go,
																				this.Home,
																				this.Search,
																				this.WebBrowser,
																				this.ViewMenu,
																				this.Print});
			this.childFrameBarManager1.LargeImageList = null;
			// 
			// bar1
			// 
			this.bar1.BarName = "Main";
			this.bar1.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)((((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.AllowQuickCustomizing | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.IsMainMenu) 
				| Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.Visible) 
				| Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.DrawDragBorder)));
			this.bar1.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																this.FileMenu,
																this.EditMenu,
																this.ViewMenu});
			this.bar1.Manager = this.childFrameBarManager1;
			// 
			// FileMenu
			// 
			this.FileMenu.CategoryIndex = 0;
			this.FileMenu.ID = "File";
			this.FileMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																	this.CloseBrowser,
																	this.Print});
			this.FileMenu.Text = "&File";
			// 
			// CloseBrowser
			// 
			this.CloseBrowser.CategoryIndex = 1;
			this.CloseBrowser.ID = "Close";
			this.CloseBrowser.Text = "&Close";
			this.CloseBrowser.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Print
			// 
			this.Print.CategoryIndex = 1;
			this.Print.ID = "Print";
			this.Print.ImageIndex = 0;
			this.Print.ImageList = this.imageListFile;
			this.Print.LargeImageList = this.imageListFile;
			this.Print.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.Print.Text = "&Print...";
			this.Print.Click += new System.EventHandler(this.CommandHandler);
			// 
			// imageListFile
			// 
			this.imageListFile.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListFile.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListFile.ImageStream")));
			this.imageListFile.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// EditMenu
			// 
			this.EditMenu.CategoryIndex = 0;
			this.EditMenu.ID = "Edit";
			this.EditMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																	this.Copy,
																	this.SelectAll,
																	this.parentBarItem3});
			this.EditMenu.Text = "&Edit";
			// 
			// Copy
			// 
			this.Copy.CategoryIndex = 2;
			this.Copy.ID = "Copy";
			this.Copy.ImageIndex = 0;
			this.Copy.ImageList = this.imageListEdit;
			this.Copy.LargeImageList = this.imageListEdit;
			this.Copy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.Copy.Text = "&Copy";
			this.Copy.Click += new System.EventHandler(this.CommandHandler);
			// 
			// imageListEdit
			// 
			this.imageListEdit.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListEdit.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListEdit.ImageStream")));
			this.imageListEdit.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// SelectAll
			// 
			this.SelectAll.CategoryIndex = 2;
			this.SelectAll.ID = "Select All";
			this.SelectAll.MergeOrder = 1;
			this.SelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.SelectAll.Text = "Select &All";
			this.SelectAll.Click += new System.EventHandler(this.CommandHandler);
			// 
			// parentBarItem3
			// 
			this.parentBarItem3.CategoryIndex = 0;
			this.parentBarItem3.Enabled = false;
			this.parentBarItem3.ID = "Find and Replace";
			this.parentBarItem3.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																			this.Find});
			this.parentBarItem3.MergeOrder = 1;
			this.parentBarItem3.Text = "&Find and Replace";
			// 
			// Find
			// 
			this.Find.CategoryIndex = 2;
			this.Find.Enabled = false;
			this.Find.ID = "Find";
			this.Find.ImageIndex = 1;
			this.Find.ImageList = this.imageListEdit;
			this.Find.LargeImageList = this.imageListEdit;
			this.Find.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.Find.Text = "&Find";
			this.Find.Click += new System.EventHandler(this.CommandHandler);
			// 
			// ViewMenu
			// 
			this.ViewMenu.CategoryIndex = 0;
			this.ViewMenu.ID = "&View";
			this.ViewMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																	this.WebBrowser});
			this.ViewMenu.Text = "&View";
			// 
			// WebBrowser
			// 
			this.WebBrowser.CategoryIndex = 0;
			this.WebBrowser.ID = "Web Browser";
			this.WebBrowser.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																	this.Back,
																	this.Forward,
																	this.Home,
																	this.Search});
			this.WebBrowser.MergeOrder = 1;
			this.WebBrowser.SeparatorIndices.AddRange(new int[] {
															 2});
			this.WebBrowser.Text = "W&eb Browser";
			// 
			// Back
			// 
			this.Back.CategoryIndex = 3;
			this.Back.Enabled = false;
			this.Back.ID = "Back";
			this.Back.ImageIndex = 0;
			this.Back.ImageList = this.imageListBrowser;
			this.Back.LargeImageList = this.imageListBrowser;
			this.Back.Text = "&Back";
			this.Back.Click += new System.EventHandler(this.CommandHandler);
			// 
			// imageListBrowser
			// 
			this.imageListBrowser.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListBrowser.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBrowser.ImageStream")));
			this.imageListBrowser.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// Forward
			// 
			this.Forward.CategoryIndex = 3;
			this.Forward.Enabled = false;
			this.Forward.ID = "Forward";
			this.Forward.ImageIndex = 1;
			this.Forward.ImageList = this.imageListBrowser;
			this.Forward.LargeImageList = this.imageListBrowser;
			this.Forward.Text = "&Forward";
			this.Forward.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Home
			// 
			this.Home.CategoryIndex = 3;
			this.Home.ID = "Home";
			this.Home.ImageIndex = 4;
			this.Home.ImageList = this.imageListBrowser;
			this.Home.LargeImageList = this.imageListBrowser;
			this.Home.Text = "&Home";
			this.Home.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Search
			// 
			this.Search.CategoryIndex = 3;
			this.Search.ID = "Search";
			this.Search.ImageIndex = 6;
			this.Search.ImageList = this.imageListBrowser;
			this.Search.LargeImageList = this.imageListBrowser;
			this.Search.Text = "S&earch";
			this.Search.Click += new System.EventHandler(this.CommandHandler);
			// 
			// bar2
			// 
			this.bar2.BarName = "Browser";
			this.bar2.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																this.Back,
																this.Forward,
																this.Stop,
																this.RefreshBrowser,
																this.Home,
																this.Search,
																this.Address,
																this.Go});
			this.bar2.Manager = this.childFrameBarManager1;
			this.bar2.SeparatorIndices.AddRange(new int[] {
															  4,
															  6});
			// 
			// Stop
			// 
			this.Stop.CategoryIndex = 3;
			this.Stop.Enabled = false;
			this.Stop.ID = "Stop";
			this.Stop.ImageIndex = 2;
			this.Stop.ImageList = this.imageListBrowser;
			this.Stop.LargeImageList = this.imageListBrowser;
			this.Stop.Text = "Stop";
			this.Stop.Click += new System.EventHandler(this.CommandHandler);
			// 
			// RefreshBrowser
			// 
			this.RefreshBrowser.CategoryIndex = 3;
			this.RefreshBrowser.ID = "Refresh";
			this.RefreshBrowser.ImageIndex = 3;
			this.RefreshBrowser.ImageList = this.imageListBrowser;
			this.RefreshBrowser.LargeImageList = this.imageListBrowser;
			this.RefreshBrowser.Text = "Refresh";
			this.RefreshBrowser.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Address
			// 
			this.Address.CategoryIndex = 3;
			this.Address.ID = "Address";
			this.Address.MinWidth = 300;
			this.Address.Text = "Address";
			this.Address.Click += new System.EventHandler(this.CommandHandler);
			// 
			// Go
			// 
			this.Go.CategoryIndex = 3;
			this.Go.ID = "Go";
			this.Go.ImageIndex = 5;
			this.Go.ImageList = this.imageListBrowser;
			this.Go.LargeImageList = this.imageListBrowser;
			this.Go.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(3));
			this.Go.Text = "Go";
			this.Go.Click += new System.EventHandler(this.CommandHandler);
			// 
			// imageListView
			// 
			this.imageListView.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListView.ImageStream")));
			this.imageListView.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// AxWebBrowser
			// 
			this.AxWebBrowser.AllowDrop = true;
			this.AxWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.AxWebBrowser.Enabled = true;
			
			this.helpProvider1.SetHelpKeyword(this.AxWebBrowser, "Browser");
			this.helpProvider1.SetHelpNavigator(this.AxWebBrowser, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.AxWebBrowser.Location = new System.Drawing.Point(0, 0);
			
			this.AxWebBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("AxWebBrowser.OcxState")));
			this.helpProvider1.SetShowHelp(this.AxWebBrowser, true);
			this.AxWebBrowser.Size = new System.Drawing.Size(292, 273);
			this.AxWebBrowser.TabIndex = 4;
			this.AxWebBrowser.CommandStateChange += new AxSHDocVw.DWebBrowserEvents2_CommandStateChangeEventHandler(this.AxWebBrowser_CommandStateChange);
			this.AxWebBrowser.TitleChange += new AxSHDocVw.DWebBrowserEvents2_TitleChangeEventHandler(this.AxWebBrowser_TitleChange);
			this.AxWebBrowser.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.AxWebBrowser_DocumentComplete);
			// 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio .NET 2003\\Common7\\IDE\\Help Files\\" +
				"easyGen2Help.chm";
			// 
			// Browser
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Controls.Add(this.AxWebBrowser);
			this.helpProvider1.SetHelpKeyword(this, "Browser");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.Name = "Browser";
			this.helpProvider1.SetShowHelp(this, true);
			this.Text = "Browser";
			((System.ComponentModel.ISupportInitialize)(this.childFrameBarManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AxWebBrowser)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The switch matches item.ID, not the field name, so each case string must equal an ID set
		/// in InitializeComponent exactly, for example "Select All" with its space. Go and Address
		/// both navigate to the text typed in the address box.
		/// </summary>
		private void CommandHandler(object sender, System.EventArgs e)
		{
			// The COM methods take their optional arguments by reference, so this one null
			// variable is passed for all of them.
			object empty = null;
			BarItem item = (BarItem) sender;
			switch(item.ID)
			{
					// File
				case "Close":
					this.Close();
					this.Dispose();
					break;
				case "Print":
					// PROMPTUSER opens the print dialog. Copy and Select All use DONTPROMPTUSER
					// and act at once.
					AxWebBrowser.ExecWB(SHDocVw.OLECMDID.OLECMDID_PRINT,SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER, ref empty,ref empty);
					break;
				case "Back":
					AxWebBrowser.GoBack();
					break;
				case "Forward":
					AxWebBrowser.GoForward();
					break;
				case "Stop":
					AxWebBrowser.Stop();
					break;
				case "Refresh":
					AxWebBrowser.Refresh2(ref empty);
					break;
				case "Home":
					AxWebBrowser.GoHome();
					break;
				case "Search":
					AxWebBrowser.GoSearch();
					break;
				case "Go":
					AxWebBrowser.Navigate(Address.TextBoxValue,ref empty, ref empty,ref empty,ref empty);
					break;
				case "Copy":
					AxWebBrowser.ExecWB(SHDocVw.OLECMDID.OLECMDID_COPY,SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, ref empty,ref empty);
					break;
				case "Select All":
					AxWebBrowser.ExecWB(SHDocVw.OLECMDID.OLECMDID_SELECTALL,SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, ref empty,ref empty);
					break;
				case "Find":
					AxWebBrowser.ExecWB(SHDocVw.OLECMDID.OLECMDID_FIND,SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER, ref empty,ref empty);
					break;
				case "Full Screen":
					AxWebBrowser.FullScreen = true;
					break;
				case "Address":
					AxWebBrowser.Navigate(Address.TextBoxValue,ref empty, ref empty,ref empty,ref empty);
					break;
			}	
		}		
		
		public void HideControls()
		{
			// A BarStyle of 0 clears every style flag, Visible included, so the Browser toolbar is
			// hidden while the main menu bar stays.
			bar2.BarStyle = 0;
		}

		public void LoadDocument(string doc)
		{
			object EmptyValue = "";
			
			// if it is a valid URL
			if(doc.StartsWith("http://") == true || doc.StartsWith("https://") == true)
			{
				AxWebBrowser.Navigate(doc,ref EmptyValue, ref EmptyValue, ref EmptyValue, ref EmptyValue);
			}
			else
			{		
				AxWebBrowser.Navigate("about:blank",ref EmptyValue, ref EmptyValue, ref EmptyValue, ref EmptyValue);
				// the blank page loads asynchronously: its document is there once the control is no longer busy
				while(AxWebBrowser.Busy)
				{
					// DoEvents pumps window messages so the control can finish loading. Other UI
					// events, including menu clicks, can run during this wait.
					Application.DoEvents();
				}
				mshtml.IHTMLDocument2 doc2;
				doc2 =(mshtml.IHTMLDocument2) AxWebBrowser.Document;
				// Closing the document after write ends the stream so the written markup is parsed
				// and shown.
				doc2.write(new object[] { doc} );
				doc2.close();
			}
		}
			
		/// <summary>
		/// Returns true when DNS resolves the host name. Only SocketException gives false; any
		/// other exception, such as the one from a null host, reaches the caller.
		/// </summary>
		public static bool UrlIsValid(string host)
		{
			bool retVal = false;

			try
			{
				Dns.Resolve(host);
				retVal = true;
			}
			catch(SocketException)
			{
				retVal = false;
			}

			return retVal;
		}
		
		private void AxWebBrowser_TitleChange(object sender, AxSHDocVw.DWebBrowserEvents2_TitleChangeEvent e)
		{
			this.Text = e.text;
		}

		private void AxWebBrowser_CommandStateChange(object sender, AxSHDocVw.DWebBrowserEvents2_CommandStateChangeEvent e)
		{
			// CommandStateChange reports 2 for Back and 1 for Forward; e.enable says whether that
			// history direction exists. -1 asks for the state of every command.
			if(e.command == 2)
			{
				Back.Enabled = e.enable;
			}
			if(e.command == 1)
			{
				Forward.Enabled = e.enable;
			}
			if(e.command == -1)
			{
				// QueryStatusWB returns OLECMDF flags, compared as a number with SUPPORTED (1) plus
				// ENABLED (2), i.e. 3; any extra flag, such as 7 with LATCHED, fails the equality.
				int status = Convert.ToInt32(SHDocVw.OLECMDF.OLECMDF_ENABLED) + Convert.ToInt32(SHDocVw.OLECMDF.OLECMDF_SUPPORTED);
				RefreshBrowser.Enabled = status.Equals(Convert.ToInt32(AxWebBrowser.QueryStatusWB(SHDocVw.OLECMDID.OLECMDID_REFRESH)) );
				// Stop is clickable only while the control is still loading.
				Stop.Enabled = AxWebBrowser.Busy;
                Print.Enabled = status.Equals(Convert.ToInt32(AxWebBrowser.QueryStatusWB(SHDocVw.OLECMDID.OLECMDID_PRINT)));
			}
		}

		private void AxWebBrowser_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			// each frame of the page completes too; only the page itself is shown and kept
			if(e.pDisp != AxWebBrowser.GetOcx())
			{
				return;
			}
			string strURL = e.uRL.ToString();

			Address.TextBoxValue = e.uRL.ToString();
			// The history check compares exact strings, so the same page reached by a URL that
			// differs only in case or a trailing slash is added again.
			if(!Address.ChoiceList.Contains(e.uRL.ToString()))
			{
				Address.ChoiceList.Add(strURL);
			}
						
		}		
	}
}
