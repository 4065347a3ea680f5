using System;
using System.Windows.Forms;

namespace C1.Win.Command
{
	/// <summary>
	/// Used by the <see cref="C1CommandHolder.CustomizeLink"/>, <see cref="C1CommandLink.AfterCreateControl"/>, and
	/// <see cref="C1CommandLink.BeforeCreateControl"/> events.
	/// </summary>
	/// <remarks>
	/// These events occur when the command link is about to be created or has been created.
	/// </remarks>
	public class CustomizeLinkEventArgs : EventArgs
	{
		/// <summary>
		/// Holds a reference to the <see cref="C1ToolBar"/> that will be, has been, or is being
		/// customized.
		/// </summary>
		public readonly C1ToolBar ToolBar;
		/// <summary>
		/// Holds a reference to the <see cref="C1CommandLink"/> to be customized.
		/// </summary>
		public readonly C1CommandLink CommandLink;

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomizeLinkEventArgs"/> class.
		/// </summary>
		/// <param name="toolBar">A reference to a <see cref="C1ToolBar"/></param>
		/// <param name="commandLink">A reference to the <see cref="C1CommandLink"/> that will be,
		/// or has been created.</param>
		public CustomizeLinkEventArgs( C1ToolBar toolBar, C1CommandLink commandLink )
		{
			// One type serves the customize, before-create and after-create events, so the state
			// of the toolbar and link depends on which event raised it; both are stored unchecked
			// and readonly.
			ToolBar = toolBar;
			CommandLink = commandLink;
		}
	}
}
