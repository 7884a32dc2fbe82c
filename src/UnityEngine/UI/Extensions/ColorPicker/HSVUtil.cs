/*
 * Converts colors between RGB and HSV. The RGB-to-HSV path takes 0–255 channels and gives hue in
 * degrees with saturation and value in 0–1; HSV-to-RGB maps those ranges back to a Unity Color.
 */
namespace UnityEngine.UI.Extensions.ColorPicker
{
	public static class HSVUtil
	{
		public static HsvColor ConvertRgbToHsv(Color color)
		{
			// Scales each 0–1 channel to 0–255 with truncation; pure red (1,0,0) yields H 0, S 1,
			// V 1.
			return ConvertRgbToHsv((int)(color.r * 255f), (int)(color.g * 255f), (int)(color.b * 255f));
		}

		public static HsvColor ConvertRgbToHsv(double r, double b, double g)
		{
			double hue = 0;
			double min = System.Math.Min(System.Math.Min(r, g), b);
			double max = System.Math.Max(System.Math.Max(r, g), b);
			double delta = max - min;
			double saturation;
			if (max == 0)
			{
				saturation = 0;
			}
			else
			{
				saturation = delta / max;
			}

			// Gray input, where all channels are equal, gets hue 360, and the final 360 - hue
			// turns that into 0.
			if (saturation == 0)
			{
				hue = 360;
			}
			else
			{
				if (r == max)
				{
					hue = (g - b) / delta;
				}
				else if (g == max)
				{
					hue = 2 + (b - r) / delta;
				}
				else if (b == max)
				{
					hue = 4 + (r - g) / delta;
				}

				hue *= 60;
				if (hue <= 0)
				{
					hue += 360;
				}
			}

			// Hue is returned as 360 minus the computed angle, and V is max rescaled to 0–1.
			return new HsvColor
			{
				H = 360 - hue,
				S = saturation,
				V = max / 255.0
			};
		}

		public static Color ConvertHsvToRgb(double h, double s, double v, float alpha)
		{
			double r = 0.0d;
			double g = 0.0d;
			double b = 0.0d;
			if (s == 0)
			{
				r = v;
				g = v;
				b = v;
			}
			else
			{
				// Degrees become a sector 0–5 plus a fraction f; h 120, s 1, v 1 gives i 2, f 0, p
				// 0, which is pure green.
				if (h == 360)
				{
					h = 0;
				}
				else
				{
					h = h / 60;
				}

				var i = (int)h;
				var f = h - i;
				var p = v * (1 - s);
				var q = v * (1 - s * f);
				var t = v * (1 - s * (1 - f));

				switch (i)
				{
					case 0:
						r = v;
						g = t;
						b = p;
						break;
					case 1:
						r = q;
						g = v;
						b = p;
						break;
					case 2:
						r = p;
						g = v;
						b = t;
						break;
					case 3:
						r = p;
						g = q;
						b = v;
						break;
					case 4:
						r = t;
						g = p;
						b = v;
						break;
					default:
						r = v;
						g = p;
						b = q;
						break;
				}
			}
			return new Color((float)r, (float)g, (float)b, alpha);
		}

	}
}
