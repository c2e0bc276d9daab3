/*
 * Shows the current project's pages as a flat tree. It keeps Preq.PageNames (name to id) in step
 * with the nodes, and keeps a list of open page names so bold survives a rebuild. The host calls
 * the Show* and ChangePageName methods as pages open, change, save, close or are renamed. User
 * actions (double-click, Enter, context menu) raise RequestPageOpen, RequestNewPage or
 * RequestPageClose for the host to handle. Node names are matched without case and with the " *"
 * marker stripped.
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
	/// Carries the page name (without " *"), its .egp path and its id from Preq.PageNames.
	/// </summary>
	public class RequestPageOpenEventArgs : System.EventArgs
	{
		public string Name;
		public string Url;
		public int Id;

		public RequestPageOpenEventArgs(string name, string url, int id)
		{
			Name = name;
			Url = url;
			Id = id;
		}
	}

	/// <summary>
	/// Type 0 asks for a new page with no HTML. Type 1 carries the HTML source of the selected
	/// page. Index is 0 in both places this is raised.
	/// </summary>
	public class RequestNewPageEventArgs : System.EventArgs
	{
		public int Type;
		public int Index;
		public string HTML;

		public RequestNewPageEventArgs(int type, int index, string html)
		{
			Type = type;
			Index = index;
			HTML = html;
		}
	}

	public class RequestPageCloseEventArgs : System.EventArgs
	{
		public string Name;

		public RequestPageCloseEventArgs(string name)
		{
			Name = name;
		}
	}

	public delegate void RequestPageOpenEvent(object sender, RequestPageOpenEventArgs e);
	public delegate void RequestNewPageEvent(object sender, RequestNewPageEventArgs e);
	public delegate void RequestPageCloseEvent(object sender, RequestPageCloseEventArgs e);

	/// <summary>
	/// Dock panel listing the project's pages. A node's Text is the page name (with " *" while
	/// modified), its Tag the page's .egp path; an open page is shown bold.
	/// </summary>
	public class ProjectExplorer : System.Windows.Forms.UserControl
	{
		public event RequestPageOpenEvent RequestPageOpen;
		public event RequestNewPageEvent RequestNewPage;
		public event RequestPageCloseEvent RequestPageClose;

		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuOpen;
		private System.Windows.Forms.MenuItem menuNew;
		private System.Windows.Forms.MenuItem menuNewFrom;
		private System.Windows.Forms.MenuItem menuClose;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Lowercased names of open pages, which gives case-insensitive matching like FindNode.
		/// </summary>
		private ArrayList opened = new ArrayList();

		public ProjectExplorer()
		{
			InitializeComponent();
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
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuOpen = new System.Windows.Forms.MenuItem();
			this.menuNew = new System.Windows.Forms.MenuItem();
			this.menuNewFrom = new System.Windows.Forms.MenuItem();
			this.menuClose = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.ContextMenu = this.contextMenu1;
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.HideSelection = false;
			this.treeView1.Name = "treeView1";
			this.treeView1.ShowRootLines = false;
			this.treeView1.TabIndex = 0;
			this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
			this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
			this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuOpen,
																						 this.menuNew,
																						 this.menuNewFrom,
																						 this.menuClose});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuOpen
			// 
			this.menuOpen.DefaultItem = true;
			this.menuOpen.Index = 0;
			this.menuOpen.Text = "&Open";
			this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
			// 
			// menuNew
			// 
			this.menuNew.Index = 1;
			this.menuNew.Text = "&New Page...";
			this.menuNew.Click += new System.EventHandler(this.menuNew_Click);
			// 
			// menuNewFrom
			// 
			this.menuNewFrom.Index = 2;
			this.menuNewFrom.Text = "New Page &Based on This...";
			this.menuNewFrom.Click += new System.EventHandler(this.menuNewFrom_Click);
			// 
			// menuClose
			// 
			this.menuClose.Index = 3;
			this.menuClose.Text = "&Close";
			this.menuClose.Click += new System.EventHandler(this.menuClose_Click);
			// 
			// ProjectExplorer
			// 
			this.Controls.Add(this.treeView1);
			this.Name = "ProjectExplorer";
			this.Size = new System.Drawing.Size(200, 300);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// A full reset for a new project. Unlike BuildProjectPagesList, it also forgets which
		/// pages are open.
		/// </summary>
		public void NewProject()
		{
			treeView1.Nodes.Clear();
			opened.Clear();
			Preq.PageNames.Clear();
		}

		/// <summary>
		/// The opened list is kept here, so pages still open are shown bold again as AddNewPage
		/// re-adds them.
		/// </summary>
		public void BuildProjectPagesList()
		{
			treeView1.Nodes.Clear();
			Preq.PageNames.Clear();
			XmlDocument dom = new XmlDocument();
			// Each page entry's text is the path of its .egp file, and its id attribute is the
			// page id.
			foreach (XmlNode x in Preq.ProjectDom.SelectNodes("/project/pages/page"))
			{
				try
				{
					dom.Load (x.InnerText);
				}
				catch (Exception)
				{
					// A page file that cannot be loaded is skipped: it gets no node and no
					// PageNames entry.
					continue;
				}
				// The id attribute must parse as an integer, or int.Parse throws and stops the
				// rebuild.
				AddNewPage (int.Parse(x.Attributes["id"].Value), dom.SelectSingleNode("/page/name").InnerText, x.InnerText);
			}
		}

		public void AddNewPage(int id, string name, string filename)
		{
			TreeNode n = new TreeNode(name);
			n.Tag = filename;
			treeView1.Nodes.Add (n);
			Preq.PageNames[name] = id;
			if (opened.Contains(name.ToLower()))
			{
				SetBold (n, true);
			}
		}

		public void ShowPageOpened(string name)
		{
			// The name is recorded even when no node exists yet, so a later AddNewPage still shows
			// it bold.
			opened.Add (name.ToLower());
			TreeNode n = FindNode(name);
			if (n != null)
			{
				SetBold (n, true);
			}
		}

		public void ShowPageSaved(string name, string filename)
		{
			TreeNode n = FindNode(name);
			if (n != null)
			{
				// Resetting the text drops the " *" modified marker. Tag is updated because the
				// page's file path may have changed.
				n.Text = name;
				n.Tag = filename;
			}
		}

		public void ShowPageChanged(string name)
		{
			TreeNode n = FindNode(name);
			// The check keeps the marker from being appended twice on repeated changes.
			if (n != null && !n.Text.EndsWith(" *"))
			{
				n.Text = name + " *";
			}
		}

		public void ShowPageClosed(string name)
		{
			opened.Remove (name.ToLower());
			TreeNode n = FindNode(name);
			if (n != null)
			{
				// Closing also removes any " *" marker along with the bold font.
				n.Text = name;
				SetBold (n, false);
			}
		}

		public void ChangePageName(string oldName, string newName)
		{
			TreeNode n = FindNode(oldName);
			if (n != null)
			{
				// The page keeps its id under the new name.
				object id = Preq.PageNames[oldName];
				Preq.PageNames.Remove (oldName.ToLower());
				Preq.PageNames[newName] = id;
				// a rename is an unsaved change of the page
				n.Text = newName + " *";
			}
			// The open list is renamed even when no node was found, so a later AddNewPage shows
			// the page bold.
			if (opened.Contains(oldName.ToLower()))
			{
				opened.Remove (oldName.ToLower());
				opened.Add (newName.ToLower());
			}
		}

		private TreeNode FindNode(string name)
		{
			foreach (TreeNode n in treeView1.Nodes)
			{
				// Case-insensitive comparison after stripping the marker. For example, a node
				// "Index *" matches the name "index".
				if (String.Compare(n.Text.Replace(" *",""), name, true) == 0)
				{
					return n;
				}
			}
			return null;
		}

		private void SetBold(TreeNode n, bool bold)
		{
			n.NodeFont = new Font(treeView1.Font, bold ? FontStyle.Bold : FontStyle.Regular);
			n.Text = n.Text;
		}

		private string NodeName(TreeNode n)
		{
			return n.Text.Replace(" *","");
		}

		private void OpenSelected()
		{
			TreeNode n = treeView1.SelectedNode;
			if (n != null && RequestPageOpen != null)
			{
				// Both the name and the PageNames key use the text without " *". The stored id is
				// expected to be an int.
				RequestPageOpen (this, new RequestPageOpenEventArgs(NodeName(n), (string)n.Tag, (int)Preq.PageNames[NodeName(n)]));
			}
		}

		private void treeView1_DoubleClick(object sender, System.EventArgs e)
		{
			OpenSelected();
		}

		private void treeView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				OpenSelected();
			}
		}

		private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// A right-click selects the node under the cursor, or null on empty space, so the
				// context menu acts on that node.
				treeView1.SelectedNode = treeView1.GetNodeAt(e.X, e.Y);
			}
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			bool sel = treeView1.SelectedNode != null;
			menuOpen.Enabled = sel;
			menuNewFrom.Enabled = sel;
			// Close is offered only for pages currently recorded as open.
			menuClose.Enabled = sel && opened.Contains(NodeName(treeView1.SelectedNode).ToLower());
		}

		private void menuOpen_Click(object sender, System.EventArgs e)
		{
			OpenSelected();
		}

		private void menuNew_Click(object sender, System.EventArgs e)
		{
			if (RequestNewPage != null)
			{
				RequestNewPage (this, new RequestNewPageEventArgs(0, 0, null));
			}
		}

		private void menuNewFrom_Click(object sender, System.EventArgs e)
		{
			// the new page is based on the active page's source
			OpenSelected();
			XmlDocument dom = new XmlDocument();
			// Reads the selected page's .egp file, takes the path in /page/source, and reads that
			// file's full text as the HTML for a type 1 request.
			dom.Load ((string)treeView1.SelectedNode.Tag);
			StreamReader sr = new StreamReader (dom.SelectSingleNode("/page/source").InnerText);
			string html = sr.ReadToEnd();
			sr.Close();
			if (RequestNewPage != null)
			{
				RequestNewPage (this, new RequestNewPageEventArgs(1, 0, html));
			}
		}

		private void menuClose_Click(object sender, System.EventArgs e)
		{
			if (RequestPageClose != null)
			{
				// The name is sent without the " *" marker, matching how pages are opened.
				RequestPageClose (this, new RequestPageCloseEventArgs(NodeName(treeView1.SelectedNode)));
			}
		}
	}
}
