/*
 * Wraps a C1CommandDock with its child index in the parent's controls so docks can be sorted:
 * Fill-docked ones sort last, then Primary-layer docks precede other layers, then non-horizontal
 * docks precede horizontal ones.
 */
using System;

#region CommandDockOrder

internal class CommandDockOrder : IComparable
{
	public C1.Win.Command.C1CommandDock dock;		
	public int childIndex;

	public CommandDockOrder(C1.Win.Command.C1CommandDock dockControl)
	{
		this.dock = dockControl;
		// The dock must already have a parent; the index is read once here.
		this.childIndex = dockControl.Parent.Controls.GetChildIndex(dockControl);
	}

	#region IComparable Members

	int IComparable.CompareTo(object obj)
	{
		int rtn = 0;
		CommandDockOrder comp = obj as CommandDockOrder;

		if (dock.Dock == System.Windows.Forms.DockStyle.Fill)
			rtn = 1;
		else if (comp.dock.Dock == System.Windows.Forms.DockStyle.Fill)
			rtn = -1;

		if (rtn == 0)
		{
			if (dock.Layer == comp.dock.Layer)
				rtn = 0;
			else if (dock.Layer == DockLayer.Primary)
				rtn = -1;
			else
				rtn = 1;
		}


		if (rtn == 0)
		{
			if (dock.Horizontal && !comp.dock.Horizontal)
				rtn = 1;
			else if (!dock.Horizontal && comp.dock.Horizontal)
				rtn = -1;
		}

		return rtn;
	}

	#endregion
}

#endregion
