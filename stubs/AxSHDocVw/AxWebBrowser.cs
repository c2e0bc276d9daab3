// Stands in for AxSHDocVw, the Windows Forms wrapper of Internet Explorer's WebBrowser ActiveX control,
// which Mono cannot host. The control keeps the current page as an HTML document (the mshtml stand-in,
// over HtmlAgilityPack) and shows it plainly: its text, each link clickable. Pages come from about:blank,
// files and http (WebClient); the events the program handles follow through the message loop.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using HtmlAgilityPack;

namespace AxSHDocVw
{
	public delegate void DWebBrowserEvents2_BeforeNavigate2EventHandler(object sender, DWebBrowserEvents2_BeforeNavigate2Event e);
	public delegate void DWebBrowserEvents2_TitleChangeEventHandler(object sender, DWebBrowserEvents2_TitleChangeEvent e);
	public delegate void DWebBrowserEvents2_CommandStateChangeEventHandler(object sender, DWebBrowserEvents2_CommandStateChangeEvent e);
	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);

	public class DWebBrowserEvents2_BeforeNavigate2Event
	{
		public object uRL;
		public bool cancel;

		public DWebBrowserEvents2_BeforeNavigate2Event(object uRL)
		{
			this.uRL = uRL;
		}
	}

	public class DWebBrowserEvents2_TitleChangeEvent
	{
		public string text;

		public DWebBrowserEvents2_TitleChangeEvent(string text)
		{
			this.text = text;
		}
	}

	public class DWebBrowserEvents2_CommandStateChangeEvent
	{
		// 1 forward, 2 back (enable tells whether history lies that way); -1 every command.
		public int command;
		public bool enable;

		public DWebBrowserEvents2_CommandStateChangeEvent(int command, bool enable)
		{
			this.command = command;
			this.enable = enable;
		}
	}

	public class DWebBrowserEvents2_DocumentCompleteEvent
	{
		public object pDisp;
		public object uRL;

		public DWebBrowserEvents2_DocumentCompleteEvent(object pDisp, object uRL)
		{
			this.pDisp = pDisp;
			this.uRL = uRL;
		}
	}

	// One word of the shown page, with its link (null for plain text) and its place.
	internal class Word
	{
		public string Text;
		public string Href;
		public RectangleF Bounds;

		public Word(string text, string href)
		{
			Text = text;
			Href = href;
		}
	}

	public class AxWebBrowser : Panel, System.ComponentModel.ISupportInitialize
	{
		public event DWebBrowserEvents2_BeforeNavigate2EventHandler BeforeNavigate2;
		public event DWebBrowserEvents2_TitleChangeEventHandler TitleChange;
		public event DWebBrowserEvents2_CommandStateChangeEventHandler CommandStateChange;
		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;

		// The shown page: its words in order, and its text.
		private ArrayList words = new ArrayList();
		private string shown = "";
		private bool selected;
		private StringFormat format;
		private Timer complete;
		private mshtml.HTMLDocument document;
		private string location = "about:blank";
		private string title = "";
		private ArrayList history = new ArrayList();
		private int place = -1;
		private bool busy;
		private bool fullScreen;
		private AxHost.State ocxState;
		private string printing;

		public AxWebBrowser()
		{
			AutoScroll = true;
			BackColor = SystemColors.Window;
			DoubleBuffered = true;
			ResizeRedraw = true;
			format = (StringFormat)StringFormat.GenericTypographic.Clone();
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			complete = new Timer();
			complete.Interval = 1;
			complete.Tick += new EventHandler(complete_Tick);
			Open(new mshtml.HTMLDocument());
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		// Kept for the designer's code only; there is no ActiveX state to restore.
		public AxHost.State OcxState
		{
			get { return ocxState; }
			set { ocxState = value; }
		}

		public bool FullScreen
		{
			get { return fullScreen; }
			set { fullScreen = value; }
		}

		public bool Busy
		{
			get { return busy; }
		}

		public object Document
		{
			get { return document; }
		}

		// The control's own browser object, which DocumentComplete names for the page itself; this
		// stand-in loads no frames.
		public object GetOcx()
		{
			return this;
		}

		/// <summary>
		/// The flags, target frame, post data and headers are ignored here, and any page is fetched
		/// on the calling thread before this returns, whereas Internet Explorer's control navigates
		/// asynchronously and honours those arguments.
		/// </summary>
		public void Navigate(string uRL, ref object flags, ref object targetFrameName, ref object postData, ref object headers)
		{
			string url = uRL.Trim();
			if (url.StartsWith("#"))
			{
				url = Resolve(url);
			}
			else if (Path.IsPathRooted(url))
			{
				url = new Uri(url).AbsoluteUri;
			}
			else if (url.IndexOf("://") < 0 && !url.StartsWith("about:"))
			{
				url = "http://" + url;
			}
			Go(url, 0);
		}

		public void GoBack()
		{
			if (place > 0)
			{
				Go((string)history[place - 1], -1);
			}
		}

		public void GoForward()
		{
			if (place < history.Count - 1)
			{
				Go((string)history[place + 1], 1);
			}
		}

		public void GoHome()
		{
			// Goes to about:blank, while the real control goes to the home page set in Internet
			// Explorer.
			Go("about:blank", 0);
		}

		// No search page is set, so search goes home too.
		public void GoSearch()
		{
			Go("about:blank", 0);
		}

		public void Stop()
		{
			complete.Stop();
			busy = false;
		}

		public void Refresh2(ref object level)
		{
			// The refresh level is ignored, so the page is fetched again the same way whatever
			// level is passed; the real control uses the level to choose how far its cache is
			// bypassed.
			if (!location.StartsWith("about:"))
			{
				Load(location);
			}
		}

		public SHDocVw.OLECMDF QueryStatusWB(SHDocVw.OLECMDID cmdID)
		{
			// Find is reported unavailable, and every other command is reported supported and
			// enabled whatever the page or selection; the real control reports each command's
			// current state.
			if (cmdID == SHDocVw.OLECMDID.OLECMDID_FIND)
			{
				return 0;
			}
			return SHDocVw.OLECMDF.OLECMDF_SUPPORTED | SHDocVw.OLECMDF.OLECMDF_ENABLED;
		}

		public void ExecWB(SHDocVw.OLECMDID cmdID, SHDocVw.OLECMDEXECOPT cmdexecopt, ref object pvaIn, ref object pvaOut)
		{
			// Copy puts the whole page's text on the clipboard, not a selection as the real
			// control does, and other commands such as refresh or find do nothing here.
			if (cmdID == SHDocVw.OLECMDID.OLECMDID_COPY && shown.Length > 0)
			{
				Clipboard.SetDataObject(shown, true);
			}
			else if (cmdID == SHDocVw.OLECMDID.OLECMDID_SELECTALL)
			{
				selected = true;
				Invalidate();
			}
			else if (cmdID == SHDocVw.OLECMDID.OLECMDID_PRINT)
			{
				PrintDocument print = new PrintDocument();
				print.DocumentName = title;
				print.PrintPage += new PrintPageEventHandler(print_PrintPage);
				PrintDialog dialog = new PrintDialog();
				dialog.Document = print;
				if (cmdexecopt != SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER || dialog.ShowDialog(this) == DialogResult.OK)
				{
					printing = shown;
					try
					{
						print.Print();
					}
					catch (InvalidPrinterException ex)
					{
						// As the real control does, a missing printer is told to the user.
						MessageBox.Show(ex.Message, "Print", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
				dialog.Dispose();
			}
		}

		// Announces the navigation (except plain about:blank), moves in the history by step
		// (0 adds an entry) and loads the page; a "#fragment" of the page shown, or a step in the
		// history within it, keeps the page.
		private void Go(string url, int step)
		{
			// No BeforeNavigate2 is raised for about:blank in this stub, unlike the real control,
			// which raises it for that address too.
			if (url != "about:blank" && BeforeNavigate2 != null)
			{
				DWebBrowserEvents2_BeforeNavigate2Event e = new DWebBrowserEvents2_BeforeNavigate2Event(url);
				BeforeNavigate2(this, e);
				if (e.cancel)
				{
					return;
				}
			}
			if (step == 0)
			{
				history.RemoveRange(place + 1, history.Count - place - 1);
				history.Add(url);
				place++;
			}
			else
			{
				place += step;
			}
			// A fragment keeps the page but does not scroll to the named anchor, as the real
			// control would.
			if (url.Split('#')[0] == location.Split('#')[0] && (url.IndexOf("#") > 0 || step != 0))
			{
				location = url;
				busy = true;
				complete.Start();
			}
			else
			{
				Load(url);
			}
		}

		private void Load(string url)
		{
			location = url;
			string html;
			try
			{
				if (url.StartsWith("about:"))
				{
					html = "";
				}
				else if (url.StartsWith("file:"))
				{
					html = File.ReadAllText(new Uri(url).LocalPath);
				}
				else
				{
					WebClient client = new WebClient();
					html = client.DownloadString(url);
					client.Dispose();
				}
			}
			catch (Exception ex)
			{
				html = "<html><head><title>The page cannot be displayed</title></head><body><p>The page cannot be displayed</p><p>"
					+ WebUtility.HtmlEncode(url) + "</p><p>" + WebUtility.HtmlEncode(ex.Message) + "</p></body></html>";
			}
			mshtml.HTMLDocument page = new mshtml.HTMLDocument();
			page.Dom.LoadHtml(html);
			Open(page);
			busy = true;
			complete.Start();
			if (CommandStateChange != null)
			{
				CommandStateChange(this, new DWebBrowserEvents2_CommandStateChangeEvent(-1, true));
			}
		}

		// The current address without its fragment, followed by href; other links against the address.
		private string Resolve(string href)
		{
			if (href.StartsWith("#"))
			{
				return location.Split('#')[0] + href;
			}
			try
			{
				return new Uri(new Uri(location), href).AbsoluteUri;
			}
			catch (UriFormatException)
			{
				return href;
			}
		}

		private void Open(mshtml.HTMLDocument page)
		{
			if (document != null)
			{
				document.Changed -= new EventHandler(document_Changed);
			}
			document = page;
			document.Changed += new EventHandler(document_Changed);
			Render();
		}

		// Takes the page's words; block elements start lines, the words of a link with an href are clickable.
		private void Render()
		{
			StringBuilder text = new StringBuilder();
			words.Clear();
			Walk(document.Dom.DocumentNode, text, null);
			shown = text.ToString().Trim();
			selected = false;
			AutoScrollPosition = new Point(0, 0);
			HtmlNode node = document.Dom.DocumentNode.SelectSingleNode("//title");
			title = node == null ? "" : HtmlEntity.DeEntitize(node.InnerText).Trim();
			Arrange();
		}

		private void Walk(HtmlNode node, StringBuilder text, string href)
		{
			string name = node.Name;
			if (node.NodeType == HtmlNodeType.Text)
			{
				Add(node.InnerText, text, href);
				return;
			}
			// Scripts are dropped, not run, unlike the real control.
			if (node.NodeType == HtmlNodeType.Comment || name == "head" || name == "script" || name == "style")
			{
				return;
			}
			bool block = " p div br tr li ul ol table h1 h2 h3 h4 h5 h6 hr form pre blockquote ".IndexOf(" " + name + " ") >= 0;
			if (block)
			{
				NewLine(text);
			}
			if (name == "a" && node.Attributes["href"] != null)
			{
				href = HtmlEntity.DeEntitize(node.GetAttributeValue("href", ""));
			}
			if (name == "td" || name == "th" || name == "img")
			{
				Add(" " + node.GetAttributeValue("alt", ""), text, href);
			}
			foreach (HtmlNode child in node.ChildNodes)
			{
				Walk(child, text, href);
			}
			if (block)
			{
				NewLine(text);
			}
		}

		// Adds a piece of text, its white space collapsed, word by word.
		private void Add(string html, StringBuilder text, string href)
		{
			string s = Regex.Replace(HtmlEntity.DeEntitize(html), "\\s+", " ");
			if (s.StartsWith(" ") && (text.Length == 0 || Char.IsWhiteSpace(text[text.Length - 1])))
			{
				s = s.Substring(1);
			}
			text.Append(s);
			int start = 0;
			while (start < s.Length)
			{
				int end = s.IndexOf(' ', start);
				end = end < 0 ? s.Length : end + 1;
				words.Add(new Word(s.Substring(start, end - start), href));
				start = end;
			}
		}

		private void NewLine(StringBuilder text)
		{
			if (text.Length > 0 && text[text.Length - 1] != '\n')
			{
				text.Append("\n");
				words.Add(new Word("\n", null));
			}
		}

		// Places the words in lines as wide as the control.
		private void Arrange()
		{
			Bitmap bitmap = new Bitmap(1, 1);
			Graphics g = Graphics.FromImage(bitmap);
			float x = 4;
			float y = 4;
			float height = Font.GetHeight(g);
			for (int i = 0; i < words.Count; i++)
			{
				Word word = (Word)words[i];
				if (word.Text == "\n")
				{
					x = 4;
					y += height;
					continue;
				}
				float width = g.MeasureString(word.Text, Font, PointF.Empty, format).Width;
				if (x + width > ClientSize.Width - SystemInformation.VerticalScrollBarWidth && x > 4)
				{
					x = 4;
					y += height;
				}
				word.Bounds = new RectangleF(x, y, width, height);
				x += width;
			}
			g.Dispose();
			bitmap.Dispose();
			AutoScrollMinSize = new Size(0, (int)(y + height * 2));
			Invalidate();
		}

		private Word WordAt(Point p)
		{
			PointF at = new PointF(p.X - AutoScrollPosition.X, p.Y - AutoScrollPosition.Y);
			foreach (Word word in words)
			{
				if (word.Bounds.Contains(at))
				{
					return word;
				}
			}
			return null;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
			foreach (Word word in words)
			{
				Brush brush = word.Href == null ? SystemBrushes.WindowText : Brushes.Blue;
				if (selected)
				{
					e.Graphics.FillRectangle(SystemBrushes.Highlight, word.Bounds);
					brush = SystemBrushes.HighlightText;
				}
				e.Graphics.DrawString(word.Text, Font, brush, word.Bounds.Location, format);
				if (word.Href != null)
				{
					e.Graphics.DrawLine(Pens.Blue, word.Bounds.Left, word.Bounds.Bottom - 1, word.Bounds.Right, word.Bounds.Bottom - 1);
				}
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Arrange();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Word word = WordAt(e.Location);
			Cursor = word != null && word.Href != null ? Cursors.Hand : Cursors.Default;
		}

		// A click on a link navigates to its href, resolved against the current address.
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			Word word = WordAt(e.Location);
			if (word != null && word.Href != null)
			{
				Go(Resolve(word.Href), 0);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				complete.Dispose();
			}
			base.Dispose(disposing);
		}

		// A written page, or a changed element, shows at once; a new title is announced.
		private void document_Changed(object sender, EventArgs e)
		{
			string old = title;
			Render();
			if (title != old && !busy && TitleChange != null)
			{
				TitleChange(this, new DWebBrowserEvents2_TitleChangeEvent(title.Length > 0 ? title : location));
			}
		}

		private void complete_Tick(object sender, EventArgs e)
		{
			complete.Stop();
			busy = false;
			if (TitleChange != null)
			{
				TitleChange(this, new DWebBrowserEvents2_TitleChangeEvent(title.Length > 0 ? title : location));
			}
			if (CommandStateChange != null)
			{
				CommandStateChange(this, new DWebBrowserEvents2_CommandStateChangeEvent(1, place < history.Count - 1));
				CommandStateChange(this, new DWebBrowserEvents2_CommandStateChangeEvent(2, place > 0));
				CommandStateChange(this, new DWebBrowserEvents2_CommandStateChangeEvent(-1, true));
			}
			if (DocumentComplete != null)
			{
				DocumentComplete(this, new DWebBrowserEvents2_DocumentCompleteEvent(this, location));
			}
		}

		private void print_PrintPage(object sender, PrintPageEventArgs e)
		{
			int chars;
			int lines;
			e.Graphics.MeasureString(printing, Font, e.MarginBounds.Size, StringFormat.GenericTypographic, out chars, out lines);
			e.Graphics.DrawString(printing, Font, Brushes.Black, e.MarginBounds, StringFormat.GenericTypographic);
			printing = printing.Substring(chars);
			e.HasMorePages = printing.Length > 0;
		}
	}
}
