// Written for the gaps of the first commit: the members of C1CommandLinks, C1VisibleLinks, C1CommandLink (ShownLinks),
// C1SideCaption (Visible) and C1ToolBar.TopBar that the add-ins and the renderer call
// (AddIn.cs, BarMenu.cs, ToolBarLayoutAddIn.cs, ToolBarCustomizer.cs, MenuPopup.cs, CommandBarRenderer.cs).

namespace C1.Win.Command
{
	public partial class C1CommandLinks
	{
		/// <summary>
		/// Gets whether shown links were added, changed or invalidated since they were last measured.
		/// </summary>
		internal bool HasModifiedFlag()
		{
			for (int i = 0; i < Count; i++)
			{
				C1CommandLink link = this[i];
				// Only displayable links count, so a hidden link that was never measured does not
				// force a new layout.
				if (C1CommandLink.IsDisplayable(link) && !link.Measured)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the links to their normal state (after their copies in a "More" menu were removed).
		/// </summary>
		internal void ResetLinkStates()
		{
			for (int i = 0; i < Count; i++)
			{
				C1CommandLink link = this[i];
				// Null entries are skipped here and in the other loops of this class.
				if (link == null)
					continue;
				link.OverArrow = false;
				link.Measured = false;
				link.SetState(ItemStateEnum.Normal);
			}
		}

		/// <summary>
		/// Drops the measured sizes of the links so that the next layout measures them again.
		/// </summary>
		/// <param name="deep">Also drop the sizes of the links of submenus.</param>
		internal void ResetMeasureCache(bool deep)
		{
			for (int i = 0; i < Count; i++)
			{
				C1CommandLink link = this[i];
				if (link == null)
					continue;
				link.Measured = false;
				C1CommandMenu menu = link.Command as C1CommandMenu;
				// Submenus are reset with deep false, so only one level below this bar is reset.
				// The check skips a menu that shares this very collection.
				if (deep && menu != null && menu.CommandLinks != this)
					menu.CommandLinks.ResetMeasureCache(false);
			}
		}

		/// <summary>
		/// Invalidates the measured sizes of the links (font or visible set changed);
		/// with <paramref name="resetStates"/> also returns the links to their normal state.
		/// </summary>
		internal void InvalidateLinks(bool resetStates)
		{
			for (int i = 0; i < Count; i++)
			{
				C1CommandLink link = this[i];
				if (link == null)
					continue;
				link.Measured = false;
				if (resetStates)
				{
					link.OverArrow = false;
					link.SetState(ItemStateEnum.Normal);
				}
			}
		}

		/// <summary>
		/// Queries the state of the commands so that their pressed/checked state is current
		/// before the links are shown.
		/// </summary>
		internal void QueryCommandStates()
		{
			for (int n = 0; n < Count; n++)
			{
				C1CommandLink link = this[n];
				if (link != null && link.Command != null)
					link.Command.StateQuery();
			}
		}
	}

	public partial class C1VisibleLinks
	{
		/// <summary>
		/// With <b>false</b>, takes the nested controls of the links off the bar and keeps them
		/// off (the bar is about to be destroyed); with <b>true</b>, puts them back.
		/// </summary>
		internal void EnableNotifications(bool enable)
		{
			if (enable)
			{
				RestoreAllLinks();
				ResetAllLinks();
			}
			else
			{
				SetAllVisible(false);
			}
		}

		/// <summary>
		/// Releases the links of a destroyed bar.
		/// </summary>
		internal void Release()
		{
			RestoreAllLinks();
			Clear();
		}

		/// <summary>
		/// Takes the nested controls off the popup that shows the links (<b>true</b>, when it
		/// closes) or puts them back on it (<b>false</b>).
		/// </summary>
		internal void EnterEditMode(bool detach)
		{
			for (int n = 0; n < Count; n++)
			{
				C1CommandLink link = this[n];
				if (link == null)
					continue;
				if (detach)
					link.DetachNestedControl(true);
				else
					link.AttachNestedControl();
			}
		}

		/// <summary>
		/// Forgets the links shown by a previous popup so that the new popup lays them out and
		/// registers them anew, in their normal state.
		/// </summary>
		internal void ForgetShownLinks()
		{
			for (int n = 0; n < Count; n++)
			{
				C1CommandLink link = this[n];
				// States are reset before ClearBase, because after it these links can no longer be
				// reached through this collection.
				if (link != null)
					link.SetState(ItemStateEnum.Normal);
			}
			ClearBase();
		}
	}

	public partial class C1CommandLink
	{
		/// <summary>
		/// Gets the links shown by the bar of this link (the first and the last of them get the rounded corners).
		/// </summary>
		internal C1VisibleLinks ShownLinks
		{
			get
			{
				IBarInternal bar = Bar;
				// Null while the link is not on a bar.
				return bar != null ? bar.VisibleLinks : null;
			}
		}
	}

	public partial class C1SideCaption
	{
		/// <summary>
		/// Gets whether the side caption is shown (it has content and was laid out).
		/// </summary>
		internal bool Visible
		{
			// Content alone is not enough: a caption that was never laid out has no bounds and
			// counts as hidden.
			get { return !IsEmpty() && HasBarBounds; }
		}
	}

	public partial class C1ToolBar
	{
		/// <summary>
		/// Gets the outermost bar of the chain of parent bars.
		/// </summary>
		internal IBarInternal TopBar
		{
			// The cast reaches the explicit interface implementation; this internal property
			// cannot implement the public interface member itself.
			get { return ((IBarInternal)this).TopBar; }
		}
	}
}
