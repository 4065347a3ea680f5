// Written for the gaps of the first commit: the event data of the C1RadialMenu events
// (CustomTooltipDisplaying, ItemCheck, ItemUncheck), as RadialMenuRootItem creates them.
using System;

namespace C1.Win.Command
{
	/// <summary>
	/// Provides data for the <see cref="C1RadialMenu.CustomTooltipDisplaying"/> event.
	/// </summary>
	public class CustomTooltipDisplayingEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CustomTooltipDisplayingEventArgs"/> class.
		/// </summary>
		/// <param name="item">The item whose tooltip is about to be shown.</param>
		/// <param name="toolTip">The tooltip text.</param>
		public CustomTooltipDisplayingEventArgs(object item, string toolTip)
		{
			Item = item;
			ToolTip = toolTip;
		}

		/// <summary>
		/// Gets the item (a <see cref="RadialMenuItemBase"/> or a <see cref="C1CommandLink"/>) under the mouse.
		/// </summary>
		public object Item { get; }

		/// <summary>
		/// Gets or sets the text to show; null or empty shows no tooltip.
		/// </summary>
		public string ToolTip { get; set; }
	}

	/// <summary>
	/// Provides data for the <see cref="C1RadialMenu.ItemCheck"/> event.
	/// </summary>
	public class RadialMenuItemCheckEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RadialMenuItemCheckEventArgs"/> class.
		/// </summary>
		/// <param name="item">The item that was checked.</param>
		public RadialMenuItemCheckEventArgs(RadialMenuItemBase item)
		{
			Item = item;
		}

		/// <summary>
		/// Gets the item that was checked.
		/// </summary>
		public RadialMenuItemBase Item { get; }
	}

	/// <summary>
	/// Provides data for the <see cref="C1RadialMenu.ItemUncheck"/> event.
	/// </summary>
	public class RadialMenuItemUncheckEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RadialMenuItemUncheckEventArgs"/> class.
		/// </summary>
		/// <param name="item">The item that was unchecked.</param>
		public RadialMenuItemUncheckEventArgs(RadialMenuItemBase item)
		{
			Item = item;
		}

		/// <summary>
		/// Gets the item that was unchecked.
		/// </summary>
		public RadialMenuItemBase Item { get; }
	}
}
