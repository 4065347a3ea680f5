// Written for the gaps of the first commit: AutoHidePanel.InvalidateLayout (C1DockingTabPages:117,128)
// and the obfuscated flag `i` read by DockLayoutEngine:374.
using System;

internal partial class AutoHidePanel
{
	private bool _layoutInvalid;

	/// <summary>
	/// Marks the shown slide as laid out for pages that are changing: the next dock layout
	/// hides it instead of laying the docking tab out under it. With <paramref name="hideNow"/>
	/// the slide is hidden at once.
	/// </summary>
	internal void InvalidateLayout(bool hideNow)
	{
		_layoutInvalid = true;
		if (hideNow)
			RequestHide(true);
	}

	/// <summary>
	/// Gets whether the slide is showing with a layout made stale by <see cref="InvalidateLayout"/>
	/// (DockLayoutEngine then clears the selection of the docking tab rather than laying it out).
	/// </summary>
	internal bool i
	{
		get { return _layoutInvalid && IsShowing; }
	}

	protected override void OnVisibleChanged(EventArgs e)
	{
		if (!Visible)
			_layoutInvalid = false;
		base.OnVisibleChanged(e);
	}
}
