/*
 * Enumerations of option sets for image effects: anti-aliasing method, depth-of-field resolution
 * and blur, bokeh target, bloom and shaft blending, lens flare style, edge detection and color
 * correction.
 */
using UnityEngine;

public enum AAMode
{
	FXAA2,
	FXAA3Console,
	FXAA1PresetA,
	FXAA1PresetB,
	NFAA,
	SSAA,
	DLAA,
}

public enum DofResolution
{
	High = 2,
	Medium = 3,
	Low = 4,
}

public enum DofBlurriness
{
	Low = 1,
	High = 2,
	VeryHigh = 4
}

public enum BokehDestination
{
	Background = 1,
	Foreground = 2,
	/// <summary>
	/// Because 3 is 1 | 2, this value equals Background combined with Foreground bitwise.
	/// </summary>
	BackgroundAndForeground = 3,
}

public enum HDRBloomMode
{
	Auto, 
	On,
	Off,
}

public enum BloomScreenBlendMode
{
	Screen = 0,
	Add = 1,
}

public enum SunShaftsResolution
{
	Low = 0,
	Normal = 1,
	High = 2,
}

public enum ShaftsScreenBlendMode
{
	Screen = 0,
	Add = 1,
}

public enum LensflareStyle34
{
	Ghosting = 0,
	Anamorphic = 1,
	Combined = 2,
}

public enum Dof34QualitySetting
{
	OnlyBackground = 1,
	BackgroundAndForeground = 2,
}

public enum TweakMode34
{
	Basic = 0,
	Complex = 1,
}

public enum EdgeDetectMode
{
	TriangleDepthNormals = 0,
	RobertsCrossDepthNormals = 1,
	SobelDepth = 2,
	SobelDepthThin = 3,
	TriangleLuminance = 4,
}

public enum ColorCorrectionMode
{
	Simple = 0,
	Advanced = 1,
}
