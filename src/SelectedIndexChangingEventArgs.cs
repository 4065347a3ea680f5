using System.ComponentModel;

namespace C1.Win.Command
{
	/// <summary>
	/// Used in the <see cref="C1CommandDock.SelectedIndexChanging"/> event handler.
	/// </summary>
	/// <remarks>
	/// This event happens when switching active tab pages.
	/// </remarks>
	public class SelectedIndexChangingEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Holds the new active tab page index.
		/// </summary>
		public readonly int NewIndex;
		/// <summary>
		/// This property can be set to false if you don't want the tab page selection changed to be allowed to be canceled.
		/// </summary>
		public readonly bool CanCancel;

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectedIndexChangingEventArgs"/> class.
		/// </summary>
		/// <param name="newIndex">The new tab page index.</param>
		/// <param name="canCancel">Sets whether this event can be canceled.</param>
		public SelectedIndexChangingEventArgs( int newIndex, bool canCancel ) : base( false )
		{
			// base(false) makes Cancel start false, so the selection change proceeds unless a
			// handler sets it.
			NewIndex = newIndex;
			// CanCancel is readonly; it tells handlers whether setting Cancel is allowed for this
			// change.
			CanCancel = canCancel;
		}
	}
}
