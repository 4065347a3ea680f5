// Written for a gap of the first commit: LayoutXml, the toolbar layout of a C1CommandHolder as an XML string
// (C1CommandHolder.Layout, SaveDefaultLayout, LayoutReset, ResetToolbar, LayoutSave/LoadInAppConfig) and back,
// plus the default-layout lookups h and i used by the toolbar's "Add or Remove Buttons" menu (ToolBarCustomizeLink).
//
// Layout format (ToString):
//   <C1CommandHolderLayout version="1">
//     <ToolBar name="..." text="..." visible="True" dock="dockName or #Top" x=".." y=".." [floating="True"]>
//       <Link command="commandName" look="Default" [text=".."] [tooltip=".."] [delimiter="True"] [newColumn="True"] />
//     </ToolBar>
//   </C1CommandHolderLayout>
// x/y are the location inside the dock, or the screen location of the floating window.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.Command
{
	/// <summary>
	/// Reads and writes the toolbar layout of a <see cref="C1CommandHolder"/>: which toolbars exist
	/// (including the ones created by the user in the customizer), where they are docked or floating,
	/// whether they are visible and which command links they show.
	/// </summary>
	internal class LayoutXml
	{
		#region ** fields

		/// <summary>
		/// These names are stored in saved layouts; renaming them leaves existing layouts
		/// unreadable.
		/// </summary>
		private const string c_root = "C1CommandHolderLayout";
		private const string c_toolBar = "ToolBar";
		private const string c_link = "Link";
		// prefix of the names given to toolbars created in the customizer (ToolBarCustomizer.NewToolBarName)
		private const string c_customPrefix = "_cust_";

		private readonly C1CommandHolder _holder;
		private bool _unsupported;
		#endregion

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the LayoutXml class for the holder.
		/// </summary>
		public LayoutXml(C1CommandHolder holder)
		{
			_holder = holder;
		}
		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets a value indicating that the next parsed layout is the holder's own (default) layout
		/// that describes every toolbar: toolbars created by the user that the layout does not contain
		/// are then removed. When false (a layout loaded from the settings or set through the Layout property),
		/// toolbars that the layout does not mention are left as they are.
		/// </summary>
		public bool Unsupported
		{
			get { return _unsupported; }
			set { _unsupported = value; }
		}
		#endregion

		#region ** save

		/// <summary>
		/// Returns the current toolbar layout of the holder as an XML string
		/// (an empty string if the holder has no owner or no toolbars).
		/// </summary>
		public override string ToString()
		{
			if (_holder.Owner == null)
			{
				return string.Empty;
			}
			ArrayList bars = new ArrayList();
			_holder.CollectToolBarsForHolder(bars);
			if (bars.Count == 0)
			{
				return string.Empty;
			}
			StringBuilder sb = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			// The string starts directly with the root element, without an XML declaration.
			settings.OmitXmlDeclaration = true;
			using (XmlWriter w = XmlWriter.Create(sb, settings))
			{
				w.WriteStartElement(c_root);
				w.WriteAttributeString("version", "1");
				foreach (C1ToolBar tb in bars)
				{
					WriteToolBar(w, tb);
				}
				w.WriteEndElement();
			}
			return sb.ToString();
		}

		private static void WriteToolBar(XmlWriter w, C1ToolBar tb)
		{
			w.WriteStartElement(c_toolBar);
			w.WriteAttributeString("name", tb.Name ?? string.Empty);
			w.WriteAttributeString("text", tb.Text ?? string.Empty);
			w.WriteAttributeString("visible", IsShown(tb).ToString());

			// A floating toolbar sits in a FloatingCaptionForm. Its dock is the form's
			// CommandDock, and its position is the form's screen location.
			FloatingCaptionForm floating = tb.Parent as FloatingCaptionForm;
			C1CommandDock dock = floating != null ? floating.CommandDock : tb.Parent as C1CommandDock;
			// A toolbar outside any dock gets no dock, x or y. When loaded, Place then leaves it
			// where it is.
			if (dock != null)
			{
				Point p = floating != null ? floating.Location : tb.Location;
				w.WriteAttributeString("dock", DockId(dock));
				w.WriteAttributeString("x", p.X.ToString(CultureInfo.InvariantCulture));
				w.WriteAttributeString("y", p.Y.ToString(CultureInfo.InvariantCulture));
				if (floating != null)
				{
					w.WriteAttributeString("floating", bool.TrueString);
				}
			}
			foreach (C1CommandLink link in tb.CommandLinks)
			{
				// Service links and links without a command are not written, since they could not
				// be found again by command name.
				if (link == null || link.Command == null || link.IsServiceLink)
				{
					continue;
				}
				w.WriteStartElement(c_link);
				// The command name is the key for restoring the link. An unnamed command is
				// written empty and on load is only matched by an existing link to an unnamed
				// command.
				w.WriteAttributeString("command", link.Command.Name ?? string.Empty);
				w.WriteAttributeString("look", link.ButtonLook.ToString());
				// Text and tooltip are written only when the link would serialize them; when
				// absent on load, they are set to null.
				if (link.ShouldSerializeText())
				{
					w.WriteAttributeString("text", link.Text);
				}
				if (link.ShouldSerializeToolTipText())
				{
					w.WriteAttributeString("tooltip", link.ToolTipText);
				}
				if (link.Delimiter)
				{
					w.WriteAttributeString("delimiter", bool.TrueString);
				}
				if (link.NewColumn)
				{
					w.WriteAttributeString("newColumn", bool.TrueString);
				}
				w.WriteEndElement();
			}
			w.WriteEndElement();
		}

		// Control.Visible is false while the form is not shown yet (the default layout is taken when the
		// owner's handle is created), so read the control's own visible flag.
		private static bool IsShown(Control c)
		{
			if (c.Parent == null || c.Parent.Visible)
			{
				return c.Visible;
			}
			// Reads the control's own visible state through reflection, trying GetState first and
			// then Mono's field. If neither exists, it falls back to Visible, which reports false
			// under a hidden parent.
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
			MethodInfo getState = typeof(Control).GetMethod("GetState", flags, null, new Type[] { typeof(int) }, null);
			if (getState != null)
			{
				return (bool)getState.Invoke(c, new object[] { 0x2 /* STATE_VISIBLE */ });
			}
			FieldInfo isVisible = typeof(Control).GetField("is_visible", flags); // Mono
			if (isVisible != null)
			{
				return (bool)isVisible.GetValue(c);
			}
			return c.Visible;
		}

		private static string DockId(C1CommandDock dock)
		{
			// An unnamed dock is identified by its Dock value, such as "#Top". Two unnamed docks
			// with the same Dock share the id, and FindDock returns the first one.
			return string.IsNullOrEmpty(dock.Name) ? "#" + dock.Dock.ToString() : dock.Name;
		}
		#endregion

		#region ** load

		/// <summary>
		/// Applies the layout string to the holder's toolbars: creates the toolbars it names that do not exist,
		/// moves them to their dock, position or floating window, sets their visibility and their links.
		/// </summary>
		/// <param name="xml">The layout, as returned by <see cref="ToString"/>. Nothing is done if empty.</param>
		public void XmlParse(string xml)
		{
			// An empty string or a different root element does nothing; malformed XML throws from
			// LoadXml.
			XmlElement root = Load(xml);
			if (root == null || _holder.Owner == null)
			{
				return;
			}
			ArrayList bars = new ArrayList();
			_holder.CollectToolBarsForHolder(bars);
			C1Stack docks = C1CommandDock.GetDockingTabsRecursive(_holder.Owner, typeof(C1CommandDock), null);
			Form master = MiscHelper.MasterParent(_holder.Owner) as Form;

			List<C1ToolBar> applied = new List<C1ToolBar>();
			// While the flag is set, the bars postpone their layout. The finally block clears it
			// even if applying the layout throws.
			_holder.AddInDeserializing = true;
			try
			{
				foreach (XmlElement el in root.GetElementsByTagName(c_toolBar))
				{
					// A toolbar is matched by name first, then by the first one with the same
					// text.
					C1ToolBar tb = FindToolBar(bars, el.GetAttribute("text"), el.GetAttribute("name"));
					if (tb == null)
					{
						tb = CreateToolBar(el, docks, master);
						if (tb == null)
						{
							continue;
						}
					}
					applied.Add(tb);
					ApplyLinks(tb, el, bars);
					Place(tb, el, docks);
					tb.Visible = ReadBool(el, "visible", true);
				}
				// Only toolbars with the customizer prefix that the layout does not mention are
				// removed, and only for the holder's own layout. Toolbars placed in the form are
				// never removed here.
				if (_unsupported)
				{
					foreach (C1ToolBar tb in bars)
					{
						if (!applied.Contains(tb) && tb.Name != null && tb.Name.StartsWith(c_customPrefix))
						{
							RemoveToolBar(tb);
						}
					}
				}
			}
			finally
			{
				_holder.AddInDeserializing = false;
			}
			// Refresh runs after the flag is cleared, so the postponed layout takes place now.
			foreach (C1ToolBar tb in applied)
			{
				tb.CommandLinks.SetAllUsed(false);
				((IBarInternal)tb).Refresh();
			}
			// The docks are laid out again after their toolbars were moved, added or removed.
			foreach (C1CommandDock dock in docks)
			{
				dock.PerformLayout();
			}
		}

		/// <summary>
		/// Restores the links of one toolbar as the layout describes them.
		/// </summary>
		/// <param name="xml">The layout (the holder's default layout).</param>
		/// <param name="name">The text or the name of the toolbar.</param>
		public void ResetToolbar(string xml, string name)
		{
			// The same string is tried as name and as text.
			XmlElement el = FindToolBarElement(Load(xml), name, name);
			if (el == null || _holder.Owner == null)
			{
				return;
			}
			ArrayList bars = new ArrayList();
			_holder.CollectToolBarsForHolder(bars);
			C1ToolBar tb = FindToolBar(bars, name, name);
			if (tb == null)
			{
				return;
			}
			_holder.AddInDeserializing = true;
			try
			{
				ApplyLinks(tb, el, bars);
			}
			finally
			{
				_holder.AddInDeserializing = false;
			}
			tb.CommandLinks.SetAllUsed(false);
			((IBarInternal)tb).Refresh();
		}

		// fills the "Add or Remove Buttons" menu with the links the toolbar has in the default layout,
		// for the commands of this holder with the same names
		internal void FillAddRemoveMenu(C1CommandMenu menu, string text, string name)
		{
			XmlElement el = FindToolBarElement(Load(_holder.DefaultLayoutText), text, name);
			if (el == null)
			{
				return;
			}
			foreach (XmlElement linkEl in el.GetElementsByTagName(c_link))
			{
				// Only commands of this holder are looked up here; links whose command is missing
				// are left out.
				C1Command cmd = _holder.Commands[linkEl.GetAttribute("command")];
				if (cmd != null)
				{
					C1CommandLink link = new C1CommandLink(cmd);
					link.Delimiter = ReadBool(linkEl, "delimiter", false);
					menu.CommandLinks.Add(link);
				}
			}
		}

		// creates a link for the command as the toolbar has it in the default layout, or null if the
		// default layout of that toolbar does not contain the command
		internal C1CommandLink CreateDefaultLink(string text, string name, C1Command command)
		{
			XmlElement el = FindToolBarElement(Load(_holder.DefaultLayoutText), text, name);
			if (el == null || command == null || string.IsNullOrEmpty(command.Name))
			{
				return null;
			}
			foreach (XmlElement linkEl in el.GetElementsByTagName(c_link))
			{
				// Command names are compared case-insensitively.
				if (string.Compare(linkEl.GetAttribute("command"), command.Name, true) == 0)
				{
					C1CommandLink link = new C1CommandLink(command);
					ApplyLinkAttributes(link, linkEl);
					return link;
				}
			}
			return null;
		}

		private static XmlElement Load(string xml)
		{
			if (string.IsNullOrEmpty(xml))
			{
				return null;
			}
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			return doc.DocumentElement != null && doc.DocumentElement.Name == c_root ? doc.DocumentElement : null;
		}

		private static XmlElement FindToolBarElement(XmlElement root, string text, string name)
		{
			if (root == null)
			{
				return null;
			}
			XmlElement byText = null;
			foreach (XmlElement el in root.GetElementsByTagName(c_toolBar))
			{
				// A name match wins even over an earlier text match; of several text matches, the
				// first one is kept.
				if (!string.IsNullOrEmpty(name) && el.GetAttribute("name") == name)
				{
					return el;
				}
				if (byText == null && !string.IsNullOrEmpty(text) && el.GetAttribute("text") == text)
				{
					byText = el;
				}
			}
			return byText;
		}

		private static C1ToolBar FindToolBar(ArrayList bars, string text, string name)
		{
			C1ToolBar byText = null;
			foreach (C1ToolBar tb in bars)
			{
				if (!string.IsNullOrEmpty(name) && tb.Name == name)
				{
					return tb;
				}
				if (byText == null && !string.IsNullOrEmpty(text) && tb.Text == text)
				{
					byText = tb;
				}
			}
			return byText;
		}

		private static C1CommandDock FindDock(C1Stack docks, string id)
		{
			foreach (C1CommandDock dock in docks)
			{
				if (DockId(dock) == id)
				{
					return dock;
				}
			}
			return null;
		}

		// a toolbar of the layout that the form does not have (created by the user in the customizer)
		private C1ToolBar CreateToolBar(XmlElement el, C1Stack docks, Form master)
		{
			C1CommandDock dock = FindDock(docks, el.GetAttribute("dock"));
			// An unknown dock falls back to the first dock. If the form has no dock, the toolbar
			// is not created and its element is skipped.
			if (dock == null && docks.Count > 0)
			{
				dock = (C1CommandDock)docks[0];
			}
			if (dock == null)
			{
				return null;
			}
			C1ToolBar tb = new C1ToolBar(true);
			tb.Name = el.GetAttribute("name");
			tb.Text = el.GetAttribute("text");
			((IBarInternal)tb).SetHolderAndMasterForm(_holder, master);
			dock.Controls.Add(tb);
			return tb;
		}

		private static void RemoveToolBar(C1ToolBar tb)
		{
			FloatingCaptionForm form = tb.Parent as FloatingCaptionForm;
			// The nested controls are taken off before the bar is disposed; the links are released
			// only after that, and the floating window is closed last.
			tb.MainVisibleLinks.EnableNotifications(false);
			tb.Dispose();
			tb.MainVisibleLinks.Release();
			if (form != null)
			{
				form.Close();
			}
		}

		// moves the toolbar to its dock and position, or to a floating window
		private static void Place(C1ToolBar tb, XmlElement el, C1Stack docks)
		{
			C1CommandDock target = FindDock(docks, el.GetAttribute("dock"));
			// A toolbar whose dock is not found stays where it is.
			if (target == null)
			{
				return;
			}
			// A missing or unreadable x or y counts as 0.
			Point p = new Point(ReadInt(el, "x"), ReadInt(el, "y"));
			FloatingCaptionForm floating = tb.Parent as FloatingCaptionForm;
			if (ReadBool(el, "floating", false))
			{
				if (floating != null)
				{
					floating.Location = p;
					return;
				}
				// A toolbar that is in no dock is first added to the target, so that a dock can
				// float it.
				C1CommandDock current = tb.Parent as C1CommandDock;
				if (current == null)
				{
					current = target;
					current.Controls.Add(tb);
				}
				current.DockOrFloatChild(tb, p);
				return;
			}
			if (tb.Parent != target)
			{
				target.Controls.Add(tb);
			}
			// The floating window is closed only after the toolbar has moved out of it into the
			// dock.
			if (floating != null)
			{
				floating.Close();
			}
			target.Move(tb, p);
		}

		// replaces the links of the toolbar by the ones of the layout element; existing links are kept
		// (with their settings) when their command is still listed
		private void ApplyLinks(C1ToolBar tb, XmlElement el, ArrayList bars)
		{
			C1CommandLinks links = tb.CommandLinks;
			// The existing links that no layout element takes remain in the pool and are removed
			// below. Service links are never in the pool, so they stay.
			List<C1CommandLink> pool = new List<C1CommandLink>();
			foreach (C1CommandLink link in links)
			{
				if (link != null && !link.IsServiceLink)
				{
					pool.Add(link);
				}
			}
			List<C1CommandLink> result = new List<C1CommandLink>();
			foreach (XmlElement linkEl in el.GetElementsByTagName(c_link))
			{
				string name = linkEl.GetAttribute("command");
				// Each element takes at most one pooled link, so a command listed twice gets a
				// second, new link.
				C1CommandLink link = TakeLink(pool, name);
				if (link == null)
				{
					C1Command cmd = FindCommand(name, bars);
					if (cmd == null)
					{
						continue;
					}
					link = new C1CommandLink(cmd);
				}
				ApplyLinkAttributes(link, linkEl);
				result.Add(link);
			}

			// Inside BeginUpdate/EndUpdate, the removals, inserts and moves are laid out once.
			links.BeginUpdate();
			foreach (C1CommandLink link in pool)
			{
				links.Remove(link);
			}
			for (int n = 0; n < result.Count; n++)
			{
				C1CommandLink link = result[n];
				int index = links.IndexOf(link);
				if (index < 0)
				{
					// Math.Min keeps the index in range: with 2 links left and n = 3, the link is
					// appended at index 2.
					links.Insert(Math.Min(n, links.Count), link);
					// Only new links reach this branch, because pooled links were never removed;
					// their nested controls are attached here.
					link.AttachNestedControl();
				}
				else if (index != n)
				{
					links.MoveTo(link, n);
				}
			}
			links.EndUpdate();
		}

		private static C1CommandLink TakeLink(List<C1CommandLink> pool, string name)
		{
			foreach (C1CommandLink link in pool)
			{
				// A link without a command, or whose command has no name, compares as an empty
				// name. The comparison ignores case.
				string own = link.Command != null ? link.Command.Name ?? string.Empty : string.Empty;
				if (string.Compare(own, name, true) == 0)
				{
					pool.Remove(link);
					return link;
				}
			}
			return null;
		}

		// a command of the holder, or one linked on another toolbar
		private C1Command FindCommand(string name, ArrayList bars)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			// The holder's own commands come first; after that, a command linked on any of the
			// toolbars is used.
			C1Command cmd = _holder.Commands[name];
			if (cmd != null)
			{
				return cmd;
			}
			foreach (C1ToolBar tb in bars)
			{
				foreach (C1CommandLink link in tb.CommandLinks)
				{
					if (link != null && link.Command != null && string.Compare(link.Command.Name, name, true) == 0)
					{
						return link.Command;
					}
				}
			}
			return null;
		}

		private static void ApplyLinkAttributes(C1CommandLink link, XmlElement el)
		{
			string look = el.GetAttribute("look");
			if (look.Length > 0)
			{
				// Flags are written by ToString as a comma list, such as "A, B", which Enum.Parse
				// accepts. An unknown name throws.
				link.ButtonLook = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), look);
			}
			// An absent attribute sets null, so a kept link loses a text that the layout does not
			// list.
			link.Text = el.HasAttribute("text") ? el.GetAttribute("text") : null;
			link.ToolTipText = el.HasAttribute("tooltip") ? el.GetAttribute("tooltip") : null;
			link.Delimiter = ReadBool(el, "delimiter", false);
			link.NewColumn = ReadBool(el, "newColumn", false);
		}

		private static bool ReadBool(XmlElement el, string name, bool def)
		{
			bool value;
			// A missing value, or one other than True or False in any case, gives the default.
			return bool.TryParse(el.GetAttribute(name), out value) ? value : def;
		}

		private static int ReadInt(XmlElement el, string name)
		{
			int value;
			// If parsing fails, value stays 0.
			int.TryParse(el.GetAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}
		#endregion

		#region ** application config (dynamic properties)

		/// <summary>
		/// Reads the value stored under the key in the appSettings section of the application config file.
		/// </summary>
		/// <returns>The stored layout, or an empty string if there is none.</returns>
		public string GetDynamicPropertyXml(string key)
		{
			// Any failure while reading the config file gives an empty string, the same as a
			// missing key.
			try
			{
				string file = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
				if (string.IsNullOrEmpty(file) || !File.Exists(file))
				{
					return string.Empty;
				}
				XmlDocument doc = new XmlDocument();
				doc.Load(file);
				XmlElement add = FindSetting(doc, key);
				return add != null ? add.GetAttribute("value") : string.Empty;
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Stores the value under the key in the appSettings section of the application config file.
		/// </summary>
		public void PersistDynamicPropertyXml(string key, string value)
		{
			// Unlike the reader, this method lets load and save errors reach the caller.
			string file = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			XmlDocument doc = new XmlDocument();
			if (File.Exists(file))
			{
				doc.Load(file);
			}
			XmlElement config = doc.DocumentElement;
			if (config == null)
			{
				config = doc.CreateElement("configuration");
				doc.AppendChild(config);
			}
			// The indexer returns the first child element named appSettings; FindSetting searches
			// that same element.
			XmlElement settings = config["appSettings"];
			if (settings == null)
			{
				settings = doc.CreateElement("appSettings");
				config.AppendChild(settings);
			}
			XmlElement add = FindSetting(doc, key);
			// An existing key has its value replaced; a second entry is never added.
			if (add == null)
			{
				add = doc.CreateElement("add");
				add.SetAttribute("key", key);
				settings.AppendChild(add);
			}
			add.SetAttribute("value", value);
			doc.Save(file);
		}

		private static XmlElement FindSetting(XmlDocument doc, string key)
		{
			XmlElement settings = doc.DocumentElement != null ? doc.DocumentElement["appSettings"] : null;
			if (settings != null)
			{
				foreach (XmlNode node in settings.ChildNodes)
				{
					XmlElement add = node as XmlElement;
					// Keys are compared exactly and case-sensitively.
					if (add != null && add.Name == "add" && add.GetAttribute("key") == key)
					{
						return add;
					}
				}
			}
			return null;
		}
		#endregion
	}
}
