// Written for a gap of the first commit: CaptionBrushProvider, a background
// read from a theme (ThemeSettings.GetNode, ButtonThemeData.Background) that makes the brush of a caption
// or box (C1SideCaption.Painter in Dialogs.cs, the docking tab styles).
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.Command
{
	/// <summary>
	/// Makes background brushes from a solid color or a linear gradient of colors.
	/// </summary>
	internal class CaptionBrushProvider
	{
		#region fields

		private readonly Color[] _colors;
		private readonly float[] _positions;
		private readonly float _angle;

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a provider of solid brushes of the given color.
		/// </summary>
		/// <param name="color">The background color.</param>
		internal CaptionBrushProvider(Color color)
			: this(new Color[] { color }, null, 90f)
		{
		}

		/// <summary>
		/// Initializes a provider of linear gradient brushes.
		/// </summary>
		/// <param name="colors">The gradient colors, from start to end (one color gives a solid brush).</param>
		/// <param name="positions">The relative positions (0 to 1) of the colors, or null to space them evenly.</param>
		/// <param name="angle">The angle of the gradient in degrees, clockwise from the x axis (90 runs top to bottom).</param>
		internal CaptionBrushProvider(Color[] colors, float[] positions, float angle)
		{
			_colors = colors ?? new Color[0];
			_angle = angle;
			if (_colors.Length > 1)
			{
				_positions = new float[_colors.Length];
				bool given = positions != null && positions.Length == _colors.Length;
				for (int i = 0; i < _colors.Length; i++)
					_positions[i] = given ? positions[i] : (float)i / (_colors.Length - 1);
				_positions[0] = 0f;
				_positions[_positions.Length - 1] = 1f;
			}
		}

		#endregion

		#region methods

		/// <summary>
		/// Creates the brush that fills the given bounds, or returns null when there is nothing to paint.
		/// The caller disposes the brush.
		/// </summary>
		/// <param name="bounds">The area to fill.</param>
		internal Brush GetBackgroundBrush(Rectangle bounds)
		{
			if (_colors.Length == 0 || bounds.Width <= 0 || bounds.Height <= 0)
				return null;

			bool solid = true;
			for (int i = 1; i < _colors.Length; i++)
				if (_colors[i].ToArgb() != _colors[0].ToArgb())
					solid = false;
			if (solid)
				return new SolidBrush(_colors[0]);

			LinearGradientBrush brush = new LinearGradientBrush(bounds, _colors[0], _colors[_colors.Length - 1], _angle);
			if (_colors.Length > 2)
			{
				ColorBlend blend = new ColorBlend(_colors.Length);
				blend.Colors = (Color[])_colors.Clone();
				blend.Positions = (float[])_positions.Clone();
				brush.InterpolationColors = blend;
			}
			return brush;
		}

		#endregion
	}
}
