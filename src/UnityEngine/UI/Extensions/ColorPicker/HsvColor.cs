/*
 * Holds an HSV color as doubles, with hue in degrees and saturation and value in 0–1.
 */
namespace UnityEngine.UI.Extensions.ColorPicker
{
	public struct HsvColor
	{
		public double H;

		public double S;

		public double V;

		/// <summary>
		/// Maps hue between degrees and 0–1; S and V are already 0–1, so their normalized forms
		/// only cast.
		/// </summary>
		public float NormalizedH
		{
			get { return (float)H / 360f; }
			set { H = value * 360d; }
		}

		public float NormalizedS
		{
			get { return (float)S; }
			set { S = value; }
		}

		public float NormalizedV
		{
			get { return (float)V; }
			set { V = value; }
		}

		public HsvColor(double h, double s, double v)
		{
			H = h;
			S = s;
			V = v;
		}

		public override string ToString()
		{
			return "{" + H.ToString("f2") + "," + S.ToString("f2") + "," + V.ToString("f2") + "}";
		}
	}
}
