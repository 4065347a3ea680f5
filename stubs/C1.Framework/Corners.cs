// Stand-in for the maker's C1.Framework.Corners: only the members this library calls.
namespace C1.Framework
{
	/// <summary>
	/// Radii of the four corners of a rounded rectangle.
	/// </summary>
	public struct Corners
	{
		public int LeftTop;
		public int RightTop;
		public int LeftBottom;
		public int RightBottom;

		/// <summary>
		/// Initializes the radii of the left-top, right-top, left-bottom and right-bottom corners.
		/// </summary>
		public Corners(int leftTop, int rightTop, int leftBottom, int rightBottom)
		{
			LeftTop = leftTop;
			RightTop = rightTop;
			LeftBottom = leftBottom;
			RightBottom = rightBottom;
		}

		/// <summary>
		/// The same radius on all four corners.
		/// </summary>
		public static implicit operator Corners(int radius)
		{
			return new Corners(radius, radius, radius, radius);
		}
	}
}
