// Stand-in for Syncfusion Essential Tools: TreeViewAdv and TreeNodeAdv, built on the Windows
// Forms TreeView. The tree keeps an invisible Root whose Nodes are the top-level nodes; setting
// SelectedNode to Root leaves no selection. Style and brush types are plain properties.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Drawing
{
	public class BrushInfo
	{
	}
}

namespace Syncfusion.Windows.Forms.Tools
{
	public class TreeNodeAdvStyleInfo
	{
		private TreeNodeAdv node;
		private int[] leftImages = new int[0];
		private bool showPlusMinus;
		private bool themesEnabled;

		public TreeNodeAdvStyleInfo()
		{
		}

		internal TreeNodeAdvStyleInfo(TreeNodeAdv node)
		{
			this.node = node;
		}

		/// <summary>
		/// Only stored here, and nothing reads it, so each node's plus/minus button follows the
		/// TreeView's own settings. In Syncfusion, this property shows or hides that node's button.
		/// </summary>
		public bool ShowPlusMinus
		{
			get { return showPlusMinus; }
			set { showPlusMinus = value; }
		}

		public bool ThemesEnabled
		{
			get { return themesEnabled; }
			set { themesEnabled = value; }
		}

		/// <summary>The first index is the node's image in the tree's LeftImageList.</summary>
		public int[] LeftImageIndices
		{
			get { return leftImages; }
			set
			{
				leftImages = value;
				// Only the first index reaches the node, as both its ImageIndex and
				// SelectedImageIndex. A null, empty or negative-first array leaves the old image
				// in place. Syncfusion draws each index of LeftImageIndices as its own image at
				// the node's left.
				if (node != null && value != null && value.Length > 0 && value[0] >= 0)
				{
					node.ImageIndex = value[0];
					node.SelectedImageIndex = value[0];
				}
			}
		}
	}

	public class StyleNamePair
	{
		private string name;
		private TreeNodeAdvStyleInfo style;

		public StyleNamePair(string name, TreeNodeAdvStyleInfo style)
		{
			this.name = name;
			this.style = style;
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public TreeNodeAdvStyleInfo Style
		{
			get { return style; }
			set { style = value; }
		}
	}

	/// <summary>The tree's help text and tool tip boxes (designer properties only).</summary>
	public class ToolTipControl : Label
	{
		private Syncfusion.Drawing.BrushInfo backgroundColor;
		private Border3DStyle border3DStyle;
		private ButtonBorderStyle borderSingle;
		private bool ignoreKeys;
		private int restrictWidth;

		public Syncfusion.Drawing.BrushInfo BackgroundColor
		{
			get { return backgroundColor; }
			set { backgroundColor = value; }
		}

		public Border3DStyle Border3DStyle
		{
			get { return border3DStyle; }
			set { border3DStyle = value; }
		}

		public ButtonBorderStyle BorderSingle
		{
			get { return borderSingle; }
			set { borderSingle = value; }
		}

		public bool IgnoreKeys
		{
			get { return ignoreKeys; }
			set { ignoreKeys = value; }
		}

		public int RestrictWidth
		{
			get { return restrictWidth; }
			set { restrictWidth = value; }
		}
	}

	public class TreeNodeAdvCollection : IEnumerable
	{
		private TreeNodeCollection nodes;

		internal TreeNodeAdvCollection(TreeNodeCollection nodes)
		{
			this.nodes = nodes;
		}

		public int Count
		{
			get { return nodes.Count; }
		}

		public TreeNodeAdv this[int index]
		{
			get { return (TreeNodeAdv)nodes[index]; }
		}

		public int Add(TreeNodeAdv node)
		{
			return nodes.Add(node);
		}

		public void Insert(int index, TreeNodeAdv node)
		{
			nodes.Insert(index, node);
		}

		public void Remove(TreeNodeAdv node)
		{
			nodes.Remove(node);
		}

		public int IndexOf(TreeNodeAdv node)
		{
			return nodes.IndexOf(node);
		}

		public void Clear()
		{
			nodes.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return nodes.GetEnumerator();
		}
	}

	public class TreeNodeAdv : TreeNode
	{
		private TreeViewAdv rootOf;
		private TreeNodeAdvStyleInfo style;

		public TreeNodeAdv()
		{
			style = new TreeNodeAdvStyleInfo(this);
		}

		internal TreeNodeAdv(TreeViewAdv tree) : this()
		{
			rootOf = tree;
		}

		public new TreeNodeAdvCollection Nodes
		{
			get { return rootOf != null ? rootOf.Nodes : new TreeNodeAdvCollection(base.Nodes); }
		}

		/// <summary>A top-level node's parent is the tree's Root.</summary>
		public new TreeNodeAdv Parent
		{
			get
			{
				if (rootOf != null) return null;
				if (base.Parent != null) return (TreeNodeAdv)base.Parent;
				TreeViewAdv tree = TreeView as TreeViewAdv;
				return tree == null ? null : tree.Root;
			}
		}

