/*
 * Wraps a C1CommandLink as an IMenuItem node. Name, text, image and state are read from the link
 * or its command each time they are asked for. When the link's command is a C1CommandMenu, the
 * constructor wraps that menu's links recursively, once, into a fixed child list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Command;

internal class CommandLinkItem : IMenuItem
{
	private C1CommandLink _commandLink;
	private List<CommandLinkItem> _subItems;
	private IMenuItem _owner;

	/// <summary>
	/// These sector values are constants. GetSectorItem also returns null for every id.
	/// </summary>
	public int SectorCount { get; } = -1;
	public int SectorSpan { get; } = 1;
	public int Sector { get; } = -1;

	public CommandLinkItem(C1CommandLink commandLink)
	{
		_commandLink = commandLink;
		// Only menu commands get a child list. For any other command _subItems stays null, and
		// ChildCount and GetChild treat that as zero children.
		if (_commandLink.Command is C1CommandMenu)
		{
			_subItems = new List<CommandLinkItem>((_commandLink.Command as C1CommandMenu).CommandLinks.Count);
			foreach (C1CommandLink cl in (_commandLink.Command as C1CommandMenu).CommandLinks)
			{
				// Nested menus are wrapped depth-first. The new child's ParentNode is not set
				// here.
				_subItems.Add(new CommandLinkItem(cl));
			}
		}
	}

	/// <summary>
	/// The value is only stored. Nothing in this class links children back to their parent, so the
	/// caller has to set it.
	/// </summary>
	public IMenuItem ParentNode
	{
		get { return _owner; }
		set { _owner = value; }
	}
	public string Name
	{
		get { return _commandLink.Command.Name; }
	}

	public string Text
	{
		get { return _commandLink.Text; }
	}

	public string ToolTip
	{
		get { return _commandLink.ToolTipText; }
	}

	public Image Image
	{
		get { return _commandLink.Command.Image; }
	}

	public bool Checked
	{
		get { return _commandLink.Command.Checked; }
	}

	public bool Enabled
	{
		get { return _commandLink.Command.Enabled; }
	}

	public bool Pressed
	{
		get
		{
			return _commandLink.Command.Pressed;
		}
		set
		{
			_commandLink.Command.Pressed = value;
		}
	}

	public int ChildCount
	{
		get
		{
			if (_subItems == null)
			{
				return 0;
			}
			return _subItems.Count;
		}
	}

	public IMenuItem GetChild(int index)
	{
		// An out-of-range index returns null instead of throwing. For example, index 3 on a
		// three-child list gives null.
		if (_subItems == null || index < 0 || index >= _subItems.Count)
		{
			return null;
		}
		return _subItems[index];
	}

	public IMenuItem GetSectorItem(int uniqueId, int depth = 0)
	{
		return null;
	}

	/// <summary>
	/// True for leaf commands. A command that is a parent has nothing to invoke on click.
	/// </summary>
	public bool HasClickHandler
	{
		get
		{
			return !_commandLink.Command.IsParent;
		}
	}

	public void InvokeClick()
	{
		_commandLink.Command.PerformClick();
	}

	/// <summary>
	/// These notifications are accepted and ignored for command-link nodes.
	/// </summary>
	public void NotifyChecked(RadialMenuItemBase item)	{ }
	public void NotifyUnchecked(RadialMenuItemBase item)	{ }
	public void NotifyOpened()							{ }
	public void NotifyClosed()							{ }
	public void NotifyOpening(CancelEventArgs e)		{ }
	public void NotifyClosing(CancelEventArgs e)		{ }
	public void RaiseCustomTooltipDisplaying(CustomTooltipDisplayingEventArgs e) { }

	/// <summary>
	/// Exposes the wrapped link, not its command.
	/// </summary>
	public object AsObject
	{
		get
		{
			return _commandLink;
		}
	}
}
