/*
 * Converts an HSL color to RGB by finding which 60-degree sector the hue falls in and
 * interpolating the one changing channel between a low and a high value.
 */
using System;

/// <summary>
/// Color conversion helpers.
/// </summary>
internal class HslColorConverter
{
	/// <summary>
	/// Converts a color given by hue (degrees), saturation and lightness (both 0..1)
	/// to red, green and blue components in the range 0..255.
	/// </summary>
	public static void HslToRgb(float hue, float saturation, float lightness, out float red, out float green, out float blue)
	{
		float sector = hue / 60f;
		// Hues above 300 degrees become a negative sector, so the magenta-to-red span uses the
		// red-high branch; e.g. 330 gives 5.5 and then -0.5.
		if (sector > 5f)
			sector = -(1f + (5f - sector));

		if (saturation == 0f)
		{
			red = green = blue = lightness;
		}
		else
		{
			// low and high are the smallest and largest channel values; e.g. lightness 0.5 and
			// saturation 1 give low 0 and high 1, so hue 0 yields 255, 0, 0.
			float low;
			if (lightness <= 0.5)
				low = lightness * (1f - saturation);
			else
				low = lightness - saturation * (1f - lightness);

			float high = 2f * lightness - low;
			float range = high - low;

			if (sector < 1f)
			{
				red = high;
				if (sector < 0f)
				{
					green = low;
					blue = green - sector * range;
				}
				else
				{
					blue = low;
					green = sector * range + blue;
				}
			}
			else if (sector < 3f)
			{
				green = high;
				if (sector < 2f)
				{
					blue = low;
					red = blue - (sector - 2f) * range;
				}
				else
				{
					red = low;
					blue = (sector - 2f) * range + red;
				}
			}
			else
			{
				blue = high;
				if (sector < 4f)
				{
					red = low;
					green = red - (sector - 4f) * range;
				}
				else
				{
					green = low;
					red = (sector - 4f) * range + green;
				}
			}
		}

		red = (float)Math.Round((double)(red * 255f));
		green = (float)Math.Round((double)(green * 255f));
		blue = (float)Math.Round((double)(blue * 255f));
	}
}
