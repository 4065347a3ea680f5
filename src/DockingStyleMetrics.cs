/*
 * Builds one shared table of tab measurements and an auto-hide edge color per docking style on the
 * first read of MetricsByStyle, and returns that same instance on every later read.
 */
using System.Collections.Generic;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;


namespace C1.Win.Command
{
	internal static class DockingStyleMetrics
	{
		internal static Dictionary<DockingStyle, DockTabMetrics> MetricsByStyle
		{
			get
			{
				if (_resizingInfo == null)
				{
					_resizingInfo = new Dictionary<DockingStyle, DockTabMetrics>();
					// VS2005 and VS2012 carry identical values; VS2010 uses larger sizes and a
					// white edge color.
					_resizingInfo.Add(DockingStyle.VS2005, new DockTabMetrics()
					{
						ActiveEdgeWidth = 31,
						ActiveEdgeThickness = 57,

						InactiveEdgeWidth = 31,
						InactiveEdgeThickness = 57,
						FocusBarThickness = 2,
						AutoHideInactiveInternalEdgeColor = Color.FromArgb(228, 228, 228)
					});

					_resizingInfo.Add(DockingStyle.VS2012, new DockTabMetrics()
					{
						ActiveEdgeWidth = 31,
						ActiveEdgeThickness = 57,

						InactiveEdgeWidth = 31,
						InactiveEdgeThickness = 57,
						FocusBarThickness = 2,
						AutoHideInactiveInternalEdgeColor = Color.FromArgb(228, 228, 228)
					});
                    _resizingInfo.Add(DockingStyle.VS2010, new DockTabMetrics()
                    {
                        ActiveEdgeWidth = 38,
                        ActiveEdgeThickness = 73,

                        InactiveEdgeWidth = 38,
                        InactiveEdgeThickness = 73,
                        FocusBarThickness = 2,
                        AutoHideInactiveInternalEdgeColor = Color.FromArgb(255,255,255)
                    });
                }

				// Only these three styles are present, so the indexer throws KeyNotFoundException
				// for any other DockingStyle.
				return _resizingInfo;
			}
		}

		/// <summary>
		/// Null until the first read of MetricsByStyle.
		/// </summary>
		private static Dictionary<DockingStyle, DockTabMetrics> _resizingInfo;
	}
}
