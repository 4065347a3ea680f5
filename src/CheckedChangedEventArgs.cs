using System;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents the event argument passed when a <see cref="C1CheckBoxCommand"/> has been checked or unchecked.
	/// </summary>
	public class CheckedChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Represents the checked value of the <see cref="C1CheckBoxCommand"/>.
		/// </summary>
		public readonly bool NewValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="CheckedChangedEventArgs"/> class.
		/// </summary>
		/// <param name="newValue">The new checked value.</param>
		public CheckedChangedEventArgs( bool newValue )
		{
			// Holds the state after the change; it is readonly, so a handler cannot alter the new
			// value through it.
			this.NewValue = newValue;
		}
	}
}
