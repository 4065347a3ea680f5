using System;

namespace C1.Win.Command
{
	/// <summary>
	/// Used in the <see cref="C1Command.CommandStateQuery"/> event when a command's status is queried by its host.
	/// </summary>
	public class CommandStateQueryEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets whether the command should be visible on the docking panel.
		/// </summary>
		public bool Visible;

		/// <summary>
		/// Gets or sets whether the command should be enabled and available on the docking panel.
		/// </summary>
		public bool Enabled;

		/// <summary>
		/// Gets or sets whether the command should appear checked on the docking panel.
		/// </summary>
		public bool Checked;

		/// <summary>
		/// Gets or sets whether the command should appear pressed on the docking panel.
		/// </summary>
		public bool Pressed;

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandStateQueryEventArgs"/> class.
		/// </summary>
		public CommandStateQueryEventArgs()
		{
		}
	}
}
