// Written for a gap of the first commit: IC1StyledControl, IC1CommandBar and IBarInternal,
// the contracts C1MainMenu, C1ToolBar, C1CommandMenu (and C1DockingTab for the styled part) implement,
// mostly explicitly. Members and accessors are taken from those implementations and their callers.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Command
{
	/// <summary>
	/// A component whose look is described by a <see cref="VisualStyleDescriptor"/>.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1StyledControl
	{
		/// <summary>
		/// Gets the style descriptor used to paint the component.
		/// </summary>
		VisualStyleDescriptor StyleDescriptor { get; }

		/// <summary>
		/// Gets the background color.
		/// </summary>
		Color BackColor { get; }

		/// <summary>
		/// Gets the background color of highlighted items.
		/// </summary>
		Color BackHiColor { get; }

		/// <summary>
		/// Gets the text color.
		/// </summary>
		Color ForeColor { get; }

		/// <summary>
		/// Gets the text color of highlighted items.
		/// </summary>
		Color ForeHiColor { get; }

		/// <summary>
		/// Gets the control that shows the component, or null if it has none (menus).
		/// </summary>
		Control Control { get; }

		/// <summary>
		/// Gets the font.
		/// </summary>
		Font Font { get; }

		/// <summary>
		/// Creates the style descriptor anew.
		/// </summary>
		void RecreateStyleDescriptor();

		/// <summary>
		/// Called when the style descriptor has changed.
		/// </summary>
		void StyleDescriptorChanged();
	}

	/// <summary>
	/// A bar (menu, main menu or toolbar) showing command links.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1CommandBar : IC1StyledControl
	{
		/// <summary>
		/// Gets the renderer that paints the bar.
		/// </summary>
		CommandBarRenderer Renderer { get; }

		/// <summary>
		/// Gets the format of the link texts.
		/// </summary>
		StringFormat TextFormat { get; }

		/// <summary>
		/// Gets the format of the shortcut texts.
		/// </summary>
		StringFormat ShortcutFormat { get; }

		/// <summary>
		/// Gets whether the bar has the keyboard (menu navigation mode).
		/// </summary>
		bool BarIsParked { get; }

		/// <summary>
		/// Gets whether the bar shows its links like a menu.
		/// </summary>
		bool BarLikeMenu { get; }

		/// <summary>
		/// Gets whether the links are laid out horizontally.
		/// </summary>
		bool Horizontal { get; }

		/// <summary>
		/// Gets the default size of an item (image cell).
		/// </summary>
		int DefaultItemSize { get; }

		/// <summary>
		/// Gets the horizontal padding of the items.
		/// </summary>
		int PaddingH { get; }

		/// <summary>
		/// Gets the vertical padding of the items.
		/// </summary>
		int PaddingV { get; }
	}

	/// <summary>
	/// Internal contract of the bars: links, hierarchy of popped up bars, hosting and events.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IBarInternal : IC1CommandBar, IC1StyledControl, C1.Win.SuperTooltip.ISupportSuperTooltip
	{
		/// <summary>Gets the add-in that lays out the links and handles mouse and keyboard.</summary>
		BarAddIn BarAddIn { get; }
		/// <summary>Gets the command holder of the bar.</summary>
		C1CommandHolder CommandHolder { get; }
		/// <summary>Gets the links of the bar.</summary>
		C1CommandLinks CommandLinks { get; }
		/// <summary>Gets the links currently shown.</summary>
		C1VisibleLinks VisibleLinks { get; }
		/// <summary>Gets the links shown in the "More" menu, if any.</summary>
		C1VisibleLinks MoreLinks { get; }
		/// <summary>Gets the link this bar was popped up from.</summary>
		C1CommandLink ParentLink { get; }
		/// <summary>Gets the bar this bar was popped up from.</summary>
		IBarInternal ParentBar { get; }
		/// <summary>Gets the outermost bar of the chain of parent bars.</summary>
		IBarInternal TopBar { get; }
		/// <summary>Gets the control the bar belongs to (the form, or the top control).</summary>
		Control MasterParent { get; }
		/// <summary>Gets or sets the form the bar belongs to.</summary>
		Form MasterForm { get; set; }
		/// <summary>Gets the form showing the bar when it is a popup or floating.</summary>
		Form MenuForm { get; }
		/// <summary>Gets the container control that activates the bar.</summary>
		IContainerControl ActivationMaster { get; }
		/// <summary>Gets the site of the bar.</summary>
		ISite Site { get; }
		/// <summary>Gets whether links may be dragged.</summary>
		bool AllowDragDrop { get; }
		/// <summary>Gets or sets whether the bar is being customized.</summary>
		bool CustomizeMode { get; set; }
		/// <summary>Gets whether the bar is in design mode.</summary>
		bool DesignMode { get; }
		/// <summary>Gets whether handled access keys are not passed on.</summary>
		bool FilterAccessKeys { get; }
		/// <summary>Gets or sets whether rarely used links are hidden.</summary>
		bool HideNonRecentLinks { get; set; }
		/// <summary>Gets whether the delimiter of the first link is hidden.</summary>
		bool HideFirstDelimiter { get; }
		/// <summary>Gets whether tooltips are shown.</summary>
		bool ShowToolTips { get; }
		/// <summary>Gets the reading direction.</summary>
		RightToLeft RightToLeft { get; }

		/// <summary>Gets whether the screen point lies on the bar.</summary>
		bool ContainsScreenPoint(Point point);
		/// <summary>Gets whether the screen point lies on the bar, and the child control under it.</summary>
		bool ContainsScreenPoint(Point point, out Control hitControl);
		/// <summary>Removes the extension ("More" links) of the bar.</summary>
		void ClearExtension();
		/// <summary>Invalidates the bar.</summary>
		void Invalidate();
		/// <summary>Invalidates a part of the bar.</summary>
		void Invalidate(Rectangle rect);
		/// <summary>Raises CurrentLinkChanged.</summary>
		void OnCurrentLinkChanged(CommandLinkEventArgs e);
		/// <summary>Raises DrawBar.</summary>
		void OnDrawBar(object sender, DrawBarEventArgs e);
		/// <summary>Raises DrawLink.</summary>
		void OnDrawLink(object sender, DrawLinkEventArgs e);
		/// <summary>Raises LayoutLink.</summary>
		void OnLayoutLink(object sender, LayoutLinkEventArgs e);
		/// <summary>Raises MeasureLink.</summary>
		void OnMeasureLink(object sender, MeasureLinkEventArgs e);
		/// <summary>Closes the bar (when popped up).</summary>
		void PopDown(bool restoreActive);
		/// <summary>Pops up the bar from a link of a parent bar.</summary>
		void PopUp(IBarInternal parentBar, C1CommandLink link);
		/// <summary>Queries the state of the commands of the links.</summary>
		void QueryCommandsStatus();
		/// <summary>Lays out and repaints the bar.</summary>
		void Refresh();
		/// <summary>Sets the command holder and the master form.</summary>
		void SetHolderAndMasterForm(C1CommandHolder holder, Form masterForm);
	}
}
