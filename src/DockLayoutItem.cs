/*
 * Describes one control's target bounds in a dock layout, with a kind, a priority flag and whether
 * it is a client control of its DockContainer. Items sort by kind, then non-client before client,
 * then by top, left, priority, and original width and height. ApplyLayout then moves Normal items
 * by location only and gives Fixed items their full bounds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.Command;

#region LayoutItem

internal class DockLayoutItem : IComparable
{
	private Control _control;
	private DockItemKind _type;
	private bool _isReference = false;
	public Rectangle Bounds;
	private Size _originalSize;
	private bool _isClientItem = false;

	public Control TargetControl
	{
		get { return _control; }
		set{ _control = value; }
	}

	public DockItemKind DockKind
	{
		get { return _type; }
		set { _type = value; }
	}

	public bool IsPriority
	{
		get { return _isReference; }
		set{_isReference = value;}
	}

	public Size OriginalSize
	{
		get { return _originalSize; } 
		set{_originalSize = value;}
	}

	/// <summary>
	/// A C1DockingTab gets Fixed or Normal from IsLocked; any other control is cast to a
	/// C1CommandDock parent, and unless that dock auto-lays out, Dock is cleared and Anchor reset
	/// to Top|Left so docking and anchoring do not override the locations set later.
	/// </summary>
	public DockLayoutItem(Control control, Rectangle rect, bool IsReference)
	{
		_control = control;
		_isReference = IsReference;
		if(control is C1DockingTab)
			_type = (((C1DockingTab) control).IsLocked?DockItemKind.Fixed:DockItemKind.Normal);
		else
		{
			if(control.Dock != DockStyle.None && !((C1CommandDock) control.Parent).AutoLayout)
				control.Dock = DockStyle.None;

				if(control.Anchor != (AnchorStyles.Top | AnchorStyles.Left) && !((C1CommandDock) control.Parent).AutoLayout)
					control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
		}

		Bounds = rect;
		IsClientItem = IsChildOf(control);
	}

	
	public DockLayoutItem(Control control, Rectangle rect, DockItemKind type, bool IsReference)
	{
		_control = control;
		_type = type;
		_isReference = IsReference;
		Bounds = rect;
		IsClientItem = IsChildOf(control);


	}

	public DockLayoutItem(Control control, Rectangle rect, DockItemKind type, bool IsReference, bool IsClientItem)
	{
		_control = control;
		_type = type;
		_isReference = IsReference;
		Bounds = rect;
		this.IsClientItem = IsClientItem;


	}

	private bool IsClientItem
	{
		get {return _isClientItem;}
		set{_isClientItem = value;}
	}
		
		
	/// <summary>
	/// True only when the parent is a DockContainer whose ClientControls contains the control.
	/// </summary>
	private bool IsChildOf(Control control)
	{
		if(control != null && control.Parent != null)
			if(control.Parent is DockContainer)
				if (((DockContainer) control.Parent).ClientControls.Contains(control))
					return true;
		return false;
	}

	#region IComparable Members

	int IComparable.CompareTo(object obj)
	{
			
		DockLayoutItem c = (DockLayoutItem) obj;
		// Kinds compare by enum value, so the lower-valued kind sorts first; with equal kind and
		// client status, tops of 10 and 30 give -20, placing this item first.
		int ret = (int)(_type) - (int)(c.DockKind);

		if(ret == 0)
		{
			if(this._isClientItem && !c._isClientItem)
				return 1;
			else if (c._isClientItem && !this._isClientItem)
				return -1;


			ret = Bounds.Top - c.Bounds.Top;
			if(ret == 0)
			{
				ret = Bounds.Left - c.Bounds.Left;
				if(ret == 0)
				{
					if(_isReference && !c.IsPriority)
						ret = -1;
					else if (c.IsPriority && !_isReference)
						ret = 1;

					else if (! this.OriginalSize.IsEmpty)
					{
						if (!c.OriginalSize.IsEmpty)
						{
							//we have to sort by width
							ret = this.OriginalSize.Width - c.OriginalSize.Width;
							if (ret == 0)//both are the same width, so sorting by height.
							{
								ret = this.OriginalSize.Height - c.OriginalSize.Height;
							}
						}
					}
				}
			}
		}
		return ret;
	}

	#endregion

	public void ApplyLayout()
	{

		if(_type == DockItemKind.Fixed)
			UpdateParentClientItem();
		else
			UpdateItem();
	}


	private void UpdateItem()
	{

		if (TargetControl.Location != Bounds.Location)
		{
			if(TargetControl is C1ToolBar)
				((C1ToolBar) TargetControl).LockLocation();

			TargetControl.Location = Bounds.Location;

				if(TargetControl is C1ToolBar)
					((C1ToolBar) TargetControl).LockLocation();
		}
			
	}

	private void UpdateParentClientItem()
	{

		if (TargetControl.Bounds != Bounds)
				TargetControl.Bounds = this.Bounds;
			
	}
}
	
#endregion
