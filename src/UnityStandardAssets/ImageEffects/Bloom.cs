/*
 * Blend and HDR mode choices for bloom, with explicit integer values.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum BloomScreenBlendMode : int
	{
		Screen = 0,
		Add = 1,
	}

	public enum HDRBloomMode : int
	{
		Auto = 0,
		On = 1,
		Off = 2,
	}
}
