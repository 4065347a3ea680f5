// Stand-in for the maker's C1.Win.SuperTooltip (ISupportSuperTooltip, C1SuperTooltipBase):
// only the members this library calls. The tooltip is shown with a System.Windows.Forms.ToolTip.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.SuperTooltip
{
	/// <summary>
	/// A component that can show its tooltips through an external super tooltip.
	/// </summary>
	public interface ISupportSuperTooltip
	{
		/// <summary>
		/// The super tooltip used by the component, or null.
		/// </summary>
		C1SuperTooltipBase SuperTooltip { get; }
	}

	/// <summary>
	/// Base of the super tooltip components: shows a text tip next to a control.
	/// </summary>
	public class C1SuperTooltipBase : Component
	{
		private ToolTip _tip;
		private Control _control;

		/// <summary>
		/// Gets whether a tooltip is shown.
		/// </summary>
		[Browsable(false)]
		public bool Active
		{
			get { return _control != null; }
		}

		/// <summary>
		/// Shows <paramref name="text"/> at <paramref name="location"/> (client coordinates of <paramref name="control"/>).
		/// </summary>
		public void Show(string text, Control control, Point location)
		{
			Hide();
			if (control == null || string.IsNullOrEmpty(text))
				return;
			if (_tip == null)
				_tip = new ToolTip();
			// below the cursor, as a tooltip would be
			Cursor cursor = Cursor.Current;
			_tip.Show(text, control, location.X, location.Y + (cursor != null ? cursor.Size.Height / 2 : 8) + 4);
			_control = control;
		}

		/// <summary>
		/// Hides the tooltip if it is shown.
		/// </summary>
		public void Hide()
		{
			if (_control != null && _tip != null)
			{
				if (!_control.IsDisposed)
					_tip.Hide(_control);
			}
			_control = null;
		}

		/// <summary>
		/// Releases the tooltip window.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && _tip != null)
			{
				Hide();
				_tip.Dispose();
				_tip = null;
			}
			base.Dispose(disposing);
		}
	}
}
