/*
 * Exposes an HTML element's attributes to a property inspector through a custom type descriptor.
 * ElementProperties builds the list of names. Each AttributeDescriptor reads and writes one
 * attribute directly on the shared HtmlNode, so an edit changes the page's parsed tree at once.
 * FontFaceConverter gives the face attribute a drop-down, and PageProperties is a plain object
 * carrying the page name for the page-level view.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;
using HtmlAgilityPack;
using Minotor.easyGen;

namespace Minotor.easyGen.UI
{
	/// <summary>
	/// The attributes of one HTML element as properties for the Properties Inspector: the common
	/// ones, those usual for its tag and those it has. An emptied value removes the attribute.
	/// </summary>
	public class ElementProperties : CustomTypeDescriptor
	{
		/// <summary>
		/// These names are listed for every element, whether it has them or not.
		/// </summary>
		private static string[] common = new string[] {"id", "name", "class", "style", "title"};
		/// <summary>
		/// Entries are tag:attr,attr pairs separated by ';', and a tag must equal node.Name to
		/// match.
		/// </summary>
		private static string usual = "font:face,size,color;input:type,value,size,maxlength,checked;" +
			"form:action,method;a:href,target;img:src,alt,width,height;select:size,multiple;" +
			"textarea:rows,cols;table:width,border,cellpadding,cellspacing;td:width,align,valign;" +
			"body:bgcolor,background;p:align;div:align";
		private HtmlNode node;

		public ElementProperties(HtmlNode node)
		{
			this.node = node;
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			ArrayList names = new ArrayList(common);
			// Example: an img node matches "img:src,alt,width,height", so the names become id,
			// name, class, style, title, src, alt, width, height, followed by any other attributes
			// it carries.
			foreach (string tag in usual.Split(';'))
			{
				if (tag.StartsWith(node.Name + ":"))
				{
					names.AddRange(tag.Substring(node.Name.Length + 1).Split(','));
				}
			}
			foreach (HtmlAttribute a in node.Attributes)
			{
				// Attributes already named are skipped, so each name gets one descriptor.
				if (!names.Contains(a.Name))
				{
					names.Add(a.Name);
				}
			}
			PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
			foreach (string name in names)
			{
				pdc.Add(new AttributeDescriptor(node, name));
			}
			return pdc;
		}

		/// <summary>
		/// The descriptors work on the node they were built with and ignore the component argument,
		/// so handing back this is enough.
		/// </summary>
		public override object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		/// <summary>
		/// The inspector shows the tag name as the object's class.
		/// </summary>
		public override string GetClassName()
		{
			return node.Name;
		}
	}

	internal class AttributeDescriptor : PropertyDescriptor
	{
		private HtmlNode node;

		/// <summary>
		/// Every attribute row is placed in the one Attributes category.
		/// </summary>
		public AttributeDescriptor(HtmlNode node, string name) : base(name, new Attribute[] {new CategoryAttribute("Attributes")})
		{
			this.node = node;
		}

		public override Type ComponentType
		{
			get { return typeof(ElementProperties); }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override Type PropertyType
		{
			get { return typeof(string); }
		}

		public override TypeConverter Converter
		{
			get
			{
				// Only the face attribute gets the font drop-down; other names use the default
				// string converter.
				if (Name == "face")
				{
					return new FontFaceConverter();
				}
				return base.Converter;
			}
		}

		public override bool CanResetValue(object component)
		{
			// There is no reset; emptying the text, as SetValue handles it, is how an attribute is
			// removed.
			return false;
		}

		public override void ResetValue(object component)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			// An attribute the node lacks reads as empty text, so it shows as a blank row.
			return node.GetAttributeValue(Name, "");
		}

		public override void SetValue(object component, object value)
		{
			// Null and empty text both remove the attribute; any other text sets it, adding it
			// when absent.
			string text = (value == null) ? "" : value.ToString();
			if (text == "")
			{
				node.Attributes.Remove(Name);
			}
			else
			{
				node.SetAttributeValue(Name, text);
			}
		}
	}

	/// <summary>
	/// Offers the font lists of Settings.cfg (/settings/fonts_list/font) for a font face; any
	/// other text may still be typed.
	/// </summary>
	public class FontFaceConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Not exclusive, so a face outside the list is still accepted.
			return false;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ArrayList fonts = new ArrayList();
			// The list is read from the settings on every call, so later edits to the fonts list
			// are offered without rebuilding the converter.
			foreach (XmlNode font in Preq.SettingsDom.SelectNodes("/settings/fonts_list/font"))
			{
				fonts.Add(font.InnerText);
			}
			return new StandardValuesCollection(fonts);
		}
	}

	/// <summary>
	/// The page's own properties; PageEditor.UpdatePageName takes a changed Name into the page.
	/// </summary>
	public class PageProperties
	{
		private string name;

		public PageProperties(string name)
		{
			this.name = name;
		}

		[Category("Page"), Description("The name of the page in the project.")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
	}
}