		public bool HasChildren
		{
			get { return Nodes.Count > 0; }
		}

		public TreeNodeAdvStyleInfo NodeStyle
		{
			get { return style; }
		}
	}

	public class TreeNodeAdvBeforeEditEventArgs : EventArgs
	{
		private TreeNodeAdv node;
		private bool cancel;

		public TreeNodeAdvBeforeEditEventArgs(TreeNodeAdv node)
		{
			this.node = node;
		}

		public TreeNodeAdv Node
		{
			get { return node; }
		}

		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}
	}

	public class TreeNodeAdvEditEventArgs : EventArgs
	{
		private TreeNodeAdv node;
		private string label;

		public TreeNodeAdvEditEventArgs(TreeNodeAdv node, string label)
		{
			this.node = node;
			this.label = label;
		}

		public TreeNodeAdv Node
		{
			get { return node; }
		}

		public string Label
		{
			get { return label; }
		}
	}

	public delegate void TreeViewAdvBeforeEditEventHandler(object sender, TreeNodeAdvBeforeEditEventArgs e);
	public delegate void TreeNodeAdvEditEventHandler(object sender, TreeNodeAdvEditEventArgs e);

	/// <summary>
	/// Derives from the Windows Forms TreeView, so the base TreeView members and events also work
	/// on it here. Syncfusion's TreeViewAdv is its own scrolling control, not a TreeView subclass.
	/// </summary>
	public class TreeViewAdv : TreeView
	{
		private TreeNodeAdv root;
		private ArrayList stylePairs = new ArrayList();
		private ToolTipControl helpText = new ToolTipControl();
		private ToolTipControl toolTip = new ToolTipControl();
		private Color borderColor;
		private bool enableIntelliMouse;
		private int gutterSpace;
		private bool horizontalThumbTrack;
		private bool verticalThumbTrack;
		private bool loadOnDemand;
		private bool themesEnabled;
		private bool transparentControls;
		private int vScrollPos;

		public event TreeViewAdvBeforeEditEventHandler BeforeEdit;
		public event TreeNodeAdvEditEventHandler NodeEditorValidated;

		public TreeViewAdv()
		{
			root = new TreeNodeAdv(this);
		}

		public TreeNodeAdv Root
		{
			get { return root; }
		}

		public new TreeNodeAdvCollection Nodes
		{
			get { return new TreeNodeAdvCollection(base.Nodes); }
		}

		public new TreeNodeAdv SelectedNode
		{
			get { return (TreeNodeAdv)base.SelectedNode; }
			set { base.SelectedNode = value == root ? null : value; }
		}

		public ImageList LeftImageList
		{
			get { return ImageList; }
			set { ImageList = value; }
		}

		public ArrayList BaseStylePairs
		{
			get { return stylePairs; }
		}

		public ToolTipControl HelpTextControl
		{
			get { return helpText; }
		}

		public ToolTipControl ToolTipControl
		{
			get { return toolTip; }
		}

		public Color BorderColor
		{
			get { return borderColor; }
			set { borderColor = value; }
		}

		public bool EnableIntelliMouse
		{
			get { return enableIntelliMouse; }
			set { enableIntelliMouse = value; }
		}

		public int GutterSpace
		{
			get { return gutterSpace; }
			set { gutterSpace = value; }
		}

		public bool HorizontalThumbTrack
		{
			get { return horizontalThumbTrack; }
			set { horizontalThumbTrack = value; }
		}

		public bool VerticalThumbTrack
		{
			get { return verticalThumbTrack; }
			set { verticalThumbTrack = value; }
		}

		public bool LoadOnDemand
		{
			get { return loadOnDemand; }
			set { loadOnDemand = value; }
		}

		public bool ThemesEnabled
		{
			get { return themesEnabled; }
			set { themesEnabled = value; }
		}

		public bool TransparentControls
		{
			get { return transparentControls; }
			set { transparentControls = value; }
		}

		public int VScrollPos
		{
			get { return vScrollPos; }
			set { vScrollPos = value; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
		{
			base.OnBeforeLabelEdit(e);
			TreeNodeAdvBeforeEditEventArgs a = new TreeNodeAdvBeforeEditEventArgs((TreeNodeAdv)e.Node);
			if (BeforeEdit != null) BeforeEdit(this, a);
			if (a.Cancel) e.CancelEdit = true;
		}

		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
		{
			base.OnAfterLabelEdit(e);
			if (e.CancelEdit || e.Label == null) return;
			e.Node.Text = e.Label;
			if (NodeEditorValidated != null)
			{
				NodeEditorValidated(this, new TreeNodeAdvEditEventArgs((TreeNodeAdv)e.Node, e.Label));
			}
		}
	}
}
