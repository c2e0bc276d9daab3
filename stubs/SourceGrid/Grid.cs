// Stand-in for the SourceGrid grid control (Grid, Cell, CellHeader and the focus-cell event),
// which no package registry serves. Only the members PlugInManager calls. The grid is a
// ListView in Details view: row 0 (CellHeader cells) are the column headers, every other row
// is a list item; selecting an item makes its first cell the focus cell and raises
// CellFocusChange. Properties only the designer sets are plain fields.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SourceGrid
{
	public enum GridContextMenu
	{
		None,
		Default
	}

	public delegate void CellEventHandler(object sender, CellEventArgs e);

	public class CellEventArgs : EventArgs
	{
		private Cell cell;

		public CellEventArgs(Cell cell)
		{
			this.cell = cell;
		}

		public Cell Cell
		{
			get { return cell; }
		}
	}

	public struct RectangleBorder
	{
		public Color Color;

		public RectangleBorder(Color color)
		{
			Color = color;
		}
	}

	public class Cell
	{
		internal Grid grid;
		internal int row;
		internal int col;
		private object val;
		private Color foreColor = SystemColors.WindowText;
		private Color backColor = SystemColors.Window;
		public Color FocusForeColor = SystemColors.HighlightText;
		public Color FocusBackColor = SystemColors.Highlight;
		public RectangleBorder Border;
		public RectangleBorder FocusBorder;

		public Cell(object value)
		{
			val = value;
		}

		public int Row
		{
			get { return row; }
		}

		public int Col
		{
			get { return col; }
		}

		public object Value
		{
			get { return val; }
			set { val = value; Show(); }
		}

		public Color ForeColor
		{
			get { return foreColor; }
			set { foreColor = value; Show(); }
		}

		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; Show(); }
		}

		public void SetAllBorderColor(Color color)
		{
			Border = new RectangleBorder(color);
		}

		private void Show()
		{
			if(grid != null)
				grid.ShowCell(this);
		}
	}

	public class CellHeader : Cell
	{
		public CellHeader(object value) : base(value)
		{
			BackColor = SystemColors.Control;
		}
	}

	public class Grid : Control
	{
		private ListView list;
		private Cell[,] cells = new Cell[0, 0];
		private Cell focusCell;

		public int AutoSizeMinHeight;
		public int AutoSizeMinWidth;
		public bool AutoStretchColumnsToFitWidth;
		public Cursor CellsContainerCursor;
		public string CellsContainerToolTipText;
		public Size CustomScrollArea;
		public Point CustomScrollPosition;
		public bool EnableMultiSelection;
		public bool EnableRowColSpan;
		public int FixedCols;
		public int FixedRows;
		public GridContextMenu GridContextMenu;
		public Point GridScrollPosition;
		public bool Redraw;
		public bool ToolTipActive;

		public event CellEventHandler CellFocusChange;

		public Grid()
		{
			list = new ListView();
			list.Dock = DockStyle.Fill;
			list.View = View.Details;
			list.FullRowSelect = true;
			list.MultiSelect = false;
			list.HideSelection = false;
			list.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			list.SelectedIndexChanged += new EventHandler(list_SelectedIndexChanged);
			list.Resize += new EventHandler(list_Resize);
			Controls.Add(list);
		}

		public int Rows
		{
			get { return cells.GetLength(0); }
			set { Redim(value, Cols); }
		}

		public int Cols
		{
			get { return cells.GetLength(1); }
			set { Redim(Rows, value); }
		}

		public Cell this[int row, int col]
		{
			get { return cells[row, col]; }
			set
			{
				cells[row, col] = value;
				value.grid = this;
				value.row = row;
				value.col = col;
				ShowCell(value);
			}
		}

		public Cell FocusCell
		{
			get { return focusCell; }
		}

		/// <summary>
		/// Empties the grid and gives it rows x cols empty cells; the focus cell is dropped.
		/// </summary>
		public void Redim(int rows, int cols)
		{
			focusCell = null;
			cells = new Cell[rows, cols];
			list.BeginUpdate();
			list.Items.Clear();
			list.Columns.Clear();
			for(int c = 0; c < cols; c++)
				list.Columns.Add("", 60, HorizontalAlignment.Left);
			for(int r = 1; r < rows; r++)
			{
				ListViewItem item = new ListViewItem("");
				item.UseItemStyleForSubItems = false;
				for(int c = 1; c < cols; c++)
					item.SubItems.Add("");
				list.Items.Add(item);
			}
			list.EndUpdate();
		}

		/// <summary>
		/// Makes the cell the focus cell, selects its row and raises CellFocusChange.
		/// </summary>
		public void SetFocusCell(Cell cell)
		{
			if(cell == focusCell)
				return;
			focusCell = cell;
			if(cell != null && cell.Row > 0)
			{
				list.Items[cell.Row - 1].Selected = true;
				list.Items[cell.Row - 1].Focused = true;
			}
			if(CellFocusChange != null)
				CellFocusChange(this, new CellEventArgs(cell));
		}

		/// <summary>
		/// Widens the columns evenly so that together they fill the grid's width.
		/// </summary>
		public void StretchColumnsToFitWidth()
		{
			if(list.Columns.Count == 0)
				return;
			int total = 0;
			foreach(ColumnHeader column in list.Columns)
				total += column.Width;
			int extra = (list.ClientSize.Width - total) / list.Columns.Count;
			if(extra > 0)
				foreach(ColumnHeader column in list.Columns)
					column.Width += extra;
		}

		/// <summary>
		/// Sizes every column to its widest text (at least AutoSizeMinWidth), then stretches
		/// them to the grid's width when AutoStretchColumnsToFitWidth is set.
		/// </summary>
		public void AutoSizeAll()
		{
			for(int c = 0; c < Cols; c++)
			{
				int width = AutoSizeMinWidth;
				for(int r = 0; r < Rows; r++)
				{
					if(cells[r, c] == null || cells[r, c].Value == null)
						continue;
					width = Math.Max(width, TextRenderer.MeasureText(cells[r, c].Value.ToString(), Font).Width + 12);
				}
				list.Columns[c].Width = width;
			}
			if(AutoStretchColumnsToFitWidth)
				StretchColumnsToFitWidth();
		}

		internal void ShowCell(Cell cell)
		{
			string text = cell.Value == null ? "" : cell.Value.ToString();
			if(cell.Row == 0)
			{
				list.Columns[cell.Col].Text = text;
				return;
			}
			ListViewItem.ListViewSubItem sub = list.Items[cell.Row - 1].SubItems[cell.Col];
			sub.Text = text;
			sub.ForeColor = cell.ForeColor;
			sub.BackColor = cell.BackColor;
		}

		private void list_Resize(object sender, EventArgs e)
		{
			if(AutoStretchColumnsToFitWidth)
				StretchColumnsToFitWidth();
		}

		private void list_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(list.SelectedIndices.Count == 0)
				return;
			int row = list.SelectedIndices[0] + 1;
			if(focusCell == null || focusCell.Row != row)
				SetFocusCell(cells[row, 0]);
		}
	}
}
