using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using System.Security.Cryptography;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	///<summary>
	/// Represents minimum size allowed for the central tab.
	/// </summary>
	public class CentralTabMinimumSize
	{		
		private System.Windows.Forms.SizeType _width_type;

		/// <summary>
		/// Specifies how the minimum width of the central tab is determined.
		/// </summary>
		public System.Windows.Forms.SizeType WidthType
		{
			get { return _width_type; }
			set
			{
				if (_width_type != value)
				{
					_width_type = value;

					// Entering Percent mode clamps the stored width so it stays within 0–100, e.g.
					// 250 becomes 100. Leaving Percent mode never restores the earlier value.
					if (_width_type == System.Windows.Forms.SizeType.Percent)
						_width = Math.Min(100, _width);
				}
			}
		}

		private int _width = 20;

		/// <summary>
		/// Gets or sets the width of the central tab.
		/// </summary>
		public int Width
		{
			get { return _width; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException(Strings.Errors.CannotSetCentralTabMinimumWidth);

				// The 100 cap is checked against the current WidthType, so set WidthType before
				// Width when assigning both.
				if (WidthType == System.Windows.Forms.SizeType.Percent && value > 100)
					throw new ArgumentOutOfRangeException(Strings.Errors.CannotSetCentralTabMinimumWidth);

				_width = value;
			}
		}
	}
}
