/*
 * Adds an integer Index to the tab page that TabPageEventArgs carries.
 */
using System;
using C1.Win.Command;

internal class TabPageIndexEventArgs : TabPageEventArgs
{
	public readonly int Index;

	public TabPageIndexEventArgs( C1DockingTabPage tabPage, int index ) : base( tabPage )
	{
		this.Index = index;
	}
}
