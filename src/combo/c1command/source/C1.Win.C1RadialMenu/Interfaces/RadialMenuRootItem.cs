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

	public IMenuItem ParentItem
	{
		get
		{
			return null;
		}
		set
		{
		}
	}

	public int ItemCount => _radialMenu.Items.Count;
	public int SectorCount => _radialMenu.SectorCount;
	public int SectorSpan => 1;
	public int Sector => -1;
	public IMenuItem GetItem(int index)
	{
		return _radialMenu?.Items?.GetAt(index);
	}

	public IMenuItem GetItemAt(int uniqueId, int depth = 0)
	{
		return _radialMenu?.Items?.FindItem(uniqueId, depth);
	}

	public bool IsLeaf => false;

	public void PerformClick() { }

	public void RaiseItemCheck(RadialMenuItemBase item)
	{
		_radialMenu.OnItemCheck(new RadialMenuItemCheckEventArgs(item));
	}

	public void RaiseItemUncheck(RadialMenuItemBase item)
	{
		_radialMenu.OnItemUncheck(new RadialMenuItemUncheckEventArgs(item));
	}

	public void RaiseItemOpened()
	{
		_radialMenu.OnItemOpened(EventArgs.Empty);
	}

	public void RaiseItemClosed()
	{
		_radialMenu.OnItemClosed(EventArgs.Empty);
	}

	public void RaiseItemOpening(CancelEventArgs e)
	{
		_radialMenu.OnItemOpening(e);
	}

	public void RaiseItemClosing(CancelEventArgs e)
	{
		_radialMenu.OnItemClosing(e);
	}

	public void RaiseCustomTooltipDisplaying(CustomTooltipDisplayingEventArgs e)
	{
		_radialMenu.OnCustomTooltipDisplaying(e);
	}

	public object Target => _radialMenu;

	#endregion
}
