// Written for the gaps of the first commit: the event handler delegates whose EventArgs
// classes the library has, in the form (object sender, XxxEventArgs e) that their handlers take.
using System;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents the method that handles an event with <see cref="AllowDropEventArgs"/>.
	/// </summary>
	public delegate void AllowDropTargetEventHandler(object sender, AllowDropEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="AutoCreatedDockingTabEventArgs"/>.
	/// </summary>
	public delegate void AutoCreatedDockingTabHandler(object sender, AutoCreatedDockingTabEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="BeforeSelectWindowEventArgs"/>.
	/// </summary>
	public delegate void BeforeSelectWindowEventHandler(object sender, BeforeSelectWindowEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="CheckedChangedEventArgs"/>.
	/// </summary>
	public delegate void CheckedChangedEventHandler(object sender, CheckedChangedEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="ClickEventArgs"/>.
	/// </summary>
	public delegate void ClickEventHandler(object sender, ClickEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="CommandClickEventArgs"/>.
	/// </summary>
	public delegate void CommandClickEventHandler(object sender, CommandClickEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="CommandLinkEventArgs"/>.
	/// </summary>
	public delegate void CommandLinkEventHandler(object sender, CommandLinkEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="CommandStateQueryEventArgs"/>.
	/// </summary>
	public delegate void CommandStateQueryEventHandler(object sender, CommandStateQueryEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="CustomizeLinkEventArgs"/>.
	/// </summary>
	public delegate void CustomizeLinkEventHandler(object sender, CustomizeLinkEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="CustomizeToolBarEventArgs"/>.
	/// </summary>
	public delegate void CustomizeToolBarEventHandler(object sender, CustomizeToolBarEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="DockingAnchorsEventArgs"/>.
	/// </summary>
	public delegate void DockingAnchorsEventHandler(object sender, DockingAnchorsEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="DrawBarEventArgs"/>.
	/// </summary>
	public delegate void DrawBarEventHandler(object sender, DrawBarEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="DrawFloatingCaptionEventArgs"/>.
	/// </summary>
	public delegate void DrawFloatingCaptionEventHandler(object sender, DrawFloatingCaptionEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="DrawLinkEventArgs"/>.
	/// </summary>
	public delegate void DrawLinkEventHandler(object sender, DrawLinkEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="DrawTabEventArgs"/>.
	/// </summary>
	public delegate void DrawTabEventHandler(object sender, DrawTabEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="DropDownEventArgs"/>.
	/// </summary>
	public delegate void DropDownEventHandler(object sender, DropDownEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="FloatingEventArgs"/>.
	/// </summary>
	public delegate void FloatingEventHandler(object sender, FloatingEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="FloatingWindowCreatedEventArgs"/>.
	/// </summary>
	public delegate void FloatingWindowCreatedEventHandler(object sender, FloatingWindowCreatedEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="LayoutLinkEventArgs"/>.
	/// </summary>
	public delegate void LayoutLinkEventHandler(object sender, LayoutLinkEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="MeasureFloatingCaptionEventArgs"/>.
	/// </summary>
	public delegate void MeasureFloatingCaptionEventHandler(object sender, MeasureFloatingCaptionEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="MeasureLinkEventArgs"/>.
	/// </summary>
	public delegate void MeasureLinkEventHandler(object sender, MeasureLinkEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="MeasureTabEventArgs"/>.
	/// </summary>
	public delegate void MeasureTabEventHandler(object sender, MeasureTabEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="ResizeEventArgs"/>.
	/// </summary>
	public delegate void ResizeEventHandler(object sender, ResizeEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="ResizingEventArgs"/>.
	/// </summary>
	public delegate void ResizingEventHandler(object sender, ResizingEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="SelectedIndexChangingEventArgs"/>.
	/// </summary>
	public delegate void SelectedIndexChangingEventHandler(object sender, SelectedIndexChangingEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="TabPageCancelEventArgs"/>.
	/// </summary>
	public delegate void TabPageCancelEventHandler(object sender, TabPageCancelEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="TabPageEventArgs"/>.
	/// </summary>
	public delegate void TabPageEventHandler(object sender, TabPageEventArgs e);

	/// <summary>
	/// Represents the method that handles an event with <see cref="TabPageMovedEventArgs"/>.
	/// </summary>
	public delegate void TabPageMovedEventHandler(object sender, TabPageMovedEventArgs e);

	/// <summary>
	/// Represents the method that handles the change of the bar that owns a command link.
	/// </summary>
	internal delegate void OwnerChangedHandler(object sender, BarPairEventArgs e);

	/// <summary>
	/// Represents the method that handles the removal of a page from a <see cref="C1DockingTabPages"/> collection.
	/// </summary>
	internal delegate void PageRemovedHandler(object sender, TabPageIndexEventArgs e);
}
