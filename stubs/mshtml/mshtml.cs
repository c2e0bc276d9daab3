// Stands in for mshtml (Microsoft.mshtml), Internet Explorer's HTML document model: the document and
// element interfaces the program calls, over an HtmlAgilityPack document. Each change raises Changed,
// so that the browser stand-in (AxSHDocVw) shows it at once.
using System;
using System.Text;
using HtmlAgilityPack;

namespace mshtml
{
	public interface IHTMLDocument2
	{
		void write(params object[] psarray);
		void close();
	}

	public interface DispHTMLDocument
	{
		IHTMLElement getElementById(string v);
	}

	public interface IHTMLElement
	{
		string innerHTML { get; set; }
		string innerText { get; set; }
	}

	public interface IHTMLAnchorElement
	{
		string href { get; set; }
	}

	public class HTMLDocument : IHTMLDocument2, DispHTMLDocument
	{
		// The page; the browser stand-in reads it to show the page.
		public HtmlDocument Dom = new HtmlDocument();
		public event EventHandler Changed;
		// Text written since the document was opened; null after close().
		private StringBuilder written;

		public void write(params object[] psarray)
		{
			if (written == null)
			{
				written = new StringBuilder();
			}
			foreach (object o in psarray)
			{
				written.Append(o);
			}
			Dom = new HtmlDocument();
			Dom.LoadHtml(written.ToString());
			OnChanged();
		}

		public void close()
		{
			written = null;
		}

		public IHTMLElement getElementById(string v)
		{
			foreach (HtmlNode node in Dom.DocumentNode.Descendants())
			{
				if (node.GetAttributeValue("id", null) == v)
				{
					return new HTMLElement(this, node);
				}
			}
			return null;
		}

		public void OnChanged()
		{
			if (Changed != null)
			{
				Changed(this, EventArgs.Empty);
			}
		}
	}

	internal class HTMLElement : IHTMLElement, IHTMLAnchorElement
	{
		private HTMLDocument document;
		private HtmlNode node;

		public HTMLElement(HTMLDocument document, HtmlNode node)
		{
			this.document = document;
			this.node = node;
		}

		public string innerHTML
		{
			get { return node.InnerHtml; }
			set
			{
				node.InnerHtml = value == null ? "" : value;
				document.OnChanged();
			}
		}

		// Like Internet Explorer, an element without text gives null.
		public string innerText
		{
			get
			{
				string text = HtmlEntity.DeEntitize(node.InnerText);
				return text.Length == 0 ? null : text;
			}
			set
			{
				node.InnerHtml = HtmlDocument.HtmlEncode(value == null ? "" : value);
				document.OnChanged();
			}
		}

		public string href
		{
			get { return node.GetAttributeValue("href", ""); }
			set
			{
				node.SetAttributeValue("href", value);
				document.OnChanged();
			}
		}
	}
}
