// Stand-in for Syncfusion Essential Tools: the XP menus (bar managers, bars and bar items).
// Built on Windows Forms MenuStrip and ToolStrip. A MainFrameBarManager shows its IsMainMenu bar
// as the form's MenuStrip and its other visible bars as tool strips. While an MDI child with a
// ChildFrameBarManager is the active child, its bars merge in: a child item whose ID matches a
// main item takes that item's place, main items with MergeType Remove are hidden, child menus join
// the main menu of the same ID or text, and the child's other bars show as extra tool strips.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Syncfusion.Collections;

namespace Syncfusion.Collections
{
	/// <summary>A list of ints (separator positions, ignored categories).</summary>
	public class IntList : ArrayList
	{
	}
}

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	[Flags]
	public enum BarStyle
	{
		AllowQuickCustomizing = 1,
		IsMainMenu = 2,
		RotateWhenVertical = 4,
		Visible = 8,
		DrawDragBorder = 16
	}

	public enum PaintStyle
	{
		Default,
		TextOnly,
		ImageOnly,
		ImageAndText
	}

	/// <summary>Items of a manager, a bar or a parent item. Changes to a bar's or a parent's
	/// items show at once.</summary>
	public class BarItems : CollectionBase
	{
		private object owner;

		internal BarItems(object owner)
		{
			this.owner = owner;
		}

		public BarItem this[int index]
		{
			get { return (BarItem)List[index]; }
		}

		public int Add(BarItem item)
		{
			return List.Add(item);
		}

		public void AddRange(BarItem[] items)
		{
			foreach (BarItem item in items)
			{
				List.Add(item);
			}
		}

		public void Insert(int index, BarItem item)
		{
			List.Insert(index, item);
		}

		public void Remove(BarItem item)
		{
			int i = List.IndexOf(item);
			if (i >= 0)
			{
				List.RemoveAt(i);
			}
		}

		public int IndexOf(BarItem item)
		{
			return List.IndexOf(item);
		}

		public bool Contains(BarItem item)
		{
			return List.Contains(item);
		}

		private BarManager OwnerManager
		{
			get
			{
				if (owner is BarManager) return (BarManager)owner;
				if (owner is Bar) return ((Bar)owner).Manager;
				return ((BarItem)owner).manager;
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			BarItem item = (BarItem)value;
			if (owner is BarManager || item.manager == null)
			{
				item.manager = OwnerManager;
			}
			Notify();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			Notify();
		}

		protected override void OnClearComplete()
		{
			Notify();
		}

		private void Notify()
		{
			BarManager m = OwnerManager;
			if (!(owner is BarManager) && m != null)
			{
				m.Changed(owner as ParentBarItem);
			}
		}
	}

	public class BarItem
	{
		private string id = "";
		private string text = "";
		private bool enabled = true;
		private bool visible = true;
		private bool isChecked;
		private Shortcut shortcut = Shortcut.None;
		private int imageIndex = -1;
		private ImageList imageList;
		internal BarManager manager;
		internal ArrayList views = new ArrayList();
		private int categoryIndex;
		private int mergeOrder;
		private MenuMerge mergeType;
		private ImageList largeImageList;
		private PaintStyle paintStyle;

		public event EventHandler Click;

		/// <summary>
		/// Stored only. There is no customize dialog here to group items by category, while in
		/// Syncfusion this index places the item in one of the manager's Categories for that
		/// dialog.
		/// </summary>
		public int CategoryIndex
		{
			get { return categoryIndex; }
			set { categoryIndex = value; }
		}

		public int MergeOrder
		{
			get { return mergeOrder; }
			set { mergeOrder = value; }
		}

		public MenuMerge MergeType
		{
			get { return mergeType; }
			set { mergeType = value; }
		}

		public ImageList LargeImageList
		{
			get { return largeImageList; }
			set { largeImageList = value; }
		}

		/// <summary>
		/// Stored only: the Apply methods ignore it, so a menu item or button gets its text and any
		/// image from ImageList whatever the value. In Syncfusion, PaintStyle chooses whether the
		/// item shows its text, its image or both.
		/// </summary>
		public PaintStyle PaintStyle
		{
			get { return paintStyle; }
			set { paintStyle = value; }
		}

		public string ID
		{
			get { return id; }
			set { id = value == null ? "" : value; }
		}

		public string Text
		{
			get { return text; }
			set { text = value == null ? "" : value; Sync(); }
		}

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; Sync(); }
		}

		public bool Checked
		{
			get { return isChecked; }
			set { isChecked = value; Sync(); }
		}

		public Shortcut Shortcut
		{
			get { return shortcut; }
			set { shortcut = value; Sync(); }
		}

		public int ImageIndex
		{
			get { return imageIndex; }
			set { imageIndex = value; Sync(); }
		}

		public ImageList ImageList
		{
			get { return imageList; }
			set { imageList = value; Sync(); }
		}

		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible != value)
				{
					visible = value;
					if (manager != null) manager.Changed(null);
				}
			}
		}

		internal Image Image
		{
			get
			{
				if (imageList == null || imageIndex < 0 || imageIndex >= imageList.Images.Count) return null;
				return imageList.Images[imageIndex];
			}
		}

		/// <summary>Raises Click with this item as the sender.</summary>
		internal void PerformClick()
		{
			if (Click != null) Click(this, EventArgs.Empty);
		}

		private void Sync()
		{
			foreach (ToolStripItem v in views)
			{
				Apply(v);
			}
		}

		internal virtual void Apply(ToolStripItem v)
		{
			v.Text = text;
			v.Enabled = enabled;
			v.Image = Image;
			ToolStripMenuItem mi = v as ToolStripMenuItem;
			if (mi != null)
			{
				mi.Checked = isChecked;
				try
				{
					mi.ShortcutKeys = (Keys)shortcut;
				}
				catch (Exception)
				{
				}
			}
			ToolStripButton b = v as ToolStripButton;
			if (b != null) b.Checked = isChecked;
		}
	}

	public class ParentBarItem : BarItem
	{
		private BarItems items;
		private IntList separators = new IntList();

		public ParentBarItem()
		{
			items = new BarItems(this);
		}

		public BarItems Items
		{
			get { return items; }
		}

		public IntList SeparatorIndices
		{
			get { return separators; }
		}

		/// <summary>Puts a separator before the given item.</summary>
		public void BeginGroupAt(BarItem item)
		{
			int i = items.IndexOf(item);
			if (i >= 0 && !separators.Contains(i))
			{
				separators.Add(i);
				if (manager != null) manager.Changed(this);
			}
		}

		/// <summary>A menu joined with a child's menu is enabled when either is.</summary>
		internal override void Apply(ToolStripItem v)
		{
			MergedEntry e = (MergedEntry)v.Tag;
			v.Text = e.Item.Text;
			v.Enabled = e.Item.Enabled || (e.Sub != null && e.Sub.Enabled);
			v.Image = e.Item.Image;
		}
	}

	/// <summary>An editable combo box; Enter in it raises Click.</summary>
	public class ComboBoxBarItem : BarItem
	{
		private string value = "";
		private StringCollection choices = new StringCollection();
		private int minWidth;

		public int MinWidth
		{
			get { return minWidth; }
			set { minWidth = value; }
		}

		public StringCollection ChoiceList
		{
			get { return choices; }
		}

		public string TextBoxValue
		{
			get { return value; }
			set
			{
				this.value = value == null ? "" : value;
				foreach (ToolStripItem v in views)
				{
					if (v.Text != this.value) v.Text = this.value;
				}
			}
		}

		internal override void Apply(ToolStripItem v)
		{
			v.Enabled = Enabled;
			v.Text = value;
			v.ToolTipText = Text.Replace("&", "");
		}
	}

	/// <summary>A menu entry listing the manager's tool bars; clicking one shows or hides it.</summary>
	public class ToolbarListBarItem : BarItem
	{
	}

	/// <summary>Lists the MDI children in its menu; clicking one activates it.</summary>
	public class MdiListBarItem : BarItem
	{
	}

	/// <summary>A main item (or the child item in its place) and the child's menu joined to it.</summary>
	internal class MergedEntry
	{
		public BarItem Item;
		public int Order;
		public bool Sep;
		public ParentBarItem Sub;
	}

	public class Bar
	{
		private BarStyle style = BarStyle.AllowQuickCustomizing | BarStyle.RotateWhenVertical | BarStyle.Visible | BarStyle.DrawDragBorder;
		private BarItems items;
		private IntList separators = new IntList();
		private string barName;
		private BarManager manager;

		public Bar(BarManager manager, string barName)
		{
			this.manager = manager;
			this.barName = barName;
			items = new BarItems(this);
		}

		public string BarName
		{
			get { return barName; }
			set { barName = value; }
		}

		public BarManager Manager
		{
			get { return manager; }
			set { manager = value; }
		}

		public BarItems Items
		{
			get { return items; }
		}

		public IntList SeparatorIndices
		{
			get { return separators; }
		}

		public BarStyle BarStyle
		{
			get { return style; }
			set
			{
				style = value;
				if (Manager != null) Manager.Changed(null);
			}
		}

		internal bool IsMenu
		{
			get { return (style & BarStyle.IsMainMenu) != 0; }
		}

		internal bool IsShown
		{
			get { return (style & BarStyle.Visible) != 0; }
		}
	}

	public class BarManager : Component, ISupportInitialize
	{
		private Form form;
		private BarItems items;
		private ArrayList bars = new ArrayList();
		private StringCollection categories = new StringCollection();
		private IntList ignored = new IntList();
		private string currentBaseFormType;
		private ImageList imageList;
		private ImageList largeImageList;
		private MemoryStream barPositionInfo;
		private bool resetCustomization;
		private bool themesEnabled;

		// Rebuilding the menus from inside a menu item's Click would pull the clicked item away
		// under the tool strip, so such rebuilds wait until the click is over.
		private static int clicking;
		private static ArrayList deferred = new ArrayList();

		public BarManager(IContainer container, Form form)
		{
			if (container != null) container.Add(this);
			this.form = form;
			items = new BarItems(this);
		}

		public Form Form
		{
			get { return form; }
			set { form = value; }
		}

		public BarItems Items
		{
			get { return items; }
		}

		public ArrayList Bars
		{
			get { return bars; }
		}

		public StringCollection Categories
		{
			get { return categories; }
		}

		/// <summary>
		/// Only stored, with no customize dialog here, while Syncfusion leaves the listed
		/// categories out of its customize dialog.
		/// </summary>
		public IntList CategoriesToIgnoreInCustDialog
		{
			get { return ignored; }
		}

		public string CurrentBaseFormType
		{
			get { return currentBaseFormType; }
			set { currentBaseFormType = value; }
		}

		public ImageList ImageList
		{
			get { return imageList; }
			set { imageList = value; }
		}

		public ImageList LargeImageList
		{
			get { return largeImageList; }
			set { largeImageList = value; }
		}

		/// <summary>
		/// Stored only: Build lays the bars out afresh each time and never reads or writes this
		/// stream. Syncfusion restores and keeps the bars' positions through it.
		/// </summary>
		public MemoryStream BarPositionInfo
		{
			get { return barPositionInfo; }
			set { barPositionInfo = value; }
		}

		public bool ResetCustomization
		{
			get { return resetCustomization; }
			set { resetCustomization = value; }
		}

		/// <summary>
		/// Stored only and read by nothing, unlike Syncfusion, where it turns on drawing the bars
		/// with the system's visual styles.
		/// </summary>
		public bool ThemesEnabled
		{
			get { return themesEnabled; }
			set { themesEnabled = value; }
		}

		public void BeginInit()
		{
		}

		public virtual void EndInit()
		{
		}

		/// <summary>Called when a bar's or a parent item's items change (parent is null for
		/// changes that need the whole menu rebuilt).</summary>
		internal virtual void Changed(ParentBarItem parent)
		{
		}

		internal Bar MenuBar
		{
			get
			{
				foreach (Bar b in bars)
				{
					if (b.IsMenu) return b;
				}
				return null;
			}
		}

		internal static bool Defer(MainFrameBarManager m)
		{
			if (clicking == 0) return false;
			if (!deferred.Contains(m)) deferred.Add(m);
			return true;
		}

		internal static void Enter()
		{
			clicking++;
		}

		internal static void Fire(BarItem item)
		{
			clicking++;
			try
			{
				item.PerformClick();
			}
			finally
			{
				Done();
			}
		}

		internal static void Done()
		{
			clicking--;
			if (clicking > 0) return;
			foreach (MainFrameBarManager m in deferred)
			{
				if (m.Form.IsDisposed) continue;
				if (m.Form.IsHandleCreated)
				{
					m.Form.BeginInvoke(new MethodInvoker(m.Build));
				}
				else
				{
					m.Build();
				}
			}
			deferred.Clear();
		}
	}

	public class ChildFrameBarManager : BarManager
	{
		private static Hashtable forms = new Hashtable();
		internal MainFrameBarManager main;

		public ChildFrameBarManager(IContainer container, Form form) : base(container, form)
		{
			forms[form] = this;
			form.Closed += new EventHandler(Form_Closed);
			form.Disposed += new EventHandler(Form_Closed);
		}

		internal static ChildFrameBarManager Find(Form form)
		{
			return form == null ? null : (ChildFrameBarManager)forms[form];
		}

		private void Form_Closed(object sender, EventArgs e)
		{
			forms.Remove(sender);
			MainFrameBarManager m = main;
			if (m == null) return;
			m.Sync();
			// Mono may activate the next child only after this event, without MdiChildActivate.
			if (m.Form.IsHandleCreated) m.Form.BeginInvoke(new MethodInvoker(m.Sync));
		}

		internal override void Changed(ParentBarItem parent)
		{
			if (main != null) main.Changed(parent);
		}
	}

	public class MainFrameBarManager : BarManager
	{
		private MenuStrip menu;
		private ArrayList strips = new ArrayList();
		private ArrayList viewed = new ArrayList();
		private ChildFrameBarManager child;
		private Hashtable mainIds;
		private Hashtable childIds;
		private bool ready;

		public MainFrameBarManager(IContainer container, Form form) : base(container, form)
		{
		}

		public override void EndInit()
		{
			ready = true;
			Form.MdiChildActivate += new EventHandler(Form_MdiChildActivate);
			Build();
		}

		private void Form_MdiChildActivate(object sender, EventArgs e)
		{
			Sync();
		}

		/// <summary>Merges the active MDI child's bars, if it has any.</summary>
		internal void Sync()
		{
			if (Form.IsDisposed || Form.Disposing) return;
			ChildFrameBarManager c = ChildFrameBarManager.Find(Form.ActiveMdiChild);
			if (c == child) return;
			if (child != null) child.main = null;
			child = c;
			if (c != null) c.main = this;
			Build();
		}

		internal override void Changed(ParentBarItem parent)
		{
			if (parent == null || !ready || Defer(this))
			{
				Build();
				return;
			}
			foreach (ToolStripDropDownItem d in parent.views.ToArray())
			{
				MergedEntry e = (MergedEntry)d.Tag;
				d.DropDown.SuspendLayout();
				Unview(d.DropDownItems);
				d.DropDownItems.Clear();
				Fill(d.DropDownItems, ((ParentBarItem)e.Item).Items, ((ParentBarItem)e.Item).SeparatorIndices, e.Sub, true);
				d.DropDown.ResumeLayout();
			}
		}

		private static void Unview(ToolStripItemCollection items)
		{
			foreach (ToolStripItem v in items)
			{
				MergedEntry e = v.Tag as MergedEntry;
				BarItem b = e != null ? e.Item : v.Tag as BarItem;
				if (b != null) b.views.Remove(v);
				if (e != null && e.Sub != null) e.Sub.views.Remove(v);
				if (v is ToolStripDropDownItem) Unview(((ToolStripDropDownItem)v).DropDownItems);
			}
		}

		internal void Build()
		{
			if (!ready || Form.IsDisposed || Defer(this)) return;
			Form.SuspendLayout();
			foreach (BarItem it in viewed)
			{
				it.views.Clear();
			}
			viewed.Clear();
			if (menu == null)
			{
				menu = new MenuStrip();
				Form.Controls.Add(menu);
				Form.MainMenuStrip = menu;
			}
			ToolStripItem[] old = new ToolStripItem[menu.Items.Count];
			menu.Items.CopyTo(old, 0);
			menu.Items.Clear();
			foreach (ToolStripItem o in old)
			{
				o.Dispose();
			}
			foreach (ToolStrip s in strips)
			{
				Form.Controls.Remove(s);
				s.Dispose();
			}
			strips.Clear();

			mainIds = new Hashtable();
			childIds = new Hashtable();
			foreach (Bar b in Bars)
			{
				CollectIds(b.Items, mainIds);
			}
			Bar cm = null;
			if (child != null)
			{
				cm = child.MenuBar;
				foreach (Bar b in child.Bars)
				{
					CollectIds(b.Items, childIds);
				}
			}
			Bar mm = MenuBar;
			if (mm != null)
			{
				Fill(menu.Items, mm.Items, mm.SeparatorIndices, cm, true);
			}
			AddStrips(this);
			if (child != null) AddStrips(child);
			for (int i = strips.Count - 1; i >= 0; i--)
			{
				((ToolStrip)strips[i]).SendToBack();
			}
			menu.SendToBack();
			Form.ResumeLayout();
		}

		private void AddStrips(BarManager m)
		{
			foreach (Bar b in m.Bars)
			{
				if (b.IsMenu || !b.IsShown) continue;
				// Each shown bar that is not the menu becomes a tool strip docked at the top, in
				// the order of Bars, with no dragging or floating. Syncfusion command bars can
				// instead be moved, docked on any side or floated.
				ToolStrip s = new ToolStrip();
				s.Dock = DockStyle.Top;
				s.Text = b.BarName;
				Fill(s.Items, b.Items, b.SeparatorIndices, null, false);
				strips.Add(s);
				Form.Controls.Add(s);
			}
		}

		private static void CollectIds(BarItems items, Hashtable ids)
		{
			foreach (BarItem it in items)
			{
				if (it is ParentBarItem)
				{
					CollectIds(((ParentBarItem)it).Items, ids);
				}
				else if (!ids.Contains(it.ID))
				{
					ids[it.ID] = it;
				}
			}
		}

		/// <summary>Fills a menu or strip from the main items, putting the active child's items
		/// in their places, and adds the child's other items (cSub) by MergeOrder.</summary>
		private void Fill(ToolStripItemCollection target, BarItems items, IntList seps, object cSub, bool inMenu)
		{
			BarItems cItems = null;
			IntList cSeps = null;
			if (cSub is Bar)
			{
				cItems = ((Bar)cSub).Items;
				cSeps = ((Bar)cSub).SeparatorIndices;
			}
			else if (cSub is ParentBarItem)
			{
				cItems = ((ParentBarItem)cSub).Items;
				cSeps = ((ParentBarItem)cSub).SeparatorIndices;
			}
			ArrayList entries = new ArrayList();
			ArrayList used = new ArrayList();
			bool carry = false;
			for (int i = 0; i < items.Count; i++)
			{
				MergedEntry e = new MergedEntry();
				e.Item = items[i];
				e.Order = e.Item.MergeOrder;
				e.Sep = seps.Contains(i) || carry;
				carry = false;
				if (e.Item is ParentBarItem)
				{
					e.Sub = FindParent(cItems, e.Item);
					if (e.Sub != null) used.Add(e.Sub);
				}
				else if (child != null && childIds.Contains(e.Item.ID))
				{
					e.Item = (BarItem)childIds[e.Item.ID];
				}
				else if (child != null && e.Item.MergeType == MenuMerge.Remove)
				{
					carry = e.Sep;
					continue;
				}
				entries.Add(e);
			}
			for (int j = 0; cItems != null && j < cItems.Count; j++)
			{
				BarItem c = cItems[j];
				if (used.Contains(c) || (!(c is ParentBarItem) && mainIds.Contains(c.ID))) continue;
				MergedEntry e = new MergedEntry();
				e.Item = c;
				e.Order = c.MergeOrder;
				e.Sep = cSeps.Contains(j);
				int at = entries.Count;
				while (at > 0 && ((MergedEntry)entries[at - 1]).Order > e.Order) at--;
				entries.Insert(at, e);
			}
			bool sep = false;
			foreach (MergedEntry e in entries)
			{
				sep = sep || e.Sep;
				if (!e.Item.Visible) continue;
				if (e.Item is MdiListBarItem)
				{
					ToolStripSeparator marker = new ToolStripSeparator();
					marker.Tag = e.Item;
					target.Add(marker);
					ListWindows(target);
					sep = false;
					continue;
				}
				if (sep && target.Count > 0) target.Add(new ToolStripSeparator());
				sep = false;
				target.Add(MakeView(e, inMenu));
			}
		}

		private static ParentBarItem FindParent(BarItems cItems, BarItem m)
		{
			if (cItems == null) return null;
			foreach (BarItem c in cItems)
			{
				if (c is ParentBarItem && (c.ID == m.ID || c.Text == m.Text)) return (ParentBarItem)c;
			}
			return null;
		}

		private ToolStripItem MakeView(MergedEntry e, bool inMenu)
		{
			BarItem it = e.Item;
			ToolStripItem v;
			if (it is ParentBarItem)
			{
				ToolStripDropDownItem d;
				if (inMenu) d = new ToolStripMenuItem();
				else d = new ToolStripDropDownButton();
				ParentBarItem p = (ParentBarItem)it;
				Fill(d.DropDownItems, p.Items, p.SeparatorIndices, e.Sub, true);
				d.DropDownOpening += new EventHandler(Parent_DropDownOpening);
				d.Tag = e;
				if (e.Sub != null) e.Sub.views.Add(d);
				it.Apply(d);
				it.views.Add(d);
				viewed.Add(it);
				if (e.Sub != null) viewed.Add(e.Sub);
				return d;
			}
			else if (it is ComboBoxBarItem)
			{
				ToolStripComboBox cb = new ToolStripComboBox();
				cb.AutoSize = false;
				cb.Width = Math.Max(((ComboBoxBarItem)it).MinWidth, 75);
				cb.KeyDown += new KeyEventHandler(Combo_KeyDown);
				cb.TextChanged += new EventHandler(Combo_TextChanged);
				cb.DropDown += new EventHandler(Combo_DropDown);
				v = cb;
			}
			else if (it is ToolbarListBarItem)
			{
				ToolStripMenuItem t = new ToolStripMenuItem();
				ListBars(t, this);
				if (child != null) ListBars(t, child);
				v = t;
			}
			else
			{
				if (inMenu) v = new ToolStripMenuItem();
				else v = new ToolStripButton();
				v.Click += new EventHandler(Item_Click);
			}
			v.Tag = it;
			it.Apply(v);
			it.views.Add(v);
			viewed.Add(it);
			return v;
		}

		private void ListBars(ToolStripMenuItem t, BarManager m)
		{
			foreach (Bar b in m.Bars)
			{
				if (b.IsMenu) continue;
				ToolStripMenuItem bi = new ToolStripMenuItem(b.BarName);
				bi.Checked = b.IsShown;
				bi.Tag = b;
				bi.Click += new EventHandler(Bar_Click);
				t.DropDownItems.Add(bi);
			}
		}

		/// <summary>Puts one entry per MDI child after the window list's marker.</summary>
		private void ListWindows(ToolStripItemCollection target)
		{
			ToolStripItem marker = null;
			for (int k = target.Count - 1; k >= 0; k--)
			{
				if (target[k].Tag is Form) target.RemoveAt(k);
				else if (target[k].Tag is MdiListBarItem) marker = target[k];
			}
			if (marker == null) return;
			int at = target.IndexOf(marker) + 1;
			foreach (Form f in Form.MdiChildren)
			{
				if (!f.Visible || f.IsDisposed) continue;
				ToolStripMenuItem w = new ToolStripMenuItem(f.Text);
				w.Checked = f == Form.ActiveMdiChild;
				w.Tag = f;
				w.Click += new EventHandler(Window_Click);
				target.Insert(at++, w);
			}
			marker.Available = at > target.IndexOf(marker) + 1;
		}

		private void Parent_DropDownOpening(object sender, EventArgs e)
		{
			ListWindows(((ToolStripDropDownItem)sender).DropDownItems);
		}

		private static void Item_Click(object sender, EventArgs e)
		{
			Fire((BarItem)((ToolStripItem)sender).Tag);
		}

		private static void Window_Click(object sender, EventArgs e)
		{
			((Form)((ToolStripItem)sender).Tag).Activate();
		}

		private static void Bar_Click(object sender, EventArgs e)
		{
			Bar b = (Bar)((ToolStripItem)sender).Tag;
			Enter();
			try
			{
				b.BarStyle = b.BarStyle ^ BarStyle.Visible;
			}
			finally
			{
				Done();
			}
		}

		private static void Combo_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				Fire((BarItem)((ToolStripItem)sender).Tag);
			}
		}

		private static void Combo_TextChanged(object sender, EventArgs e)
		{
			ToolStripComboBox cb = (ToolStripComboBox)sender;
			((ComboBoxBarItem)cb.Tag).TextBoxValue = cb.Text;
		}

		private static void Combo_DropDown(object sender, EventArgs e)
		{
			ToolStripComboBox cb = (ToolStripComboBox)sender;
			string text = cb.Text;
			cb.Items.Clear();
			foreach (string s in ((ComboBoxBarItem)cb.Tag).ChoiceList)
			{
				cb.Items.Add(s);
			}
			cb.Text = text;
		}
	}
}
