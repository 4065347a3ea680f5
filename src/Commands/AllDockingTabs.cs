/*
 * Captures a form's docking layout as reflector objects that XmlSerializer can write, and puts
 * that layout back on a form. The constructor collects the docking tabs and command docks that
 * pass C1DockingTab.IsLayoutIncluded and wraps each one in a reflector. Restore applies the tab
 * reflectors first, then matches each command dock reflector to a live dock, restores the docks'
 * z-order and state, and finally pushes menus, ribbons and edge status strips to the back.
 * FindNamedControl is the shared name lookup the reflectors use to find their controls again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win;
using System.Xml.Serialization;

namespace C1.Win.Command
{
	/// <summary>
	/// This object wraps all the the docking objects in a form for serialization purposes
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AllDockingTabs
	{
		#region Members
		private Form _form;
		private C1CommandDockReflector[] _commandDocks;
		private C1DockingTabReflector[] _dockingTabs;
		#endregion

		#region Ctor
		/// <summary>
		/// Constructor
		/// </summary>
		public AllDockingTabs() 
		{
		}

		/// <summary>
		/// Constructor with parameters
		/// </summary>
		internal AllDockingTabs(Form form, string[] propsTabPages)
		{
			this._form = form;
			// The filter loop advances cnt only when it keeps an item, because RemoveAt shifts the
			// later items down one place.
			C1Stack dockingTabs = C1CommandDock.GetDockingTabsRecursive((Control)_form, typeof(C1DockingTab), typeof(C1CommandDock));
			//get only the docking tabs that are at the top level in the tree
			for (int cnt=0; cnt<dockingTabs.Count; )
				if (!C1DockingTab.IsLayoutIncluded((Control)dockingTabs[cnt]))
					dockingTabs.RemoveAt(cnt);
				else
					cnt++;
			// The array stays null when nothing is found; XmlArray(IsNullable=false) then leaves
			// it out of the XML, and Restore tests for null.
			if (dockingTabs.Count >0) 
			{
				_dockingTabs = new C1DockingTabReflector[dockingTabs.Count];
				int index=0;
				foreach (C1DockingTab dt in dockingTabs)
				{
					// Restore finds tabs again by Name, so an unnamed tab gets a name from its
					// position among the kept tabs. For example, the third kept tab becomes
					// "RuntimeDockingTab_2".
					if (dt.Name=="") 
						dt.Name = "RuntimeDockingTab_" + index.ToString();
					_dockingTabs[index++] = new C1DockingTabReflector(dt,propsTabPages);
				}
			}

			dockingTabs = C1CommandDock.GetDockingTabsRecursive((Control)_form, typeof(C1CommandDock), null);
			//get only the dock objects that are at the top level of the tree
			for (int cnt=0; cnt<dockingTabs.Count; )
				if (!C1DockingTab.IsLayoutIncluded((Control)dockingTabs[cnt]))
					dockingTabs.RemoveAt(cnt);
				else
					cnt++;
			if (dockingTabs.Count >0) 
			{
				_commandDocks = new C1CommandDockReflector[dockingTabs.Count];
				int index=0;
				foreach (C1CommandDock cd in dockingTabs)
				{
					_commandDocks[index++] = new C1CommandDockReflector(cd, propsTabPages);
				}
			}
		}
		#endregion

		#region Public properties
		/// <summary>
		/// The array of C1CommandDockReflector objects
		/// </summary>
		[XmlArray(IsNullable=false)]
		public C1CommandDockReflector[] CommandDocks
		{
			get{return _commandDocks;}
			set{_commandDocks = value;}
		}

		/// <summary>
		/// The array of C1DockingTabReflector objects
		/// </summary>
		[XmlArray(IsNullable=false)]
		public C1DockingTabReflector[] DockingTabs
		{
			get{return _dockingTabs;}
			set{_dockingTabs = value;}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Restores the layout on the given form
		/// </summary>
		public void Restore(Form form)
		{
			form.SuspendLayout();
			// This search only checks that the form has docking tabs; each reflector finds its own
			// tab by name in ApplyTo.
			C1Stack dockingTabs = C1CommandDock.GetDockingTabsRecursive(form, typeof(C1DockingTab), typeof(C1CommandDock));
			if (dockingTabs.Count >0 && _dockingTabs != null)
			{
				foreach (C1DockingTabReflector tab in DockingTabs)
				{
					if (tab!=null)
					{
						tab.ApplyTo(form);
					}
				}
			}

			dockingTabs = C1CommandDock.GetDockingTabsRecursive(form , typeof (C1CommandDock), null);
			if (dockingTabs.Count > 0 && _commandDocks != null)
			{
				Control firstParent = null;
				bool oneParent = true;
				for (int cnt=0; cnt<CommandDocks.Length; cnt++)
				{
					// The first dock found is the search root. The lookup tries Id and Name first
					// and then Name alone; reflectors with no matching dock are skipped.
					C1CommandDock dock = ((C1CommandDock)dockingTabs[0]).SearchForDock(CommandDocks[cnt].Id,CommandDocks[cnt].Name);
					if (dock==null) 
					{
						dock = ((C1CommandDock)dockingTabs[0]).SearchForDock(CommandDocks[cnt].Name);
						if (dock==null) 
							continue;
					}
					if (cnt==0) 
						firstParent=dock.Parent;
					else if (firstParent!=dock.Parent)
					{
						oneParent=false;
						break;
					}
				}
				// Docks are reordered only when every matched dock has the same parent. The first
				// dock's child index is the base, and each later dock goes one place after it. For
				// example, a base of 2 puts the next docks at 3 and 4.
				if (oneParent) 
				{
					int index=-1;
					for (int cnt=0; cnt<CommandDocks.Length; cnt++)
					{
						C1CommandDock dock = ((C1CommandDock)dockingTabs[0]).SearchForDock(CommandDocks[cnt].Id,CommandDocks[cnt].Name);
						if (dock==null) 
						{
							dock = ((C1CommandDock)dockingTabs[0]).SearchForDock(CommandDocks[cnt].Name);
							if (dock==null) 
								continue;
						}
						Control cnt3 = dock.Parent;
						if (cnt==0) 
							index=cnt3.Controls.GetChildIndex(dock);
						else 
							cnt3.Controls.SetChildIndex(dock,index);
						index++;
					}
				}

				// Each dock's own state is restored after the reordering, using the same
				// Id-then-Name lookup.
				foreach (C1CommandDockReflector cd in CommandDocks)
				{
					C1CommandDock dock = ((C1CommandDock)dockingTabs[0]).SearchForDock(cd.Id,cd.Name);
					if (dock==null) 
					{
						dock = ((C1CommandDock)dockingTabs[0]).SearchForDock(cd.Name);
						if (dock==null) 
							continue;
					}
					cd.Restore(dock);
				}
			}

			SendtoBack(form);
			form.ResumeLayout();
		}

		private void SendtoBack(Control parent)
		{
			// z-order
			List<Control> moveToBack = new List<Control>();
			foreach (Control c in parent.Controls)
			{
				// Band-one docks are inserted at the front of the list and sent back first. Each
				// later SendToBack call moves a control behind the ones sent before it, so menus,
				// ribbons and status strips end up behind those docks.
				bool b = c is C1CommandDock && ((C1CommandDock)c).IsBand1;
				// Types are matched by substring, so any control type whose name contains "Menu"
				// or "Ribbon" qualifies.
				if (c.GetType().Name.Contains("Menu") || c.GetType().Name.Contains("Ribbon") ||
					(c is StatusStrip && (c.Dock == DockStyle.Top || c.Dock == DockStyle.Bottom)) ||
					b
					)
				{
					if (b)
						moveToBack.Insert(0, c);
					else
						moveToBack.Add(c);
				}
			}
			foreach (Control c in moveToBack)
				c.SendToBack();
		}

		internal static bool ContainsControl(Control parent, Control child)
		{
			if (parent == null || child == null)
				return false;
			return parent.Contains(child);
		}
		#endregion

		#region Static methods
		public static Control FindNamedControl(Control parent, string text, Type type)
		{
			// An empty name never matches, so the lookup returns null at once.
			if (MiscHelper.IsEmptyString(text)) 
				return null; //we don't deal with Control with an empty Name
			Control res = null;
			foreach (Control c in parent.Controls)
			{
				if (type.IsAssignableFrom(c.GetType()) && c.Name == text)
					return c;
				// MdiClient children are not searched, and the recursion only enters controls that
				// have children.
				if (!(c is MdiClient) && c.Controls.Count>0)  // do not call this method if the control has no subcontrols
					res = FindNamedControl(c, text, type);
				// Pages that have been closed are not in the control tree, so the root creator
				// docking tab is asked for them by name.
				if (res == null && c is C1DockingTab)
					res = ((C1DockingTab)c).RootCreatorDockingTab.FindClosedPage(text);
				if (res != null)
					return res;
			}
			// Floating windows are owned forms, not children. Only floating forms with exactly one
			// control are checked: that control and its direct children.
			if (parent is Form)
				foreach (Form f in ((Form)parent).OwnedForms)
				{
					if (!(f is FloatingDockForm) || f.Controls.Count != 1) continue;
					Control c = f.Controls[0];
					if (type.IsAssignableFrom(c.GetType()) && c.Name == text)
						return c;
					foreach (Control c1 in c.Controls)
						if (type.IsAssignableFrom(c1.GetType()) && c1.Name == text)
							return c1;
				}
			return null;
		}
		#endregion
	}
}
