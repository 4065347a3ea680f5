// Written for a gap of the first commit: FloatingDockForm.SetFloatingFormValues (Controls/DockingTab/C1DockingTab.cs:521,533).
using C1.Win.Command;

internal sealed partial class FloatingDockForm
{
	/// <summary>
	/// Applies the window settings chosen by the handlers of the Floating event.
	/// </summary>
	internal void SetFloatingFormValues(FloatingEventArgs e)
	{
		if (e == null)
			return;
		FormBorderStyle = e.FormBorderStyle;
		MaximizeBox = e.MaximizeBox;
	}
}
