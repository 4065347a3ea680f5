// Written for the gaps of the first commit: AutoHidePanel.InvalidateLayout (C1DockingTabPages)
// and the flag IsShowingStaleLayout that DockLayoutEngine reads.
using System;
using System.Windows.Forms;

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
		// The flag is set before the optional hide. OnVisibleChanged clears it once the panel is
		// hidden.
		_layoutInvalid = true;
		if (hideNow)
			RequestHide(true);
	}

	/// <summary>
	/// Gets whether the slide is showing with a layout made stale by <see cref="InvalidateLayout"/>
	/// (DockLayoutEngine then clears the selection of the docking tab rather than laying it out).
	/// </summary>
	internal bool IsShowingStaleLayout
	{
		// False while the slide is hidden, even if the flag has not been cleared yet.
		get { return _layoutInvalid && IsShowing; }
	}

	/// <summary>
	/// Lays out the page shown in the slide. With no page there is nothing to lay out, and the layout engine
	/// is not run (as in .NET): Mono's would read <see cref="DisplayRectangle"/>, which needs the dock of the
	/// docking tab, and the panel is made (and sized) with the docking tab, before the tab is docked.
	/// </summary>
	protected override void OnLayout(LayoutEventArgs levent)
	{
		if (Controls.Count > 0)
			base.OnLayout(levent);
	}

	protected override void OnVisibleChanged(EventArgs e)
	{
		// Cleared on hide, so the next time the slide is shown it is not taken as stale.
		if (!Visible)
			_layoutInvalid = false;
		base.OnVisibleChanged(e);
	}
}
