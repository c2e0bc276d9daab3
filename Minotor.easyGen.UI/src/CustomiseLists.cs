/*
 * Edits the four plug-in menus held in Preq.PlugInManagerDom, one tab at a time. For the shown
 * tab, the left list offers the plug-ins found in Preq.PlugInsDom, with icons loaded from their
 * assemblies, and the right tree shows that tab's menu as read from the manager XML. Changing tab
 * writes the edited tree back into the DOM before the next menu loads. OK writes the current tab
 * and saves the DOM; any other close puts back the copy taken at start. The fields menuEdited,
 * manageArea and images tie the tree to the tab and to the icon list.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using System.Resources;
using Syncfusion.Windows.Forms.Tools;

namespace Minotor.easyGen.UI {
	public class CustomiseLists : System.Windows.Forms.Form {
		/// <summary>
		/// Set by add, remove and label edits and cleared when a menu loads; SaveMenu only rewrites
		/// the XML when this is true.
		/// </summary>
		private bool menuEdited = false;
		/// <summary>
		/// Name of the element under /plugin_manager that SaveMenu replaces, so it must always name
		/// the tab whose menu is in the tree.
		/// </summary>
		private string manageArea;
		private GListBox lb;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnAdd;
		private Syncfusion.Windows.Forms.Tools.TreeViewAdv treeMenu;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// A name's position here is used as its icon index: entries 0 and 1 stand for the two
		/// built-in icons, and each plug-in whose icon loads adds one name here and one image to
		/// imageList1. A name missing from this list gives IndexOf -1.
		/// </summary>
		private ArrayList images;
		// The menus as they were, for Cancel: each tab left has written its changes already.
		private XmlDocument original;

		public CustomiseLists() {
			InitializeComponent();
			// The copy is taken before any edit, so CustomiseLists_Closed can restore it.
			original = (XmlDocument)Preq.PlugInManagerDom.Clone();

			helpProvider1.HelpNamespace = Application.StartupPath + "\\Help Files\\easyGen2Help.chm";

			// The list is built in code and laid over the tab page; PopulatePlugInList brings it
			// to the front after each refill.
			lb = new GListBox();
			lb.Top = 40;
			lb.Left = 24;
			lb.Height = 248;
			lb.Width = 176;
			lb.ItemHeight = 18;
			lb.IntegralHeight = false;
			helpProvider1.SetHelpString(lb,"List of all available plug-ins that can be used in the selected plug-in menu.  Use 'New Parent Item' to add a sub menu and 'Section Break' to add a separator line.");
			lb.LinkImageList = this.imageList1;
			this.Controls.Add(lb);

			// Loads the Actions menu to match tab 0, which is selected when the form opens.
			PopulatePlugInList("/plugins/actions/action");
			GenerateMenuList("/plugin_manager/actions/item");
			manageArea = "actions";
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo treeNodeAdvStyleInfo1 = new Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CustomiseLists));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.treeMenu = new Syncfusion.Windows.Forms.Tools.TreeViewAdv();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.tabControl1.SuspendLayout();
			this.treeMenu.BeginInit();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.helpProvider1.SetHelpKeyword(this.tabControl1, "Customise Menus");
			this.helpProvider1.SetHelpNavigator(this.tabControl1, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.helpProvider1.SetHelpString(this.tabControl1, "Plug-in menu.");
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.helpProvider1.SetShowHelp(this.tabControl1, true);
			this.tabControl1.Size = new System.Drawing.Size(488, 296);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(480, 270);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Actions";
			// 
			// tabPage2
			// 
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(480, 270);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Scripts";
			// 
			// tabPage3
			// 
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(480, 270);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Tools";
			// 
			// tabPage4
			// 
			this.tabPage4.Location = new System.Drawing.Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(480, 270);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "ToolBox";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.btnCancel, "Customise Menus");
			this.helpProvider1.SetHelpNavigator(this.btnCancel, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.helpProvider1.SetHelpString(this.btnCancel, "Close and ignore changes to plug-in menus.");
			this.btnCancel.Location = new System.Drawing.Point(328, 312);
			this.btnCancel.Name = "btnCancel";
			this.helpProvider1.SetShowHelp(this.btnCancel, true);
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 19;
			this.btnCancel.Text = "Cancel";
			// 
			// btnHelp
			// 
			this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.btnHelp, "Customise Menus");
			this.helpProvider1.SetHelpNavigator(this.btnHelp, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.helpProvider1.SetHelpString(this.btnHelp, "Get more help.");
			this.btnHelp.Location = new System.Drawing.Point(416, 312);
			this.btnHelp.Name = "btnHelp";
			this.helpProvider1.SetShowHelp(this.btnHelp, true);
			this.btnHelp.Size = new System.Drawing.Size(80, 24);
			this.btnHelp.TabIndex = 18;
			this.btnHelp.Text = "Help";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// treeMenu
			// 
			this.treeMenu.AllowDrop = true;
			treeNodeAdvStyleInfo1.ShowPlusMinus = false;
			treeNodeAdvStyleInfo1.ThemesEnabled = true;
			this.treeMenu.BaseStylePairs.AddRange(new Syncfusion.Windows.Forms.Tools.StyleNamePair[] {
																										  new Syncfusion.Windows.Forms.Tools.StyleNamePair("Standard", treeNodeAdvStyleInfo1)});
			this.treeMenu.BorderColor = System.Drawing.Color.Black;
			this.treeMenu.EnableIntelliMouse = true;
			this.treeMenu.Font = new System.Drawing.Font("Verdana", 8F);
			this.treeMenu.FullRowSelect = true;
			this.treeMenu.GutterSpace = 1;
			this.helpProvider1.SetHelpKeyword(this.treeMenu, "Customise Menus");
			this.helpProvider1.SetHelpNavigator(this.treeMenu, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.helpProvider1.SetHelpString(this.treeMenu, "List of items displayed, in order, with their given display text in the selected " +
				"plug-in menu.  To edit the description of a menu item, perform a slow double cli" +
				"ck.");
			this.treeMenu.HelpTextControl.BackgroundColor = new Syncfusion.Drawing.BrushInfo();
			this.treeMenu.HelpTextControl.Border3DStyle = System.Windows.Forms.Border3DStyle.Sunken;
			this.treeMenu.HelpTextControl.BorderSingle = System.Windows.Forms.ButtonBorderStyle.Solid;
			this.treeMenu.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.treeMenu.HelpTextControl.IgnoreKeys = true;
			this.treeMenu.HelpTextControl.Location = new System.Drawing.Point(732, 0);
			this.treeMenu.HelpTextControl.Name = "helpText";
			this.treeMenu.HelpTextControl.RestrictWidth = 0;
			this.treeMenu.HelpTextControl.Size = new System.Drawing.Size(50, 17);
			this.treeMenu.HelpTextControl.TabIndex = 0;
			this.treeMenu.HelpTextControl.Text = "help text";
			this.treeMenu.HelpTextControl.Visible = false;
			this.treeMenu.HideSelection = false;
			this.treeMenu.HorizontalThumbTrack = true;
			this.treeMenu.Indent = 16;
			this.treeMenu.LabelEdit = true;
			this.treeMenu.LeftImageList = this.imageList1;
			this.treeMenu.LoadOnDemand = true;
			this.treeMenu.Location = new System.Drawing.Point(288, 40);
			this.treeMenu.Name = "treeMenu";
			this.treeMenu.PathSeparator = "/";
			this.helpProvider1.SetShowHelp(this.treeMenu, true);
			this.treeMenu.ShowLines = false;
			this.treeMenu.ShowPlusMinus = false;
			this.treeMenu.ShowRootLines = false;
			this.treeMenu.Size = new System.Drawing.Size(192, 248);
			this.treeMenu.TabIndex = 23;
			this.treeMenu.Text = "treeViewAdv1";
			this.treeMenu.ThemesEnabled = true;
			this.treeMenu.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
			this.treeMenu.ToolTipControl.BackgroundColor = new Syncfusion.Drawing.BrushInfo();
			this.treeMenu.ToolTipControl.Border3DStyle = System.Windows.Forms.Border3DStyle.Sunken;
			this.treeMenu.ToolTipControl.BorderSingle = System.Windows.Forms.ButtonBorderStyle.Solid;
			this.treeMenu.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.treeMenu.ToolTipControl.IgnoreKeys = true;
			this.treeMenu.ToolTipControl.Location = new System.Drawing.Point(642, 0);
			this.treeMenu.ToolTipControl.Name = "toolTip";
			this.treeMenu.ToolTipControl.RestrictWidth = 0;
			this.treeMenu.ToolTipControl.Size = new System.Drawing.Size(41, 17);
			this.treeMenu.ToolTipControl.TabIndex = 1;
			this.treeMenu.ToolTipControl.Text = "toolTip";
			this.treeMenu.ToolTipControl.Visible = false;
			this.treeMenu.TransparentControls = true;
			this.treeMenu.VerticalThumbTrack = true;
			this.treeMenu.VScrollPos = 1;
			this.treeMenu.BeforeEdit += new Syncfusion.Windows.Forms.Tools.TreeViewAdvBeforeEditEventHandler(this.treeMenu_BeforeEdit);
			this.treeMenu.NodeEditorValidated += new Syncfusion.Windows.Forms.Tools.TreeNodeAdvEditEventHandler(this.treeMenu_NodeEditorValidated);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// btnRemove
			// 
			this.btnRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.btnRemove, "Customise Menus");
			this.helpProvider1.SetHelpNavigator(this.btnRemove, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.helpProvider1.SetHelpString(this.btnRemove, "Remove the plug-in from the plug-in menu (on right).");
			this.btnRemove.Location = new System.Drawing.Point(214, 152);
			this.btnRemove.Name = "btnRemove";
			this.helpProvider1.SetShowHelp(this.btnRemove, true);
			this.btnRemove.Size = new System.Drawing.Size(64, 24);
			this.btnRemove.TabIndex = 25;
			this.btnRemove.Text = "< Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.btnAdd, "Customise Menus");
			this.helpProvider1.SetHelpNavigator(this.btnAdd, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.helpProvider1.SetHelpString(this.btnAdd, "Add currently selected plug-in (on left) to the plug-in menu (on right).");
			this.btnAdd.Location = new System.Drawing.Point(214, 104);
			this.btnAdd.Name = "btnAdd";
			this.helpProvider1.SetShowHelp(this.btnAdd, true);
			this.btnAdd.Size = new System.Drawing.Size(64, 24);
			this.btnAdd.TabIndex = 24;
			this.btnAdd.Text = "Add >";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider1.SetHelpKeyword(this.btnOK, "Customise Menus");
			this.helpProvider1.SetHelpNavigator(this.btnOK, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.helpProvider1.SetHelpString(this.btnOK, "Close and accept changes to the plug-in menus.");
			this.btnOK.Location = new System.Drawing.Point(240, 312);
			this.btnOK.Name = "btnOK";
			this.helpProvider1.SetShowHelp(this.btnOK, true);
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 26;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio .NET 2003\\Common7\\IDE\\Help Files\\easyGen2Help.chm";
			// 
			// CustomiseLists
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(504, 342);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.treeMenu);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.helpProvider1.SetHelpKeyword(this, "Customise Menus");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomiseLists";
			this.Closed += new System.EventHandler(this.CustomiseLists_Closed);
			this.helpProvider1.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Customise Menus";
			this.tabControl1.ResumeLayout(false);
			this.treeMenu.EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Trims imageList1 to its first two images and rebuilds the list for one category. The
		/// blank third row is a spacer with no entry in images. An internal:: plug-in takes an icon
		/// named after itself from PageEditor.dll; any other plug-in takes the "image" resource
		/// from its own dll. If loading fails, the name is shown without an icon and gets no images
		/// entry.
		/// </summary>
		private void PopulatePlugInList(string xPath) {
			images = new ArrayList();
			if (imageList1.Images.Count > 2) {
				Image pMenu = imageList1.Images[0];
				Image plusMinus = imageList1.Images[1];
				imageList1.Images.Clear();
				imageList1.Images.Add(pMenu);
				imageList1.Images.Add(plusMinus);
			}
			
			lb.Items.Clear();
			lb.Items.Add(new GListBoxItem("New Parent Item", 0));
			images.Add("parent");
			lb.Items.Add(new GListBoxItem("Section Break", 1));
			images.Add("-");
			lb.Items.Add("");

			string dll;
			Assembly a;
			ResourceManager rm;

			foreach (XmlNode plugInNode in Preq.PlugInsDom.SelectNodes(xPath)) {
				dll = plugInNode.Attributes["dll"].Value;
				try {
					if (dll.StartsWith("internal::")) {
						a = Assembly.LoadFrom(Application.StartupPath + "\\PageEditor.dll");
						rm = new ResourceManager("Minotor.easyGen.UI.images",a);
						imageList1.Images.Add((Image)rm.GetObject(plugInNode.Attributes["name"].Value));
					} else {
						a = Assembly.LoadFrom(dll);
						rm = new ResourceManager("Minotor.easyGen.PlugIns.details",a);
						imageList1.Images.Add((Image)rm.GetObject("image"));
					}
					lb.Items.Add(new GListBoxItem(plugInNode.Attributes["name"].Value,imageList1.Images.Count-1));
					images.Add(plugInNode.Attributes["name"].Value);
				} catch {
					lb.Items.Add(plugInNode.Attributes["name"].Value);
				}
			}
			lb.BringToFront();
		}

		/// <summary>
		/// The tree now matches the DOM, so the edited flag is cleared; any failure while clearing
		/// the nodes is ignored.
		/// </summary>
		private void GenerateMenuList(string xPath) {
			menuEdited = false;
			try {
				treeMenu.Nodes.Clear();
			} catch { }
			AddMenuToTree(Preq.PlugInManagerDom.SelectNodes(xPath), treeMenu.Root);
			treeMenu.ExpandAll();
		}

		/// <summary>
		/// Recurses through the menu XML. An item with more than one child node is a sub-menu
		/// labelled by its parent element, and its item children are added beneath it. Any other
		/// item is a leaf: text "-" is a separator, otherwise the name attribute becomes the tag
		/// and the text becomes the label. For example, an item named X with text Label has one
		/// child (a text node), so it becomes a leaf.
		/// </summary>
		private void AddMenuToTree(XmlNodeList xList, TreeNodeAdv tNode) {
			TreeNodeAdv tTree;
			TreeNodeAdv tChild;
			foreach (XmlNode itemNode in xList) {
				if (itemNode.ChildNodes.Count > 1) {
					tTree = new TreeNodeAdv();
					tTree.Text = itemNode.SelectSingleNode("parent").InnerText;
					tTree.Tag = "{parent}";
					tNode.Nodes.Add(tTree);
					AddMenuToTree(itemNode.SelectNodes("item"), tTree);
				} else {
					tChild = new TreeNodeAdv();
					if (itemNode.InnerText == "-") {
						tChild.Tag = "-";
						tChild.Text = "--------------------";
					} else {
						tChild.Tag = itemNode.Attributes["name"].Value;
						tChild.Text = itemNode.InnerText;
					}
					// Separators written without attributes get no icon.
					if (itemNode.Attributes.Count > 0) {
						tChild.NodeStyle.LeftImageIndices = new int[]{images.IndexOf(itemNode.Attributes["name"].Value)};
					}
					tNode.Nodes.Add(tChild);
				}
			}
		}

		/// <summary>
		/// The root can't be removed; removing a sub-menu also removes everything under it.
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e) {
			if (treeMenu.SelectedNode != null && treeMenu.SelectedNode != treeMenu.Root) {
				treeMenu.SelectedNode.Parent.Nodes.Remove(treeMenu.SelectedNode);
				menuEdited=true;
			}
		}

		/// <summary>
		/// Placement depends on the selected node: into a selected sub-menu, the new node goes
		/// first; after a selected leaf, it goes just below it (a leaf at index 2 puts the new node
		/// at 3); with nothing selected, it goes at the end of the top level.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e) {
			if (lb.SelectedItem != null) {
				if (treeMenu.SelectedNode == null) {
					treeMenu.SelectedNode = treeMenu.Root;
				}
				TreeNodeAdv tChild = new TreeNodeAdv();
				tChild.Text = lb.SelectedItem.ToString();
				if (lb.SelectedItem.ToString() == "New Parent Item") {
					tChild.Tag = "{parent}";
				} else if (lb.SelectedItem.ToString() == "Section Break") {
					tChild.Text = "--------------------";
					tChild.Tag = "-";
				} else {
					tChild.Tag = lb.SelectedItem.ToString();
					tChild.NodeStyle.LeftImageIndices = new int[]{images.IndexOf(lb.SelectedItem.ToString())};
				}
				// The root has no tag: an item added there goes at the end of the menu.
				if (treeMenu.SelectedNode != null && treeMenu.SelectedNode != treeMenu.Root) {
					if (treeMenu.SelectedNode.Tag.ToString() == "{parent}") {
						if (treeMenu.SelectedNode.Nodes.Count > 0) {
							treeMenu.SelectedNode.Nodes.Insert(0,tChild);
						} else {
							treeMenu.SelectedNode.Nodes.Add(tChild);
						}
					} else {
						treeMenu.SelectedNode.Parent.Nodes.Insert(treeMenu.SelectedNode.Parent.Nodes.IndexOf(treeMenu.SelectedNode)+1,tChild);
					}
				} else {
					treeMenu.Nodes.Add(tChild);
				}
				treeMenu.ExpandAll();
				menuEdited=true;
			}
		}
		
		/// <summary>
		/// Replaces the tab's whole element with one rebuilt from the tree. The new element is
		/// appended last, so its place among its sibling elements can change.
		/// </summary>
		private void SaveMenu() {
			if (menuEdited) {
				Preq.PlugInManagerDom.SelectSingleNode("/plugin_manager").RemoveChild(Preq.PlugInManagerDom.SelectSingleNode("/plugin_manager/" + manageArea));
				XmlNode xNode = Preq.PlugInManagerDom.CreateElement(manageArea);
				AddMenuToXml(treeMenu.Root, xNode);
				Preq.PlugInManagerDom.SelectSingleNode("/plugin_manager").AppendChild(xNode);
			}
		}

		private void AddMenuToXml(TreeNodeAdv treeParent, XmlNode xmlParent) {
			XmlElement xNode;
			XmlNode xChild;
			foreach (TreeNodeAdv tNode in treeParent.Nodes) {
				xNode = Preq.PlugInManagerDom.CreateElement("item");
				// HasChildren, not the tag, decides whether a node is written as a sub-menu. This
				// writes the same shape that AddMenuToTree reads.
				if (tNode.HasChildren) {
					xChild = Preq.PlugInManagerDom.CreateElement("parent");
					xChild.InnerText = tNode.Text;
					xNode.AppendChild(xChild);
					AddMenuToXml(tNode, xNode);
				} else if (tNode.Tag.ToString() == "-") {
					xNode.InnerText = "-";
				} else {
					xNode.InnerText = tNode.Text;
					xNode.SetAttribute("name",tNode.Tag.ToString());
				}
				xmlParent.AppendChild(xNode);
			}
		}

		/// <summary>
		/// SaveMenu must run first, while manageArea and the tree still belong to the tab being
		/// left. Tab 2, labelled Tools, manages the "extras" element.
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e) {
			SaveMenu();
			switch (tabControl1.SelectedIndex) {
				case 0 :
					PopulatePlugInList("/plugins/actions/action");
					GenerateMenuList("/plugin_manager/actions/item");
					manageArea = "actions";
					break;
				case 1 :
					PopulatePlugInList("/plugins/scripts/script");
					GenerateMenuList("/plugin_manager/scripts/item");
					manageArea = "scripts";
					break;
				case 2 :
					PopulatePlugInList("/plugins/extras/extra");
					GenerateMenuList("/plugin_manager/extras/item");
					manageArea = "extras";
					break;
				case 3 :
					PopulatePlugInList("/plugins/toolbox/tool");
					GenerateMenuList("/plugin_manager/toolbox/item");
					manageArea = "toolbox";
					break;
			}
		}

		/// <summary>
		/// Separator labels can't be edited.
		/// </summary>
		private void treeMenu_BeforeEdit(object sender, Syncfusion.Windows.Forms.Tools.TreeNodeAdvBeforeEditEventArgs e) {
			if (e.Node.Tag.ToString() == "-") {
				e.Cancel = true;
			}
		}

		private void treeMenu_NodeEditorValidated(object sender, Syncfusion.Windows.Forms.Tools.TreeNodeAdvEditEventArgs e) {
			menuEdited = true;
		}

		/// <summary>
		/// Earlier tabs were already written back on tab change, so saving the DOM here keeps all
		/// of them. The button's DialogResult is OK, which stops Closed from restoring the copy.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e) {
			SaveMenu();
			Preq.Save_PlugInManagerDom();
		}

		private void CustomiseLists_Closed(object sender, System.EventArgs e) {
			// Closed without OK: the changes are ignored, those of the tabs left too.
			if (this.DialogResult != DialogResult.OK) {
				Preq.PlugInManagerDom = original;
			}
		}

		/// <summary>
		/// Opens the help file at the Customise Menus keyword.
		/// </summary>
		private void btnHelp_Click(object sender, System.EventArgs e) {
			Help.ShowHelp(this, helpProvider1.HelpNamespace,HelpNavigator.KeywordIndex,"Customise Menus");
		}
	}
}
