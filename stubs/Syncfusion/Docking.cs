// Stand-in for Syncfusion Essential Tools: DockingManager, TabbedMDIManager, StatusBarAdv and
// GradientPanel, built on Windows Forms panels and tool strips. The DockingManager hosts each
// control given SetEnableDocking in a captioned panel at the side of HostControl (the first on
// the left, the others stacked on the right); the caption's close button hides it.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	public class DockControlEventArgs : EventArgs
	{
		private Control control;

		public DockControlEventArgs(Control control)
		{
			this.control = control;
		}

		public Control Control
		{
			get { return control; }
		}
	}

	public class DockVisibilityChangedEventArgs : DockControlEventArgs
	{
		public DockVisibilityChangedEventArgs(Control control) : base(control)
		{
		}
	}

	public delegate void DockVisibilityChangedEventHandler(object sender, DockVisibilityChangedEventArgs arg);

	public class DockingManager : Component, ISupportInitialize
	{
		private Control host;
		private Hashtable panels = new Hashtable();
		private Hashtable labels = new Hashtable();
		private ArrayList order = new ArrayList();
		private Panel left;
		private Panel right;
		private MemoryStream dockLayoutStream;
		private ImageList imageList;
		private bool persistState;
		private bool themesEnabled;

		public event DockVisibilityChangedEventHandler DockVisibilityChanged;

		public DockingManager(IContainer container)
		{
			if (container != null) container.Add(this);
		}

		public Control HostControl
		{
			get { return host; }
			set { host = value; }
		}

		public MemoryStream DockLayoutStream
		{
			get { return dockLayoutStream; }
			set { dockLayoutStream = value; }
		}

		public ImageList ImageList
		{
			get { return imageList; }
			set { imageList = value; }
		}

		/// <summary>
		/// PersistState and DockLayoutStream are only stored here, and no dock layout is saved or
		/// loaded; Syncfusion's DockingManager persists the dock state when PersistState is set.
		/// </summary>
		public bool PersistState
		{
			get { return persistState; }
			set { persistState = value; }
		}

		public bool ThemesEnabled
		{
			get { return themesEnabled; }
			set { themesEnabled = value; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			Arrange();
		}

		/// <summary>
		/// Does nothing here; Syncfusion's DockingManager shows the ImageList icon of that index
		/// for the docked control.
		/// </summary>
		public void SetDockIcon(Control control, int index)
		{
		}

		/// <summary>
		/// Does nothing here, so the control stays shown; Syncfusion's DockingManager would start
		/// it auto-hidden when autoHide is true.
		/// </summary>
		public void SetAutoHideOnLoad(Control control, bool autoHide)
		{
		}

		public void SetDockLabel(Control control, string label)
		{
			labels[control] = label;
			Panel p = (Panel)panels[control];
			if (p != null) p.Controls[1].Controls[1].Text = label;
		}

		/// <summary>Docks the control in a captioned panel: the first on the left, the rest
		/// stacked on the right.</summary>
		public void SetEnableDocking(Control control, bool enable)
		{
			if (!enable || panels.Contains(control)) return;
			bool first = left == null;
			Panel column = first ? left = NewColumn(DockStyle.Left) : right;
			if (column == null) column = right = NewColumn(DockStyle.Right);
			column.Width = Math.Min(Math.Max(column.Width, control.Width + 4), 200);

			Panel p = new Panel();
			Panel caption = new Panel();
			caption.Dock = DockStyle.Top;
			caption.Height = 18;
			caption.BackColor = SystemColors.ActiveCaption;
			Label close = new Label();
			close.Text = "X";
			close.TextAlign = ContentAlignment.MiddleCenter;
			close.ForeColor = SystemColors.ActiveCaptionText;
			close.Dock = DockStyle.Right;
			close.Width = 18;
			close.Tag = control;
			close.Click += new EventHandler(Close_Click);
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.ForeColor = SystemColors.ActiveCaptionText;
			label.TextAlign = ContentAlignment.MiddleLeft;
			label.Text = labels.Contains(control) ? (string)labels[control] : control.Name;
			caption.Controls.Add(close);
			caption.Controls.Add(label);
			control.Dock = DockStyle.Fill;
			p.Controls.Add(control);
			p.Controls.Add(caption);
			column.Controls.Add(p);
			panels[control] = p;
			order.Add(control);
			Relayout(column);
			Arrange();
		}

		private Panel NewColumn(DockStyle side)
		{
			Panel column = new Panel();
			column.Dock = side;
			column.Width = 0;
			column.Resize += new EventHandler(Column_Resize);
			Splitter split = new Splitter();
			split.Dock = side;
			column.Tag = split;
			host.Controls.Add(column);
			host.Controls.Add(split);
			return column;
		}

		/// <summary>Dock order: menus, tool and status bars outermost, then the columns, then the
		/// MDI client filling the rest.</summary>
		private void Arrange()
		{
			if (host == null) return;
			if (left != null)
			{
				left.BringToFront();
				((Control)left.Tag).BringToFront();
			}
			if (right != null)
			{
				right.BringToFront();
				((Control)right.Tag).BringToFront();
			}
			foreach (Control c in host.Controls)
			{
				if (c is MdiClient)
				{
					c.BringToFront();
					break;
				}
			}
		}

		private void Column_Resize(object sender, EventArgs e)
		{
			Relayout((Panel)sender);
		}

		/// <summary>Shares the column's height among its shown panels.</summary>
		private void Relayout(Panel column)
		{
			ArrayList shown = new ArrayList();
			foreach (Control p in column.Controls)
			{
				if (p.Tag == null) shown.Add(p);
			}
			bool any = shown.Count > 0;
			column.Visible = any;
			((Control)column.Tag).Visible = any;
			int y = 0;
			for (int i = 0; i < shown.Count; i++)
			{
				int h = (column.ClientSize.Height - y) / (shown.Count - i);
				((Control)shown[i]).SetBounds(0, y, column.ClientSize.Width, h);
				((Control)shown[i]).Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
				y += h;
			}
		}

		private void Close_Click(object sender, EventArgs e)
		{
			SetDockVisibility((Control)((Control)sender).Tag, false);
		}

		public bool GetDockVisibility(Control control)
		{
			Panel p = (Panel)panels[control];
			return p != null && p.Tag == null;
		}

		/// <summary>Shows or hides the control's panel and raises DockVisibilityChanged.</summary>
		public void SetDockVisibility(Control control, bool visible)
		{
			Panel p = (Panel)panels[control];
			if (p == null || GetDockVisibility(control) == visible) return;
			// A hidden panel is marked by its Tag, which holds whether it is hidden whatever the
			// form's own visibility.
			p.Tag = visible ? null : "hidden";
			p.Visible = visible;
			Relayout((Panel)p.Parent);
			if (DockVisibilityChanged != null)
			{
				DockVisibilityChanged(this, new DockVisibilityChangedEventArgs(control));
			}
		}

		/// <summary>Shows every docked control again.</summary>
		public void LoadDesignerDockState()
		{
			// Only shows each docked control again; the positions and sizes of the designer
			// layout, which Syncfusion's method restores, are not touched.
			foreach (Control c in order)
			{
				SetDockVisibility(c, true);
			}
		}
	}

	/// <summary>A tab strip above the MDI area with one tab per MDI child; clicking a tab
	/// activates the child. The active child fills the MDI area.</summary>
	public class TabbedMDIManager : Component
	{
		private Form form;
		private ToolStrip strip;
		private Form gone;
		private Hashtable hooked = new Hashtable();
		private bool useIconsInTabs;
		private bool themesEnabled;

		public bool UseIconsInTabs
		{
			get { return useIconsInTabs; }
			set { useIconsInTabs = value; }
		}

		public bool ThemesEnabled
		{
			get { return themesEnabled; }
			set { themesEnabled = value; }
		}

		public void AttachToMdiContainer(Form mdiParent)
		{
			form = mdiParent;
			strip = new ToolStrip();
			strip.Dock = DockStyle.Top;
			strip.GripStyle = ToolStripGripStyle.Hidden;
			strip.Visible = false;
			form.Controls.Add(strip);
			strip.BringToFront();
			foreach (Control c in form.Controls)
			{
				if (c is MdiClient)
				{
					c.BringToFront();
					break;
				}
			}
			form.MdiChildActivate += new EventHandler(Form_MdiChildActivate);
		}

		private void Form_MdiChildActivate(object sender, EventArgs e)
		{
			Form f = form.ActiveMdiChild;
			if (f != null && !hooked.Contains(f))
			{
				hooked[f] = f;
				f.TextChanged += new EventHandler(Child_Changed);
				f.Closed += new EventHandler(Child_Closed);
			}
			if (f != null && f.WindowState != FormWindowState.Maximized)
			{
				f.WindowState = FormWindowState.Maximized;
			}
			Refresh();
		}

		private void Child_Changed(object sender, EventArgs e)
		{
			Refresh();
		}

		private void Child_Closed(object sender, EventArgs e)
		{
			gone = (Form)sender;
			hooked.Remove(gone);
			Refresh();
			if (form.IsHandleCreated) form.BeginInvoke(new MethodInvoker(Refresh));
		}

		private void Refresh()
		{
			strip.Items.Clear();
			foreach (Form f in form.MdiChildren)
			{
				if (f == gone || f.IsDisposed || !f.Visible) continue;
				// UseIconsInTabs is not consulted, so every tab shows the child's text without its
				// icon; Syncfusion's TabbedMDIManager shows the icon when that property is set.
				ToolStripButton tab = new ToolStripButton(f.Text);
				tab.Checked = f == form.ActiveMdiChild;
				tab.Tag = f;
				tab.Click += new EventHandler(Tab_Click);
				strip.Items.Add(tab);
			}
			strip.Visible = strip.Items.Count > 0;
		}

		private void Tab_Click(object sender, EventArgs e)
		{
			((Form)((ToolStripItem)sender).Tag).Activate();
		}
	}

	public enum HorzFlowAlign
	{
		Left,
		Center,
		Right,
		Justify
	}

	public class StatusBarAdv : Panel, ISupportInitialize
	{
		private Border3DStyle border3DStyle;
		private Color borderColor;
		private ButtonBorderStyle borderSingle;
		private Rectangle customLayoutBounds;
		private Size spacing;
		private bool themesEnabled;

		public Border3DStyle Border3DStyle
		{
			get { return border3DStyle; }
			set { border3DStyle = value; }
		}

		public Color BorderColor
		{
			get { return borderColor; }
			set { borderColor = value; }
		}

		public ButtonBorderStyle BorderSingle
		{
			get { return borderSingle; }
			set { borderSingle = value; }
		}

		public Rectangle CustomLayoutBounds
		{
			get { return customLayoutBounds; }
			set { customLayoutBounds = value; }
		}

		public Size Spacing
		{
			get { return spacing; }
			set { spacing = value; }
		}

		public bool ThemesEnabled
		{
			get { return themesEnabled; }
			set { themesEnabled = value; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	/// <summary>A status bar panel showing its Text.</summary>
	public class StatusBarAdvPanel : Label
	{
		private HorizontalAlignment alignment;
		private Border3DStyle border3DStyle;
		private Color borderColor;
		private HorzFlowAlign hAlign;
		private Size preferredSize;
		private bool themesEnabled;

		public StatusBarAdvPanel()
		{
			TextAlign = ContentAlignment.MiddleLeft;
		}

		/// <summary>
		/// Stored only; the text stays middle-left as set in the constructor, whereas Syncfusion's
		/// panel aligns its text by this value.
		/// </summary>
		public HorizontalAlignment Alignment
		{
			get { return alignment; }
			set { alignment = value; }
		}

		public Border3DStyle Border3DStyle
		{
			get { return border3DStyle; }
			set { border3DStyle = value; }
		}

		public Color BorderColor
		{
			get { return borderColor; }
			set { borderColor = value; }
		}

		public HorzFlowAlign HAlign
		{
			get { return hAlign; }
			set { hAlign = value; }
		}

		public new Size PreferredSize
		{
			get { return preferredSize; }
			set { preferredSize = value; }
		}

		public bool ThemesEnabled
		{
			get { return themesEnabled; }
			set { themesEnabled = value; }
		}
	}

	public class GradientPanel : Panel
	{
		private Color borderColor;
		private bool themesEnabled;

		public Color BorderColor
		{
			get { return borderColor; }
			set { borderColor = value; }
		}

		public bool ThemesEnabled
		{
			get { return themesEnabled; }
			set { themesEnabled = value; }
		}
	}
}
