/*
 * Presents a C1RadialMenu as the root IMenuItem of its item tree. Child and sector lookups go to
 * the menu's Items collection. Check, open, close and tooltip notifications are forwarded to the
 * menu's On methods. As the root it has no parent, text, tooltip or click action, and setting
 * Pressed or ParentNode has no effect.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Command;

internal class RadialMenuRootItem : IMenuItem
{
	C1RadialMenu _radialMenu;

	public RadialMenuRootItem(C1RadialMenu radialMenu)
	{
		_radialMenu = radialMenu;
	}

	#region IMenuItem Members

	/// <summary>
	/// Uses the designer site's name. It is empty when the menu is null or not sited.
	/// </summary>
	public string Name => _radialMenu == null ? String.Empty : _radialMenu.Site != null ? _radialMenu.Site.Name : String.Empty;

	public string Text => String.Empty;

	public string ToolTip => String.Empty;

	public Image Image => _radialMenu.Image;

	public bool Checked => false;

	public bool Enabled => _radialMenu.Enabled;

	public bool Pressed
	{
		get
		{
			return false;
		}
		set
		{
		}
	}

	public IMenuItem ParentNode
	{
		get
		{
			return null;
		}
		set
		{
		}
	}

	public int ChildCount => _radialMenu.Items.Count;
	public int SectorCount => _radialMenu.SectorCount;
	public int SectorSpan => 1;
	public int Sector => -1;
	public IMenuItem GetChild(int index)
	{
		// Yields null when the menu or its Items collection is null.
		return _radialMenu?.Items?.TryGetItem(index);
	}

	public IMenuItem GetSectorItem(int uniqueId, int depth = 0)
	{
		return _radialMenu?.Items?.GetSlotAt(uniqueId, depth);
	}

	public bool HasClickHandler => false;

	public void InvokeClick() { }

	public void NotifyChecked(RadialMenuItemBase item)
	{
		_radialMenu.OnItemCheck(new RadialMenuItemCheckEventArgs(item));
	}

	public void NotifyUnchecked(RadialMenuItemBase item)
	{
		_radialMenu.OnItemUncheck(new RadialMenuItemUncheckEventArgs(item));
	}

	public void NotifyOpened()
	{
		_radialMenu.OnItemOpened(EventArgs.Empty);
	}

	public void NotifyClosed()
	{
		_radialMenu.OnItemClosed(EventArgs.Empty);
	}

	public void NotifyOpening(CancelEventArgs e)
	{
		// The same CancelEventArgs is passed through, so a Cancel set by the menu's handlers is
		// seen by the caller.
		_radialMenu.OnItemOpening(e);
	}

	public void NotifyClosing(CancelEventArgs e)
	{
		_radialMenu.OnItemClosing(e);
	}

	public void RaiseCustomTooltipDisplaying(CustomTooltipDisplayingEventArgs e)
	{
		_radialMenu.OnCustomTooltipDisplaying(e);
	}

	/// <summary>
	/// Returns the menu itself.
	/// </summary>
	public object AsObject => _radialMenu;

	#endregion
}
