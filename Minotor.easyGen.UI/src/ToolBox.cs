/*
 * Builds a vertical tool strip from the toolbox menu in the plug-in manager document and runs a
 * chosen tool against the page the host sets through Editor, PageDom and PageId. CreateToolList
 * runs at construction and again whenever a non-null Editor is set. It compares the menu's XML
 * with the copy last shown, so an unchanged menu keeps its items. Each tool item's Name holds the
 * tool name. tool_Click and ToolImage look that name up in the plug-ins document to find its dll
 * entry, which tells an internal tool from an external assembly.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using Minotor.easyGen;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// Dock panel listing the toolbox menu of PlugInManager.cfg (/plugin_manager/toolbox). An
	/// internal tool inserts its HTML into the page in Editor; an external one runs as a
	/// Tools-menu plug-in does on PageDom and PageId.
	/// </summary>
	public class ToolBox : System.Windows.Forms.UserControl
	{
		private PageEditor editor = null;
		private XmlDocument pageDom = null;
		private int pageId = 0;
		// The toolbox menu as last shown, to rebuild the list only when it was customised.
		private string shownMenu = null;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.ComponentModel.Container components = null;

		public ToolBox()
		{
			InitializeComponent();
			CreateToolList();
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
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.TabIndex = 0;
			// 
			// ToolBox
			// 
			this.Controls.Add(this.toolStrip1);
			this.Name = "ToolBox";
			this.Size = new System.Drawing.Size(194, 262);
			this.ResumeLayout(false);
		}
		#endregion

		public PageEditor Editor
		{
			get { return editor; }
			set
			{
				editor = value;
				if (editor != null)
				{
					CreateToolList();
				}
			}
		}

		public XmlDocument PageDom
		{
			get { return pageDom; }
			set { pageDom = value; }
		}

		public int PageId
		{
			get { return pageId; }
			set { pageId = value; }
		}

		private void CreateToolList()
		{
			XmlNode menu = Preq.PlugInManagerDom.SelectSingleNode("/plugin_manager/toolbox");
			string xml = (menu == null) ? "" : menu.OuterXml;
			// On the first call shownMenu is null, so any menu text, even an empty one, differs
			// from it and the list is built.
			if (xml == shownMenu)
			{
				return;
			}
			shownMenu = xml;
			toolStrip1.Items.Clear();
			AddTools(Preq.PlugInManagerDom.SelectNodes("/plugin_manager/toolbox/item"), toolStrip1.Items);
		}

		/// <summary>
		/// The menu shape CustomiseLists writes: a sub-menu holds a "parent" element and nested
		/// items, "-" is a separator, any other item names a plug-in.
		/// </summary>
		private void AddTools(XmlNodeList xList, ToolStripItemCollection items)
		{
			foreach (XmlNode xNode in xList)
			{
				// An item with a parent child becomes a drop-down headed by that text, and its
				// nested item elements are added into it by recursion.
				if (xNode.SelectSingleNode("parent") != null)
				{
					ToolStripMenuItem parent = new ToolStripMenuItem(xNode.SelectSingleNode("parent").InnerText);
					items.Add(parent);
					AddTools(xNode.SelectNodes("item"), parent.DropDownItems);
				}
				else if (xNode.InnerText == "-")
				{
					items.Add(new ToolStripSeparator());
				}
				else
				{
					// A tool item must carry a name attribute; its element text is the label
					// shown.
					string name = xNode.Attributes["name"].Value;
					ToolStripMenuItem item = new ToolStripMenuItem(xNode.InnerText, ToolImage(name));
					item.Name = name;
					item.Click += new EventHandler(tool_Click);
					items.Add(item);
				}
			}
		}

		private static XmlNode Tool(string name)
		{
			// Gives null when no tool of that name is listed.
			return Preq.PlugInsDom.SelectSingleNode("/plugins/toolbox/tool[@name='" + name + "']");
		}

		private Image ToolImage(string name)
		{
			try
			{
				// Any failure here, such as an unlisted tool, a missing dll attribute, an assembly
				// that will not load or a missing resource, ends in the catch and leaves the item
				// without an image.
				string dll = Tool(name).Attributes["dll"].Value;
				if (dll.StartsWith("internal::"))
				{
					// Internal tools take their picture from the UI assembly's resources under the
					// tool name; external ones take the image resource of the plug-in's own
					// details resources.
					return (Image)new ResourceManager("Minotor.easyGen.UI.images", typeof(PageEditor).Assembly).GetObject(name);
				}
				return (Image)new ResourceManager("Minotor.easyGen.PlugIns.details", Assembly.LoadFrom(dll)).GetObject("image");
			}
			catch
			{
				return null;
			}
		}

		private void tool_Click(object sender, System.EventArgs e)
		{
			if (editor == null)
			{
				return;
			}
			XmlNode tool = Tool(((ToolStripItem)sender).Name);
			string dll = tool.Attributes["dll"].Value;
			if (dll.StartsWith("internal::"))
			{
				// For an internal tool, the tool element's text is the HTML inserted.
				editor.InsertHtml(tool.InnerText);
				return;
			}
			// The current HTML is written to the .tmp file before the plug-in runs. Afterwards
			// UpdateSource reloads the page only if the source file's write time has changed.
			editor.SaveTmpPage();
			Assembly asm = Assembly.LoadFrom(dll);
			Type toolType = asm.GetType("Minotor.easyGen.PlugIns.Tools.Tool");
			object plugIn = Activator.CreateInstance(toolType);
			// The plug-in is reached by reflection: its Tool type must be creatable without
			// arguments and have a ShowDialog taking the page document and the page id.
			toolType.InvokeMember("ShowDialog", BindingFlags.InvokeMethod, null, plugIn, new object[] {pageDom, pageId});
			editor.UpdateSource();
		}
	}
}
