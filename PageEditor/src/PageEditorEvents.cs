/*
 * Defines the argument types and matching delegates a page editor uses to tell listeners which
 * element is selected, when a page is opened, activated, saved, saved under a new name, closed or
 * edited, when the editing mode switches and when a message should be shown. Each args class holds
 * only public readonly fields, which its constructor assigns once from its parameters without
 * checks, so a null or empty value reaches handlers exactly as given. Each delegate pairs a sender
 * with one of these classes in the usual EventHandler shape.
 */
using System;
using System.Xml;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// The element chosen in the designer: Properties is null when none is chosen, PropertyPage
	/// always holds the page's own properties.
	/// </summary>
	public class ElementChangedEventArgs : EventArgs
	{
		public readonly string TagName;
		public readonly string ElementId;
		/// <summary>
		/// Typed as object, so a handler must cast it to whatever the raiser passes; this class
		/// fixes no type for it.
		/// </summary>
		public readonly object Properties;
		public readonly object PropertyPage;

		public ElementChangedEventArgs(string tagName, string elementId, object properties, object propertyPage)
		{
			TagName = tagName;
			ElementId = elementId;
			Properties = properties;
			PropertyPage = propertyPage;
		}
	}

	public class PageOpenedEventArgs : EventArgs
	{
		/// <summary>
		/// The field holds a reference, so a handler gets the same XmlDocument object that was
		/// passed to the constructor, not a copy, and any edit to it is seen through that object.
		/// </summary>
		public readonly XmlDocument PageDom;
		public readonly int PageId;
		public readonly string PageName;

		public PageOpenedEventArgs(XmlDocument pageDom, int pageId, string pageName)
		{
			PageDom = pageDom;
			PageId = pageId;
			PageName = pageName;
		}
	}

	public class PageSavedEventArgs : EventArgs
	{
		public readonly string PageName;
		public readonly string PageFilename;

		public PageSavedEventArgs(string pageName, string pageFilename)
		{
			PageName = pageName;
			PageFilename = pageFilename;
		}
	}

	public class PageClosedEventArgs : EventArgs
	{
		public readonly string PageName;
		public readonly XmlDocument PageDom;

		public PageClosedEventArgs(string pageName, XmlDocument pageDom)
		{
			PageName = pageName;
			PageDom = pageDom;
		}
	}

	public class PageActivatedEventArgs : EventArgs
	{
		public readonly XmlDocument PageDom;
		public readonly int PageId;

		public PageActivatedEventArgs(XmlDocument pageDom, int pageId)
		{
			PageDom = pageDom;
			PageId = pageId;
		}
	}

	/// <summary>
	/// PageName is the page's name after the change (a new one when the page was renamed).
	/// </summary>
	public class ContentChangedEventArgs : EventArgs
	{
		public readonly string PageName;

		public ContentChangedEventArgs(string pageName)
		{
			PageName = pageName;
		}
	}

	/// <summary>
	/// EditMode 0 is the designer, 1 the HTML source.
	/// </summary>
	public class EditorModeChangedEventArgs : EventArgs
	{
		public readonly int EditMode;

		public EditorModeChangedEventArgs(int editMode)
		{
			EditMode = editMode;
		}
	}

	public class PageSavedAsEventArgs : EventArgs
	{
		/// <summary>
		/// OldName is the name before the save and PageName the name after it, so a handler can
		/// find a page it tracks under OldName and relabel it with PageName.
		/// </summary>
		public readonly string OldName;
		public readonly int PageId;
		public readonly string PageName;
		public readonly string PageFilename;

		public PageSavedAsEventArgs(string oldName, int pageId, string pageName, string pageFilename)
		{
			OldName = oldName;
			PageId = pageId;
			PageName = pageName;
			PageFilename = pageFilename;
		}
	}

	public class MessageEventArgs : EventArgs
	{
		public readonly string Message;

		public MessageEventArgs(string message)
		{
			Message = message;
		}
	}

	public delegate void ElementChangedEventHandler(object sender, ElementChangedEventArgs e);
	public delegate void PageOpenedEventHandler(object sender, PageOpenedEventArgs e);
	public delegate void PageSavedEventHandler(object sender, PageSavedEventArgs e);
	public delegate void PageClosedEventHandler(object sender, PageClosedEventArgs e);
	public delegate void PageActivatedEventHandler(object sender, PageActivatedEventArgs e);
	public delegate void ContentChangedEventHandler(object sender, ContentChangedEventArgs e);
	public delegate void EditorModeChangedEventHandler(object sender, EditorModeChangedEventArgs e);
	public delegate void PageSavedAsEventHandler(object sender, PageSavedAsEventArgs e);
	public delegate void MessageEventHandler(object sender, MessageEventArgs e);
}
