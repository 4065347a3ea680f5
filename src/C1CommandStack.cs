using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.Command
{
	/// <summary>
	/// Class that that manages the stack of menus and toolbars currently in use.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1CommandStack
	{
		/// <summary>
		/// One shared stack for the whole process, exposed through CurrentStack.
		/// </summary>
		private static C1CommandStack _currentStack = new C1CommandStack();
		public static C1CommandStack CurrentStack
		{
			get
			{
				return _currentStack;
			}
		}

		private C1Stack _stack;
		private ContextInfo _info = null;
		private long _lastTimestamp;		

		public C1CommandStack()
		{
			_stack = new C1Stack();
		}

		/// <summary>
		/// Get/set the ContextInfo at top of the menu.
		/// </summary>
		public ContextInfo ContextInfo
		{
			get
			{
				return _info;
			}
			set
			{
				_info = value;
			}
		}

		/// <summary>
		/// Get root bar of the stack.
		/// </summary>
		public IBarInternal RootBar
		{
			get
			{
				// The bar at index 0 is treated as the root. Returns null when the stack is empty.
				if (!_stack.IsEmpty)
					return _stack[0] as IBarInternal;
				return null;
			}
		}

		/// <summary>
		/// Ticks from the local clock, in 100-nanosecond units. Both Push and Pop refresh this
		/// value.
		/// </summary>
		public void UpdateLastTimestamp()
		{
			_lastTimestamp = DateTime.Now.Ticks;
		}

		public long LastTimestamp
		{
			get
			{
				return _lastTimestamp;
			}
		}

		/// <summary>
		/// Push a new toolbar/commandmenu onto the stack.
		/// </summary>
		/// <param name="bar"></param>
		public void Push(IBarInternal bar)
		{
			if (BarAddIn.IsRealMouseMove())
			{
				TooltipWindow.HideTooltip(bar);
			}

			_stack.Push(bar);
			UpdateLastTimestamp();

			// A main menu reports SystemMenuStart and any other bar reports SystemMenuPopupStart,
			// matching the end events sent in Pop.
			Control.ControlAccessibleObject ctl = AccessibilityHelper.GetBarAccessibleObject(bar) as Control.ControlAccessibleObject;
			if (ctl != null)
				ctl.NotifyClients(bar is C1MainMenu ? AccessibleEvents.SystemMenuStart : AccessibleEvents.SystemMenuPopupStart);
		}

		/// <summary>
		/// Pop the top toolbar/commandmenu off the stack.
		/// </summary>
		/// <returns></returns>
		public IBarInternal Pop()
		{
			// Popping the last remaining bar also drops the ContextInfo, so it never outlives the
			// menu stack.
			if (_stack.Count == 1)
				_info = null;
			IBarInternal bar = _stack.Pop() as IBarInternal;
			if (bar != null && bar.BarAddIn.CurrentCL != null)
				bar.BarAddIn.CurrentCL.Command.OnBarPopDown();

			UpdateLastTimestamp();

			Control.ControlAccessibleObject ctl = AccessibilityHelper.GetBarAccessibleObject(bar) as Control.ControlAccessibleObject;
			if (ctl != null)
				ctl.NotifyClients(bar is C1MainMenu ? AccessibleEvents.SystemMenuEnd : AccessibleEvents.SystemMenuPopupEnd);
			return bar;
		}

		/// <summary>
		/// Get top bar of the stack.
		/// </summary>
		public IBarInternal Top
		{
			get
			{
				return _stack.Top as IBarInternal;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return _stack.GetEnumerator();
		}

		public IBarInternal this[int i]
		{
			get
			{
				return _stack[i] as IBarInternal;
			}
		}

		/// <summary>
		/// True as soon as any bar on the stack reports that its active state is changing.
		/// </summary>
		public bool ChangingActiveState
		{
			get
			{
				foreach(IBarInternal bar in _stack)
					if (bar.BarAddIn.ChangingActiveState)
						return true;
				return false;
			}
		}
		
		#region Overrides
		public int Count
		{
			get
			{
				return _stack.Count;
			}
		}

		public bool IsEmpty
		{
			get
			{
				return _stack.IsEmpty;
			}
		}

		public bool Contains(object o)
		{
			return _stack.Contains(o);
		}
		#endregion
	}
}
