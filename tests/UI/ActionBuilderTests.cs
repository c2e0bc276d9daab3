/*
 * Drives an ActionBuilder that is never put on a form. Builder points Preq's plug-in documents at
 * one action, Go, whose dll is this test assembly, so the Add menu runs the Action class below as
 * its wizard. Each test clicks tool-strip items with PerformClick. It then reads back the page
 * XML, the list view and the counts of RequestTmpSave and ActionListChanged events.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Minotor.easyGen;
using Minotor.easyGen.UI;
using Xunit;

namespace Minotor.easyGen.PlugIns.Actions
{
	// Stands in for an outside action plug-in: its wizard fills the command and says OK unseen.
	public class Action
	{
		/// <summary>
		/// Writes a goto element carrying the page id it is given. With CurrentPageID 3 the stored
		/// command therefore reads &lt;goto page="3" /&gt;, the space before /&gt; coming from
		/// XmlDocument's output.
		/// </summary>
		public DialogResult ShowDialog(XmlNode command, XmlDocument pageDom, int pageId)
		{
			command.InnerXml = "<goto page=\"" + pageId + "\"/>";
			return DialogResult.OK;
		}
	}
}

namespace Minotor.easyGen.Tests.UI
{
	public class ActionBuilderTests
	{
		/// <summary>
		/// Counts of the builder's two events. xUnit builds a new instance for each test, so both
		/// start at zero.
		/// </summary>
		private int tmpSaves = 0;
		private int changes = 0;
		private XmlDocument page = new XmlDocument();

		private ActionBuilder Builder(string commands, string element)
		{
			string dll = typeof(ActionBuilderTests).Assembly.Location;
			Preq.PlugInsDom = new XmlDocument();
			Preq.PlugInsDom.LoadXml("<plugins><actions><action name=\"Go\" dll=\"" + dll + "\"/></actions><scripts/></plugins>");
			Preq.PlugInManagerDom = new XmlDocument();
			// The first actions item, "-", must become a separator, and the second a submenu
			// labelled Navigation that holds Go as "Go to page". GoItem checks that shape.
			Preq.PlugInManagerDom.LoadXml("<plugin_manager><actions><item>-</item><item><parent>Navigation</parent><item name=\"Go\">Go to page</item></item></actions><scripts/></plugin_manager>");
			page.LoadXml("<page><name>index</name><source/>" + commands + "</page>");
			ActionBuilder ab = new ActionBuilder();
			ab.CreateControl();
			ab.RequestTmpSave += new RequestTmpSaveEventHandler(OnTmpSave);
			ab.ActionListChanged += new ActionListChangedEventHandler(OnChanged);
			// Handlers are attached before PageDom and ElementID are set. Only commands whose
			// element attribute equals ElementID are listed, as the Remove test shows with one of
			// its two commands.
			ab.PageDom = page;
			ab.CurrentPageID = 3;
			ab.ElementType = "input";
			ab.ElementID = element;
			return ab;
		}

		private void OnTmpSave(object sender, RequestTmpSaveEventArgs e) { tmpSaves++; }
		private void OnChanged(object sender, ActionListChangedEventArgs e) { changes++; }

		private static ToolStripItem Item(ActionBuilder ab, string name)
		{
			return ((ToolStrip)ab.Controls["toolStrip1"]).Items[name];
		}

		private static ToolStripItem GoItem(ActionBuilder ab)
		{
			// Walks from btnAdd to menuActions, then to the submenu at index 1, then to the item
			// named after the action.
			ToolStripMenuItem actions = (ToolStripMenuItem)((ToolStripDropDownItem)Item(ab, "btnAdd")).DropDownItems["menuActions"];
			Assert.IsType<ToolStripSeparator>(actions.DropDownItems[0]);
			return ((ToolStripMenuItem)actions.DropDownItems[1]).DropDownItems["Go"];
		}

		private static ListView List(ActionBuilder ab)
		{
			return (ListView)ab.Controls["listActions"];
		}

		[Fact]
		public void AddRunsThePlugInWizardAndStoresTheCommandInThePage()
		{
			ActionBuilder ab = Builder("", "text1");
			ToolStripItem go = GoItem(ab);
			Assert.Equal("Go to page", go.Text);
			Assert.Equal("Navigation", go.OwnerItem.Text);

			go.PerformClick();

			XmlNode command = page.SelectSingleNode("/page/commands/command");
			Assert.Equal("text1", command.Attributes["element"].Value);
			Assert.Equal("Go", command.Attributes["type"].Value);
			Assert.Equal("<goto page=\"3\" />", command.InnerXml);
			Assert.Equal("Go", List(ab).Items[0].Text);
			// One added command raises exactly one temporary-save request and one list change.
			Assert.Equal(1, tmpSaves);
			Assert.Equal(1, changes);
		}

		[Fact]
		public void RemoveTakesTheSelectedCommandOffThePage()
		{
			ActionBuilder ab = Builder("<commands><command element=\"text1\" type=\"Go\"/><command element=\"other\" type=\"Go\"/></commands>", "text1");
			Assert.Single(List(ab).Items);
			List(ab).Items[0].Selected = true;

			Item(ab, "btnRemove").PerformClick();

			Assert.Single(page.SelectNodes("/page/commands/command"));
			Assert.Equal("other", page.SelectSingleNode("/page/commands/command/@element").Value);
			Assert.Empty(List(ab).Items);
			Assert.Equal(1, changes);
		}

		[Fact]
		public void CopyAndPastePutTheCommandOnASecondElement()
		{
			ActionBuilder ab = Builder("<commands><command element=\"text1\" type=\"Go\"><goto page=\"2\"/></command></commands>", "text1");
			List(ab).Items[0].Selected = true;
			Item(ab, "btnCopy").PerformClick();
			// The copied command survives the change of element, and Paste writes it under text2
			// with the same inner XML.
			ab.ElementID = "text2";

			Item(ab, "btnPaste").PerformClick();

			XmlNode pasted = page.SelectSingleNode("/page/commands/command[@element='text2']");
			Assert.Equal("Go", pasted.Attributes["type"].Value);
			Assert.Equal("<goto page=\"2\" />", pasted.InnerXml);
			Assert.Equal(2, page.SelectNodes("/page/commands/command").Count);
			Assert.Single(List(ab).Items);
			Assert.Equal(1, changes);
		}

		[Fact]
		public void WithoutAnElementNothingIsShownOrAdded()
		{
			ActionBuilder ab = Builder("<commands><command element=\"text1\" type=\"Go\"/></commands>", null);
			Assert.Empty(List(ab).Items);

			GoItem(ab).PerformClick();
			ab.ElementID = "text1";
			// Neither a null element nor a null page lets Add store a command. The zero sum below
			// shows that no event fired either time.
			ab.PageDom = null;
			GoItem(ab).PerformClick();

			Assert.Empty(List(ab).Items);
			Assert.Single(page.SelectNodes("/page/commands/command"));
			Assert.Equal(0, tmpSaves + changes);
		}
	}
}
