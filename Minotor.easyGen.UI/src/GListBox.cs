using System;
using System.Drawing;
using System.Windows.Forms;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// An owner-drawn ListBox: a GListBoxItem shows the image LinkImageList holds at its index
	/// before its text; any other item shows only its text.
	/// </summary>
	public class GListBox : System.Windows.Forms.ListBox
	{
		private ImageList linkImageList;

		public GListBox()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
		}

		public ImageList LinkImageList
		{
			get { return linkImageList; }
			set { linkImageList = value; }
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			e.DrawFocusRectangle();
			if (e.Index < 0 || e.Index >= Items.Count)
			{
				return;
			}
			int left = e.Bounds.Left + 18;
			GListBoxItem item = Items[e.Index] as GListBoxItem;
			if (item != null && linkImageList != null && item.ImageIndex < linkImageList.Images.Count)
			{
				linkImageList.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top, item.ImageIndex);
			}
			SolidBrush brush = new SolidBrush(e.ForeColor);
			e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, brush, left, e.Bounds.Top + 2);
			brush.Dispose();
		}
	}

	/// <summary>
	/// A GListBox entry: its text and the index of its image in the list box's LinkImageList.
	/// </summary>
	public class GListBoxItem
	{
		private string text;
		private int imageIndex;

		public GListBoxItem(string text, int imageIndex)
		{
			this.text = text;
			this.imageIndex = imageIndex;
		}

		public int ImageIndex
		{
			get { return imageIndex; }
		}

		public override string ToString()
		{
			return text;
		}
	}
}
