using System;
using System.Windows.Forms;

namespace C1.Win.Command
{
	/// <summary>
	///  Used by the <see cref="C1CommandDock.BeforeSelectWindow"/> event when the user
	///  attempts to display child forms from the Windows window.
	/// </summary>
	public class BeforeSelectWindowEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the <see cref="System.Windows.Forms.Form"/> displaying the Select Windows user interface.
		/// </summary>
		public readonly Form SelectWindowForm;

		/// <summary>
		/// Initializes a new instance of the <see cref="BeforeSelectWindowEventArgs"/> class.
		/// </summary>
		/// <param name="selectWindowForm">The <see cref="System.Windows.Forms.Form"/> displaying the Select Window user interface.</param>
		public BeforeSelectWindowEventArgs( Form selectWindowForm )
		{
			// Readonly, so a handler can change properties of the form through this reference but
			// cannot replace the form the event was raised with.
			SelectWindowForm = selectWindowForm;
		}
	}
}
