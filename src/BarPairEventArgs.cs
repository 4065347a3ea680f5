/*
 * Carries two bars, FirstBar and SecondBar, as internal fields set by the constructor.
 */
using System;
using System.Windows.Forms;
using C1.Win.Command;

internal class BarPairEventArgs : EventArgs
{
	internal IBarInternal FirstBar;

	internal IBarInternal SecondBar;

	internal BarPairEventArgs(IBarInternal firstBar, IBarInternal secondBar)
	{
		this.FirstBar = firstBar;
		this.SecondBar = secondBar;
	}
}
