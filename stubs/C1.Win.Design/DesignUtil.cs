// Stand-in for the maker's C1.Win.Design.DesignUtil: only the members this library calls.
using System.ComponentModel;

namespace C1.Win.Design
{
	/// <summary>
	/// Design-time helpers.
	/// </summary>
	public static class DesignUtil
	{
		/// <summary>
		/// Returns true while code runs inside a designer.
		/// </summary>
		public static bool IsInDesignMode()
		{
			return LicenseManager.UsageMode == LicenseUsageMode.Designtime;
		}
	}
}
