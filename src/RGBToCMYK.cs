/*
 * Converts Unity colours to a simple CMYK form and back, and blends colours by averaging their
 * CMYK components instead of their RGB ones. Update recomputes test fields every frame so they can
 * be inspected, including a CIE Lab midpoint of two colours for comparison.
 */
using UnityEngine;
using Devcorp.Controls.Design;
using System;



public class RGBToCMYK : MonoBehaviour
{
	public ColourCMYK cmyk,cmyk2, cmykTestMix;
	public Color rgb = Color.blue, rgb2 = Color.yellow;
	public Color rgbTestConvert;
	public Color rgbTestConvert2;
	public Color rgbTestMix;
	public Color32 labSrc = Color.blue;
	public Color32 labSrc2 = Color.yellow;
	public Color32 labBack;
	
	void Start()
	{
	}
	/// <summary>
	/// Every frame, stores the Lab midpoint of labSrc and labSrc2 in labBack, round-trips rgb and
	/// rgb2 through CMYK, and stores their CMYK average.
	/// </summary>
	void Update()
	{
		CIELab labColor = ColorSpaceHelper.RGBtoLab( labSrc);
		CIELab labColor2 = ColorSpaceHelper.RGBtoLab(labSrc2);
		
		CIELab targetColor =  new CIELab( (labColor.L + labColor2.L) * 0.5f,
			
			(labColor.A + labColor2.A) * 0.5f,
			(labColor.B + labColor2.B) * 0.5f); 
		RGB newRGB = ColorSpaceHelper.LabtoRGB(targetColor);
		labBack = new Color32( (byte)newRGB.Red, (byte)newRGB.Green,(byte) newRGB.Blue, (byte)255);
		
		cmyk = ConvertRGB2CMYK(rgb);
		cmyk2 = ConvertRGB2CMYK(rgb2);
		rgbTestConvert = ConvertCMYK2RGB(cmyk);
		rgbTestConvert2 = ConvertCMYK2RGB(cmyk2);
		cmykTestMix = MixColours(cmyk, cmyk2);
		rgbTestMix = ConvertCMYK2RGB(cmykTestMix);
		
	}
	
	[System.Serializable]
	public struct ColourCMYK
	{
		public float c, m, y, k;
		
		public override string ToString()
		{
			string formatString = "F2";
			string returnString = c.ToString(formatString) + " " + m.ToString(formatString) + " " + y.ToString(formatString) + " " + k.ToString(formatString);
			return returnString;
		}
		
		
		/// <summary>
		/// Scales c, m and y so the largest becomes 1, and copies k unchanged.
		/// </summary>
		public ColourCMYK Normalize()
		{
			float max = Mathf.Max( y, Mathf.Max( c, m));
			ColourCMYK newColour = new ColourCMYK();
			newColour.c = c/max;
			newColour.m = m/max;
			newColour.y = y/max;
			newColour.k = k;
			return newColour;
		}
		
		/// <summary>
		/// Componentwise scale and sum, k included, used to build the weighted mix.
		/// </summary>
		public static ColourCMYK operator*(float a, ColourCMYK b)
		{
			ColourCMYK autput;
			autput.c = b.c * a;
			autput.m = b.m * a;
			autput.y = b.y * a;
			autput.k = b.k * a;
			return autput;
		}
		
		public static ColourCMYK operator+( ColourCMYK a, ColourCMYK b)
		{
			ColourCMYK autput;
			autput.c = a.c + b.c;
			autput.m = a.m + b.m;
			autput.y = a.y + b.y;
			autput.k = a.k + b.k;
			return autput;
		}

	}

	
	static ColourCMYK ConvertRGB2CMYK(Color colourRGB)
	{
		float fR = colourRGB.r;
		float fG = colourRGB.g;
		float fB = colourRGB.b;
		// K is one minus the brightest channel; pure blue (0,0,1) gives K 0, then C 1, M 1, Y 0.
		float fK = 1.0f - Mathf.Max(fR, fG, fB);
		
		//Calc CMY
		float fC;
		float fM;
		float fY;
		// Black gives K 1, which would make the divisor zero, so C, M and Y are set to 0 instead.
		if ((1.0f - fK) == 0.0f)
		{
			float black = 0.0f;
			fY = black;
			fM = black;
			fC = black;
		}
		else
		{
			fC = (1.0f - fR - fK) / (1.0f - fK);
			fM = (1.0f - fG - fK) / (1.0f - fK);
			fY = (1.0f - fB - fK) / (1.0f - fK);
			
		}
		
		ColourCMYK paletteColour;
		
		paletteColour.c = fC;
		paletteColour.m = fM;
		paletteColour.y = fY;
		paletteColour.k = fK;
		
		return paletteColour;
	}
	
	/// <summary>
	/// Blue and yellow give CMY (1,1,0) and (0,0,1) with K 0, which average to 0.5 each and convert
	/// back to mid grey (0.5,0.5,0.5).
	/// </summary>
	public static Color MixColoursAsCMYK(Color a, Color b )
	{
		ColourCMYK cmykColor1 = ConvertRGB2CMYK(a);
		ColourCMYK cmykColor2 = ConvertRGB2CMYK(b);
		ColourCMYK blendColour = MixColours(cmykColor1,cmykColor2);
		return ConvertCMYK2RGB(blendColour);
	}
	
	 
	/// <summary>
	/// Weighted sum of each colour's CMYK; fractions needs an entry for each colour, and the
	/// weights are applied as given, not normalised.
	/// </summary>
	public static Color MixColoursAsCMYK( Color[] colors, float[] fractions)
	{
		ColourCMYK composite = new ColourCMYK();
		
		for(int i = 0; i < colors.Length; i++)
		{
			ColourCMYK cmykColor1 = ConvertRGB2CMYK( colors[i] );
			ColourCMYK CMYKCurrentContribution = fractions[i] * cmykColor1;
			composite +=  CMYKCurrentContribution ;
		}

		return ConvertCMYK2RGB(composite);
	}
	
	static ColourCMYK MixColours(ColourCMYK a, ColourCMYK b)
	{
		ColourCMYK autput;
		autput.c = (a.c + b.c) * 0.5f;
		autput.m = (a.m + b.m) * 0.5f;
		autput.y = (a.y + b.y) * 0.5f;
		autput.k = (a.k + b.k) * 0.5f;
		return autput;
	}
	
	
	/// <summary>
	/// Inverse of the forward formula; alpha is always 1, so input alpha is lost.
	/// </summary>
	static Color ConvertCMYK2RGB(ColourCMYK inputCMYK)
	{
		float fC = inputCMYK.c;
		float fM = inputCMYK.m;
		float fY = inputCMYK.y;
		float fK = inputCMYK.k;
		float fR = (1.0f - fC) * (1.0f - fK);
		float fG = (1.0f - fM) * (1.0f - fK);
		float fB = (1.0f - fY) * (1.0f - fK);
		return new Color(fR, fG, fB, 1f);
	}

}
