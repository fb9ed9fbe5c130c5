// Stand-in for the Devcorp colour-space helper (Devcorp.Controls.Design): sRGB <-> CIE Lab (D65) computed for real.
using System;
using UnityEngine;

namespace Devcorp.Controls.Design
{
	public struct CIELab
	{
		public double L { get; private set; }
		public double A { get; private set; }
		public double B { get; private set; }
		public CIELab(double l, double a, double b) : this() { L = l; A = a; B = b; }
	}

	public struct RGB
	{
		public int Red { get; private set; }
		public int Green { get; private set; }
		public int Blue { get; private set; }
		public RGB(int red, int green, int blue) : this() { Red = red; Green = green; Blue = blue; }
	}

	public sealed class ColorSpaceHelper
	{
		// Linear sRGB -> XYZ (ITU-R BT.709 primaries, D65 white); the white point is the image of RGB (1,1,1).
		static readonly double[,] toXYZ = { { 0.4124, 0.3576, 0.1805 }, { 0.2126, 0.7152, 0.0722 }, { 0.0193, 0.1192, 0.9505 } };
		static readonly double[,] toRGB = Invert(toXYZ);
		static readonly double[] white = { 0.4124 + 0.3576 + 0.1805, 0.2126 + 0.7152 + 0.0722, 0.0193 + 0.1192 + 0.9505 };
		const double d = 6.0 / 29.0;

		ColorSpaceHelper() {}

		public static CIELab RGBtoLab(Color32 color)
		{
			double[] lin = { Linear(color.r / 255.0), Linear(color.g / 255.0), Linear(color.b / 255.0) };
			double[] xyz = Mul(toXYZ, lin);
			double fx = F(xyz[0] / white[0]), fy = F(xyz[1] / white[1]), fz = F(xyz[2] / white[2]);
			return new CIELab(116 * fy - 16, 500 * (fx - fy), 200 * (fy - fz));
		}

		public static RGB LabtoRGB(CIELab lab)
		{
			double fy = (lab.L + 16) / 116, fx = fy + lab.A / 500, fz = fy - lab.B / 200;
			double[] lin = Mul(toRGB, new[] { FInv(fx) * white[0], FInv(fy) * white[1], FInv(fz) * white[2] });
			return new RGB(Byte(lin[0]), Byte(lin[1]), Byte(lin[2]));
		}

		// sRGB transfer curve and its inverse.
		static double Linear(double c) { return c <= 0.04045 ? c / 12.92 : Math.Pow((c + 0.055) / 1.055, 2.4); }
		static int Byte(double c)
		{
			c = c <= 0.0031308 ? 12.92 * c : 1.055 * Math.Pow(c, 1 / 2.4) - 0.055;
			return (int)Math.Round(Math.Min(1, Math.Max(0, c)) * 255);
		}

		// CIE Lab companding: cube root above (6/29)^3, linear segment below.
		static double F(double t) { return t > d * d * d ? Math.Cbrt(t) : t / (3 * d * d) + 4.0 / 29; }
		static double FInv(double t) { return t > d ? t * t * t : 3 * d * d * (t - 4.0 / 29); }

		static double[] Mul(double[,] m, double[] v)
		{
			var r = new double[3];
			for (int i = 0; i < 3; i++) r[i] = m[i, 0] * v[0] + m[i, 1] * v[1] + m[i, 2] * v[2];
			return r;
		}

		// 3x3 inverse by cofactors.
		static double[,] Invert(double[,] m)
		{
			var r = new double[3, 3];
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
					r[j, i] = m[(i + 1) % 3, (j + 1) % 3] * m[(i + 2) % 3, (j + 2) % 3] - m[(i + 1) % 3, (j + 2) % 3] * m[(i + 2) % 3, (j + 1) % 3];
			double det = m[0, 0] * r[0, 0] + m[0, 1] * r[1, 0] + m[0, 2] * r[2, 0];
			for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) r[i, j] /= det;
			return r;
		}
	}
}
