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

		public TreeNodeAdvStyleInfo()
		{
		}

		internal TreeNodeAdvStyleInfo(TreeNodeAdv node)
		{
			this.node = node;
		}

		public bool ShowPlusMinus { get; set; }
		public bool ThemesEnabled { get; set; }

		/// <summary>The first index is the node's image in the tree's LeftImageList.</summary>
		public int[] LeftImageIndices
		{
			get { return leftImages; }
			set
			{
				leftImages = value;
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
		public StyleNamePair(string name, TreeNodeAdvStyleInfo style)
		{
			Name = name;
			Style = style;
		}

		public string Name { get; set; }
		public TreeNodeAdvStyleInfo Style { get; set; }
	}

	/// <summary>The tree's help text and tool tip boxes (designer properties only).</summary>
	public class TreeTipControl : Label
	{
		public Syncfusion.Drawing.BrushInfo BackgroundColor { get; set; }
		public Border3DStyle Border3DStyle { get; set; }
		public ButtonBorderStyle BorderSingle { get; set; }
		public bool IgnoreKeys { get; set; }
		public int RestrictWidth { get; set; }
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

		public TreeNodeAdvBeforeEditEventArgs(TreeNodeAdv node)
		{
			this.node = node;
		}

		public TreeNodeAdv Node
		{
			get { return node; }
		}

		public bool Cancel { get; set; }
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

	public class TreeViewAdv : TreeView
	{
		private TreeNodeAdv root;
		private ArrayList stylePairs = new ArrayList();
		private TreeTipControl helpText = new TreeTipControl();
		private TreeTipControl toolTip = new TreeTipControl();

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

		public TreeTipControl HelpTextControl
		{
			get { return helpText; }
		}

		public TreeTipControl ToolTipControl
		{
			get { return toolTip; }
		}

		public Color BorderColor { get; set; }
		public bool EnableIntelliMouse { get; set; }
		public int GutterSpace { get; set; }
		public bool HorizontalThumbTrack { get; set; }
		public bool VerticalThumbTrack { get; set; }
		public bool LoadOnDemand { get; set; }
		public bool ThemesEnabled { get; set; }
		public bool TransparentControls { get; set; }
		public int VScrollPos { get; set; }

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
