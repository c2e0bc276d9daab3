/*
 * A dock panel that lists the command nodes on the page in PageDom whose element attribute matches
 * ElementID, and lets the user add, remove, copy and paste them. CreateImageList runs from the
 * constructor: it loads each action and script plug-in's icon from its dll and builds the Add menu
 * from the plug-in manager document. ShowCommands rebuilds the list and the button states whenever
 * the page, the element or the plug-ins change. Adding goes through the plug-in's wizard, loaded
 * by reflection. Appending and removing a command both raise ActionListChanged.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using Minotor.easyGen;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// Dock panel listing the commands (server actions and client scripts) attached to the
	/// selected element of the current page. Commands live in the page DOM as
	/// /page/commands/command with attributes element (the element id) and type (the plug-in name).
	/// </summary>
	public class ActionBuilder : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Stored only so it can be handed to a plug-in wizard as its third argument.
		/// </summary>
		private int currentPageID = 0;
		private string elementID = null;
		private string elementType = null;
		private XmlDocument pageDom = null;
		private Hashtable images = new Hashtable();
		//plug-in name -> index in imageList1
		private Hashtable dlls = new Hashtable();
		//plug-in name -> plug-in dll
		private CopyObject copied = null;

		/// <summary>
		/// Raised before a plug-in wizard opens, ahead of any change the wizard or the new command
		/// makes to the page.
		/// </summary>
		public event RequestTmpSaveEventHandler RequestTmpSave;
		public event ActionListChangedEventHandler ActionListChanged;

		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripDropDownButton btnAdd;
		private System.Windows.Forms.ToolStripMenuItem menuActions;
		private System.Windows.Forms.ToolStripMenuItem menuScripts;
		private System.Windows.Forms.ToolStripButton btnRemove;
		private System.Windows.Forms.ToolStripButton btnCopy;
		private System.Windows.Forms.ToolStripButton btnPaste;
		private System.Windows.Forms.ListView listActions;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;

		public ActionBuilder()
		{
			InitializeComponent();
			CreateImageList();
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
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.btnAdd = new System.Windows.Forms.ToolStripDropDownButton();
			this.menuActions = new System.Windows.Forms.ToolStripMenuItem();
			this.menuScripts = new System.Windows.Forms.ToolStripMenuItem();
			this.btnRemove = new System.Windows.Forms.ToolStripButton();
			this.btnCopy = new System.Windows.Forms.ToolStripButton();
			this.btnPaste = new System.Windows.Forms.ToolStripButton();
			this.listActions = new System.Windows.Forms.ListView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																						this.btnAdd,
																						this.btnRemove,
																						this.btnCopy,
																						this.btnPaste});
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.TabIndex = 0;
			// 
			// btnAdd
			// 
			this.btnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																							this.menuActions,
																							this.menuScripts});
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Text = "Add";
			// 
			// menuActions
			// 
			this.menuActions.Name = "menuActions";
			this.menuActions.Text = "Server Actions";
			// 
			// menuScripts
			// 
			this.menuScripts.Name = "menuScripts";
			this.menuScripts.Text = "Client Scripts";
			// 
			// btnRemove
			// 
			this.btnRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnCopy
			// 
			this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Text = "Copy";
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// btnPaste
			// 
			this.btnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnPaste.Name = "btnPaste";
			this.btnPaste.Text = "Paste";
			this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
			// 
			// listActions
			// 
			this.listActions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listActions.HideSelection = false;
			this.listActions.MultiSelect = false;
			this.listActions.Name = "listActions";
			this.listActions.SmallImageList = this.imageList1;
			this.listActions.TabIndex = 1;
			this.listActions.View = System.Windows.Forms.View.List;
			this.listActions.SelectedIndexChanged += new System.EventHandler(this.listActions_SelectedIndexChanged);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ActionBuilder
			// 
			this.Controls.Add(this.listActions);
			this.Controls.Add(this.toolStrip1);
			this.Name = "ActionBuilder";
			this.Size = new System.Drawing.Size(282, 149);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public int CurrentPageID
		{
			get { return currentPageID; }
			set { currentPageID = value; }
		}

		/// <summary>
		/// Setting the element rebuilds the list at once. Null or empty means no element, which
		/// disables Add and Paste.
		/// </summary>
		public string ElementID
		{
			get { return elementID; }
			set
			{
				elementID = value;
				ShowCommands();
			}
		}

		public string ElementType
		{
			get { return elementType; }
			set { elementType = value; }
		}

		/// <summary>
		/// Setting the page also rebuilds the list, so setting both PageDom and ElementID refreshes
		/// twice.
		/// </summary>
		public XmlDocument PageDom
		{
			get { return pageDom; }
			set
			{
				pageDom = value;
				ShowCommands();
			}
		}

		/// <summary>
		/// Reloads the action and script plug-ins' images and rebuilds the Add menu from
		/// PlugInManager.cfg.
		/// </summary>
		public void CreateImageList()
		{
			// Image indexes are positions in imageList1, so the maps and the images are cleared
			// together and reloaded; stale entries would point at the wrong icons.
			images.Clear();
			dlls.Clear();
			imageList1.Images.Clear();
			LoadPlugIns("/plugins/actions/action");
			LoadPlugIns("/plugins/scripts/script");

			// Menus are built after the plug-ins load, because AddMenuItems looks up images to
			// give each item its icon.
			menuActions.DropDownItems.Clear();
			menuScripts.DropDownItems.Clear();
			AddMenuItems(Preq.PlugInManagerDom.SelectNodes("/plugin_manager/actions/item"), menuActions.DropDownItems);
			AddMenuItems(Preq.PlugInManagerDom.SelectNodes("/plugin_manager/scripts/item"), menuScripts.DropDownItems);
			ShowCommands();
		}

		private void LoadPlugIns(string xPath)
		{
			string name;
			string dll;
			Assembly a;
			ResourceManager rm;

			foreach (XmlNode plugIn in Preq.PlugInsDom.SelectNodes(xPath))
			{
				name = plugIn.Attributes["name"].Value;
				dll = plugIn.Attributes["dll"].Value;
				// The dll is recorded before the icon is tried, so a plug-in whose icon fails to
				// load can still be added from the menu; it just shows no image.
				dlls[name] = dll;
				try
				{
					a = Assembly.LoadFrom(dll);
					rm = new ResourceManager("Minotor.easyGen.PlugIns.details", a);
					imageList1.Images.Add((Image)rm.GetObject("image"));
					// The index is the position just added. For example, the third image loaded
					// gets index 2.
					images[name] = imageList1.Images.Count - 1;
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Same menu shape as CustomiseLists writes: a sub-menu holds a "parent" element and
		/// nested items, "-" is a separator, any other item names a plug-in.
		/// </summary>
		private void AddMenuItems(XmlNodeList xList, ToolStripItemCollection items)
		{
			foreach (XmlNode xNode in xList)
			{
				// A node counts as a sub-menu only when it has more than one child, that is a
				// parent plus at least one item. Its parent text labels the sub-menu and its item
				// children are handled recursively.
				if (xNode.ChildNodes.Count > 1)
				{
					ToolStripMenuItem parent = new ToolStripMenuItem(xNode.SelectSingleNode("parent").InnerText);
					items.Add(parent);
					AddMenuItems(xNode.SelectNodes("item"), parent.DropDownItems);
				}
				else if (xNode.InnerText == "-")
				{
					items.Add(new ToolStripSeparator());
				}
				else
				{
					string name = xNode.Attributes["name"].Value;
					ToolStripMenuItem item = new ToolStripMenuItem(xNode.InnerText);
					// The Name carries the plug-in name, which AddMenuHandler uses both as the
					// command type and as the key into dlls.
					item.Name = name;
					if (images.ContainsKey(name))
					{
						item.Image = imageList1.Images[(int)images[name]];
					}
					item.Click += new EventHandler(AddMenuHandler);
					items.Add(item);
				}
			}
		}

		private bool HasElement()
		{
			// Both a null and an empty element id mean no element is selected.
			return pageDom != null && elementID != null && elementID != "";
		}

		private void ShowCommands()
		{
			listActions.Items.Clear();
			btnAdd.Enabled = HasElement();
			btnPaste.Enabled = HasElement() && copied != null;
			// Clearing the list drops any selection, so Remove and Copy start disabled until an
			// item is selected again.
			btnRemove.Enabled = false;
			btnCopy.Enabled = false;
			if (!HasElement())
			{
				return;
			}
			foreach (XmlNode command in pageDom.SelectNodes("/page/commands/command"))
			{
				// Commands without an element attribute are skipped.
				if (command.Attributes["element"] != null && command.Attributes["element"].Value == elementID)
				{
					string type = command.Attributes["type"].Value;
					ListViewItem item = new ListViewItem(type);
					if (images.ContainsKey(type))
					{
						item.ImageIndex = (int)images[type];
					}
					// The Tag holds the DOM node itself, so Remove and Copy act directly on the
					// page document.
					item.Tag = command;
					listActions.Items.Add(item);
				}
			}
		}

		private void AppendCommand(XmlNode command)
		{
			XmlNode commands = pageDom.SelectSingleNode("/page/commands");
			if (commands == null)
			{
				// Creates /page/commands under the document element the first time a command is
				// added. The command must already belong to pageDom.
				commands = pageDom.DocumentElement.AppendChild(pageDom.CreateElement("commands"));
			}
			commands.AppendChild(command);
			ShowCommands();
			if (ActionListChanged != null)
			{
				ActionListChanged(this, new ActionListChangedEventArgs());
			}
		}

		/// <summary>
		/// Makes the command node and hands it to the plug-in's wizard, which fills it in; the
		/// command joins the page only when the wizard returns OK.
		/// </summary>
		private void AddMenuHandler(object sender, EventArgs e)
		{
			if (!HasElement())
			{
				return;
			}
			ToolStripMenuItem mi = (ToolStripMenuItem)sender;
			if (RequestTmpSave != null)
			{
				// The temporary save is requested before the command node is created and before
				// the wizard opens.
				RequestTmpSave(this, new RequestTmpSaveEventArgs());
			}
			XmlElement command = pageDom.CreateElement("command");
			command.SetAttribute("element", elementID);
			command.SetAttribute("type", mi.Name);

			// The plug-in's dll must contain the type Minotor.easyGen.PlugIns.Actions.Action, with
			// a ShowDialog taking (command, pageDom, page id) and returning a DialogResult. This
			// same type name is used for both action and script plug-ins.
			Assembly asm = Assembly.LoadFrom((string)dlls[mi.Name]);
			Object[] wizardArgs = new Object [3]{command, pageDom, currentPageID};
			Type wizardType = asm.GetType ("Minotor.easyGen.PlugIns.Actions.Action");

			object wizard = Activator.CreateInstance (wizardType);
			DialogResult dr = (DialogResult)wizardType.InvokeMember("ShowDialog", System.Reflection.BindingFlags.InvokeMethod, null,wizard,wizardArgs);
			// On any result other than OK the created node is never attached, so the page stays as
			// it was.
			if (dr == DialogResult.OK)
			{
				AppendCommand(command);
			}
		}

		private void listActions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			btnRemove.Enabled = listActions.SelectedItems.Count > 0;
			btnCopy.Enabled = listActions.SelectedItems.Count > 0;
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if (listActions.SelectedItems.Count > 0)
			{
				XmlNode command = (XmlNode)listActions.SelectedItems[0].Tag;
				// Removes the node through its parent, then rebuilds the list from the changed
				// DOM.
				command.ParentNode.RemoveChild(command);
				ShowCommands();
				if (ActionListChanged != null)
				{
					ActionListChanged(this, new ActionListChangedEventArgs());
				}
			}
		}

		private void btnCopy_Click(object sender, System.EventArgs e)
		{
			if (listActions.SelectedItems.Count > 0)
			{
				XmlNode command = (XmlNode)listActions.SelectedItems[0].Tag;
				copied = new CopyObject();
				copied.CommandType = command.Attributes["type"].Value;
				// A clone is kept so that later edits to the original command do not change what
				// gets pasted.
				copied.Xml = command.Clone();
				btnPaste.Enabled = HasElement();
			}
		}

		/// <summary>
		/// Pastes a clone of the copied command onto the current element (of this or another page).
		/// </summary>
		private void btnPaste_Click(object sender, System.EventArgs e)
		{
			if (HasElement() && copied != null)
			{
				// ImportNode makes the copy belong to the current pageDom, which may be a
				// different page from the one it was copied on. The element attribute is then
				// pointed at the current element.
				XmlElement command = (XmlElement)pageDom.ImportNode(copied.Xml, true);
				command.SetAttribute("element", elementID);
				command.SetAttribute("type", copied.CommandType);
				AppendCommand(command);
			}
		}
	}
}
