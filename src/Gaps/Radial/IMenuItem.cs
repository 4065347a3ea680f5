// Written for a gap of the first commit: IMenuItem, the one node interface of the radial menu tree,
// implemented by RadialMenuItemBase (explicitly), RadialMenuRootItem (the menu itself) and
// CommandLinkItem (a C1CommandLink of a C1CommandMenu shown as a radial item).
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.Command
{
	/// <summary>
	/// A node of the tree shown by a <see cref="C1RadialMenu"/>.
	/// </summary>
	internal interface IMenuItem
	{
		/// <summary>Gets the name of the item.</summary>
		string Name { get; }
		/// <summary>Gets the text shown in the item's sector.</summary>
		string Text { get; }
		/// <summary>Gets the tooltip of the item.</summary>
		string ToolTip { get; }
		/// <summary>Gets the image shown in the item's sector.</summary>
		Image Image { get; }
		/// <summary>Gets whether the item is checked.</summary>
		bool Checked { get; }
		/// <summary>Gets whether the item is enabled.</summary>
		bool Enabled { get; }
		/// <summary>Gets or sets whether the item is pressed.</summary>
		bool Pressed { get; set; }
		/// <summary>Gets or sets the node that contains this item.</summary>
		IMenuItem ParentNode { get; set; }
		/// <summary>Gets the number of sub-items.</summary>
		int ChildCount { get; }
		/// <summary>Gets the number of sectors of the wheel showing the sub-items (-1: not set).</summary>
		int SectorCount { get; }
		/// <summary>Gets how many sectors of its parent the item occupies.</summary>
		int SectorSpan { get; }
		/// <summary>Gets the sub-item at the index.</summary>
		IMenuItem GetChild(int index);
		/// <summary>Gets the sub-item placed in the slot <paramref name="index"/> of a wheel of
		/// <paramref name="offset"/> sectors (null for an empty slot).</summary>
		IMenuItem GetSectorItem(int index, int offset = 0);
		/// <summary>Gets whether a click on the item runs an action.</summary>
		bool HasClickHandler { get; }
		/// <summary>Runs the item's click action.</summary>
		void InvokeClick();
		/// <summary>Tells the node that <paramref name="sender"/> was checked.</summary>
		void NotifyChecked(RadialMenuItemBase sender);
		/// <summary>Tells the node that <paramref name="sender"/> was unchecked.</summary>
		void NotifyUnchecked(RadialMenuItemBase sender);
		/// <summary>Tells the node that its sub-items were opened.</summary>
		void NotifyOpened();
		/// <summary>Tells the node that its sub-items were closed.</summary>
		void NotifyClosed();
		/// <summary>Tells the node that its sub-items are opening (cancellable).</summary>
		void NotifyOpening(CancelEventArgs cancelEventArgs);
		/// <summary>Tells the node that its sub-items are closing (cancellable).</summary>
		void NotifyClosing(CancelEventArgs cancelEventArgs);
		/// <summary>Gets the object behind the node (the item, the menu or the command link).</summary>
		object AsObject { get; }
	}
}
