// Written for a gap of the first commit: FloatingDockForm.SetFloatingFormValues (C1DockingTab.Interfaces.cs).
using C1.Win.Command;

internal sealed partial class FloatingDockForm
{
	/// <summary>
	/// Applies the window settings chosen by the handlers of the Floating event.
	/// </summary>
	internal void SetFloatingFormValues(FloatingEventArgs e)
	{
		// With no event arguments the form keeps its current border style and maximize box.
		if (e == null)
			return;
		FormBorderStyle = e.FormBorderStyle;
		MaximizeBox = e.MaximizeBox;
	}
}
