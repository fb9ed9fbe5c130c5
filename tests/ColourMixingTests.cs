// Colour mixing: the frosting's two targets and their CMYK mix, RGBToCMYK's conversions and its Lab average.
using UnityEngine;
using Xunit;

public class ColourMixingTests : SmallScene
{
	static GameObject Swatch(string name, Color colour)
	{
		GameObject go = Make(name);
		Make("Sprite", go).AddComponent<UISprite>().color = colour;
		return go;
	}

	static readonly Color yellow = new Color(1f, 1f, 0f);	// (the engine's Color.yellow is not pure)

	static void Same(Color e, Color a) { Near(new Vector3(e.r, e.g, e.b), new Vector3(a.r, a.g, a.b)); }

	[Fact]
	public void FrostingClicksAlternateTargetsAndShowTheirMix()
	{
		FrostingManager frosting = Make("Frosting").AddComponent<FrostingManager>();
		frosting.frostingColourTargets = new[] { Make("A").AddComponent<UITexture>(), Make("B").AddComponent<UITexture>() };
		frosting.frostingResult = Make("Result").AddComponent<UITexture>();
		RGBToCMYK mixer = Make("Mixer").AddComponent<RGBToCMYK>();
		mixer.rgb = new Color(0.2f, 0.6f, 0.4f);
		mixer.rgb2 = Color.black;
		Host.Step();

		// Each button sends its click with itself, as the scene's button messages do.
		frosting.SendMessage("OnFrostingClick", Swatch("Cyan", Color.cyan));
		Same(new Color(0.5f, 1f, 1f), frosting.frostingResult.color);
		frosting.SendMessage("OnFrostingClick", Swatch("Yellow", yellow));
		frosting.SendMessage("OnFrostingClick", Swatch("Magenta", Color.magenta));
		Same(Color.magenta, frosting.frostingColourTargets[0].color);
		Same(yellow, frosting.frostingColourTargets[1].color);
		Same(new Color(1f, 0.5f, 0.5f), frosting.frostingResult.color);
		Assert.Contains("Frosting button clicked: Cyan", Host.Log);

		Assert.Equal("0.67 0.00 0.33 0.40", mixer.cmyk.ToString());
		Assert.Equal("0.00 0.00 0.00 1.00", mixer.cmyk2.ToString());
		Same(new Color(0.2f, 0.3f, 0.25f), mixer.rgbTestMix);
		NoErrors();
	}

	[Fact]
	public void CmykAndLabRoundTripsAndMixes()
	{
		RGBToCMYK mixer = Make("Mixer").AddComponent<RGBToCMYK>();
		// The Lab midpoint of black and white is L 50, darker than the RGB average.
		mixer.labSrc = Color.black;
		mixer.labSrc2 = Color.white;
		Host.Step();
		Assert.Equal(new Color32(119, 119, 119, 255), mixer.labBack);

		Same(new Color(0.5f, 0.5f, 0.5f), RGBToCMYK.MixColoursAsCMYK(Color.blue, yellow));
		Same(new Color(0.5f, 1f, 0.5f), RGBToCMYK.MixColoursAsCMYK(new[] { Color.cyan, yellow }, new[] { 0.5f, 0.5f }));
		Same(Color.green, RGBToCMYK.MixColoursAsCMYK(new[] { Color.cyan, yellow }, new[] { 1f, 1f }));
		// Fractions are not normalised: more than one part of ink goes below zero.
		Same(new Color(-1f, 1f, 1f), RGBToCMYK.MixColoursAsCMYK(new[] { Color.cyan }, new[] { 2f }));
	}
}
