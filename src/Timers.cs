using System;
using System.Windows.Forms;

/// <summary>
/// Timer that ignores changes of its Enabled state requested while such a change is in progress.
/// </summary>
internal class GuardedTimer : System.Windows.Forms.Timer
{
	private bool _changing;

	public override bool Enabled
	{
		get { return base.Enabled; }
		set
		{
			if (value == base.Enabled)
				return;

			// A set made while the base setter is still running is dropped, not queued.
			if (!_changing)
			{
				_changing = true;
				base.Enabled = value;
				_changing = false;
			}
		}
	}
}

/// <summary>
/// Timer that restarts with a given interval when enabled and shortens
/// its interval by a fixed step on every tick, down to a minimum.
/// </summary>
internal class AdaptiveTimer : System.Windows.Forms.Timer
{
	private bool _fireOnStart = true;
	private int _startInterval = 500;
	private int _minInterval = 100;
	private int _intervalStep = 50;

	/// <summary>
	/// Gets or sets whether a tick is raised immediately when the timer is enabled.
	/// </summary>
	public bool fireOnStart
	{
		get { return _fireOnStart; }
		set { _fireOnStart = value; }
	}

	/// <summary>
	/// Gets or sets the interval used when the timer is enabled.
	/// </summary>
	public int startInterval
	{
		get { return _startInterval; }
		set { _startInterval = value; }
	}

	/// <summary>
	/// Gets or sets the smallest interval the timer shrinks to.
	/// </summary>
	public int minInterval
	{
		get { return _minInterval; }
		set { _minInterval = value; }
	}

	/// <summary>
	/// Gets or sets the amount the interval shrinks by on every tick.
	/// </summary>
	public int intervalStep
	{
		get { return _intervalStep; }
		set { _intervalStep = value; }
	}

	public override bool Enabled
	{
		get { return base.Enabled; }
		set
		{
			if (base.Enabled == value)
				return;

			if (value)
			{
				// A non-positive startInterval keeps whatever interval earlier ticks left.
				if (startInterval > 0)
					Interval = startInterval;

				// The tick runs before base.Enabled changes, so handlers still see the timer
				// disabled, and it already shrinks the interval: with defaults the next tick comes
				// after 450 ms.
				if (fireOnStart)
					OnTick(EventArgs.Empty);
			}
			base.Enabled = value;
		}
	}

	protected override void OnTick(EventArgs e)
	{
		base.OnTick(e);
		int nextInterval = Interval - intervalStep;
		// With defaults the interval goes 500, 450, and so on, and stays at 100 after eight ticks.
		Interval = nextInterval > minInterval ? nextInterval : minInterval;
	}
}
