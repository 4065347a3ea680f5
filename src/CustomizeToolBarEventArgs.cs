using System;

namespace C1.Win.Command
{
	/// <summary>
	/// Used by the <see cref="C1CommandHolder.CustomizeToolBar"/>, <see cref="C1ToolBarCommand.AfterCreateToolBar"/>, and
	/// <see cref="C1ToolBarCommand.BeforeCreateToolBar"/> events.
	/// </summary>
	/// <remarks>
	/// These events occur when the user has clicked the down arrow at the end of a toolbar or
	/// when the toolbar is about to be created or has been created.
	/// </remarks>
	public class CustomizeToolBarEventArgs : EventArgs
	{
		/// <summary>
		/// Holds a reference to the <see cref="C1ToolBar"/> that is to be, has been, or will be
		/// customized.
		/// </summary>
		public readonly C1ToolBar ToolBar;

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomizeToolBarEventArgs"/> class.
		/// </summary>
		/// <param name="toolBar">A reference to a <see cref="C1ToolBar"/>.</param>
		public CustomizeToolBarEventArgs( C1ToolBar toolBar )
		{
			// Shared by the customize, before-create and after-create events, so the toolbar's
			// state depends on which one is being handled; the reference is readonly.
			ToolBar = toolBar;
		}
	}
}
